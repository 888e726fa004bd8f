/*
 * Shows one stat row: a value label, a level label and a row of level pips that is rebuilt
 * whenever maxLevel changes. Setting level colours the first pips on and the rest off.
 * tweenToLevel animates that by letting HOTween drive the level property. initList creates fresh
 * pips without colouring them, so level must be set again after maxLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIHeroStatItem : MonoBehaviour {
	public static Color colorOn = new Color(0f/255f, 215f/255f, 255f/255f);
	public static Color colorOff = new Color(100f/255f,100f/255f, 100f/255f);
	
	public UILabel labelLevel;
	public UILabel labelValue;
	public Transform levelList;
	public UISprite icon;
	public UISprite iconGlow;
	public int itemID = -1;
	
	private int _level = 0;
	public int level {
		get {
			return _level;
		}
		set {
			_level = value;
			// items stays null until maxLevel first runs initList; until then only the label
			// updates.
			if(items != null)
			{
				for(int i=0; i < items.Count; i++)
				{
					items[i].color = (i < _level)? colorOn : colorOff;
				}
			}
			labelLevel.text = _level.ToString();
		}
	}
	
	private int _maxLevel = 1;
	public int maxLevel { 
		get {
			return _maxLevel;
		}
		set {
			_maxLevel = value;
			initList();
		}
	}
		
	private float _val = 0f;
	public float val {
		get {
			return _val;
		}
		set {
			_val = value;
			// Needs the DescValue child; labelValue is only assigned in Awake when that child
			// exists.
			labelValue.text = Utils.toStringF1(_val);
		}
	}
	
	public void tweenToValue(float targetVal)
	{
		// The value changes at once. Only the label's fade from transparent to opaque is animated,
		// over 0.3 seconds.
		val = targetVal;
		
		HOTween.Kill(labelValue);
		labelValue.alpha = 0;
		HOTween.To(labelValue, 0.3f, "alpha", 1);
	}
		
	public void tweenToLevel(int targetLevel)
	{
		HOTween.Kill(this);
		HOTween.To(this, 0.3f, "level", targetLevel);
	}
	
	private bool _isSelected = false;
	public bool isSelected {
		get {
			return _isSelected;
		} set {
			_isSelected = value;
			HOTween.Kill(iconGlow);
			// The glow fades in or out over 0.3 seconds, starting from alpha 0 set in Awake.
			HOTween.To(iconGlow, 0.3f, "alpha", _isSelected? 1 : 0);
		}
	}
	
	void Awake()
	{
		labelLevel = transform.Find("LevelValue").GetComponent<UILabel>();
		if(transform.Find("DescValue") != null)
		{
			labelValue = transform.Find("DescValue").GetComponent<UILabel>();
		}
		icon = transform.Find("Icon").GetComponent<UISprite>();
		iconGlow = transform.Find("IconGlow").GetComponent<UISprite>();
		iconGlow.alpha = 0;
		levelList = transform.Find("LevelList");
	}
	
	public List<UISprite> items;
	
	public void initList()
	{
		items = new List<UISprite>();
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
		// and every old pip is removed.
		for (int i=0; i < levelList.childCount; i++)
		{
			Destroy(levelList.GetChild(i).gameObject);
		}
		
		for(int i=0; i < _maxLevel; i++)
		{
			GameObject levelItem = Instantiate(Prefabs.instance.pfGUIHeroStatLevelItem) as GameObject;
			UISprite levelItemSprite = levelItem.GetComponent<UISprite>();
			levelItemSprite.transform.parent = levelList;
			levelItemSprite.MakePixelPerfect();
			// Each pip is placed one unit past the previous pip's local x scale, offset by 3. With
			// a scale of 10 after MakePixelPerfect, the x positions go 3, 14, 25.
			levelItemSprite.transform.localPosition = new Vector3((levelItemSprite.transform.localScale.x + 1)*i + 3f, 0f, 0f);
			items.Add(levelItemSprite);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
