// Stand-in helper for the SDK stand-ins (MoPub, Unibill): a hidden object that runs their queued
// callbacks on a later frame, never inside the call that asked.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkCallbacks : MonoBehaviour
{
	private static SdkCallbacks _instance;
	private List<Action> _queued = new List<Action>();
	private List<Action> _due = new List<Action>();

	public static void Later(Action callback)
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("SdkCallbacks");
			go.hideFlags = HideFlags.HideInHierarchy;
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<SdkCallbacks>();
		}
		_instance._queued.Add(callback);
	}

	// What was queued before the last Update runs now; what was queued since waits for the next one.
	private void Update()
	{
		List<Action> run = _due;
		_due = _queued;
		_queued = new List<Action>();
		foreach (Action callback in run)
		{
			callback();
		}
	}
}
