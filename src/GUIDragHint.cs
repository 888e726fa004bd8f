/*
 * Shows two drag hint sprites that blink forever until either one is tapped. showHint first calls
 * hideHint to kill earlier loops, so repeated calls do not stack tweens. Hiding also disables the
 * colliders, so the invisible hints stop catching taps.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUIDragHint:MonoBehaviour
{
	public UISprite hintV;
	public UISprite hintH;
	
	// Use this for initialization
	void Awake ()
	{
		hintV = transform.Find("DragHint").GetComponent<UISprite>();
		hintH = transform.Find("DragHintH").GetComponent<UISprite>();
		
		UIEventListener.Get(hintV.gameObject).onClick = onClickHint;
		UIEventListener.Get(hintH.gameObject).onClick = onClickHint;
	}

	public void onClickHint(GameObject go)
	{
		hideHint();
	}

	// Use this for initialization
	void Start ()
	{
		showHint();
	}

	void Update ()
	{
	}

	public void showHint()
	{
		hideHint();
		hintH.collider.enabled = true;
		hintV.collider.enabled = true;
		HOTween.To(hintV, DataControl.slowBlinkDur, new TweenParms().Prop("alpha", 1)
		           .Loops(-1, LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutQuad));
		HOTween.To(hintH, DataControl.slowBlinkDur, new TweenParms().Prop("alpha", 1)
		           .Loops(-1, LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutQuad));
	}

	public void hideHint()
	{
		HOTween.Kill(hintV);
		hintV.alpha = 0;
		HOTween.Kill(hintH);
		hintH.alpha = 0;
		hintH.collider.enabled = false;
		hintV.collider.enabled = false;
	}
}
