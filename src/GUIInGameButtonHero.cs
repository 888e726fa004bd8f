/*
 * Caches a hero's in-game status widgets, such as HP, name and revive icon, and shows its weapon
 * level as four pips. Each WeapLevel child is shown only while its index is below the level.
 */
using UnityEngine;

public class GUIInGameButtonHero : MonoBehaviour {
	public UISprite background;
	public UISprite heroIcon;
	public UISprite[] weapLevels;
	public UISprite weapLevelBG;
	
	public MG_UISlider progHP;
	public UILabel labelName;
	public UILabel labelHP;
	
	public UISprite reviveIcon;
	
	public int _weapLevel;
		
	void Awake()
	{
		background = transform.Find("Background").GetComponent<UISprite>();
		heroIcon = transform.Find("HeroIcon").GetComponent<UISprite>();
		reviveIcon = transform.Find("ReviveIcon").GetComponent<UISprite>();
		// The revive icon starts fully unfilled.
		reviveIcon.fillAmount = 0f;
		weapLevelBG = transform.Find("WeapLevelBG").GetComponent<UISprite>();
		progHP = transform.Find("ProgHP").GetComponent<MG_UISlider>();
		labelName = transform.Find("LabelName").GetComponent<UILabel>();
		labelHP = transform.Find("LabelHP").GetComponent<UILabel>();
		
		weapLevels = new UISprite[4];
		for(int i = 0; i < weapLevels.Length; i++)
		{
			weapLevels[i] = transform.Find("WeapLevel" + (i+1)).GetComponent<UISprite>();
			// All pips start hidden, which matches the initial level of 0.
			NGUITools.SetActive(weapLevels[i].gameObject, false);
		}
	}
	
	public int weapLevel {		
		set {
			// Pips are toggled only when the value changes. Level 2 shows WeapLevel1 and
			// WeapLevel2 and hides 3 and 4; any value above 4 shows all four.
			if(_weapLevel != value && weapLevels != null)
			{
				for(int i = 0; i < weapLevels.Length; i++)
				{
					if(weapLevels[i] != null)
					{
						NGUITools.SetActive(weapLevels[i].gameObject, i < value);
					}
				}
			}
			
			_weapLevel = value;
		}
		get {
			return _weapLevel;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
