// A plain stand-in for the game engine: scene, math, per-frame state that the host sets, a camera, and a
// world whose one collider is the ground plane y = 0. Nothing is drawn. Math has the engine's meaning:
// degrees, Euler angles applied z, then x, then y; System.Numerics does the quaternion arithmetic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class GameObject
	{
		// The scene, in order.
		public static List<GameObject> all = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		public string tag;
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			transform = new Transform { gameObject = this };
			activeSelf = true;
			all.Add(this);
		}

		/// <summary>
		/// Only the flag changes: no OnDisable or OnEnable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			// Only constructs the component, while Unity would also call Awake here.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Finds components on inactive objects too, while Unity by default skips inactive ones.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return all.Find(o => o.tag == tag); }

		// As in the engine, an exception from one script is printed and the others still run.
		public void SendMessage(string methodName)
		{
			// If no component has the method nothing is reported, where Unity's default
			// SendMessage logs a no-receiver error.
			foreach (Component c in components.ToArray())
			{
				MethodInfo method = c.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				try { if (method != null) method.Invoke(c, null); }
				catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(string type) { return gameObject.components.Find(c => c.GetType().Name == type); }
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored: AddComponent adds no required component, unlike Unity.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps the local pose, so the world pose moves with the new parent, while Unity
				// keeps the world pose; null throws here, though Unity accepts it to detach.
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal N.Vector3 numerics { get { return new N.Vector3(x, y, z); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		const float Rad = (float)(Math.PI / 180);

		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		N.Quaternion numerics { get { return new N.Quaternion(x, y, z, w); } }

		public static Quaternion Euler(float x, float y, float z) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad)); }
		public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.numerics), angle * Rad)); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.numerics)); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Lerp(a.numerics, b.numerics, Mathf.Lerp(0, 1, t))); }

		// The shortest rotation that turns the direction from into the direction to.
		public void SetFromToRotation(Vector3 from, Vector3 to)
		{
			N.Vector3 a = N.Vector3.Normalize(from.numerics), b = N.Vector3.Normalize(to.numerics);
			this = new Quaternion(N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(a, b), 1 + N.Vector3.Dot(a, b))));
		}

		// Each angle in [0, 360).
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 forward = this * new Vector3(0, 0, 1);
				float pitch = (float)Math.Asin(-Math.Max(-1, Math.Min(1, forward.y)));
				float yaw = (float)Math.Atan2(forward.x, forward.z);
				float roll = (float)Math.Atan2((this * new Vector3(1, 0, 0)).y, (this * new Vector3(0, 1, 0)).y);
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(float radians)
		{
			float degrees = (radians / Rad) % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.numerics * b.numerics); }
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform(v.numerics, q.numerics);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0, Math.Min(1, t)); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public static class Time { public static float deltaTime; }
	public static class Screen { public static int width = 1024, height = 768; }
	public static class Application { public static bool isEditor; }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static bool mouseButton;
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;
		public static List<string> heldButtons = new List<string>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetButton(string buttonName) { return heldButtons.Contains(buttonName); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit { public Vector3 point; }

	public class Camera : Component
	{
		public float fieldOfView = 60;

		// Pixels from the bottom left.
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 direction = new Vector3((2 * p.x / Screen.width - 1) * h * Screen.width / Screen.height,
				(2 * p.y / Screen.height - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			float distance = -ray.origin.y / ray.direction.y;
			hit = new RaycastHit { point = ray.origin + ray.direction * distance };
			return ray.direction.y < 0 && distance >= 0 && distance <= maxDistance;
		}
	}

	public class CharacterController : Component
	{
		/// <summary>
		/// Read from the height alone; Unity's reports whether the last Move touched the ground.
		/// </summary>
		public bool isGrounded { get { return transform.position.y <= 0; } }

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			p.y = Math.Max(0, p.y);
			transform.position = p;
		}

		/// <summary>
		/// Drops any height straight to 0 in one call, while Unity's SimpleMove ignores speed.y and
		/// applies gravity over time.
		/// </summary>
		public void SimpleMove(Vector3 speed) { Move(new Vector3(speed.x * Time.deltaTime, -transform.position.y, speed.z * Time.deltaTime)); }
	}

	/// <summary>
	/// Returns a shader for any name; Unity returns null for a name it cannot find.
	/// </summary>
	public class Shader { public static Shader Find(string name) { return new Shader(); } }

	public class Material
	{
		public Color color;
		public Material(Shader shader) { }
	}

	public class LineRenderer : Component
	{
		public Material material;
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public static class GUILayout
	{
		static string lastText;

		public static void Label(string text)
		{
			// Writes to the console without a newline, and only when the text differs from the
			// previous call.
			if (text != lastText)
				Console.Write(text);
			lastText = text;
		}
	}
}
