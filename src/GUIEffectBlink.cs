/*
 * Start makes the widget blink forever. Once changeColor is called, it chains itself through
 * OnComplete, fading to 0 and then to 1 every animDur, so it keeps going indefinitely.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUIEffectBlink:MonoBehaviour
{
	private UIWidget target;
	public float animDur = 0.7f;
	private bool colorChanged = false;

	void Start()
	{
		if(target == null)
		{
			target = GetComponent<UIWidget>();
		}
		target.alpha = 0;
		HOTween.To(target, DataControl.slowBlinkDur, new TweenParms().Prop("alpha", 1)
		           .Loops(-1, LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutQuad));
	}
	void Update ()
	{
	}

	public void changeColor()
	{
		if(!colorChanged)
		{
			HOTween.To(target, animDur, new TweenParms()
			           .Prop("alpha", 0)
			           .OnComplete(changeColor));
		}
		else
		{
			HOTween.To(target, animDur, new TweenParms()
			           .Prop("alpha", 1)
			           .OnComplete(changeColor));
		}
		// Flipping the flag after starting the tween makes the next callback run the opposite
		// fade.
		colorChanged = !colorChanged;
	}
}
