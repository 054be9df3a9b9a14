/*
 * Asset holding the damage a bomb deals when it explodes.
 */
using UnityEngine;

public class Bullet : ScriptableObject
{
	public int damage;
}
