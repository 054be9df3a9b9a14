// Stand-in for the Unity engine's core: objects, components, scenes, prefabs and the frame loop, driven by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Coroutine> _routines = new List<Coroutine>();
		internal static readonly List<Object> _doomed = new List<Object>();
		internal static readonly List<(string name, Action build)> _scenes = new List<(string name, Action build)>();
		private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		internal static int _mode, _pending = -1, _active = -1;
		internal static long _frame;
		internal static AsyncOperation _loading;

		public static readonly List<string> Log = new List<string>();
		public static IReadOnlyList<GameObject> Objects => _objects;

		public static void AddScene(string name, Action build) => _scenes.Add((name, build));

		public static void AddPrefab(string path, Func<GameObject> build) => _prefabBuilders[path] = build;

		public static void Reset()
		{
			_objects.ToList().ForEach(Kill);
			_routines.Clear();
			DG.Tweening.Tween.All.Clear();
			_doomed.Clear();
			_scenes.Clear();
			_prefabBuilders.Clear();
			_prefabs.Clear();
			Log.Clear();
			_pending = _active = -1;
			_frame = 0;
			Time._time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs._values.Clear();
		}

		public static void Run(float seconds)
		{
			Flush();
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
			{
				Step();
			}
		}

		public static void Step()
		{
			_frame++;
			// Every frame lasts exactly 1/60 s times timeScale here, while Unity's deltaTime
			// follows real frame time.
			Time.deltaTime = Time.timeScale / 60;
			Time._time += Time.deltaTime;
			Input.Next();
			foreach (var behaviour in Live().Where(b => !b._started))
			{
				behaviour._started = true;
				Call(behaviour, "Start");
			}
			// FixedUpdate runs once per frame here, while Unity runs it on its own fixed timestep.
			Live().ForEach(b => Call(b, "FixedUpdate"));
			Live().ForEach(b => Call(b, "Update"));
			foreach (var routine in _routines.ToList())
			{
				if (!routine._owner || routine._done)
				{
					_routines.Remove(routine);
				}
				else if (routine.Due)
				{
					Safe(routine.Next);
				}
			}
			DG.Tweening.Tween.Step(Time.deltaTime);
			Flush();
		}

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Log.Add(line);
		}

		private static List<MonoBehaviour> Live()
		{
			return _objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<MonoBehaviour>().Where(b => b._awoken).ToList();
		}

		internal static void Call(MonoBehaviour behaviour, string method)
		{
			Safe(() => behaviour.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(behaviour, null));
		}

		internal static void Safe(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Print("error: " + (e.InnerException ?? e).Message);
			}
		}

		private static void Flush()
		{
			var doomed = _doomed.ToList();
			_doomed.Clear();
			doomed.ForEach(Kill);
			if (_pending < 0)
			{
				return;
			}
			_active = _pending;
			_pending = -1;
			_objects.Where(g => !g.transform.root.gameObject._kept).ToList().ForEach(Kill);
			if (_loading != null)
			{
				_loading.progress = 1;
				_loading = null;
			}
			_mode = 1;
			_scenes[_active].build();
			_mode = 0;
			_objects.Where(g => g.transform._parent is null).ToList().ForEach(Wake);
		}

		internal static void Kill(Object target)
		{
			if (target._destroyed)
			{
				return;
			}
			var gameObject = target as GameObject;
			var objects = gameObject is null ? new List<GameObject>() : gameObject.Tree(true).ToList();
			var components = gameObject is null ? new List<Component> { (Component)target } : objects.SelectMany(g => g._components).ToList();
			foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b._awoken))
			{
				Call(behaviour, "OnDestroy");
			}
			components.ForEach(c => c._destroyed = true);
			objects.ForEach(g => g._destroyed = true);
			_objects.RemoveAll(objects.Contains);
			if (gameObject is null)
			{
				((Component)target).gameObject._components.Remove((Component)target);
			}
			else
			{
				gameObject.transform.SetParent(null);
			}
		}

		internal static void Wake(GameObject gameObject)
		{
			if (_mode != 0)
			{
				return;
			}
			foreach (var behaviour in gameObject.Tree(false).SelectMany(g => g._components).OfType<MonoBehaviour>().ToList())
			{
				if (behaviour._awoken)
				{
					continue;
				}
				behaviour._awoken = true;
				Call(behaviour, "Awake");
			}
		}

		internal static GameObject Prefab(string path)
		{
			if (!_prefabs.TryGetValue(path, out var prefab))
			{
				var mode = _mode;
				_mode = 2;
				_prefabs[path] = prefab = _prefabBuilders[path]();
				_mode = mode;
			}
			return prefab;
		}

		internal static GameObject Copy(GameObject source, Transform parent)
		{
			// The copy keeps the source's name here, while Unity's Instantiate appends "(Clone)".
			var copy = new GameObject(source.name) { _active = source._active };
			copy._components.Clear();
			foreach (var component in source._components)
			{
				// Components are copied shallowly, so their fields still point at the prefab's own
				// objects; Unity remaps references inside the copied hierarchy to the copies.
				var clone = (Component)component.Clone();
				clone.gameObject = copy;
				copy._components.Add(clone);
			}
			copy.transform._parent = null;
			copy.transform._children = new List<Transform>();
			copy.transform.SetParent(parent);
			source.transform._children.ForEach(child => Copy(child.gameObject, copy.transform));
			return copy;
		}
	}

	public class Object
	{
		internal bool _destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object target) => !(target is null) && !target._destroyed;

		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object target)
		{
			if (target)
			{
				Engine._doomed.Add(target);
			}
		}

		/// <summary>
		/// Only a GameObject is accepted here and a component fails the cast, while Unity keeps a
		/// component's whole object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target)._kept = true;

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine._objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().FirstOrDefault();
		}

		public static Object Instantiate(Object original)
		{
			var copy = Engine.Copy((GameObject)original, null);
			Engine.Wake(copy);
			return copy;
		}

		internal virtual Object Clone() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _kept;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform here, while Unity starts a new object with a plain
			// Transform.
			_components.Add(new RectTransform { gameObject = this });
			if (Engine._mode != 2)
			{
				Engine._objects.Add(this);
			}
		}

		public Transform transform => (Transform)_components[0];

		public bool activeInHierarchy => _active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);

		/// <summary>
		/// This matches the bare name only, while Unity also treats a name containing '/' as a
		/// hierarchy path.
		/// </summary>
		public static GameObject Find(string name) => Engine._objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SetActive(bool value)
		{
			_active = value;
			if (value)
			{
				Engine.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			_components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Tree(includeInactive).SelectMany(g => g._components).OfType<T>().ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var component in _components.ToList())
			{
				var method = component.GetType().GetMethods(Engine.Members).FirstOrDefault(m => m.Name == methodName);
				// A method no component has is ignored silently here, while Unity's default
				// RequireReceiver option logs an error.
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return Enumerable.Empty<GameObject>();
			}
			return new[] { this }.Concat(transform._children.SelectMany(c => c.gameObject.Tree(includeInactive)));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		/// <summary>
		/// Position is a plain field here, so moving a parent leaves its children in place, unlike
		/// Unity, where children follow.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public Transform root => _parent is null ? this : _parent.root;

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public Transform Find(string path) => path.Split('/').Aggregate(this, (t, name) => t?._children.FirstOrDefault(c => c.name == name));

		public void SetParent(Transform parent)
		{
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class MonoBehaviour : Component
	{
		internal bool _awoken, _started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			Engine._routines.Add(coroutine);
			Engine.Safe(coroutine.Next);
			return coroutine;
		}

		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		private IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour _owner;
		private readonly IEnumerator _routine;
		private double _until;
		private long _frame;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
		}

		internal bool Due => Engine._frame > _frame && Time._time + 1e-6 >= _until;

		internal void Next()
		{
			_done = true;
			if (!_routine.MoveNext())
			{
				return;
			}
			_done = false;
			_frame = Engine._frame;
			_until = Time._time + (_routine.Current is WaitForSeconds wait ? wait._seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public static class Time
	{
		internal static double _time;

		public static float time => (float)_time;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This equals deltaTime here; in Unity it is a separate setting, 0.02 by default.
		/// </summary>
		public static float fixedDeltaTime => deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		Backspace = 8,
		Escape = 27
	}

	public static class Input
	{
		private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
		private static Vector3? _tap;
		private static bool _up;

		public static Vector3 mousePosition { get; private set; }

		public static void Press(KeyCode key) => _pressed.Add(key);

		public static void Tap(Vector3 position) => _tap = position;

		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

		public static bool GetMouseButtonUp(int button) => button == 0 && _up;

		internal static void Next()
		{
			(_down, _pressed) = (_pressed, new HashSet<KeyCode>());
			_up = _tap.HasValue;
			mousePosition = _tap ?? mousePosition;
			_tap = null;
		}

		internal static void Clear()
		{
			_pressed.Clear();
			_tap = null;
			Next();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine._pending = sceneBuildIndex;

		/// <summary>
		/// An unknown name sets nothing to load and cancels any load already pending, with no
		/// message, while Unity logs an error.
		/// </summary>
		public static void LoadScene(string sceneName) => Engine._pending = Engine._scenes.FindIndex(s => s.name == sceneName);

		public static Scene GetActiveScene() => new Scene { buildIndex = Engine._active };
	}
}
