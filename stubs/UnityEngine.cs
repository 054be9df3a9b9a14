// Stand-in for the Unity engine's value types, settings, assets and services that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color white => new Color(1, 1, 1);

		public static Color Lerp(Color from, Color to, float t)
		{
			// t is not clamped here, unlike Unity's Color.Lerp, which keeps it within 0 to 1.
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		public static float value => (float)_random.NextDouble();

		public static int Range(int min, int max) => _random.Next(min, max);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => _values[key] = value;
		public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => _values[key] = value;
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// This only prints the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print("url: " + url);

		public static AsyncOperation LoadLevelAsync(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
			return Engine._loading = new AsyncOperation();
		}
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// An unregistered path throws here, while Unity returns null.
		/// </summary>
		public static Object Load(string path) => Engine.Prefab(path);
	}

	public static class Physics
	{
		/// <summary>
		/// This advances nothing, unlike Unity's Physics.Simulate.
		/// </summary>
		public static void Simulate(float step)
		{
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 here, while Unity reports the current display.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public class Camera : MonoBehaviour
	{
		public static Camera main => FindObjectOfType<Camera>();

		/// <summary>
		/// Both conversions assume 100 pixels per world unit about the screen centre and ignore the
		/// camera's position and projection, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 100 + Screen.width / 2, p.y * 100 + Screen.height / 2, p.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2) / 100, (p.y - Screen.height / 2) / 100, p.z);
	}

	public class Canvas : MonoBehaviour
	{
		public float scaleFactor = 1;
	}

	public class Light : MonoBehaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : MonoBehaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
