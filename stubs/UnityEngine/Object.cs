// A stand-in for the Unity engine, not the engine itself: objects, components and behaviours,
// with only the members that the game's scripts and the stand-in player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyLater(obj);
		}

		/// <summary>
		/// Unlike Unity, only a GameObject can be copied, since anything else fails the cast.
		/// Script fields are copied shallowly, not remapped to the copy's own objects.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).copy();
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.awake(copy);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		// A new object is placed in the open scene.
		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			add(transform);
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}

		/// <summary>
		/// Unlike Unity, only the flag changes: no OnEnable, OnDisable or first Awake runs.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components) {
				if (component is T) {
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)add(new T());
		}

		public Component AddComponent(Type type)
		{
			return add((Component)Activator.CreateInstance(type));
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		private Component add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// The object, its components (a script field by field) and its children, in the scene.
		internal GameObject copy()
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.activeSelf = activeSelf;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			go.transform.rotation = transform.rotation;
			foreach (Component component in components) {
				if (!(component is Transform)) {
					go.add(component.clone());
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy().transform.SetParent(go.transform);
			}
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in gameObject.components) {
				if (component is T) {
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		internal Component clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Transform parent { get; private set; }

		// A child's position is its parent's plus its own.
		public Vector3 position {
			// Unlike Unity, the parent's rotation and scale are ignored.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate(float x, float y, float z)
		{
			localPosition = localPosition + new Vector3(x, y, z);
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation.x, translation.y, translation.z);
		}

		public Transform Find(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		/// <summary>
		/// Unlike Unity, a former parent keeps this child in its list, and a null parent throws.
		/// The local position is kept, so the world position moves.
		/// </summary>
		public void SetParent(Transform parent)
		{
			this.parent = parent;
			parent.children.Add(this);
		}
	}

	public class MonoBehaviour : Component
	{
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.startCoroutine(this, routine);
		}

		// Awake, Start and Update are found by name, private or not.
		internal void call(string method)
		{
			string key = GetType().FullName + "." + method;
			MethodInfo info;
			if (!methods.TryGetValue(key, out info)) {
				info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = info;
			}
			if (info != null) {
				// An exception escapes the frame here, where Unity logs it and goes on.
				info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
