/*
 * Each frame, maps two marker transforms through a source camera onto normalised screen space and
 * sets this camera's viewport and orthographic size to match.
 */
using UnityEngine;

/// <summary>
/// Add this script to a camera pointing to a UI an you will be able to use its transform to set point 0,0 and 1,1.
/// This is useful if you have a camera set to cover just 25% of the screen, but you want it to be able to use
/// the entire screen for UI.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;

	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Falls back to the main camera when none is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's viewport rectangle and size.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 pos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so bottomRight gives the lower edge; on a 1000x500 screen,
			// markers at (100,400) and (600,100) give the rect x 0.1, y 0.2, w 0.5, h 0.6.
			Rect rect = new Rect(pos.x / Screen.width, br.y / Screen.height,
				(br.x - pos.x) / Screen.width, (pos.y - br.y) / Screen.height);

			float v0 = fullSize * rect.height;

			// Assigns only on change, so unchanged values aren't written every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != v0) mCam.orthographicSize = v0;
		}
	}
}
