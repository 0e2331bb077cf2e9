// Stand-in for the Unity engine: objects, components, transforms and their life cycle, kept small.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			// Unlike Unity, which returns a new copy, this stub registers and returns the original
			// object itself, and any argument that is not a GameObject throws an invalid cast.
			var go = (GameObject)original;
			GameObject.all.Add(go);
			go.Wake();
			return go;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;
		public string tag;
		public bool activeSelf = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(RectTransform));
			all.Add(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && all.Contains(this))
				Wake();
		}

		internal void Wake()
		{
			foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.woken).ToList())
			{
				b.woken = true;
				b.Call("Awake");
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool woken, started;
		List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add(routine);
		}

		internal void Call(string method) =>
			GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(this, null);

		internal void Step()
		{
			foreach (var r in routines.ToList())
				if (!(r.Current is AsyncOperation op && !op.isDone) && !r.MoveNext())
					routines.Remove(r);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored in this stub, unlike Unity, which adds the required component to the
		/// object when this one is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
