// Stand-in for the part of Unity 4's engine API that the scripts and the start call. Unity is the host
// and can't run here: this keeps a scene of GameObjects in memory and runs its frames, and draws nothing.
// Its own members, for the host's part: Application.Frame, Application.requestedLevel, Input.keys and
// GameObject.scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Components of type T on active objects.
		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		// Fills each empty public field of a [Serializable] class type, as Unity's serializer does.
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			foreach (FieldInfo f in typeof(T).GetFields())
				if (f.GetValue(c) == null && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		string path { get { return (transform.parent == null ? "" : transform.parent.gameObject.path) + "/" + name; } }

		// An active object by name, or by a path through the hierarchy ("/" first: from a root).
		public static GameObject Find (string name) {
			return scene.FirstOrDefault(g => g.activeInHierarchy && (g.path == name || !name.StartsWith("/") && g.path.EndsWith("/" + name)));
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	// Position and rotation are kept in world space; parent only places the object in the hierarchy.
	public class Transform : Component {
		public Transform parent;
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	// A box of the given size, centred on its transform and aligned with the axes.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class GUISkin : Object {}

	public class HideInInspector : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 forward = new Vector3(0, 0, 1);
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + -b; }
		public static Vector3 operator - (Vector3 a) { return a * -1; }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// Rotates about z, then x, then y, as Unity does.
		public static Quaternion Euler (float x, float y, float z) {
			return Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);
		}

		// A turn of degrees about the unit axis (ax, ay, az).
		static Quaternion Turn (float degrees, float ax, float ay, float az) {
			float half = degrees * (float)Math.PI / 360, s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		// Each angle in 0..360.
		public Vector3 eulerAngles {
			get {
				float ax = (float)Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
				float ay = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float az = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		static float Degrees (float radians) { return (radians * 180 / (float)Math.PI + 360) % 360; }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		// The shorter way from a to b, normalised.
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }

		public static float MoveTowards (float current, float target, float maxDelta) {
			return current + Clamp(target - current, -maxDelta, maxDelta);
		}

		// A critically damped spring towards target by the shorter way round, over one frame.
		public static float SmoothDampAngle (float current, float target, ref float currentVelocity, float smoothTime) {
			float omega = 2 / Math.Max(0.0001f, smoothTime);
			float offset = ((current - target) % 360 + 540) % 360 - 180;
			float decay = (float)Math.Exp(-omega * Time.deltaTime);
			float pull = (currentVelocity + omega * offset) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * pull) * decay;
			return current - offset + (offset + pull) * decay;
		}
	}

	public static class Time {
		public const float deltaTime = 0.02f;
	}

	public enum KeyCode { C, R, Q, UpArrow, DownArrow, LeftShift }

	// A key in keys is down for the frame that runs next, and only that one.
	public static class Input {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }

		public static float GetAxis (string axisName) {
			return axisName != "Vertical" ? 0 : (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color black = new Color { a = 1 };
	}

	// Labels are written to the console.
	public static class GUI {
		public static Color color;
		public static GUISkin skin;
		public static void Label (Rect position, string text) { Console.WriteLine(text); }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key, int defaultValue) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public static class Resources {
		public static void UnloadUnusedAssets () {}
	}

	public struct LayerMask {
		public int value;
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		// The nearest active Collider on the mask's layers that the ray enters within maxDistance.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit { distance = maxDistance };
			bool hit = false;
			direction = direction * (1 / direction.magnitude);
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				float enter = 0, exit = hitInfo.distance;
				for (int i = 0; i < 3; i++) {
					float low = (c.transform.position[i] - c.size[i] / 2 - origin[i]) / direction[i];
					float high = (c.transform.position[i] + c.size[i] / 2 - origin[i]) / direction[i];
					enter = Math.Max(enter, Math.Min(low, high));
					exit = Math.Min(exit, Math.Max(low, high));
				}
				if (enter > 0 && enter <= exit) {
					hitInfo.distance = enter;
					hit = true;
				}
			}
			return hit;
		}
	}

	public static class Application {
		// The level that LoadLevel asked for, a name or an index; the host loads it after the frame.
		public static object requestedLevel;
		public static int loadedLevel { get { return 0; } }
		public static void LoadLevel (string name) { requestedLevel = name; }
		public static void LoadLevel (int index) { requestedLevel = index; }

		// One frame: Start once on each enabled behaviour of an active object that hasn't started, the
		// host's events, then Update and OnGUI on those enabled; the keys are let go after it.
		public static void Frame (Action events) {
			foreach (MonoBehaviour b in Enabled()) {
				if (!b.started) Call(b, "Start");
				b.started = true;
			}
			events();
			foreach (MonoBehaviour b in Enabled()) Call(b, "Update");
			foreach (MonoBehaviour b in Enabled()) Call(b, "OnGUI");
			Input.keys.Clear();
		}

		static IEnumerable<MonoBehaviour> Enabled () {
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled);
		}

		static void Call (MonoBehaviour b, string method) {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}
	}
}
