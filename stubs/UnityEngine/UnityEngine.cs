// A plain stand-in for the Unity engine: only the members that the scripts and the start call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : System.Attribute { }
	public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public struct Quaternion { public static readonly Quaternion identity; }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
	}

	public static class Mathf { public static int RoundToInt(float f) => (int)System.Math.Round(f); }

	public static class Random {
		static System.Random rng = new();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float Range(float min, float max) => min + (max - min) * rng.Next(16777217) / 16777216f;
		public static int Range(int min, int max) => rng.Next(min, max);
	}

	public class Object {
		// Copies the object, its children (keeping their offsets) and its components' fields.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Components are cloned field by field, so a reference to another object inside the
			// original still points at the original; Unity would point it at the copy.
			foreach (Component c in original.components) copy.components.Add(c.CopyTo(copy));
			foreach (Transform child in original.transform.children)
				Instantiate(child.gameObject, position - (original.transform.position - child.position), rotation).transform.parent = copy.transform;
			return copy;
		}

		/// <summary>
		/// Destroy only takes the object out of the scene when it is due; unlike in Unity, a
		/// destroyed object never compares equal to null.
		/// </summary>
		public static void Destroy(GameObject obj, float t = 0f) { Engine.doomed[obj] = Engine.time + t; }
		public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.SelectMany(o => o.GetComponents<T>()).ToArray();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new();
		public GameObject() { transform = new Transform { gameObject = this }; Engine.objects.Add(this); }

		public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
		/// <summary>
		/// The transform is not kept in components, so GetComponent&lt;Transform&gt;() gives null
		/// here, unlike Unity.
		/// </summary>
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => components.OfType<T>().Concat(transform.children.Select(c => c.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		internal Component CopyTo(GameObject owner) { Component c = (Component)MemberwiseClone(); c.gameObject = owner; return c; }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new();
		Transform up;
		/// <summary>
		/// Setting parent leaves position unchanged, and a parent's later moves do not carry its
		/// children, unlike Unity's transforms.
		/// </summary>
		public Transform parent { get => up; set { up?.children.Remove(this); up = value; value?.children.Add(this); } }
		public Transform root => up == null ? this : up.root;
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); } }
	public class Light : Behaviour { }
	public class AudioSource : Behaviour { }
	public class Collider : Component { public float radius = 0.5f; }

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	// The engine's part: the scene, the clock and the frame loop.
	public static class Engine {
		public static List<GameObject> objects = new();
		public static double time;
		internal static Dictionary<GameObject, double> doomed = new();
		static List<(MonoBehaviour owner, IEnumerator routine, double at)> waiting = new();
		static HashSet<MonoBehaviour> started = new();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static void Reset() { objects.Clear(); doomed.Clear(); waiting.Clear(); started.Clear(); time = 0; }

		// Takes an object and its children out of the scene, so it serves as a prefab.
		public static GameObject Prefab(GameObject obj) {
			objects.Remove(obj);
			foreach (Transform child in obj.transform.children) Prefab(child.gameObject);
			return obj;
		}

		// Sets a serialized field, as the inspector does.
		public static void SetField(object component, string field, object value) { component.GetType().GetField(field, Members).SetValue(component, value); }

		// One frame: Start, OnTriggerStay, Update, coroutines, then due Destroys.
		public static void Step(float seconds) {
			time += seconds;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) if (started.Add(b)) Send(b, "Start");
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			foreach (Collider a in colliders)
				foreach (Collider b in colliders)
					if (a.gameObject != b.gameObject && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
						foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) Send(m, "OnTriggerStay", b);
			// Update reaches disabled behaviours too, while Unity skips them.
			foreach (MonoBehaviour b in behaviours) Send(b, "Update");
			foreach (var w in waiting.ToArray())
				if (time >= w.at) { waiting.Remove(w); if (objects.Contains(w.owner.gameObject)) Resume(w.owner, w.routine); }
			foreach (var d in doomed.Where(d => d.Value <= time).ToArray()) { doomed.Remove(d.Key); d.Key.transform.parent = null; Prefab(d.Key); }
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		static void Send(MonoBehaviour b, string message, params object[] args) { b.GetType().GetMethod(message, Members)?.Invoke(b, args); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
}
