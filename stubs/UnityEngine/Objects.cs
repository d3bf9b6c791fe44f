// Stand-in for the Unity engine: objects, components, behaviours, messages and coroutines.
// Own code written from the scripts' calls; the host side is in Host.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		// Set when the object leaves at the end of a frame; from then on it equals null.
		internal bool destroyed;

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Host.doomed.Add((GameObject)obj); }

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		// A copy of the original's object with copies of its components; references to the original,
		// its transform or its components point at the copy's. Returns the copy of what was given.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Dictionary<object, object> copies = new Dictionary<object, object> { [source] = copy, [source.transform] = copy.transform };
			foreach (Component component in source.components.Skip(1))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			foreach (Component clone in copy.components.Skip(1))
				for (System.Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(clone) is object value && copies.TryGetValue(value, out object replacement))
							field.SetValue(clone, replacement);
			copy.Wake();
			return (Object)copies[original];
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();

		// A new object joins the scene.
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Wake();
			return component;
		}

		public Component GetComponent(System.Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public void SetActive(bool value)
		{
			active = value;
			if (value) Wake();
			else Host.Prune();
		}

		// Awake, once, for each behaviour of an active object and its children.
		internal void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				if (Host.awoken.Add(behaviour)) behaviour.Call("Awake", null);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Wake();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
					received |= behaviour.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("Error: SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Transform : Component
	{
		Vector3 place;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);
		// The scripts make no rotation but identity, so directions pass through unchanged.
		public Quaternion rotation = Quaternion.identity;

		// Moving a parent moves its children with it.
		public Vector3 position
		{
			get { return place; }
			set
			{
				Vector3 move = value - place;
				place = value;
				foreach (Transform child in children) child.position += move;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 right { get { return Vector3.right; } }
		public Vector3 TransformDirection(Vector3 direction) { return direction; }
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) { Host.Run(this, routine, null); }

		// Calls the method by name; what it returns is run as a coroutine under that name.
		public void StartCoroutine(string methodName, object value = null) { Call(methodName, value); }

		public void StopCoroutine(string methodName)
		{
			foreach (Host.Routine routine in Host.routines)
				if (routine.owner == this && routine.name == methodName) routine.done = true;
		}

		// Calls this behaviour's method of that name with no parameter or one, converting a number to
		// the parameter's type; an IEnumerator it returns is started as a coroutine.
		internal bool Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || method.GetParameters().Length > 1) return false;
			object[] arguments = null;
			if (method.GetParameters().Length == 1)
			{
				System.Type type = method.GetParameters()[0].ParameterType;
				if (value is System.IConvertible && type.IsPrimitive) value = System.Convert.ChangeType(value, type);
				if (value == null && type.IsValueType) value = System.Activator.CreateInstance(type);
				arguments = new[] { value };
			}
			if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine)
				Host.Run(this, routine, methodName);
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
