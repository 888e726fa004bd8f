/*
 * Shows a skill icon with a container of four level pips that spins. playAnimShow resets the
 * container, tweens it in, and can kick the spin to full speed; Update then slows the spin
 * linearly to a slow idle rate. The skillLevel setter lights the first pips up to the level and
 * dims the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIHeroSkillButton : MonoBehaviour {
	public MG_UIImageButton imageButton;
	public UISprite skillIcon;
	public UISprite skillLevelValue1;
	public UISprite skillLevelValue2;
	public UISprite skillLevelValue3;
	public UISprite skillLevelValue4;
	
	public int heroID;
	public int skillID;
	
	public List<UISprite> skillLevels;
	public UIPanel levelContainer;
	
	/// <summary>
	/// Length of the scale-in. The fade-in and the spin slowdown each last twice this, 0.6 seconds.
	/// </summary>
	float levelRotationDuration = 0.3f;
	
	float maxLevelRotationSpeed = 720f;
	float minLevelRotationSpeed = 10f;
	/// <summary>
	/// Current spin speed in degrees per second. It starts at the idle minimum, so the container
	/// turns slowly until playAnimShow runs.
	/// </summary>
	float levelRotationSpeed = 10f;
	
	void Awake()
	{
		levelContainer = transform.Find("LevelContainer").GetComponent<UIPanel>();
		imageButton = gameObject.GetComponent<MG_UIImageButton>();
		skillIcon = transform.Find("SkillIcon").GetComponent<UISprite>();
		skillLevelValue1 = transform.Find("LevelContainer/SkillLevelValue1").GetComponent<UISprite>();
		skillLevelValue2 = transform.Find("LevelContainer/SkillLevelValue2").GetComponent<UISprite>();
		skillLevelValue3 = transform.Find("LevelContainer/SkillLevelValue3").GetComponent<UISprite>();
		skillLevelValue4 = transform.Find("LevelContainer/SkillLevelValue4").GetComponent<UISprite>();
		
		skillLevels = new List<UISprite>
		{
			skillLevelValue1,
			skillLevelValue2,
			skillLevelValue3,
			skillLevelValue4,
		};
		
		for(int i=0; i < skillLevels.Count; i++)
		{
			skillLevels[i].color = DataControl.colorMember;
		}
		
		imageButton.target.color = DataControl.colorMember;
	}
		
	public void playAnimShow(bool isRotated = true)
	{
		// Killing both targets first stops a half-finished show from fighting the new tweens when
		// this is called again quickly.
		HOTween.Kill(levelContainer.transform);
		HOTween.Kill(levelContainer);
		
		levelContainer.transform.localScale = new Vector3(5,5,1);
		levelContainer.alpha = 0f;
		
		// Passing false keeps the current speed, so the pips grow and fade in without a new fast
		// spin.
		if(isRotated) levelRotationSpeed = maxLevelRotationSpeed;
		HOTween.To(levelContainer.transform, levelRotationDuration, "localScale", new Vector3(1f,1f,1f));
		HOTween.To(levelContainer, levelRotationDuration*2f, new TweenParms().Prop("alpha",1).Ease(EaseType.Linear));
	}
	
	private int _skillLevel = 1;
	/// <summary>
	/// The first skillLevel pips glow at full alpha, and the rest use the plain sprite at 0.4
	/// alpha; a level of 2 lights pips 1 and 2. Values above 4 light all four, and values of 0 or
	/// below light none. MakePixelPerfect resizes each pip to fit its new sprite.
	/// </summary>
	public int skillLevel {
		get {
			return _skillLevel;
		} set {
			_skillLevel = value;
			int curLevel = _skillLevel;
			for(int i =0; i < skillLevels.Count; i++)
			{
				if(curLevel > 0)
				{
					curLevel--;
					skillLevels[i].spriteName = "Team_SkillButtonLevelGlow";
					skillLevels[i].MakePixelPerfect();
					skillLevels[i].alpha = 1;
				}
				else
				{
					skillLevels[i].spriteName = "Team_SkillButtonLevel";
					skillLevels[i].MakePixelPerfect();
					skillLevels[i].alpha = 0.4f;
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(levelRotationSpeed > minLevelRotationSpeed)
		{
			// Each frame removes (720 - 10) spread over 0.6 / deltaTime frames, so the speed falls
			// by about 1183 degrees per second; at 40 fps that is about 29.6 per frame, reaching
			// idle in 24 frames.
			levelRotationSpeed -= (maxLevelRotationSpeed - minLevelRotationSpeed)/(levelRotationDuration*2f/Time.deltaTime);
		}
		else
		{
			levelRotationSpeed = minLevelRotationSpeed;
		}
		levelContainer.transform.Rotate(-Vector3.forward, levelRotationSpeed * Time.deltaTime);
	}
}
