// Stand-in for the Unity engine: the host entry's core side — data folder, assets, frames, scene loads, app messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(float due, MonoBehaviour who, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		internal static string pendingScene;
		internal static int frameCount;
		static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

		public static string DataPath { get; set; } = AppContext.BaseDirectory;
		public static string LoadedScene { get; private set; }
		public static event Action<string> SceneLoading;

		// A GameObject registered here is a prefab: out of the scene, only its Instantiate copies live.
		public static void RegisterAsset(string resourcesPath, Object asset)
		{
			assets[resourcesPath] = asset;
			if (asset is GameObject g)
				MakeAsset(g);
		}

		internal static void MakeAsset(GameObject g)
		{
			g.isAsset = true;
			GameObject.all.Remove(g);
			Transform.roots.Remove(g.transform);
			foreach (Transform child in g.transform.children)
				MakeAsset(child.gameObject);
		}

		// Calls a message by name on a behaviour (public or private, inherited too): with the argument, or without
		// when the method takes none. Exceptions are logged, as the engine does.
		internal static void Call(Component c, string method, object arg = null, bool withArg = false)
		{
			if (!(c is Behaviour))
				return;
			if (!methods.TryGetValue((c.GetType(), method), out List<MethodInfo> found))
			{
				found = new List<MethodInfo>();
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length <= 1)
							found.Add(m);
				methods[(c.GetType(), method)] = found;
			}
			MethodInfo parameterless = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					parameterless = parameterless ?? m;
				else if (withArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					Invoke(m, c, new[] { arg });
					return;
				}
			}
			if (parameterless != null)
				Invoke(parameterless, c, null);
		}

		static void Invoke(MethodInfo m, Component c, object[] args)
		{
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (Behaviour b in Object.FindLive<Behaviour>())
				list.Add(b);
			return list;
		}

		static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Phase(List<Behaviour> list, string method)
		{
			foreach (Behaviour b in list)
				if (b.hasStarted && Running(b))
					Call(b, method);
		}

		// One frame: Starts due, Update, coroutines, Invokes due, LateUpdate, deferred destroys, OnGUI, pending scene load.
		public static void RunFrame(float deltaTime)
		{
			frameCount++;
			Time.Advance(deltaTime);
			List<Behaviour> list = Behaviours();
			foreach (Behaviour b in list)
				if (!b.hasStarted && Running(b))
				{
					b.hasStarted = true;
					Call(b, "Start");
				}
			Phase(list, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (i.due <= Time.time)
				{
					invokes.Remove(i);
					if (i.who)
						Call(i.who, i.method);
				}
			Phase(Behaviours(), "LateUpdate");
			while (pendingDestroy.Count > 0)
			{
				Object[] dying = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in dying)
					Object.Kill(o);
			}
			GUI.BeginFrame();
			Phase(Behaviours(), "OnGUI");
			if (pendingScene != null)
				LoadScene();
			Input.EndFrame();
		}

		// Destroys the roots not kept by DontDestroyOnLoad, lets the host build the scene, then tells the survivors.
		static void LoadScene()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (Transform root in Transform.roots.ToArray())
				if (!root.gameObject.keep)
					root.gameObject.Kill();
			List<Behaviour> stayed = Behaviours();
			LoadedScene = scene;
			SceneLoading?.Invoke(scene);
			foreach (Behaviour b in stayed)
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnLevelWasLoaded");
		}

		static void SendAll(string method, object arg, bool withArg)
		{
			foreach (Behaviour b in Behaviours())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, method, arg, withArg);
		}

		public static void SendApplicationPause(bool paused) { SendAll("OnApplicationPause", paused, true); }
		public static void SendApplicationQuit() { SendAll("OnApplicationQuit", null, false); }

		// For tests: every object gone at once (no messages), nothing pending, every value back to its default.
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToArray())
			{
				foreach (Component c in g.comps)
					c.destroyed = true;
				g.destroyed = true;
			}
			GameObject.all.Clear();
			Transform.roots.Clear();
			assets.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingScene = null;
			LoadedScene = null;
			SceneLoading = null;
			frameCount = 0;
			DataPath = AppContext.BaseDirectory;
			ResetDevices();
		}
	}
}
