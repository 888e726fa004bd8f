// Stands in for NGUI's UIWidget: the base of every drawn element (sprite, label, texture).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	// The alpha drawn on screen: the widget's own alpha times the alpha of every panel above it.
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null) a *= panel.alpha;
			}
			return a;
		}
	}

	// NGUI sizes the widget to its art; there is no art here, so the scale stays as it is.
	public virtual void MakePixelPerfect() { }
}
