// Stands in for NGUI's UISprite: a widget that shows one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	public string spriteName;

	float mFillAmount = 1f;

	public virtual Type type { get { return Type.Simple; } }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
