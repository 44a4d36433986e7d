// Stand-in for the Unity engine: Object (null semantics of destroyed objects, Instantiate, Destroy) and HideFlags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		HideInHierarchy = 1,
		HideInInspector = 2
	}

	public class Object
	{
		internal bool destroyed;
		string _name;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : _name; }
			set
			{
				if (this is Component c)
					c.gameObject.name = value;
				else
					_name = value;
			}
		}

		public HideFlags hideFlags { get; set; }

		static bool Same(Object a, Object b)
		{
			if ((object)a == null)
				return (object)b == null || b.destroyed;
			if ((object)b == null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !Same(o, null); }
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, (Object)other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Every live scene object of type T (GameObjects and their components; registered prefabs excluded).
		internal static IEnumerable<T> FindLive<T>() where T : Object
		{
			foreach (GameObject g in GameObject.all.ToArray())
			{
				if (g is T t)
					yield return t;
				foreach (Component c in g.comps.ToArray())
					if (c is T ct && !c.destroyed)
						yield return ct;
			}
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			// A component passed here throws on this cast; Unity clones the component's whole
			// GameObject and returns the copied component.
			GameObject src = (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = src.CloneTree(map);
			// Every instance field is copied, private ones included; Unity copies only serialized
			// fields and leaves the others at their defaults.
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(kv.Value, Remap(f.GetValue(c), map));
			copy.name = src.name + "(Clone)";
			if (copy.activeInHierarchy)
				copy.Activate(true);
			return copy;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++)
					n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		public static void Destroy(Object obj)
		{
			if (obj)
				EngineHost.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				Kill(obj);
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject g)
				g.Kill();
			else if (obj is Component c)
			{
				c.Die(c.gameObject.activeInHierarchy);
				c.gameObject.comps.Remove(c);
			}
		}

		/// <summary>
		/// A component throws on this cast; Unity also accepts a component and keeps its
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }
	}
}
