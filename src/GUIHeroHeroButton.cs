/*
 * Caches a list entry's child widgets into public fields when it wakes and builds a row of four
 * skill buttons under it, so other code can fill in name, position, level, progress and skills
 * without searching the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIHeroHeroButton : MonoBehaviour {
	public MG_UIImageButton imageButton;
	public UISprite backgroundTint;
	public UISprite backgroundText;
	
	public List<GUIHeroSkillButton> buttonSkills;
	
	public UILabel labelName;
	public UILabel labelPosition;
	public UILabel labelLevel;
	public UISlider progLevel;
	public UISprite icon;
	public int heroID;
			
	void Awake()
	{
		imageButton = GetComponent<MG_UIImageButton>();
		
		// Each lookup needs a child with exactly this name; if one is missing, Find returns null
		// and the GetComponent call throws.
		backgroundTint = transform.Find("BackgroundTint").GetComponent<UISprite>();
		backgroundText = transform.Find("BackgroundText").GetComponent<UISprite>();
		icon = transform.Find("Icon").GetComponent<UISprite>();
		labelName = transform.Find("LabelName").GetComponent<UILabel>();
		labelPosition = transform.Find("LabelPosition").GetComponent<UILabel>();
		labelLevel = transform.Find("LabelLevel").GetComponent<UILabel>();
		progLevel = transform.Find("ProgLevel").GetComponent<UISlider>();
		
		buttonSkills = new List<GUIHeroSkillButton>();
		// Spawns four skill buttons from the shared prefab, each 118 units right of the previous
		// one, so their x positions are 125, 243, 361 and 479, all at y -8.
		for(int i=0; i < 4; i++)
		{
			GameObject heroSkillButtonObj = Instantiate(Prefabs.instance.pfGUIHeroSkillButton) as GameObject;
			GUIHeroSkillButton btnHeroSkill = heroSkillButtonObj.GetComponent<GUIHeroSkillButton>();
			btnHeroSkill.transform.parent = transform;
			// Assigning transform.parent keeps the world transform, so the local scale is reset to
			// 1 after reparenting.
			btnHeroSkill.transform.localScale = new Vector3(1f,1f,1f);
			btnHeroSkill.transform.localPosition = new Vector3(125 + i * 118, -8f, 0);
			buttonSkills.Add(btnHeroSkill);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
