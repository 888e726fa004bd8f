// Stands in for NGUI's UIPanel: it groups the widgets under it, dims them by its alpha and may
// clip them to a rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	// Centre x, y and size x, y of the clip area, and the width of its soft edge.
	public Vector4 clipRange;
	public Vector2 clipSoftness = Vector2.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
