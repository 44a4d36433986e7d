/*
 * Base of the game's managers: InitSingleton finds the scene's live component of the given type, or
 * creates a GameObject named after the type holding one. Init is the manager's own setup.
 */
using System;
using UnityEngine;

public class MonoSingleton : MonoBehaviour
{
	protected static MonoSingleton InitSingleton(Type type)
	{
		UnityEngine.Object[] found = Resources.FindObjectsOfTypeAll(type);
		if (found.Length > 0)
		{
			return (MonoSingleton)found[0];
		}
		return (MonoSingleton)new GameObject(type.Name).AddComponent(type);
	}

	protected virtual void Init()
	{
	}
}
