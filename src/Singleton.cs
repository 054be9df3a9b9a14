/*
 * Creates one shared T lazily on first Get, through a nested class's static readonly field.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    private class SingletonCreator
    {
        internal static readonly T instance = new T();
    }

    public static T Get()
    {
        return SingletonCreator.instance;
    }
}
