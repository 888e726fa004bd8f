// Stands in for UnityEngine.Camera: a perspective (or orthographic) projection from fieldOfView,
// the viewport rect and the screen size, for ScreenPointToRay and WorldToScreenPoint.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (Engine.Live(go) && go.tag == "MainCamera" && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// Half the view's height at distance 1 (perspective) or in world units (orthographic).
		float halfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographic ? halfHeight : halfHeight * local.z, w = h * pixels.width / pixels.height;
			return new Vector3(pixels.x + (local.x / w + 1f) * 0.5f * pixels.width, pixels.y + (local.y / h + 1f) * 0.5f * pixels.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect pixels = pixelRect;
			float x = (position.x - pixels.x) / pixels.width * 2f - 1f, y = (position.y - pixels.y) / pixels.height * 2f - 1f;
			float h = halfHeight, w = h * pixels.width / pixels.height;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(x * w, y * h, nearClipPlane), transform.forward);
			Vector3 direction = new Vector3(x * w, y * h, 1f);
			return new Ray(transform.position + transform.rotation * (direction * nearClipPlane), transform.rotation * direction);
		}
	}
}
