// Stand-in for the Unity engine, the host that can't be had here: the types and members that the
// game's scripts call, doing the host's part plainly. There is no physics and no renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>Clones the object's GameObject with its children and components; references inside
		/// the clone point at the clone's own parts.</summary>
		public static T Instantiate<T> (T original) where T : Object {
			var go = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<object, object>();
			// Unlike Unity, whose Instantiate without a parent puts the clone at the scene root
			// and adds "(Clone)" to its name, this keeps the original's parent and name.
			var copy = Clone(go, go.transform.parent, map);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var v = f.GetValue(c);
						if (v is Object && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
						else if (v is Object[] array) {
							array = (Object[])array.Clone();
							for (int i = 0; i < array.Length; i++)
								if (array[i] is Object && map.TryGetValue(array[i], out mapped)) array[i] = (Object)mapped;
							f.SetValue(c, array);
						}
					}
			Host.Refresh(copy);
			return (T)map[original];
		}

		static GameObject Clone (GameObject o, Transform parent, Dictionary<object, object> map) {
			var c = new GameObject(o.name) { tag = o.tag, active = o.active };
			map[o] = c;
			map[o.transform] = c.transform;
			c.transform.parent = parent;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localScale = o.transform.localScale;
			c.transform.rotation = o.transform.rotation;
			foreach (var comp in o.components.Skip(1)) {
				// A shallow copy: every field is copied, so a list or other reference that isn't
				// an Object stays shared with the original, while Unity builds the copy by
				// serialization.
				var k = (Component)comp.MemberwiseClone();
				k.gameObject = c;
				if (k is MonoBehaviour m) m.awoken = m.started = m.enabledState = false;
				c.components.Add(k);
				map[comp] = k;
			}
			foreach (var child in o.transform.children) Clone(child.gameObject, c.transform, map);
			return c;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject (string name = "GameObject") {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { active = value; Host.Refresh(this); }
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add(c);
			Host.Refresh(this);
			return c;
		}
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }
		public T GetComponentInParent<T> () {
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() != null) return t.GetComponent<T>();
			return default(T);
		}
		/// <summary>
		/// Inactive objects, itself included, are searched too, unlike Unity's default, which only
		/// returns components on active objects.
		/// </summary>
		public T GetComponentInChildren<T> () {
			if (GetComponent<T>() != null) return GetComponent<T>();
			foreach (var child in transform.children)
				if (child.GetComponentInChildren<T>() != null) return child.GetComponentInChildren<T>();
			return default(T);
		}
		/// <summary>Calls the method of that name, private ones too, on each script of the object.</summary>
		public void SendMessage (string methodName, object value = null) {
			// A name that no script defines is skipped silently, while Unity's default
			// RequireReceiver option logs an error.
			foreach (var m in GetComponents<MonoBehaviour>()) Host.Call(m, methodName, value);
		}
		/// <summary>
		/// An unknown tag just finds nothing here, while Unity throws for a tag that isn't defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T>(); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started, enabledState;
		public static void print (object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// localPosition is kept, so the world position moves with the new parent, while
			// Unity's parent setter keeps the world position.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
		/// <summary>
		/// Rotation plays no part: unlike Unity, a parent's rotation never turns its children's
		/// positions.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) { localPosition = value; return; }
				Vector3 d = value - parent.position, s = parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static Vector3 operator * (float k, Vector3 a) { return a * k; }
		public static Vector3 operator / (Vector3 a, float k) { return a * (1 / k); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		/// <summary>A critically damped spring toward target over about smoothTime seconds.</summary>
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
			// Unlike Unity's SmoothDamp there is no maxSpeed and no check that stops the result
			// from passing the target.
			float omega = 2 / Mathf.Max(0.0001f, smoothTime), x = omega * Time.deltaTime;
			float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target, temp = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}
		public override string ToString () { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	/// <summary>Rotation about the screen's axis only: the game is flat.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Sin (float f) { return (float)System.Math.Sin(f); }
		public static float Cos (float f) { return (float)System.Math.Cos(f); }
		public static float Atan2 (float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Sqrt (float f) { return (float)System.Math.Sqrt(f); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState (int seed) { random = new System.Random(seed); }
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static int Range (int min, int max) { return min < max ? random.Next(min, max) : min; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public struct Rect { public float x, y, width, height; }

	/// <summary>Advanced by Host.Frame; deltaTime is scaled by timeScale.</summary>
	public static class Time
	{
		public static float deltaTime, time, timeSinceLevelLoad, timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, while Unity reports the real window or device size.
		/// </summary>
		public static int width = 960, height = 640;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>This machine's, unless a test's own call sets it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static List<string> openedURLs = new List<string>();
		/// <summary>
		/// Only logs and records the address, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log("OpenURL " + url); openedURLs.Add(url); }
	}

	public static class Debug
	{
		public static void Log (object message) { System.Console.WriteLine(message); }
	}

	/// <summary>Keeps its values in memory.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static string GetString (string key) { return values.TryGetValue(key, out var v) ? (string)v : ""; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void DeleteAll () { values.Clear(); }
	}

	/// <summary>An orthographic camera looking down the z axis.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public static Camera main { get { var o = GameObject.FindGameObjectWithTag("MainCamera"); return o ? o.GetComponent<Camera>() : null; } }
		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 WorldToViewportPoint (Vector3 p) {
			var c = transform.position;
			return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v) {
			var c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
	}

	public class Collider : Component {}
	public class Collider2D : Component {}
	public class SkinnedMeshRenderer : Component {}
	public class SpriteRenderer : Component { public Color color = Color.white; }

	/// <summary>Keeps the last state played and the last trigger set.</summary>
	public class Animator : Component
	{
		public string state, trigger;
		public void Play (string stateName, int layer) { state = stateName; }
		public void SetTrigger (string name) { trigger = name; }
	}

	public class ParticleEmitter : Component
	{
		public int emitted;
		public void Emit () { emitted++; }
	}

	public class AudioClip : Object {}

	/// <summary>Keeps the names of the clips it played while not muted.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, mute;
		public List<string> played = new List<string>();
		/// <summary>
		/// loop is ignored and Play only records the clip's name, as PlayOneShot does, while
		/// Unity's Play keeps repeating a looping clip.
		/// </summary>
		public void Play () { PlayOneShot(clip); }
		public void PlayOneShot (AudioClip c) { if (!mute) played.Add(c.name); }
	}

	public static class JsonUtility
	{
		/// <summary>Fills the public and [SerializeField] fields that the JSON names; an array's
		/// elements of a class type are new instances with their field defaults.</summary>
		public static void FromJsonOverwrite (string json, object target) { Fill(JsonDocument.Parse(json).RootElement, target); }
		static void Fill (JsonElement e, object target) {
			foreach (var p in e.EnumerateObject()) {
				var f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// There is no [Serializable] check here, while Unity's JsonUtility fills a nested
				// class field only when its type is serializable.
				if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
					f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target)));
			}
		}
		static object Read (JsonElement e, System.Type type, object current) {
			if (type.IsArray) {
				var items = e.EnumerateArray().ToList();
				var array = System.Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType(), null), i);
				return array;
			}
			if (type == typeof(bool)) return e.GetBoolean();
			if (type == typeof(string)) return e.GetString();
			if (type.IsEnum) return System.Enum.ToObject(type, e.GetInt32());
			if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type);
			var o = current ?? System.Activator.CreateInstance(type);
			Fill(e, o);
			return o;
		}
	}

	public class PropertyAttribute : System.Attribute {}
	public class HideInInspector : System.Attribute {}
	public class SerializeField : System.Attribute {}
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute (string tooltip) {} }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute (float min, float max) {} }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute (string header) {} }

	/// <summary>The host's part: loads the built scene, plays frames and empties the scene.</summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static bool loaded;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		/// <summary>Runs Awake on every active script, then OnEnable, as a scene loads.</summary>
		public static void Load () {
			loaded = true;
			// Awake runs for every script before any OnEnable, while Unity runs each script's
			// OnEnable right after its Awake.
			foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
				foreach (var m in o.GetComponents<MonoBehaviour>()) Awake(m);
			foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Refresh(o);
		}

		/// <summary>One frame: time advances, then Start runs once and Update on every active script.</summary>
		public static void Frame (float seconds = 1 / 60f) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
			// Only Start and Update run: there is no FixedUpdate, LateUpdate, physics callback or
			// coroutine step as in a Unity frame.
			foreach (var m in live)
				if (m.enabledState && !m.started) { m.started = true; Call(m, "Start"); }
			foreach (var m in live)
				if (m.enabledState) Call(m, "Update");
		}

		/// <summary>Destroys every object, as a new scene starts.</summary>
		public static void Clear () {
			foreach (var m in objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(m => m.awoken).ToList()) {
				if (m.enabledState) Call(m, "OnDisable");
				Call(m, "OnDestroy");
			}
			foreach (var o in objects) {
				o.destroyed = true;
				foreach (var c in o.components) c.destroyed = true;
			}
			objects.Clear();
			loaded = false;
			// Unlike a Unity scene load, this also sets Time.time back to 0 and timeScale back to
			// 1.
			Time.time = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		internal static void Refresh (GameObject o) {
			if (!loaded) return;
			foreach (var m in o.GetComponents<MonoBehaviour>()) {
				bool on = o.activeInHierarchy;
				if (on) Awake(m);
				if (on != m.enabledState) {
					m.enabledState = on;
					Call(m, on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (var child in o.transform.children.ToList()) Refresh(child.gameObject);
		}

		static void Awake (MonoBehaviour m) {
			if (m.awoken) return;
			m.awoken = true;
			Call(m, "Awake");
		}

		internal static void Call (MonoBehaviour m, string name, object arg = null) {
			var key = (m.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
