// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject, Resources). Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			var component = obj as Component;
			// This stub destroys objects at once, while Unity waits until the end of the current
			// frame. A Transform falls through to the last branch and is only flagged as
			// destroyed, while Unity refuses to destroy a Transform and logs an error.
			if (go != null) go.DestroyTree();
			else if (component != null && !(component is Transform)) component.gameObject.DestroyComponent(component);
			else obj.destroyed = true;
		}

		/// <summary>
		/// This stub has no scene loads, so this does nothing; in Unity, it keeps the target's root
		/// object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// Clones a GameObject (or a component's GameObject) with its children and components. Serialized
		/// fields are copied, and references to objects inside the original point at their clones.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = GameObject.CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (clone.activeInHierarchy) clone.ActivationChanged(true);
			return map[original];
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool m_Active = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public static GameObject Find(string name)
		{
			// This stub matches only whole names, while Unity's Find also accepts a path with '/'
			// between the parent and child names.
			return all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public Component AddComponent(Type type) { return AddComponent(type, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type, bool wake)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			var behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				MonoBehaviour.all.Add(behaviour);
				if (wake && activeInHierarchy) behaviour.Activate(true);
			}
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) ActivationChanged(!was);
		}

		internal void ActivationChanged(bool nowActive)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Activate(nowActive);
			foreach (var child in transform.children.ToList())
			{
				if (child.gameObject.activeSelf) child.gameObject.ActivationChanged(nowActive);
			}
		}

		/// <summary>Calls the named method on every MonoBehaviour of an active object, with or without the value.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				received |= behaviour.Invoke(methodName, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void DestroyTree()
		{
			foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
			foreach (var component in components.ToList()) DestroyComponent(component);
			transform.SetParent(null);
			destroyed = true;
			all.Remove(this);
		}

		internal void DestroyComponent(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				if (activeInHierarchy) behaviour.Activate(false);
				if (behaviour.awoken) behaviour.Invoke("OnDestroy", null);
				MonoBehaviour.all.Remove(behaviour);
			}
			if (!(component is Transform)) components.Remove(component);
			component.destroyed = true;
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			clone.m_Active = source.m_Active;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				map[component] = clone.AddComponent(component.GetType(), false);
			}
			foreach (var child in source.transform.children)
			{
				var childClone = CloneTree(child.gameObject, map);
				childClone.transform.parent = clone.transform;
			}
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		/// <summary>
		/// This stub leaves the local position unchanged, while Unity's SetParent and parent setter
		/// by default adjust it so that the world position stays the same.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (was != gameObject.activeInHierarchy) gameObject.ActivationChanged(!was);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				var behaviour = this as MonoBehaviour;
				if (behaviour != null && gameObject.activeInHierarchy) behaviour.Invoke(value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal bool awoken;
		internal bool started;

		internal void Activate(bool nowActive)
		{
			if (nowActive && !awoken)
			{
				awoken = true;
				Invoke("Awake", null);
			}
			if (enabled) Invoke(nowActive ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Finds a method by name whatever its access; one without parameters takes a message sent with a value.</summary>
		internal bool Invoke(string methodName, object value)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
					.OrderByDescending(m => m.GetParameters().Length == (value == null ? 0 : 1)).FirstOrDefault();
				if (method == null) continue;
				try
				{
					method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done) Coroutine.running.Add(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only runs the constructor, while Unity also calls Awake and OnEnable on the
		/// new object.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public static class Resources
	{
		/// <summary>A ScriptableObject asset named by the path comes back with its defaults; anything else is not found.</summary>
		public static Object Load(string path)
		{
			// Unity returns the asset saved at this path in a Resources folder, with its stored
			// values; this stub only uses the last path segment as a type name.
			string name = path.Split('/').Last();
			var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(ScriptableObject)));
			return type == null ? null : ScriptableObject.CreateInstance(type);
		}
	}
}
