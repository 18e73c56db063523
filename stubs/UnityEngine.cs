// Stand-in for the Unity engine (UnityEngine), which is not on these machines: only the members the
// scripts call, doing the real work in memory, and Engine, the player loop that the host drives.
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
		internal bool destroyed;

		// Like the engine, a destroyed object tests false though the reference is still set.
		public static implicit operator bool (Object o)
		{
			return o is not null && !o.destroyed;
		}
		public static void Destroy (Object o)
		{
			if (o is GameObject g) {
				foreach (Transform c in g.transform)
					Destroy (c.gameObject);
				g.transform.parent = null;
				Engine.objects.Remove (g);
				g.components.ForEach (c => c.destroyed = true);
				g.destroyed = true;
			}
		}
		public static T FindObjectOfType<T> () where T : Component
		{
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			foreach (Type t in types)
				AddComponent (t);
			Engine.objects.Add (this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		// Finds a child by a path of names, "a/b/c", inactive children included; null when none.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			// Runs to its first yield at once, as the engine does.
			if (c.Step ())
				Engine.coroutines.Add (c);
			return c;
		}
		// Calls the named method once, after time seconds of scaled time.
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}
		public static void print (object message) { Debug.Log (message); }
		// Like the engine, an exception in a message is logged and the frame goes on.
		internal void Call (string methodName)
		{
			try {
				GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (this, null);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;

		// Moves on when what it waits for is over; false once the routine has ended.
		internal bool Step ()
		{
			if (routine.Current is CustomYieldInstruction wait && wait.keepWaiting)
				return true;
			return routine.MoveNext ();
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public class WaitForSeconds : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSeconds (float seconds) { until = now + seconds; }
		protected virtual float now { get { return Time.time; } }
		public override bool keepWaiting { get { return now < until; } }
	}
	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime (float seconds) : base (seconds) { }
		protected override float now { get { return Time.realtimeSinceStartup; } }
	}

	public class AsyncOperation
	{
		public bool isDone;
		internal int level, framesLeft = 60;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int loadedLevel;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The environment scene is not part of this code: it stands here as an empty root of its name.
		public static void LoadLevelAdditive (string name) { new GameObject (name); }
		public static AsyncOperation LoadLevelAsync (int index)
		{
			Engine.loading = new AsyncOperation { level = index };
			return Engine.loading;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get { return (float)Engine.scaledTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
	}

	public static class PlayerPrefs
	{
		// Saved in memory; stand-in only: the host reads every key from here.
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int> (StringComparer.Ordinal);
		public static int GetInt (string key) { return values.TryGetValue (key, out int v) ? v : 0; }
		public static void SetInt (string key, int value) { values [key] = value; }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static void SetQualityLevel (int index) { level = index; }
		public static int GetQualityLevel () { return level; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		public void Play () { isPlaying = clip != null; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Handheld
	{
		public static void Vibrate () { Console.WriteLine ("the device vibrates"); }
	}

	public class HideInInspector : Attribute
	{
	}
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height) { }
	}
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	/// <summary>
	/// Stand-in only: the player loop the host drives, a frame a call, 60 frames a second. A frame:
	/// Awake once, then Start once, then Update on the components of active objects; then
	/// coroutines and due Invokes; then loads, which end after 60 frames.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<(MonoBehaviour owner, string methodName, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static AsyncOperation loading;
		internal static double scaledTime, realTime;
		// Builds the scene that a load ends on, as the engine loads it from disk.
		public static Action<int> sceneBuilder;

		public static void Frame ()
		{
			scaledTime += Time.timeScale / 60.0;
			realTime += 1 / 60.0;
			foreach (MonoBehaviour m in Live ().Where (m => !m.awoken)) {
				m.awoken = true;
				m.Call ("Awake");
			}
			foreach (MonoBehaviour m in Live ().Where (m => m.enabled && !m.started)) {
				m.started = true;
				m.Call ("Start");
			}
			foreach (MonoBehaviour m in Live ().Where (m => m.enabled))
				m.Call ("Update");
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.owner.destroyed || !c.Step ())
					coroutines.Remove (c);
			}
			foreach (var i in invokes.Where (i => i.at <= Time.time).ToList ()) {
				invokes.Remove (i);
				if (!i.owner.destroyed)
					i.owner.Call (i.methodName);
			}
			if (loading != null && --loading.framesLeft <= 0) {
				AsyncOperation done = loading;
				loading = null;
				foreach (GameObject g in objects.ToList ())
					Object.Destroy (g);
				coroutines.Clear ();
				invokes.Clear ();
				done.isDone = true;
				Application.loadedLevel = done.level;
				sceneBuilder?.Invoke (done.level);
			}
		}
		static List<MonoBehaviour> Live ()
		{
			return objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
		}
		// Clears every loaded object and saved value, for a fresh run.
		public static void Reset ()
		{
			objects.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			loading = null;
			scaledTime = realTime = 0;
			PlayerPrefs.values.Clear ();
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			QualitySettings.SetQualityLevel (2);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
