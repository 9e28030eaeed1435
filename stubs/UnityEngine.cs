// Stand-in for the Unity engine (UnityEngine, Unity 4 API), the host program the game's scripts run in.
// Not the engine: a plain replacement written from the scripts' calls, with the object model, the frame
// loop (Awake, OnEnable, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, OnDisable,
// OnDestroy), messages, box-based ray casts and a simple rigidbody step. It draws, plays and renders
// nothing. The host side (class Host) runs frames, presses keys and buttons, sets axes, clicks GUI
// buttons and builds each scene the game asks for with Application.LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }
		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) {
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name; }
		public static void Destroy (Object obj, float t = 0f) { Host.Destroy(obj, t); }
		public static void DestroyImmediate (Object obj) { Host.DestroyNow(obj); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType (Type type) {
			return Host.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject () : this("New Game Object") {}
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public GameObject gameObject { get { return this; } }
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive (bool value) {
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type);
			// As the serializer does: a script's serialized field of a [Serializable] class is never null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.GetValue(c) == null && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.Assembly == type.Assembly
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}

		public T GetComponent<T> () where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent (Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : class {
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) {
				list.AddRange(components.OfType<T>());
				foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return list.ToArray();
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			if (activeInHierarchy)
				foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
					received |= Host.Call(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject FindWithTag (string tag) { return Host.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.tag == tag); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject.activeInHierarchy && Host.awoken.Contains(this)) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time }); }
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines () { Host.coroutines.ForEach(c => { if (c.owner == (object)this) c.done = true; }); }
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 local = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	// ---- values ----

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float half = angle * Mathf.Deg2Rad / 2f;
			Vector3 a = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
		}
		// Unity's order: around z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
		public static Quaternion Euler (Vector3 e) { return Euler(e.x, e.y, e.z); }
		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - x * w), m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z);
				Vector3 e = new Vector3((float)Math.Asin(Mathf.Clamp(-m12, -1, 1)), Mathf.Atan2(m02, m22), Mathf.Atan2(m10, m11)) * Mathf.Rad2Deg;
				return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
			}
			set { this = Euler(value); }
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		public static bool operator == (Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
		public static bool operator != (Color p, Color q) { return !(p == q); }
		public override bool Equals (object o) { return o is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString () { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds {
		public Vector3 center, extents;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects (Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
	}

	public struct LayerMask {
		// The project's layer names: Unity's built-in ones.
		public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public int value;
		public static implicit operator int (LayerMask m) { return m.value; }
		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
		public static int NameToLayer (string layerName) { return Array.IndexOf(layerNames, layerName); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
		public static float Floor (float f) { return (float)Math.Floor(f); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat (float t, float length) { return t - Floor(t / length) * length; }
		public static float LerpAngle (float a, float b, float t) {
			float delta = Repeat(b - a, 360f);
			if (delta > 180f) delta -= 360f;
			return a + delta * Clamp01(t);
		}
		public static float MoveTowards (float current, float target, float maxDelta) { return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta; }
	}

	public static class Random {
		static readonly System.Random rng = new System.Random(1);
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static int Range (int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	// ---- input ----

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPlus, KeypadMinus, KeypadEnter,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input {
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis (string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButtonDown (string buttonName) { return down.Contains(buttonName); }
		public static bool GetKey (KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains(key.ToString()); }
		// A key by its name ("r", "return"): the KeyCode of that name, in any case.
		public static bool GetKey (string name) { return held.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)); }
		public static bool GetMouseButton (int button) { return GetKey(KeyCode.Mouse0 + button); }
	}

	// ---- physics ----

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[Flags] public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		protected abstract Bounds LocalBounds ();
		// Axis-aligned world box of the collider (rotation is not followed: the levels' boxes are upright).
		public Bounds bounds {
			get {
				Bounds b = LocalBounds();
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)));
			}
		}
	}
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		protected override Bounds LocalBounds () { return new Bounds(center, size); }
	}
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		protected override Bounds LocalBounds () { return new Bounds(center, Vector3.one * radius * 2); }
	}
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		protected override Bounds LocalBounds () {
			Vector3 size = Vector3.one * radius * 2;
			size[direction] = Math.Max(height, radius * 2);
			return new Bounds(center, size);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f, drag;
		public bool useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		internal Vector3 force;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce (Vector3 f) { force += f; }
		// One physics step: forces, gravity and drag change the velocity, the velocity moves the body, and a
		// falling body comes to rest on top of a solid box it reaches (the only collision response).
		internal void Step (float dt) {
			if (!gameObject.activeInHierarchy) { force = Vector3.zero; return; }
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			force = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			position += velocity * dt;
			Collider own = collider;
			if (!own || own.isTrigger || velocity.y >= 0) return;
			foreach (Collider other in Physics.Solid())
				if (other != own && !other.GetComponent<Rigidbody>() && own.bounds.Intersects(other.bounds) && own.bounds.center.y >= other.bounds.max.y) {
					position += Vector3.up * (other.bounds.max.y - own.bounds.min.y);
					velocity.y = 0;
				}
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static IEnumerable<Collider> Solid () {
			return Host.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.isTrigger).ToList();
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			Vector3 dir = direction.normalized;
			foreach (GameObject g in Host.objects.ToList())
				if (g && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					foreach (Collider c in g.components.OfType<Collider>())
						if (c.enabled) RayBox(origin, dir, c, distance, ref hitInfo);
			return hitInfo.collider != null;
		}
		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		// Slab test of a ray against the collider's box; keeps the nearest hit. A ray starting inside a box misses it.
		static void RayBox (Vector3 o, Vector3 d, Collider c, float maxDistance, ref RaycastHit hit) {
			Bounds b = c.bounds;
			float near = 0, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-8f) {
					if (o[i] < b.min[i] || o[i] > b.max[i]) return;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
				if (near > far) return;
			}
			if (axis < 0 || near >= hit.distance) return;
			Vector3 normal = Vector3.zero;
			normal[axis] = -Math.Sign(d[axis]);
			hit = new RaycastHit { point = o + d * near, normal = normal, distance = near, collider = c };
		}
	}

	// ---- components without a model of their own ----

	public class Renderer : Component { public bool enabled = true; }
	public class ParticleSystem : Component {
		public void Play () {}
		public void Stop () {}
	}

	public class Camera : Behaviour {
		public static Camera main { get { return Host.objects.Where(g => g && g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); } }
	}

	public class AudioClip : Object {}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		void OnEnable () { if (playOnAwake && clip) Play(); }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f) {}
	}
	public static class AudioListener {
		public static bool pause;
		public static float volume = 1f;
	}

	public struct AnimatorStateInfo {
		internal string stateName;
		public bool IsName (string name) { return stateName == name; }
	}
	// Keeps the parameters and layer weights the scripts set; the state is the one Play last named.
	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		public float speed = 1f;
		public int layerCount = 1;
		public void SetBool (string name, bool value) { parameters[name] = value; }
		public bool GetBool (string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public void SetLayerWeight (int layer, float weight) { weights[layer] = weight; }
		public float GetLayerWeight (int layer) { float w; return weights.TryGetValue(layer, out w) ? w : layer == 0 ? 1f : 0f; }
		public void Play (string stateName, int layer = 0) { states[layer] = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { string s; states.TryGetValue(layer, out s); return new AnimatorStateInfo { stateName = s }; }
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layer) { return new AnimatorStateInfo(); }
	}

	public class Texture : Object {}
	public class Texture2D : Texture {
		public static Texture2D whiteTexture { get; } = new Texture2D();
	}

	// ---- application, screen, settings ----

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		// The scene asked for is built at the end of the frame, after the current one is cleared.
		public static void LoadLevel (string name) { Host.pendingLevel = name; }
		public static void LoadLevel (int index) { Host.pendingLevel = index.ToString(); }
	}

	public struct Resolution { public int width, height; }
	public static class Screen {
		public static Resolution currentResolution { get; } = new Resolution { width = 1280, height = 720 };
		public static int width { get { return currentResolution.width; } }
		public static int height { get { return currentResolution.height; } }
	}

	public static class iPhoneSettings { public static bool screenCanDarken; }

	public static class QualitySettings {
		static int level = 2;
		public static void SetQualityLevel (int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel () { return level; }
	}

	// Kept in memory for the life of the process, as the device keeps them between runs.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T> (string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt (string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void SetInt (string key, int value) { values[key] = value; }
	}

	// ---- GUI: nothing is drawn; the texts of a frame are kept, and a host click presses the button with that text ----

	public static class GUI {
		public static Color color = Color.white;
		public static bool Button (Rect position, string text) { Host.guiTexts.Add(text); return text == Host.clickedButton; }
		public static void Box (Rect position, string text) { Host.guiTexts.Add(text); }
		public static void Label (Rect position, string text) { Host.guiTexts.Add(text); }
		public static void DrawTexture (Rect position, Texture image) {}
	}
	public static class GUILayout {
		public static void Label (string text) { Host.guiTexts.Add(text); }
		public static void Space (float pixels) {}
	}
	public static class GUIUtility { public static int hotControl; }

	// ---- editor drawing and the console ----

	public static class Gizmos {
		public static Color color;
		public static void DrawCube (Vector3 center, Vector3 size) {}
		public static void DrawWireCube (Vector3 center, Vector3 size) {}
		public static void DrawSphere (Vector3 center, float radius) {}
		public static void DrawWireSphere (Vector3 center, float radius) {}
		public static void DrawLine (Vector3 from, Vector3 to) {}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		public static void DrawLine (Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) {}
	}

	// ---- attributes ----

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) {} }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0, m_Type1;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	// ---- coroutines ----

	// The scripts' coroutines yield null: each step runs one frame after the last.
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal bool done;
	}

	// ---- the host: what the engine does around the scripts ----

	public static class Host {
		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> deferred;
		static float fixedTime;
		internal static string pendingLevel, clickedButton;
		/// <summary>The length of one frame in seconds (before Time.timeScale).</summary>
		public static float frameTime = 0.02f;
		/// <summary>What the GUI showed during the last frame (buttons, labels, boxes).</summary>
		public static readonly List<string> guiTexts = new List<string>();
		/// <summary>The exceptions the scripts threw (each also logged).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Builds the objects of the scene with this name; called on Application.LoadLevel.</summary>
		public static Action<string> sceneBuilder;

		/// <summary>Builds a scene: Awake and OnEnable run once all of its objects exist, as on a scene load.</summary>
		public static void Load (Action build) {
			if (deferred != null) { build(); return; }
			deferred = new List<Component>();
			try { build(); } finally {
				var list = deferred;
				deferred = null;
				foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			}
		}

		/// <summary>Clears the scene and all engine state: a fresh start of the program.</summary>
		public static void Reset () {
			ClearScene();
			PlayerPrefs.values.Clear();
			Input.held.Clear(); Input.down.Clear(); Input.axes.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
			fixedTime = 0; pendingLevel = null; clickedButton = null; sceneBuilder = null;
			Application.loadedLevelName = "";
			AudioListener.pause = false; AudioListener.volume = 1; QualitySettings.SetQualityLevel(2);
			guiTexts.Clear(); errors.Clear();
		}

		public static void Press (KeyCode key) { Press(key.ToString()); }
		public static void Release (KeyCode key) { Release(key.ToString()); }
		/// <summary>Presses a key (by its KeyCode name) or an input button ("Jump"): down during the next frame, held until released.</summary>
		public static void Press (string input) { if (Input.held.Add(input)) Input.down.Add(input); }
		public static void Release (string input) { Input.held.Remove(input); }
		public static void SetAxis (string axis, float value) { Input.axes[axis] = value; }
		/// <summary>Clicks the GUI button with this text during the next frame.</summary>
		public static void Click (string buttonText) { clickedButton = buttonText; }

		public static void Frames (int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Seconds (float seconds) { Frames(Mathf.RoundToInt(seconds / frameTime)); }

		public static void Frame () {
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Live()) if (!started.Contains(c) && ((Behaviour)c).enabled) { started.Add(c); Call(c, "Start"); }
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				foreach (GameObject g in objects.ToList()) if (g && g.rigidbody) g.rigidbody.Step(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			Each("Update");
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList()) {
				if (!invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method, null, false, true);
			}
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.resumeFrame <= Time.frameCount) Resume(co);
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			guiTexts.Clear();
			Each("OnGUI");
			clickedButton = null;
			Input.down.Clear();
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				ClearScene();
				Application.loadedLevelName = level;
				Debug.Log("[host] LoadLevel " + level);
				if (sceneBuilder != null) Load(() => sceneBuilder(level));
			}
		}

		static IEnumerable<Component> Live () {
			return objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
		static void Each (string message) {
			foreach (Component c in Live())
				if (!c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled && started.Contains(c)) Call(c, message);
		}

		static void ClearScene () {
			foreach (GameObject g in objects.ToList()) if (g && g.transform.parent == null) DestroyNow(g);
			objects.Clear(); invokes.Clear(); coroutines.Clear(); awoken.Clear(); started.Clear(); toDestroy.Clear();
		}

		internal static void Added (Component c) {
			if (deferred != null) deferred.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}
		static void Wake (Component c) {
			if (!(c is MonoBehaviour) && !(c is Behaviour)) return;
			if (awoken.Add(c)) Call(c, "Awake");
			if (!c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled) Call(c, "OnEnable");
		}
		internal static void ActivationChanged (GameObject g, bool nowActive) {
			if (deferred != null) return;
			foreach (Component c in g.components.ToList())
				if (nowActive) Wake(c);
				else if (c is Behaviour b && b.enabled && awoken.Contains(c)) Call(c, "OnDisable");
			foreach (Transform child in g.transform.children.ToList()) if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
			if (!nowActive) coroutines.ForEach(co => { if (!co.owner.gameObject.activeInHierarchy) co.done = true; });
		}

		internal static void Destroy (Object obj, float t) {
			if (obj) toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		internal static void DestroyNow (Object obj) {
			if (!obj) return;
			GameObject g = obj as GameObject;
			if (g != null) {
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				objects.Remove(g);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			} else if (obj is Component c) {
				if (c is Transform && !c.gameObject.destroyed && objects.Contains(c.gameObject)) return;
				if (c is Behaviour b && b.enabled && awoken.Contains(c) && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				if (awoken.Contains(c)) Call(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				invokes.RemoveAll(i => i.owner == (object)c);
				coroutines.ForEach(co => { if (co.owner == (object)c) co.done = true; });
			}
			obj.destroyed = true;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}
		static void Resume (Coroutine co) {
			if (co.owner.destroyed || !co.routine.MoveNext()) co.done = true;
			else co.resumeFrame = Time.frameCount + 1;
		}

		internal static MethodInfo Method (Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
				methods[key] = m;
			}
			return m;
		}
		/// <summary>Calls a method by name on a script, as the engine's messages do; true when it had one.</summary>
		internal static bool Call (Component c, string name, object arg = null, bool takesArg = false, bool warn = false) {
			MethodInfo m = takesArg ? Method(c.GetType(), name, 1) ?? Method(c.GetType(), name, 0) : Method(c.GetType(), name, 0);
			if (m == null) {
				if (warn) Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + name + " couldn't be called.");
				return false;
			}
			try {
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			} catch (TargetInvocationException e) {
				// As the engine does: the error is logged and the frame goes on.
				errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}
}
