// Stand-in for the Unity engine, which can't be had here: only the members the game calls, and a plain
// frame loop (Engine) that does the host's part: start the scene, run frames, send the pause message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
#pragma warning disable 660, 661

namespace UnityEngine {
	/// <summary>
	/// Imitates the Unity members the game and tests use, on top of a host loop (Engine) that keeps
	/// every object, component and coroutine in static lists. FindObjectOfType here returns the
	/// first match among all components, inactive ones included, whereas Unity's skips inactive
	/// objects.
	/// </summary>
	public class Object {
		public string name;
		internal bool destroyed;
		public static Object FindObjectOfType(Type type) { return Engine.components.FirstOrDefault(type.IsInstanceOfType); }
		// As in Unity, an object of an unloaded scene equals null.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public class GameObject : Object {
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; Engine.objects.Add(this); transform = AddComponent<Transform>(); }
		/// <summary>
		/// This only sets the flag; Unity would also call OnDisable or OnEnable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		/// <summary>
		/// Unity calls Awake at once on a component added to an active object; here Awake runs only
		/// when Engine.Start or a message calls it.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeSelf); }
		public void SendMessage(string method, object value = null) {
			bool received = false;
			foreach (Component c in components.ToList())
				received |= Engine.Invoke(c, method, value);
			if (!received) Debug.LogWarning("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Collider : Component { public bool enabled = true; }

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) { Run(routine, null); }
		public void StartCoroutine(string method) { Run((IEnumerator)GetType().GetMethod(method).Invoke(this, null), method); }
		public void StopCoroutine(string method) { Engine.routines.RemoveAll(r => r.owner == this && r.name == method); }
		void Run(IEnumerator routine, string method) {
			Engine.Routine r = new Engine.Routine { owner = this, name = method, body = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public static class Mathf { public static float Abs(float f) { return Math.Abs(f); } }

	public static class Time { public static float timeScale = 1, time, deltaTime; }

	/// <summary>
	/// Only two keys exist here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { K, L }

	public static class Input { public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); } }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		/// <summary>
		/// Both of these are plain settable fields here; in Unity they are read-only properties.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CatShipGame");
	}

	// Kept as key=value lines in a file under persistentDataPath, so they outlast the run.
	public static class PlayerPrefs {
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, int> Load() {
			return File.Exists(File_) ? File.ReadAllLines(File_).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}
		public static int GetInt(string key, int defaultValue = 0) { int v; return Load().TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(File_, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
	}

	public class AudioClip : Object { }

	// The sound device: a played clip is logged by name.
	public class AudioSource : Component { public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); } }

	// The renderer: a text shown is logged with its object's name.
	public class TextMesh : Component {
		string shown;
		public string text { get { return shown; } set { shown = value; Debug.Log(name + ": " + value); } }
	}

	// The host's frame loop; not Unity API.
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public float at; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Routine> routines = new List<Routine>();
		internal static KeyCode[] keys = new KeyCode[0];

		// Unloads the scene: OnDisable on every component, then each object equals null.
		public static void Clear() {
			Call("OnDisable");
			foreach (Object o in components.Concat<Object>(objects)) o.destroyed = true;
			objects.Clear();
			components.Clear();
			routines.Clear();
			Time.timeScale = 1;
		}

		public static void Start() { Call("Awake"); Call("OnEnable"); Call("Start"); }

		public static void Frame(float seconds, params KeyCode[] pressed) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			keys = pressed;
			List<Routine> due = routines.ToList();
			Call("Update");
			foreach (Routine r in due)
				if (routines.Contains(r) && r.at <= Time.time) Step(r);
			keys = new KeyCode[0];
		}

		public static void Pause(bool paused) { Call("OnApplicationPause", paused); }

		internal static void Step(Routine r) {
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.at = Time.time + (wait == null ? 0 : wait.seconds);
		}

		static void Call(string method, object value = null) {
			foreach (Component c in components.ToList())
				if (c.gameObject.activeSelf) Invoke(c, method, value);
		}

		// Calls the method by name, a string value converted to its parameter's type (a Transform by its object's name).
		internal static bool Invoke(Component c, string method, object value) {
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length < 2);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			Type type = p.Length > 0 ? p[0].ParameterType : null;
			if (value is string && type != null && type != typeof(string))
				value = type == typeof(Transform) ? GameObject.Find((string)value).transform : Convert.ChangeType(value, type);
			m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new[] { value }, null);
			return true;
		}
	}
}
