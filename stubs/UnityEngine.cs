// Plain stand-in for the Unity engine, not Unity itself: only the types and members that the four
// scripts in src/ call, plus the least the host (example/) needs to build a scene and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum KeyCode { Space, Escape, RightArrow, LeftArrow, D, A, Keypad6, Keypad4 }
	public enum Space { World }
	public enum ForceMode { Force }

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0.0f, 0.0f, 0.0f); } }
		public static Vector3 right { get { return new Vector3 (1.0f, 0.0f, 0.0f); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Matrix4x4 {
		public Vector3 position, scale;
		public static Matrix4x4 TRS (Vector3 t, Quaternion r, Vector3 s) { return new Matrix4x4 { position = t, scale = s }; }
	}
	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
	}

	/// <summary>
	/// A fixed, settable step of 0.02 s, unlike Unity, where deltaTime is read-only and varies from
	/// frame to frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.02f; }
	public static class Screen { public static int width = 480, height = 262; }
	public static class Debug { public static void Log (object m) { Console.WriteLine (m); } }
	public static class Application {
		public static bool quit;
		public static void Quit () { quit = true; }
	}
	public static class Random {
		static System.Random r = new System.Random ();
		public static float Range (float min, float max) { return min + (float)r.NextDouble () * (max - min); }
	}
	public static class Input {
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static bool GetKey (KeyCode k) { return keys.Contains (k); }
	}
	public static class GUI {
		public static Matrix4x4 matrix;
		public static List<string> labels = new List<string> ();
		public static void Label (Rect r, string text) { labels.Add (text); }
	}

	public class GameObject {
		public static List<GameObject> all = new List<GameObject> ();
		public string tag;
		public List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string tag) {
			this.tag = tag;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		/// <summary>
		/// A tag with no match gives null here, unlike Unity, which throws when the tag is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return all.Find (g => g.tag == tag); }
		/// <summary>
		/// Only a null check; Unity also counts destroyed objects as false.
		/// </summary>
		public static implicit operator bool (GameObject g) { return (object)g != null; }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}
	public class Transform : Component {
		public Vector3 position;
		public void Translate (Vector3 v, Space s) { position += v; }
	}
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1.0f;
		public void AddForce (Vector3 f, ForceMode m) { velocity += f * (Time.deltaTime / mass); }
	}
	// A box of this size, centred on the object's position.
	public class Collider : Component { public Vector3 size; }
	public class MonoBehaviour : Component { internal bool started; }

	// The host's frame: Start once on each new behaviour, Update, physics, OnGUI.
	public static class Engine {
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)> ();

		static void Send (MonoBehaviour b, string name, params object[] args) {
			MethodInfo m = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke (b, args);
		}

		static bool Overlap (GameObject a, GameObject b) {
			Vector3 p = a.transform.position, q = b.transform.position;
			Vector3 s = a.GetComponent<Collider> ().size, t = b.GetComponent<Collider> ().size;
			return Math.Abs (p.x - q.x) * 2 < s.x + t.x && Math.Abs (p.y - q.y) * 2 < s.y + t.y && Math.Abs (p.z - q.z) * 2 < s.z + t.z;
		}

		public static void Frame () {
			List<MonoBehaviour> all = GameObject.all.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in all.Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			foreach (MonoBehaviour b in all) Send (b, "Update");
			foreach (GameObject g in GameObject.all.Where (g => g.rigidbody != null)) {
				// Velocity moves the object with no gravity, unlike a default Unity Rigidbody.
				g.transform.position += g.rigidbody.velocity * Time.deltaTime;
				foreach (GameObject o in GameObject.all.Where (o => o != g && o.GetComponent<Collider> () != null)) {
					if (!Overlap (g, o)) {
						touching.Remove ((g, o));
					} else if (touching.Add ((g, o))) {
						// Only the moving object's behaviours hear OnTriggerEnter, and no collider
						// needs to be a trigger; Unity sends the message to both objects and
						// requires a trigger.
						foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ()) Send (b, "OnTriggerEnter", o.GetComponent<Collider> ());
					}
				}
			}
			GUI.labels.Clear ();
			foreach (MonoBehaviour b in all) Send (b, "OnGUI");
		}
	}
}
