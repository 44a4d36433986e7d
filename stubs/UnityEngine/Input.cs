// Stand-in for the Unity engine: keyboard and mouse state the host sets for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, Space = 32 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
		internal static Vector2? Clicked;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }

		internal static void EndFrame()
		{
			Down.Clear();
			Up.Clear();
			Clicked = null;
		}
	}
}
