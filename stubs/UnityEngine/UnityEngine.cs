// Stand-in for the Unity 4.x engine's scripting API: the members that the scripts call, and the
// frame loop that the host drives. No physics or rendering: contacts come from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum KeyCode { Space }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationZ = 64 }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Vector2
	{
		public float x, y;
		public static Vector2 operator *(Vector2 a, float d) => new Vector2 { x = a.x * d, y = a.y * d };
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public void Set(float x, float y, float z, float w) => this = new Quaternion(x, y, z, w);
		public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Multiply(a, b);
		public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);
		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg);
		const float Deg = (float)Math.PI / 180;
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var f = N.Vector3.Normalize(forward);
			var r = N.Vector3.Normalize(N.Vector3.Cross(up, f));
			var u = N.Vector3.Cross(f, r);
			return N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
		}
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
	}

	public class Object
	{
		public virtual string name { get; set; }
		public override string ToString() => name;
		/// <summary>
		/// Unity delays destruction to the end of the frame and also removes a Component passed to
		/// it. This stub removes a GameObject at once and ignores a Component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)");
			// Unity copies child objects and remaps references that point inside the copied
			// object. This stub copies each component other than the Transform shallowly, so
			// fields still point wherever the original's fields point.
			foreach (var c in from.components.Skip(1))
				copy.Attach((Component)c.MemberwiseClone());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.Live(false).Where(type.IsInstanceOfType).ToArray();
			var typed = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(typed, 0);
			return typed;
		}
	}

	public sealed class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		public bool active = true;
		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}
		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			return Attach((Component)Activator.CreateInstance(type));
		}
		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		/// <summary>
		/// With its default RequireReceiver option, Unity logs an error when no component has the
		/// method. This stub ignores it silently.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => GetComponent<AudioSource>();
		// As in the 4.x API, this is the GameObject's active flag.
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	// World and local values are one and the same.
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localPosition { get => position; set => position = value; }
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		public void Rotate(float x, float y, float z) => Rotate(x, y, z, Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) =>
			rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler(x, y, z) : Quaternion.Euler(x, y, z) * rotation;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		// Mass 1, over one physics step.
		public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.fixedDeltaTime;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
		public Collider collider;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera. This stub returns the first
		/// Camera on an active object, with no tag check.
		/// </summary>
		public static Camera main => (Camera)FindObjectOfType(typeof(Camera));
	}

	public class AudioClip : Object { }

	// No sound device: the last shot is kept.
	public class AudioSource : Behaviour
	{
		public AudioClip lastClip;
		public float lastVolume;
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastClip = clip;
			lastVolume = volumeScale;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Time
	{
		public static float time => Engine.frameCount / 50f;
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
	}

	public static class Random
	{
		/// <summary>
		/// Unity's Random.value can return 1. NextDouble gives values in [0, 1).
		/// </summary>
		public static float value => (float)System.Random.Shared.NextDouble();
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = 2 * Math.PI * value, radius = Math.Sqrt(value);
				return new Vector2 { x = (float)(radius * Math.Cos(angle)), y = (float)(radius * Math.Sin(angle)) };
			}
		}
	}

	// Read from the state that the host sets for each frame.
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		/// <summary>
		/// Unity throws for an axis name that is not set up. This stub returns 0 for any unset
		/// name.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		/// <summary>
		/// Keys are held as their enum names, so "press Space" is what GetKeyDown(KeyCode.Space)
		/// sees.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
		public static bool anyKeyDown => down.Count > 0;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool hasQuit { get; internal set; }
		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static void Quit() => hasQuit = true;
	}

	// The frame loop: the host sets BuildScene, calls Start once, then Frame once a frame.
	public static class Engine
	{
		public static Action<string> BuildScene;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;
		internal static string pendingLevel;
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		public static void Start(string level)
		{
			frameCount = 0;
			Input.axes.Clear();
			Application.hasQuit = false;
			Load(level);
		}

		static void Load(string level)
		{
			objects.Clear();
			routines.Clear();
			awoken.Clear();
			started.Clear();
			pendingLevel = null;
			Application.loadedLevelName = level;
			BuildScene(level);
		}

		public static void Frame()
		{
			foreach (var c in Live(false))
				if (awoken.Add(c)) Call(c, "Awake");
			foreach (var c in Live(true))
				if (started.Add(c)) Call(c, "Start");
			foreach (var c in Live(true)) Call(c, "FixedUpdate");
			foreach (var c in Live(true)) Call(c, "Update");
			foreach (var r in routines.ToArray())
				if (r.at <= Time.time && routines.Remove(r) && objects.Contains(r.owner.gameObject))
					Resume(r.owner, r.routine);
			foreach (var c in Live(true)) Call(c, "LateUpdate");
			frameCount++;
			Input.down.Clear();
			Input.up.Clear();
			if (pendingLevel != null) Load(pendingLevel);
		}

		internal static Component[] Live(bool enabledOnly) => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
			.Where(c => !enabledOnly || !(c is Behaviour b) || b.enabled).ToArray();

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// With the value, or without it where the method takes none.
		internal static void Call(Component c, string method, object value = null)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
