// Stands in for NGUI's TweenAlpha: tweens the alpha of the widget (or else the panel) on its
// object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = a;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.alpha = a;
	}
}
