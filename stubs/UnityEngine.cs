// Stand-in for the Unity engine (namespace UnityEngine), not the engine itself: only what the game's scripts
// call, written from those calls, and the host side (Engine) with which the example builds a scene in code
// and runs its frames. Nothing is drawn or heard; colliders are boxes centred on their objects, no parenting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float sqrMagnitude => x * x + y * y;
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public float sqrMagnitude => x * x + y * y + z * z;
		public Vector3 normalized => sqrMagnitude > 1e-10f ? this * (1 / (float)Math.Sqrt(sqrMagnitude)) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)//v turned by q
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		//about z first, then x, then y
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion LookRotation(Vector3 forward)//keeps the world's up; a zero direction gives no rotation
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0)
				return identity;
			return Euler(Degrees(-Math.Asin(f.y)), Degrees(Math.Atan2(f.x, f.z)), 0);
		}

		public Vector3 eulerAngles//0 to 360, the inverse of Euler
		{
			get
			{
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				if (Math.Abs(f.y) > 0.99999f)//straight up or down: the roll is folded into the yaw
					return new Vector3(Degrees(Math.Asin(-Math.Sign(f.y))), Degrees(Math.Atan2(-r.z, r.x)), 0);
				return new Vector3(Degrees(Math.Asin(-f.y)), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(double radians)
		{
			float d = (float)(radians * 180 / Math.PI) % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random//fixed seed (Engine.Reset), so that runs repeat
	{
		internal static System.Random source = new System.Random(1);
		public static int Range(int min, int max) => source.Next(min, max);//max left out
		public static float Range(float min, float max) => min + (max - min) * source.Next(0x1000001) / 0x1000000;//max included
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input//what the host set for this frame
	{
		internal static string[] keys = new string[0];
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetKeyDown(string name) => keys.Contains(name);
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool alive => !destroyed;
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.alive;//destroyed or missing tests false
		/// <summary>
		/// This is plain reference equality. In Unity a destroyed object compares equal to null,
		/// but here only the bool conversion sees destruction, so x == null stays false after
		/// Destroy.
		/// </summary>
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);

		/// <summary>
		/// Only GameObjects are removed here: a component passed in becomes null in Kill and
		/// nothing happens, whereas Unity removes the component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));//at the end of that frame

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unlike Unity, the copy keeps the original's name without "(Clone)" and starts active
			// even when the original is inactive. The original must be a GameObject: a component
			// passed in throws InvalidCastException here, whereas Unity accepts it.
			GameObject source = (GameObject)original, copy = new GameObject(source.name) { tag = source.tag };
			foreach (Component c in source.components.Skip(1))//the copy has its own transform
				copy.components.Add(c.CopyTo(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type) => Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public Collider collider => GetComponent(typeof(Collider)) as Collider;
		public Animation animation => GetComponent(typeof(Animation)) as Animation;
		public void SetActiveRecursively(bool state) => active = state;//no children here

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool alive => gameObject.alive;
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.collider;
		public Animation animation => gameObject.animation;
		public string tag => gameObject.tag;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));

		/// <summary>
		/// Unlike Unity, whatever the routine yields is ignored: every yield waits exactly one
		/// frame, and routines resume before Update rather than after it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)//runs to its first yield now, then resumes once a frame
		{
			if (routine.MoveNext())
				Engine.coroutines.Add((this, routine));
		}

		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		Quaternion q = Quaternion.identity;

		public Quaternion rotation
		{
			get => q;
			set
			{
				float n = (float)Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				q = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
			}
		}

		public Vector3 eulerAngles { get => q.eulerAngles; set => q = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 localPosition { get => position; set => position = value; }//no parenting: local is world
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		public Vector3 forward { get => q * Vector3.forward; set => q = Quaternion.LookRotation(value); }
		public Vector3 up => q * Vector3.up;
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : q * translation;
		public void Rotate(Vector3 eulerAngles) => rotation = q * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);//own axes
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public Vector3 TransformDirection(Vector3 direction) => q * direction;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 d = transform.position - other.transform.position, s = (size + other.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}

		internal float? Hit(Ray ray, float distance)//where the ray enters the box, if within distance
		{
			float near = 0, far = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i] - transform.position[i], d = ray.direction[i], h = size[i] / 2;
				if (Math.Abs(d) < 1e-9f)
				{
					if (Math.Abs(o) > h)
						return null;
					continue;
				}
				float a = (-h - o) / d, b = (h - o) / d;
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : null;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)//the nearest box hit
		{
			hitInfo = new RaycastHit();
			foreach (GameObject g in Engine.Live())
				if (g.collider is BoxCollider box && box.Hit(ray, distance) is float d && (hitInfo.collider == null || d < hitInfo.distance))
					hitInfo = new RaycastHit { collider = box, distance = d };
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent(typeof(Camera)) as Camera;

		//one world unit a pixel, from the camera's position along its forward
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0), transform.forward);
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No clip runs here, so isPlaying stays true until Stop. In Unity it turns false when the
		/// clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }//no sound device
	}

	public static class PlayerPrefs//in memory
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		internal static void DeleteAll() => ints.Clear();
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Engine.levelToLoad = name;//at the end of the frame; scenes are not written, so it is empty
	}

	public static class Engine//host side: the engine's frame loop, driven by the example
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static string levelToLoad;
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static double now;

		internal static List<GameObject> Live() => objects.Where(g => g.active && !g.destroyed).ToList();

		public static void Reset()//a fresh device: an empty scene at time 0, nothing saved
		{
			PlayerPrefs.DeleteAll();
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			started.Clear();
			touching.Clear();
			levelToLoad = Application.loadedLevelName = null;
			Time.time = (float)(now = 0);
			Random.source = new System.Random(1);
		}

		public static void Frame(float deltaTime, Touch[] touches = null, params string[] keys)
		{
			Time.deltaTime = deltaTime;
			Time.time = (float)(now += deltaTime);
			Input.touches = touches ?? new Touch[0];
			Input.keys = keys;
			Triggers();
			List<MonoBehaviour> behaviours = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (started.Add(b))
					Send(b, "Start");
			foreach (var c in coroutines.ToList())
				if (!c.owner || !c.routine.MoveNext())
					coroutines.Remove(c);
			Each(behaviours, "Update");
			foreach (var call in invokes.ToList())
			{
				if (call.owner && call.due > Time.time)
					continue;
				invokes.Remove(call);
				if (!call.owner)
					continue;
				if (call.rate > 0)
					invokes.Add((call.owner, call.method, call.due + call.rate, call.rate));
				Send(call.owner, call.method);
			}
			Each(behaviours, "LateUpdate");
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				Kill(d.obj as GameObject);
			}
			if (levelToLoad != null)
			{
				foreach (GameObject g in objects.ToList())
					Kill(g);
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
			}
		}

		/// <summary>
		/// Unlike Unity, any two box colliders fire this, with no Rigidbody or isTrigger needed,
		/// and there is no OnTriggerStay or OnTriggerExit.
		/// </summary>
		static void Triggers()//OnTriggerEnter to both sides when two boxes begin to overlap
		{
			List<BoxCollider> boxes = Live().Select(g => g.collider as BoxCollider).Where(c => c != null).ToList();
			var overlapping = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].Overlaps(boxes[j]))
						overlapping.Add((boxes[i], boxes[j]));
			var entered = overlapping.Where(p => !touching.Contains(p)).ToList();
			touching = overlapping;
			foreach (var (a, b) in entered)
			{
				Message(a.gameObject, "OnTriggerEnter", b);
				Message(b.gameObject, "OnTriggerEnter", a);
			}
		}

		static void Each(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours)
				if (b && b.enabled && b.gameObject.active)
					Send(b, message);
		}

		static void Message(GameObject g, string message, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				Send(b, message, args);
		}

		static void Kill(GameObject g)
		{
			if (g == null || g.destroyed)
				return;
			if (g.active)
				Message(g, "OnDestroy");
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Send(MonoBehaviour b, string message, params object[] args)//the scripts' message methods, found by name
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)//the engine logs a script's error and goes on
			{
				Console.Error.WriteLine(b.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}
	}
}
