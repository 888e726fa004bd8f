// Stands in for NGUI's TweenPosition: tweens its object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	// Tweens go from where it is now to pos in duration seconds, reusing its TweenPosition.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = go.GetComponent<TweenPosition>();
		if (comp == null) comp = go.AddComponent<TweenPosition>();
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.Reset();
		comp.enabled = true;
		return comp;
	}
}
