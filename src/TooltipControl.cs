/*
 * Shows and hides a tooltip with a title and a description, fading it through the panel's alpha
 * when a UIPanel is present. showTooltip fills whichever texts are given, activates the object and
 * arms an optional auto-hide timer. Update counts that timer down and calls hideTooltip once when
 * it runs out. hideTooltip either fades out and deactivates when the fade completes, or
 * deactivates at once.
 */
using UnityEngine;
using Holoville.HOTween;

public class TooltipControl : MonoBehaviour 
{
	public UILabel labelTitle;
	public UILabel labelDesc;
	
	public UISprite background;
	
	/// <summary>
	/// -1 means no auto-hide is pending. Any value from -1 up to 0 makes the next Update hide the
	/// tooltip; for example, autoHide 0 hides it on the next frame. hideTooltip resets the value to
	/// -1, so the hide fires once.
	/// </summary>
	public float hideTimer = -1;
	
	public TooltipControl() 
	{
	}
	
	private void Awake() 
	{
		labelTitle = transform.Find("Title").GetComponent<UILabel>();
		labelDesc = transform.Find("Desc").GetComponent<UILabel>();
		
		background = transform.Find("Background").GetComponent<UISprite>();
	}
	
	private void Start()
	{
		hideTooltip(true);
	}
	
	private void Update()
	{
		if (hideTimer > 0)
		{
			hideTimer -= Time.deltaTime;
		}
		else if (hideTimer > -1)
		{
			hideTooltip();
		}
	}
	
	
	public void showTooltip(string title = null, string desc = null, float autoHide = -1)
	{
		if (gameObject.GetComponent<UIPanel>() != null)
		{
			// A hide fade still running would deactivate the tooltip when it completes.
			HOTween.Kill(gameObject.GetComponent<UIPanel>());
			gameObject.GetComponent<UIPanel>().alpha = 0;
			HOTween.To(gameObject.GetComponent<UIPanel>(), 0.2f, new TweenParms().Prop("alpha", 1));
		}
		
		
		
		
		// A null argument keeps the previous text, so passing only desc leaves the old title.
		if (title != null)
		{
			labelTitle.text = title;
		}
		
		if (desc != null)
		{
			labelDesc.text = desc;
		}
		
		NGUITools.SetActive(gameObject, true);
		
		
		hideTimer = autoHide;
	}
	
	
	public void hideTooltip(bool instantly = false)
	{
		
		hideTimer = -1;
		
		// Start uses the instant path, so the tooltip begins hidden without a fade.
		if (instantly)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{

			if (gameObject.GetComponent<UIPanel>() != null)
			{			
				HOTween.To(gameObject.GetComponent<UIPanel>(), 0.5f, new TweenParms().Prop("alpha", 0).OnComplete(onCompleteHide));
			}
			else
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
	
	public void onCompleteHide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
