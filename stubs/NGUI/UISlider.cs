// Stands in for NGUI's UISlider: a value from 0 to 1 that tells a delegate when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = System.Math.Clamp(value, 0f, 1f);
			if (val == mValue) return;
			mValue = val;
			if (onValueChange != null) onValueChange(mValue);
		}
	}
}
