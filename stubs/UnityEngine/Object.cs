// Stands in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): a destroyed object equals null, components live on game
// objects in a parent/child tree, and the lifecycle calls run in Unity's order through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		/// <summary>As in Unity: a destroyed object equals null, and otherwise only itself.</summary>
		public static bool operator ==(Object x, Object y)
		{
			if ((object)y == null)
				return IsNull(x);
			if ((object)x == null)
				return y.m_destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && m_destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Unity's ToString adds the type in parentheses after the name; this stub returns the name
		/// alone.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null)
				return;
			// Unity keeps only root objects and warns for a child; this stub detaches the object
			// to a root first.
			go.transform.SetParent(null);
			go.m_keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in FindObjectsOfType(type))
				return o;
			return null;
		}

		/// <summary>Active objects of the type, in hierarchy order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type == typeof(GameObject))
					list.Add(go);
				else
					foreach (Component c in go.m_components)
						if (type.IsInstanceOfType(c))
							list.Add(c);
			}
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go)
				return EngineLoop.CloneTree(go) as T;
			if (original is Component c)
			{
				GameObject clone = EngineLoop.CloneTree(c.gameObject);
				return clone.m_components[c.gameObject.m_components.IndexOf(c)] as T;
			}
			// This is a shallow copy, so list and reference fields are shared with the original,
			// unlike Unity's serialized copy.
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;

		public GameObject() : this("New Game Object") { }

		/// <summary>Unity's form: a RectTransform among the types replaces the Transform.</summary>
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				if (t == typeof(RectTransform))
				{
					m_components[0] = new RectTransform { m_gameObject = this };
				}
				else
					AddComponent(t);
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				m_components.Add(new Transform { m_gameObject = this });
				EngineLoop.s_roots.Add(this);
			}
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			EngineLoop.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is Behaviour b)
				EngineLoop.Register(b);
			if (activeInHierarchy)
				EngineLoop.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					return t;
			return default(T);
		}

		/// <summary>
		/// Unlike Unity's default, this stub also searches inactive objects, this one included.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T t = GetComponent<T>();
			if (t != null)
				return t;
			foreach (Transform child in transform.m_children)
			{
				t = child.gameObject.GetComponentInChildren<T>();
				if (t != null)
					return t;
			}
			return default(T);
		}

		/// <summary>Finds an active object by name, or by a path "A/B" of names down the tree.</summary>
		public static GameObject Find(string name)
		{
			// The leading slash is trimmed, so "/A" does not restrict the match to root objects as
			// it does in Unity.
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == parts[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken, m_started, m_onEnabled;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_gameObject != null && m_gameObject.activeInHierarchy)
				{
					if (value)
						EngineLoop.Activate(this);
					else
						EngineLoop.Deactivate(this, false);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
	}

	public class ScriptableObject : Object { }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		public Vector3 position
		{
			// Only the parent's world position is added; parent rotation and scale are ignored,
			// unlike Unity.
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		/// <summary>
		/// This returns the local rotation, not the parents' rotations combined as in Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		/// <summary>
		/// This moves in world space; Unity's one-argument Translate moves along the object's own
		/// axes.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + translation; }

		/// <summary>Turns by Euler angles in degrees about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		/// <summary>
		/// Only direct children are matched by name; Unity also follows paths such as "A/B".
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform t in m_children)
				if (t.name == n)
					return t;
			return null;
		}

		/// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
		public void SetParent(Transform p)
		{
			if (p == m_parent)
				return;
			GameObject go = m_gameObject;
			bool before = go.activeInHierarchy;
			Vector3 world = position;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			else
				EngineLoop.s_roots.Remove(go);
			m_parent = p;
			if (p != null)
				p.m_children.Add(this);
			else
				EngineLoop.s_roots.Add(go);
			position = world;
			EngineLoop.ActiveChanged(go, before);
		}
	}

	public sealed class RectTransform : Transform { }
}
