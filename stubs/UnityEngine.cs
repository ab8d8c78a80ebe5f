// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that the scripts and
// the example call, behaving plainly as the engine does. The example plays the host that runs frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object { public string name; }

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		// Pending Invoke calls: the host runs each once scaled game time reaches its due time.
		public static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)> ();
		public void Invoke (string methodName, float time) { invokes.Add ((this, methodName, Time.time + time)); }
		public void CancelInvoke () { invokes.RemoveAll (i => i.target == this); }
	}

	public class StateMachineBehaviour {
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
	}

	public struct AnimatorStateInfo {}

	public class Animator : Behaviour {
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public string trigger;
		// The behaviour on the state that each bool parameter drives, as the animator controller wires it.
		public Dictionary<string, StateMachineBehaviour> states = new Dictionary<string, StateMachineBehaviour> ();

		public void SetBool (string name, bool value) {
			bool was = bools.TryGetValue (name, out var b) && b;
			bools [name] = value;
			if (was == value || !states.TryGetValue (name, out var state)) return;
			if (value) state.OnStateEnter (this, new AnimatorStateInfo (), 0);
			else state.OnStateExit (this, new AnimatorStateInfo (), 0);
		}
		public void SetTrigger (string name) { trigger = name; }
	}

	public class GameObject : Object {
		// The objects of the loaded scene; the host clears it when it loads another.
		public static List<GameObject> all = new List<GameObject> ();
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () { return GetComponents<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Transform : Component {
		/// <summary>
		/// These are independent fields here: setting forward turns nothing, and a child's position
		/// does not follow its parent, unlike Unity's linked transform.
		/// </summary>
		public Vector3 position, localEulerAngles, forward;
		public Quaternion rotation;
		public Transform parent;
		List<Transform> children = new List<Transform> ();

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		/// <summary>
		/// The previous parent keeps this child in its list here, unlike Unity, which detaches it
		/// first.
		/// </summary>
		public void SetParent (Transform p) { parent = p; p.children.Add (this); }
	}

	public class SphereCollider : Component { public float radius = 0.5f; }

	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics {
		// The nearest sphere collider of an active object that the ray (a unit direction) meets ahead.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit ();
			float best = float.MaxValue;
			foreach (var c in GameObject.all.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<SphereCollider> ()).Where (c => c != null)) {
				Vector3 oc = c.transform.position + origin * -1;
				float along = Vector3.Dot (oc, direction), gap = c.radius * c.radius - Vector3.Dot (oc, oc) + along * along;
				float t = along - (float)Math.Sqrt (gap);
				if (gap >= 0 && t >= 0 && t < best) {
					best = t;
					hit.transform = c.transform;
					hit.point = origin + direction * t;
				}
			}
			return hit.transform != null;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Math.Clamp (t, 0, 1); return a * (1 - t) + b * t; }
	}

	public struct Quaternion {}

	public struct Color { public static Color red; }

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1); }
	}

	public static class Debug {
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) {}
	}

	public class Sprite : Object {}

	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) {} }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen { public static int sleepTimeout; }

	public static class AudioListener { public static bool pause; }

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory here and are gone when the process ends, unlike Unity, which
		/// saves them between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) { return ints.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Time {
		public static float timeScale = 1, time, unscaledDeltaTime = 0.02f;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class Application {
		public static int loadedLevel, levelCount, requestedLevel = -1;
		public static bool hasQuit;

		// The host loads the requested build index after the frame.
		public static void LoadLevel (int index) {
			if (index >= 0 && index < levelCount) requestedLevel = index;
			else Console.WriteLine ("no scene " + index + " in the build");
		}
		public static void LoadLevelAsync (int index) { LoadLevel (index); }
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
		public static void Quit () { Console.WriteLine ("quit"); hasQuit = true; }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static KeyCode? keyDown;
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour { public Sprite sprite; }

	public class Text : Behaviour { public string text; }

	public class Button : Behaviour {
		public bool interactable = true;
		public Image image { get { return GetComponent<Image> (); } }
	}
}
