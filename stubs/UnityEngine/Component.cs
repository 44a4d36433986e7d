// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, ScriptableObject.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, hasStarted;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found)
					return found;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>
		/// A message no component answers is silently dropped here, where Unity's default logs a
		/// no-receiver error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in go.comps.ToArray())
				if (!c.destroyed)
					EngineHost.Call(c, methodName, value, true);
		}

		// OnDisable and OnDestroy as the component goes.
		internal void Die(bool active)
		{
			if (destroyed)
				return;
			if (awoken && this is Behaviour b)
			{
				if (active && b.enabled)
					EngineHost.Call(this, "OnDisable");
				EngineHost.Call(this, "OnDestroy");
			}
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (go != null && awoken && go.activeInHierarchy)
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			c.Step();
			if (!c.done)
				EngineHost.coroutines.Add(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add((Time.time + time, this, methodName));
		}
	}

	public class ScriptableObject : Object
	{
	}
}
