// Stand-in for NGUI's NGUITools, NGUIMath and RealTime helpers.
using System;
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			box.center = Vector3.zero;
			box.size = new Vector3(widget.width, widget.height, 0f);
		}
		return box;
	}
}

public static class NGUIMath
{
	// Moves the share 1 - e^(-strength * deltaTime) of the way from 'from' to 'to'.
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - (float)Math.Exp(-strength * deltaTime));
	}

	// Velocity (per second) decays by e^(-strength * deltaTime); returns the distance covered meanwhile.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		float keep = (float)Math.Exp(-strength * deltaTime);
		Vector3 moved = velocity * ((1f - keep) / strength);
		velocity = velocity * keep;
		return moved;
	}
}

public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}
}
