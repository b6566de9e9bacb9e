// Stand-in for the game engine (UnityEngine): GameObject, the holder of a transform and its
// components. A scene object is updated by the frame loop; an asset (see EngineHost.MakePrefab) is
// only a template for Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		private string m_Tag = "Untagged";

		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_GameObject = this;
			m_Components.Add(t);
			if (register)
			{
				Engine.sceneObjects.Add(this);
			}
		}

		public Transform transform
		{
			get { return (Transform)m_Components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here; Unity throws when the tag is not defined in the
			// project's tag list.
			set { m_Tag = value; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.ActiveChanged(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(transform, state);
			Engine.ActiveChanged(this);
		}

		private static void SetFlagRecursively(Transform t, bool state)
		{
			t.gameObject.m_ActiveSelf = state;
			foreach (Transform child in t.m_Children)
			{
				SetFlagRecursively(child, state);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset)
			{
				Engine.Register(c);
				Engine.AwakeIfReady(c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.m_Components)
			{
				if (c is T item)
				{
					found.Add(item);
				}
			}
			foreach (Transform child in t.m_Children)
			{
				Collect(child, includeInactive, found);
			}
		}

		/// <summary>
		/// The first active scene object with this name.
		/// </summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's Find also takes a path with slashes through the
			// hierarchy.
			foreach (GameObject go in Engine.sceneObjects)
			{
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
