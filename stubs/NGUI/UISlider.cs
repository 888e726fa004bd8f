// Stands in for NGUI's UISlider: a value from 0 to 1 that tells a delegate when it changes, and that a
// drag along the slider moves.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;

	float mValue = 1f;

	// The slider's length in pixels: a drag along it moves the value by the dragged share of it.
	public Vector2 fullSize = new Vector2(100f, 20f);

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == mValue) return;
			mValue = val;
			if (onValueChange != null) onValueChange(mValue);
		}
	}

	void OnDrag(Vector2 delta)
	{
		sliderValue = mValue + delta.x / fullSize.x;
	}
}
