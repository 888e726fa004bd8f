/*
 * Shows a combo multiplier, a kill count, a level slider and a timer bar. The timer is drawn by
 * moving the center of a clipping panel. Awake derives the mask bounds from timerHeight and the
 * clip's soft edge, replacing the field defaults. Those defaults match a softness of 50: 294, -394
 * and 688.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUICombo:MonoBehaviour
{
	public UILabel label;
	public UILabel labelKills;
	public UISlider levelProg;
	public UIPanel timerMask;
	public Transform labelContainer;

	private float maskMaxY = 294;
	private float maskMinY = -394;
	private float timerHeight = 588;
	private float maskHeight = 688;
	private float _timerPercent = 1f;

	// Use this for initialization
	void Awake ()
	{
		labelContainer = transform.Find("LabelContainer");
		label = labelContainer.Find("Label").GetComponent<UILabel>();
		labelKills = labelContainer.Find("LabelKills").GetComponent<UILabel>();
		labelKills.text = string.Empty;
		levelProg = transform.Find("LevelProg").GetComponent<UISlider>();
		timerMask = transform.Find("TimerMask").GetComponent<UIPanel>();
		maskMaxY = timerHeight / 2f;
		maskMinY = -(timerHeight / 2f + timerMask.clipSoftness.y*2);
		maskHeight = timerHeight + timerMask.clipSoftness.y*2;
	}

	// Use this for initialization
	void Start ()
	{
		resetCombo(true);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void resetCombo(bool instant = false)
	{
		levelProg.sliderValue = 0;
		timerPercent = 0;
		label.text = "x1";
		labelKills.text = string.Empty;
	}

	public float timerPercent
	{
		get
		{return _timerPercent;}
		set
		{
			_timerPercent = value;
			Vector4 clip = timerMask.clipRange;
			clip.y = _timerPercent * maskHeight + maskMinY;
			timerMask.clipRange = clip;
		}
	}
}
