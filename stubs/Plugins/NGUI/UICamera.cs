// Stand-in for NGUI's UICamera: only the statics of the current touch, set by whoever delivers input.
using UnityEngine;

public static class UICamera
{
	public enum ClickNotification
	{
		BasedOnDelta
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public ClickNotification clickNotification;
	}

	public static int currentTouchID;
	public static Camera currentCamera;
	public static Vector3 lastWorldPosition;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
