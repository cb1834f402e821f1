// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only
// the members that the game's scripts call, plus Engine, the host's side of the player loop. It
// keeps objects, components, the Awake/OnEnable/Start/Update/OnDisable calls, coroutines, scaled
// time and PlayerPrefs in memory. Nothing is rendered, simulated or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// The first component of that type or a subtype on an active GameObject.
		/// </summary>
		public static Object FindObjectOfType (Type type)
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		private bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour && Engine.running && activeInHierarchy) {
				(c as MonoBehaviour).Wake ();
			}
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		/// <summary>
		/// Self and every descendant, active or not.
		/// </summary>
		public T[] GetComponentsInChildren<T> ()
		{
			return components.OfType<T> ().Concat (transform.children.SelectMany (t => t.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }

		/// <summary>
		/// Behaviours that become active get Awake (once) and OnEnable; those that stop being
		/// active get OnDisable.
		/// </summary>
		public void SetActive (bool value)
		{
			MonoBehaviour[] scripts = GetComponentsInChildren<MonoBehaviour> ();
			bool[] before = scripts.Select (b => b.gameObject.activeInHierarchy).ToArray ();
			active = value;
			for (int i = 0; Engine.running && i < scripts.Length; i++) {
				bool now = scripts [i].gameObject.activeInHierarchy;
				if (now && !before [i]) {
					scripts [i].Wake ();
				} else if (!now && before [i] && scripts [i].enabled) {
					scripts [i].Call ("OnDisable");
				}
			}
		}

		/// <summary>
		/// Calls the method of that name on every script of this GameObject that has one.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) {
				b.Call (methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
	}

	/// <summary>
	/// Position and rotation are world values; a parent only orders the children.
	/// </summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public Transform GetChild (int index) { return children [index]; }

		public Vector3 forward {
			get {
				double x = rotation.eulerAngles.x * Math.PI / 180, y = rotation.eulerAngles.y * Math.PI / 180;
				return new Vector3 ((float)(Math.Cos (x) * Math.Sin (y)), (float)-Math.Sin (x), (float)(Math.Cos (x) * Math.Cos (y)));
			}
		}

		public void Rotate (Vector3 eulers) { rotation.eulerAngles = rotation.eulerAngles + eulers; }

		/// <summary>
		/// Turns forward toward the target's position.
		/// </summary>
		public void LookAt (Transform target)
		{
			double x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
			rotation.eulerAngles = new Vector3 ((float)(-Math.Atan2 (y, Math.Sqrt (x * x + z * z)) * 180 / Math.PI), (float)(Math.Atan2 (x, z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})"); }
	}

	/// <summary>
	/// A rotation kept as Euler angles in degrees.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public class Behaviour : Component
	{
		private bool on = true;

		public bool enabled {
			get { return on; }
			set {
				bool changed = on != value;
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (changed && b != null && b.awoken && gameObject.activeInHierarchy) {
					b.Call (value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal object Call (string methodName, params object[] args)
		{
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Wake ()
		{
			if (!awoken) {
				awoken = true;
				Call ("Awake");
			}
			if (enabled) {
				Call ("OnEnable");
			}
		}

		/// <summary>
		/// Runs the first step at once; the rest run in the frames that follow.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			Engine.Routine r = new Engine.Routine { owner = this, name = methodName, steps = (IEnumerator)Call (methodName) };
			Engine.routines.Add (r);
			Engine.Advance (r);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Engine.Routine r in Engine.routines.Where (r => r.owner == this && r.name == methodName)) {
				r.stopped = true;
			}
		}
	}

	/// <summary>
	/// The host's side of the player loop, which the Unity player runs between the scripts' calls.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public int frame;
			public float until = -1;
			public bool stopped;
		}

		internal static List<Routine> routines = new List<Routine> ();
		internal static bool running;
		private static int frame;

		/// <summary>
		/// Forgets every object, coroutine and stored value, as a fresh start of the player.
		/// </summary>
		public static void Reset ()
		{
			GameObject.all.Clear ();
			routines.Clear ();
			PlayerPrefs.ints.Clear ();
			running = false;
			frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
		}

		/// <summary>
		/// Starts the built scene: Awake and OnEnable on every active behaviour.
		/// </summary>
		public static void Start ()
		{
			running = true;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken && b.gameObject.activeInHierarchy)) {
				b.Wake ();
			}
		}

		/// <summary>
		/// One frame: scaled time advances by deltaTime x Time.timeScale, then Start (once, before
		/// the first Update), Update and the coroutines that are due run.
		/// </summary>
		public static void Step (float deltaTime)
		{
			frame++;
			Time.time += deltaTime * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					b.Call ("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started && b.isActiveAndEnabled) {
					b.Call ("Update");
				}
			}
			foreach (Routine r in routines.ToArray ()) {
				if (!r.stopped && (r.until < 0 ? frame > r.frame : Time.time >= r.until)) {
					Advance (r);
				}
			}
			routines.RemoveAll (r => r.stopped);
		}

		private static MonoBehaviour[] Behaviours () { return GameObject.all.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray (); }

		internal static void Advance (Routine r)
		{
			if (!r.steps.MoveNext ()) {
				r.stopped = true;
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.frame = frame;
			r.until = wait == null ? -1 : Time.time + wait.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// Scaled game time since the start, in seconds.
		/// </summary>
		public static float time { get; internal set; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) { return ints.TryGetValue (key, out int value) ? value : defaultValue; }
		public static void SetInt (string key, int value) { ints [key] = value; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Keeps what it was asked to play, in order; no sound is made.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool mute, loop, isPlaying;
		public AudioClip clip;
		public List<AudioClip> played = new List<AudioClip> ();

		public void Play ()
		{
			isPlaying = true;
			played.Add (clip);
		}

		public void PlayOneShot (AudioClip clip) { played.Add (clip); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		private float fill = 1;

		public float fillAmount { get { return fill; } set { fill = Math.Clamp (value, 0, 1); } }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Loads nothing: it records and logs the scene that was asked for.
	/// </summary>
	public static class SceneManager
	{
		public static string lastRequested;

		public static void LoadScene (string sceneName)
		{
			lastRequested = sceneName;
			Debug.Log ("LoadScene " + sceneName);
		}
	}
}
