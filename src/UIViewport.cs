/*
 * Each LateUpdate projects topLeft and bottomRight through sourceCamera, which is Camera.main if
 * unset. The results set this camera's normalized viewport rect and its orthographic size, which
 * is fullSize times the rect's height.
 */
using UnityEngine;

/// <summary>
/// Viewport trick, placed on a camera, will convince the camera to only draw within the specified area.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// On a 1000x500 screen, tl at (100,400) and br at (300,100) give x 0.1, y 0.2, width
			// 0.2 and height 0.6.
			var rect = new Rect(
				tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			var relativeMult = this.fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != relativeMult) mCam.orthographicSize = relativeMult;
		}
	}
}
