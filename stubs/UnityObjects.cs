/*
 * Stand-in for the Unity engine's object model: Object (a destroyed object compares equal to null),
 * GameObject, Component, Transform (parents, children, local and world placement), Behaviour,
 * MonoBehaviour (coroutines, SendMessage) and the script attributes. Instantiate copies a GameObject
 * with its components and children, pointing references inside the copied hierarchy at the copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects reach the scene through FrameLoop: a new GameObject, or a finished copy, is
	/// registered there, and the calls for destruction, Awake, messages and coroutines are handed
	/// to it. Parenting, activation and adding a component all end in UpdateActive or
	/// FrameLoop.Awake, so a component is woken once its object is active in the hierarchy.
	/// Instantiate builds the copies unregistered and fills their fields, and only then registers
	/// and parents them.
	/// </summary>
	public class Object
	{
		internal bool m_Destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// Only the name is returned here, whereas Unity adds the type in brackets after the name.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object o) { FrameLoop.Destroy(o); }
		/// <summary>
		/// The delay is ignored in this stub, so the object goes the same way as Destroy(o). Unity
		/// waits that many seconds first.
		/// </summary>
		public static void Destroy(Object o, float delay) { FrameLoop.Destroy(o); }
		public static void DestroyImmediate(Object o) { FrameLoop.DestroyNow(o); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach(T o in FindObjectsOfType<T>())
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach(GameObject go in FrameLoop.AllObjects())
			{
				if(!go.activeInHierarchy)
					continue;
				if(go is T t)
					found.Add(t);
				foreach(Component c in go.m_Components)
					if(c is T tc && !c.m_Destroyed)
						found.Add(tc);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Clone(original, null);
			Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
				if(pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			FrameLoop.Register(copy);
			copy.transform.SetParent(parent, false);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach(Component c in source.m_Components)
			{
				if(c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.m_GameObject = copy;
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in source.transform)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		/// <summary>
		/// Unity copies only serialized fields and duplicates their contents. This stub copies
		/// every instance field of the classes below Component, private ones included, so a list or
		/// array ends up shared by the original and the copy.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for(Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if(v is Object o && map.TryGetValue(o, out Object mapped))
						v = mapped;
					f.SetValue(to, v);
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_ActiveInHierarchy;
		internal bool m_Awoken;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, true) { }
		public GameObject() : this("New Game Object", true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			if(register)
			{
				FrameLoop.Register(this);
				UpdateActive();
			}
		}

		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveInHierarchy && !m_Destroyed;

		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			UpdateActive();
		}

		// Works out activeInHierarchy for this object and its children; an object that becomes active
		// for the first time wakes its components.
		internal void UpdateActive()
		{
			Transform parent = transform.parent;
			bool active = m_ActiveSelf && !m_Destroyed && (parent == null || parent.gameObject.m_ActiveInHierarchy);
			m_ActiveInHierarchy = active;
			if(active)
				foreach(Component c in m_Components.ToArray())
					FrameLoop.Awake(c);
			foreach(Transform child in transform)
				child.gameObject.UpdateActive();
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach(Component c in m_Components)
				if(type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach(Component c in m_Components)
				if(c is T t && !c.m_Destroyed)
					found.Add(t);
			return found.ToArray();
		}
		/// <summary>
		/// Inactive children are searched too in this stub, whereas Unity's overload without
		/// arguments skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if(found != null)
				return found;
			foreach(Transform child in transform)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if(found != null)
					return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(typeof(Component).IsAssignableFrom(required.m_Type) && GetComponent(required.m_Type) == null)
					AddComponent(required.m_Type);
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			if(activeInHierarchy)
				FrameLoop.Awake(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach(Component c in m_Components.ToArray())
				FrameLoop.CallMessage(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach(GameObject go in FrameLoop.AllObjects())
				if(go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag => m_GameObject.tag;
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>
		/// Setting the flag does nothing else here, unlike Unity, which calls OnEnable or
		/// OnDisable.
		/// </summary>
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) { if(routine != null) routine.m_Done = true; }
		public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, routine); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public Transform root => m_Parent == null ? this : m_Parent.root;
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		public void SetParent(Transform parent) { SetParent(parent, true); }
		/// <summary>
		/// Only position and rotation are kept when worldPositionStays is true. Unity also adjusts
		/// localScale so that the world scale stays the same.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if(m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if(parent != null)
				parent.m_Children.Add(this);
			if(worldPositionStays)
			{
				position = p;
				rotation = r;
			}
			gameObject.UpdateActive();
		}

		/// <summary>
		/// Only a direct child's exact name matches here, unlike Unity, where a name containing '/'
		/// is read as a path down the hierarchy.
		/// </summary>
		public Transform Find(string name)
		{
			foreach(Transform child in m_Children)
				if(child.name == name)
					return child;
			return null;
		}
		public Transform FindChild(string name) => Find(name);

		public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
		public Vector3 position
		{
			get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
			set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
			set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
	}

	public class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type type) { m_Type = type; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
