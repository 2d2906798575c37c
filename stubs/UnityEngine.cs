// Stand-in for the Unity engine: the members the scripts call, and Engine, the host side that runs the step loop.
// Rotations turn about the vertical axis only (a Quaternion is a yaw in degrees); colliders are upright boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z here; Unity throws for indices outside 0 to 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN parts here, where Unity returns a zero vector.
		/// </summary>
		public Vector3 normalized => this * (1 / magnitude);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) => (this.x, this.y) = (x, y);
	}

	public struct Quaternion { public float yaw; }

	public struct Color
	{
		public float r, g, b;
		public static Color white => new Color { r = 1, g = 1, b = 1 };
	}

	public class HideInInspector : Attribute { }

	public enum ForceMode { VelocityChange }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Time { public static float time { get; internal set; } }

	public static class Random
	{
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos line {from} to {to}");
		public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos wire sphere at {center}, radius {radius}");
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		static bool Gone(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			(copy.transform.position, copy.transform.rotation) = (position, rotation);
			// Only components are copied, shallowly; children are not, unlike Unity, which copies
			// the whole hierarchy.
			foreach (Component c in original.components.Skip(1))
				copy.Add(c.Clone()).started = false;
			return copy;
		}

		public static void Destroy(Object o)
		{
			// Destruction happens at once here; Unity delays it until after the current frame's
			// update loop.
			if (o is GameObject g)
			{
				g.transform.children.ForEach(child => Destroy(child.gameObject));
				g.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(g);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o?.destroyed = true;
		}

		public static void Destroy(Object o, float seconds) => Engine.At(Time.time + seconds, () => Destroy(o));
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
		public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when the tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Add(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

		/// <summary>
		/// A name with no receiver does nothing here, where Unity by default logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Message(methodName, value));

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			if (!destroyed && routine.MoveNext())
				Engine.At(Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => StartCoroutine(routine));
		}

		internal void Message(string name, object arg = null)
		{
			if (!destroyed && enabled)
				GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, arg == null ? null : new[] { arg });
		}
	}

	public class Transform : Component
	{
		internal Vector3 local;
		internal float yaw;
		internal Transform p;
		internal List<Transform> children = new();
		float Yaw => (p is null ? 0 : p.Yaw) + yaw;

		public Vector3 position
		{
			get => p is null ? local : p.position + Turn(local, p.Yaw);
			set => local = p is null ? value : Turn(value - p.position, -p.Yaw);
		}

		public Quaternion rotation { get => new Quaternion { yaw = Yaw }; set => yaw += value.yaw - Yaw; }
		public Vector3 localEulerAngles { get => new(0, yaw, 0); set => yaw = value.y; }
		public Vector3 forward => Turn(Vector3.forward, Yaw);

		public Transform parent
		{
			get => p;
			set
			{
				var (at, turn) = (position, rotation);
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				(position, rotation) = (at, turn);
			}
		}

		public void LookAt(Transform target)
		{
			if (target == null)
				return;
			Vector3 d = target.position - position;
			rotation = new Quaternion { yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) };
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
			return new((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// No gravity acts and drag is never applied here, unlike Unity's Rigidbody.
		/// </summary>
		public Vector3 velocity;
		public float drag;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
	}

	public class Collider : Behaviour { public bool isTrigger; }

	public class BoxCollider : Collider
	{
		public Vector3 size = new(1, 1, 1);

		internal bool Touches(Vector3 center, Vector3 extent) => Enumerable.Range(0, 3).All(i => Math.Abs(center[i] - transform.position[i]) * 2 < size[i] + extent[i]);
	}

	public struct RaycastHit { public Collider collider; }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		// The first box the segment enters; a box holding the start is not hit.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float nearest = 2;
			foreach (BoxCollider box in Engine.Boxes().Where(box => !box.Touches(start, default)))
			{
				float enter = 0, leave = 1;
				for (int i = 0; i < 3; i++)
				{
					float d = end[i] - start[i], low = box.transform.position[i] - box.size[i] / 2 - start[i];
					float t1 = low / d, t2 = (low + box.size[i]) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
				}
				if (enter <= leave && enter < nearest)
					(nearest, hitInfo.collider) = (enter, box);
			}
			return hitInfo.collider != null;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new();
		public string state;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
		public void Play(string stateName) => state = stateName;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying turns true even with no clip and never clears here, while in Unity it ends
		/// with the clip.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new();
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
	}

	public class Renderer : Component { public Material material = new(); }

	public static class Engine
	{
		public const float Step = 0.02f;
		internal static List<GameObject> objects = new();
		static List<(float at, Action act)> due = new();
		static HashSet<(BoxCollider, BoxCollider)> touching = new();

		internal static List<T> Live<T>() => objects.SelectMany(g => g.components).OfType<T>().ToList();
		internal static List<BoxCollider> Boxes() => Live<BoxCollider>().FindAll(box => box.enabled);
		internal static void At(float time, Action act) => due.Add((time, act));

		// Keeps a prefab out of the running scene: only its copies run.
		public static void Prefab(GameObject prefab) => objects.Remove(prefab);

		public static void LoadScene() => objects.FindAll(g => !g.kept && g.transform.p is null).ForEach(Object.Destroy);

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds - Step / 2; Time.time < end; )
			{
				foreach (MonoBehaviour b in Live<MonoBehaviour>().FindAll(b => !b.started && b.enabled))
				{
					b.started = true;
					// Only Start is sent; Awake and OnEnable, which Unity calls, never are.
					b.Message("Start");
				}
				Send("FixedUpdate");
				Live<Rigidbody>().ForEach(body => body.transform.position += body.velocity * Step);
				Live<AI.NavMeshAgent>().ForEach(agent => agent.Move(Step));
				Contacts();
				Send("Update");
				Time.time += Step;
				var now = due.FindAll(d => d.at < Time.time + Step / 2);
				due.RemoveAll(now.Contains);
				now.ForEach(d => d.act());
			}
		}

		static void Send(string name) => Live<MonoBehaviour>().FindAll(b => b.started).ForEach(b => b.Message(name));

		// A new overlap: a trigger when either box is one, else a collision, sent to both.
		static void Contacts()
		{
			// Any two enabled boxes report contacts here, with no Rigidbody needed as Unity
			// requires, and no exit or stay messages are sent.
			var boxes = Boxes();
			HashSet<(BoxCollider, BoxCollider)> now = new();
			for (int i = 0; i < boxes.Count; i++)
				foreach (BoxCollider a in boxes.Skip(i + 1))
				{
					BoxCollider b = boxes[i];
					if (!a.Touches(b.transform.position, b.size) || !now.Add((a, b)) || touching.Contains((a, b)))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					a.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { collider = b });
					b.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { collider = a });
				}
			touching = now;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { }

	public class Slider : Behaviour { public float value; }
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool autoBraking = true;
		Vector3? target;

		public Vector3 destination { get => target ?? transform.position; set => target = value; }
		public bool pathPending => false;
		public float remainingDistance => target == null ? 0 : Vector3.Distance(transform.position, destination);

		internal void Move(float time)
		{
			// The agent walks straight at full speed, with no navmesh, acceleration or obstacle
			// avoidance, unlike Unity's.
			float left = remainingDistance;
			if (left > 0 && left >= stoppingDistance)
				transform.position += (destination - transform.position) * Math.Min(1, speed * time / left);
		}
	}
}
