// Stand-in for the Unity engine (UnityEngine): not the engine, only the members the game's scripts
// call, and the host calls (Engine) with which example/ builds a scene and runs its frames.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
	}

	/// <summary>Only handed on: nothing here turns a piece.</summary>
	public struct Quaternion { }

	public class Object
	{
		internal bool destroyed;

		/// <summary>Copies the original's object, with its components and their field values, into the scene.</summary>
		public static Object Instantiate(Transform original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.gameObject.name + "(Clone)");
			copy.components.Clear();
			foreach (Component component in original.gameObject.components)
			{
				copy.components.Add(component.CopyTo(copy));
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			return copy.transform;
		}

		/// <summary>Takes an object out of the scene, or a component off its object, at the end of the frame, as the engine does.</summary>
		public static void Destroy(Object target) => Engine.doomed.Add(target);

		internal static void Remove(Object target)
		{
			target.destroyed = true;
			if (target is GameObject gameObject)
			{
				Engine.objects.Remove(gameObject);
				gameObject.components.ForEach(component => component.destroyed = true);
			}
			else
			{
				((Component)target).gameObject.components.Remove((Component)target);
			}
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		/// <summary>A new object in the scene.</summary>
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) { Engine.objects.Add(this); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

		/// <summary>Calls the method of that name on each of the object's components that has one.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray()) { Engine.Call(component, methodName); }
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1), eulerAngles;
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs the routine up to its first yield now; the engine resumes it in later frames.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime => .02f;
		/// <summary>The time of the frame being run, or last run; the first frame runs at 0.</summary>
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);

		/// <summary>From min up to max, max left out.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Keeps its ints in a plain file in the working directory, a line "key=value" each.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
	}

	public enum KeyCode { W, A, S, D }

	/// <summary>Collects what one OnGUI pass draws: a line a label, or a line a horizontal group.</summary>
	public static class GUILayout
	{
		/// <summary>What the last pass drew; a button shows as [its text].</summary>
		public static readonly List<string> Drawn = new List<string>();
		static bool clicked, horizontal;

		/// <summary>The host clicks the button on the next pass.</summary>
		public static void Click() => clicked = true;

		public static void Label(string text) => Draw(text);

		public static void BeginHorizontal() { Drawn.Add(""); horizontal = true; }

		public static void EndHorizontal() => horizontal = false;

		public static bool Button(string text)
		{
			Draw("[" + text + "]");
			return clicked;
		}

		static void Draw(string text)
		{
			if (horizontal) { Drawn[Drawn.Count - 1] = (Drawn[Drawn.Count - 1] + " " + text).TrimStart(); }
			else { Drawn.Add(text); }
		}

		internal static void Pass(IEnumerable<Component> components)
		{
			Drawn.Clear();
			foreach (Component component in components) { Engine.Call(component, "OnGUI"); }
			clicked = false;
		}
	}

	public static class Application
	{
		/// <summary>There is no browser here: prints the address.</summary>
		public static void OpenURL(string url) => System.Console.WriteLine("OpenURL " + url);
	}

	public static class Input
	{
		/// <summary>True for the keys the host pressed, on that frame only.</summary>
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	/// <summary>The host's side: the scene, its frames, and the keys pressed for the next frame.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float at)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
		static int frames;

		/// <summary>Starts a new, empty scene at time 0.</summary>
		public static void Reset()
		{
			objects.Clear();
			keys.Clear();
			doomed.Clear();
			routines.Clear();
			frames = 0;
			Time.time = 0;
		}

		/// <summary>An object kept outside the scene, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, false);

		public static void Press(KeyCode key) => keys.Add(key);

		/// <summary>
		/// One frame: Awake on each new component, then Start, then Update on the live ones, then the
		/// coroutines whose wait has passed, then the objects destroyed so far go, then OnGUI.
		/// </summary>
		public static void Frame()
		{
			Time.time = frames * Time.deltaTime;
			List<Component> fresh;
			while ((fresh = Live(false)).Count > 0)
			{
				foreach (Component component in fresh.Where(c => !c.awoken)) { component.awoken = true; Call(component, "Awake"); }
				foreach (Component component in fresh) { component.started = true; Call(component, "Start"); }
			}
			foreach (Component component in Live(true)) { Call(component, "Update"); }
			foreach (var waiting in routines.ToList())
			{
				if (waiting.frame < frames && Time.time >= waiting.at)
				{
					routines.Remove(waiting);
					Resume(waiting.owner, waiting.routine);
				}
			}
			doomed.ForEach(Object.Remove);
			doomed.Clear();
			GUILayout.Pass(Live(true));
			keys.Clear();
			frames++;
		}

		static List<Component> Live(bool started) => objects.SelectMany(o => o.components).Where(c => c.started == started).ToList();

		internal static void Call(Component component, string name)
		{
			if (component.destroyed) { return; }
			var key = (component.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
			}
			method?.Invoke(component, null);
		}

		/// <summary>Runs the routine to its next yield, unless its object is gone.</summary>
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.destroyed && routine.MoveNext())
			{
				float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				routines.Add((owner, routine, frames, Time.time + wait));
			}
		}
	}
}
