// Stand-in for the game engine's API (UnityEngine, UnityEngine.SceneManagement): only the members that
// src/, the other stand-ins and the start call. Engine.Run plays the engine's frame loop in fixed frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frame = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
			{
				Time.deltaTime = frame * Time.timeScale;
				Time.time += Time.deltaTime;
				var live = Live(objects);
				foreach (var b in live.Where(b => !b.started && b.Live))
				{
					b.started = true;
					Call(b, "Start");
				}
				foreach (var b in live.Where(b => b.Live)) Call(b, "Update");
				foreach (var r in routines.ToList())
				{
					routines.Remove(r);
					if (r.owner == null || (!r.owner.gameObject.destroyed && r.owner.gameObject.activeInHierarchy))
						Resume(r.owner, r.routine, r.wait - Time.deltaTime);
				}
			}
		}

		// Runs a coroutine until its next wait; one with no owner (a timer's) outlives every scene.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine, float wait)
		{
			if (wait > 0) routines.Add((owner, routine, wait));
			else if (routine.MoveNext()) routines.Add((owner, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
		}

		// The engine finds these methods by name, private ones included.
		internal static void Call(object target, string method)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root) =>
			new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		static List<Behaviour> Live(IEnumerable<GameObject> gameObjects) =>
			gameObjects.SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.Live).ToList();

		// Makes a change to root's tree, then calls OnDisable/OnEnable on the behaviours that it stopped or started.
		internal static void Change(GameObject root, System.Action change)
		{
			var before = Live(Tree(root));
			change();
			if (loading) return;
			var after = Live(Tree(root));
			foreach (var b in before.Except(after)) Call(b, "OnDisable");
			foreach (var b in after.Except(before)) Call(b, "OnEnable");
		}

		internal static void Load(System.Action build)
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(g);
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (var b in Live(objects)) Call(b, "OnEnable");
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Unity defers destruction to the end of the frame, but this removes the object and its
		/// tree at once. Unity can also remove just a component passed in, while here a component
		/// fails the cast.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var g = (GameObject)obj;
			Engine.Change(g, () =>
			{
				foreach (var t in Engine.Tree(g).ToList())
				{
					t.destroyed = true;
					Engine.objects.Remove(t);
				}
			});
			g.transform.parent = null;
		}

		// An inactive copy is made first, so that no OnEnable runs before the whole tree is there.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (original as Component)?.gameObject ?? (GameObject)original;
			var copy = Copy(source);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(source.activeSelf);
			return original is Component ? copy.transform : copy;
		}

		static GameObject Copy(GameObject source)
		{
			var copy = new GameObject(source.name) { active = false };
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var component = (Component)c.MemberwiseClone();
				component.gameObject = copy;
				if (component is Behaviour b) b.started = false;
				copy.components.Add(component);
			}
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (var child in source.transform.children.ToList())
			{
				var c = Copy(child.gameObject);
				c.active = child.gameObject.active;
				c.transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, destroyed;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => Engine.Change(this, () => active = value);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			Engine.Change(this, () => components.Add(c));
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// Finds an active object by name, as the engine does.
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// A component with no matching method is skipped silently, whereas Unity by default logs
		/// an error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (var c in components.ToList()) Engine.Call(c, methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() =>
			Engine.Tree(gameObject).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain world position: unlike in Unity, moving a parent does not move its children.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool started;
		internal bool Live => isEnabled && !gameObject.destroyed && gameObject.activeInHierarchy;

		public bool enabled
		{
			get => isEnabled;
			set => Engine.Change(gameObject, () => isEnabled = value);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, unlike Unity's Coroutine; any yielded value other than WaitForSeconds
		/// resumes on the next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine, 0);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AudioClip : Object { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3();
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	// Kept as its Euler angles: nothing here turns anything.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public static Color black => new Color();
	}

	public enum FullScreenMovieControlMode { Hidden }

	public static class Handheld
	{
		/// <summary>
		/// Prints the path instead of playing a movie.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
			Console.WriteLine("Movie: " + path);
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	// Kept in a plain file beside the program: "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Each Set rewrites the file at once, whereas Unity writes to disk only on
		/// PlayerPrefs.Save or when the game quits.
		/// </summary>
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Set(string key, object value)
		{
			Values[key] = FormattableString.Invariant($"{value}");
			File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => int.TryParse(Get(key), out var v) ? v : 0;
		public static void SetInt(string key, int value) => Set(key, value);
		public static float GetFloat(string key) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key) => Get(key) ?? "";
		public static void SetString(string key, string value) => Set(key, value);

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(file);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The build settings: a builder a scene, by build index.
		public static readonly List<System.Action> scenes = new List<System.Action>();

		/// <summary>
		/// Builds the scene at once, within this call, whereas Unity loads it in the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.Load(scenes[sceneBuildIndex]);
	}
}
