// Stand-in for the Unity engine: GameObject (components, active state, lifecycle on activation, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> comps = new List<Component>();
		internal bool keep, isAsset;
		readonly Transform _transform;

		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; private set; } = true;

		public GameObject() : this(null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name ?? "New Game Object";
			_transform = new Transform { go = this };
			comps.Add(_transform);
			all.Add(this);
			Transform.roots.Add(_transform);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return !isAsset && !destroyed && activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			foreach (Component c in comps)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in _transform.children)
				if (includeInactive || child.gameObject.activeSelf)
					child.gameObject.Collect(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (comps.Find(r.type.IsInstanceOfType) == null)
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			comps.Add(c);
			if (activeInHierarchy)
			{
				c.awoken = true;
				EngineHost.Call(c, "Awake");
				if (c is Behaviour b && b.enabled && !c.destroyed && activeInHierarchy)
					EngineHost.Call(c, "OnEnable");
			}
			return c;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				Activate(!was);
		}

		// Awake (first time) and OnEnable, or OnDisable, on this object and its active children.
		internal void Activate(bool on)
		{
			foreach (Component c in comps.ToArray())
			{
				if (c.destroyed || activeInHierarchy != on)
					continue;
				if (on && !c.awoken)
				{
					c.awoken = true;
					EngineHost.Call(c, "Awake");
				}
				if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed)
					EngineHost.Call(c, on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in _transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Activate(on);
		}

		internal void Kill()
		{
			if (destroyed)
				return;
			bool active = activeInHierarchy;
			foreach (Component c in comps.ToArray())
				c.Die(active);
			foreach (Transform child in _transform.children.ToArray())
				child.gameObject.Kill();
			destroyed = true;
			all.Remove(this);
			_transform.Siblings.Remove(_transform);
		}

		// A copy of this hierarchy: new objects and components, transforms' local values; fields are copied by Instantiate.
		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var g = new GameObject(name) { activeSelf = activeSelf, tag = tag, layer = layer, hideFlags = hideFlags };
			map[this] = g;
			map[_transform] = g._transform;
			g._transform.localPosition = _transform.localPosition;
			g._transform.localRotation = _transform.localRotation;
			g._transform.localScale = _transform.localScale;
			foreach (Component c in comps)
				if (!(c is Transform) && !c.destroyed)
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = g;
					g.comps.Add(copy);
					map[c] = copy;
				}
			foreach (Transform child in _transform.children)
			{
				GameObject cg = child.gameObject.CloneTree(map);
				Transform.roots.Remove(cg._transform);
				cg._transform.SetParentRaw(g._transform);
			}
			return g;
		}

		/// <summary>
		/// Only the name is compared here; Unity also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return all.Find(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return all.Find(g => g.tag == tag && g.activeInHierarchy); }
	}
}
