// Stand-in for the UnityEngine engine: GameObject, Component, Behaviour and MonoBehaviour (the object model).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_Scene = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		bool m_Active = true;
		internal bool m_InScene;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		// a GameObject outside the scene: a prefab returned by Resources.Load or a bundle
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			m_InScene = inScene;
			if (inScene) s_Scene.Add(this);
		}

		// the blank prefab that stands in for a model or effect with no art here
		internal static GameObject BlankPrefab(string name)
		{
			GameObject g = new GameObject(name, false);
			((Animation)g.AddComponent(typeof(Animation))).AddBlankClip();
			g.AddComponent(typeof(SkinnedMeshRenderer));
			g.AddComponent(typeof(BoxCollider));
			return g;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		/// <summary>
		/// Any string is simply compared here, whereas Unity reports an error when the tag is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_Active || !m_InScene) return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			// Activation here only runs Awake on MonoBehaviours not yet awoken; Unity also calls
			// OnEnable when an object becomes active and OnDisable when it goes inactive, which
			// this method does not do.
			if (value) AwakeAll();
		}
		public void SetActiveRecursively(bool state)
		{
			m_Active = state;
			foreach (Transform c in m_Transform.m_Children.ToArray()) c.gameObject.SetActiveRecursively(state);
			if (state) AwakeAll();
		}
		void AwakeAll()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_Components.ToArray()) if (c is MonoBehaviour mb) mb.DoAwake();
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.AwakeAll();
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.DoAwake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) r.Add(c);
			return r.ToArray();
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> r = new List<Component>();
			Collect(type, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}
		void Collect(Type type, List<Component> r)
		{
			if (!m_Active) return;
			r.AddRange(GetComponents(type));
			foreach (Transform t in m_Transform.m_Children) t.gameObject.Collect(type, r);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				found = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		static MethodInfo FindMethod(Type t, string name, object value)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(f | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 || (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))))
						return m;
				}
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			m_Destroyed = true;
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray()) c.DestroyNow();
			m_Transform.parent = null;
			s_Scene.Remove(this);
			base.DestroyNow();
		}

		internal override Object CloneObject() { return CloneTree(null); }
		GameObject CloneTree(Transform parent)
		{
			GameObject g = new GameObject(name, true);
			g.tag = tag;
			g.layer = layer;
			g.m_Active = m_Active;
			Transform t = g.m_Transform;
			t.m_LocalPosition = m_Transform.m_LocalPosition;
			t.m_LocalRotation = m_Transform.m_LocalRotation;
			t.m_LocalScale = m_Transform.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component k = c.CloneComponent();
				g.Attach(k);
			}
			foreach (Transform ch in m_Transform.m_Children) ch.gameObject.CloneTree(t);
			if (parent == null) g.AwakeAll();
			return g;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.GetComponent<ParticleEmitter>(); } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (this is Transform && m_GameObject != null && !m_GameObject.m_Destroyed) { m_GameObject.DestroyNow(); return; }
			// No OnDestroy message is sent in this method, whereas Unity calls OnDestroy on a
			// MonoBehaviour that was awoken when it is destroyed.
			if (this is MonoBehaviour mb) mb.StopAllCoroutines();
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
			base.DestroyNow();
		}
		internal override Object CloneObject()
		{
			if (m_GameObject == null) return base.CloneObject();
			GameObject g = (GameObject)m_GameObject.CloneObject();
			return g.GetComponent(GetType());
		}
		internal Component CloneComponent() { Component c = (Component)base.CloneObject(); c.AfterClone(); return c; }
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>
		/// Only the flag changes here; Unity calls OnEnable or OnDisable when a script's enabled
		/// state flips on an active GameObject.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal void DoAwake()
		{
			if (m_Awoken) return;
			m_Awoken = true;
			FrameLoop.CallHook(this, "Awake");
		}
		internal override void AfterClone()
		{
			m_Awoken = false; m_Started = false;
			m_Coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			Coroutine c = new Coroutine(this, routine);
			c.Start();
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
			m_Coroutines.Clear();
		}
	}
}
