/*
 * Builds a ring of menu entries from a list of names, spreading them by rotation around a shared
 * center, and shows a center panel with upgrade details for the entry that is clicked. Awake finds
 * child objects by fixed names and hides the center panel and its buttons. Clicking an entry
 * rotates the border toward it, highlights it, zooms the background and 3D camera, and moves the
 * GUIHero stat pointer. refreshData then reads DataControl JSON to fill the labels and stores the
 * upgrade type, cost and text in GUIHero for the Yes button. Cancel reverses all of this, and
 * isPlayingIntro blocks clicks while the full intro runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class GUICircleMenu:MonoBehaviour
{
	public Transform menu;
	public Transform center;
	public UIPanel menuPanel;
	public UIPanel centerPanel;
	public UISprite background;

	public List<string> listData;
	public List<GUICircleMenuItem> items;

	public UILabel labelTitle;
	public UILabel labelLevel;
	public UILabel labelDesc;
	public UILabel labelPrice;

	public MG_UIImageButton btnYes;
	public MG_UIImageButton btnNo;

	public Transform menuInner;
	public Transform border;
	public UISprite borderSprite;
	public Camera cam3d;

	public bool isContentShown = false;
	public GUICircleMenuItem currentItem;
	public bool isPlayingIntro = false;

	// Use this for initialization
	void Awake ()
	{
		// Every lookup is by exact child name, so renaming a child in the prefab leaves a null
		// here and Awake throws.
		menu = transform.Find("Menu").transform;
		menuPanel = menu.GetComponent<UIPanel>();
		center = transform.Find("Center").transform;
		border = center.Find("Border");
		borderSprite = border.Find("Sprite").GetComponent<UISprite>();
		centerPanel = center.GetComponent<UIPanel>();
		background = center.Find("Background").GetComponent<UISprite>();
		labelTitle = center.Find("LabelTitle").GetComponent<UILabel>();
		labelLevel = center.Find("LabelLevel").GetComponent<UILabel>();
		labelDesc = center.Find("LabelDesc").GetComponent<UILabel>();
		labelPrice = center.Find("LabelPrice").GetComponent<UILabel>();
		menuInner = center.Find("MenuInner").transform;
		btnYes = menuInner.Find("ButtonYes").GetComponent<MG_UIImageButton>();
		btnNo = menuInner.Find("ButtonNo").GetComponent<MG_UIImageButton>();
		// Colliders stay off and the panel stays transparent until onClickMenuItem selects an
		// entry, so the center cannot be clicked while hidden.
		btnYes.collider.enabled = false;
		btnNo.collider.enabled = false;
		centerPanel.alpha = 0;
	}

	// Use this for initialization
	void Start ()
	{
		// Order matters: refreshData switches on itemID, reading 0 as weapon, 1 as armor and 2 to
		// 4 as skill slots 0 to 2.
		List<string> temp = new List<string>();
		temp.Add("WEAPON");
		temp.Add("ARMOR");
		temp.Add("PASSIVE");
		temp.Add("ACTIVE");
		temp.Add("AURA");
		initMenu(temp);

		UIEventListener.Get(btnNo.gameObject).onClick = onClickButtonNo;
		UIEventListener.Get(btnYes.gameObject).onClick = onClickButtonYes;
	}

	void Update ()
	{

	}

	/// <summary>
	/// A null argument reuses the previous listData; if there is none either, the menu is left
	/// empty with no items.
	/// </summary>
	public void initMenu(List<string> lstData = null)
	{
		// Unity's Destroy takes effect after the frame, so childCount does not shrink during this
		// loop and every old child is reached.
		for (int i = 0; i < menu.childCount; i++)
			Destroy(menu.GetChild(i).gameObject);
		items = new List<GUICircleMenuItem>();
		if(lstData != null)
			listData = lstData;
		if (listData == null) return;
		for (int i = 0; i < listData.Count; i++)
		{
			GameObject go = (GameObject) Instantiate(Prefabs.instance.pfGUICircleMenuItem5);
			GUICircleMenuItem item = go.GetComponent<GUICircleMenuItem>();
			item.transform.parent = menu;
			item.transform.localPosition = new Vector3(0,0,0);
			item.transform.localScale = new Vector3(1,1,1);
			// The step 360 / Count uses integer division. With 5 entries the step is 72, so
			// entries 0 to 4 get z = 396, 324, 252, 180 and 108 degrees.
			item.transform.localRotation = Quaternion.Euler(0,0,360 - i * (360 / listData.Count) + 36); 
			item.parentMenu = this;
			item.itemID = i;
			item.button.label.text = listData[i];
			// The listener sits on the item's container, which is why onClickMenuItem looks up
			// GUICircleMenuItem on the clicked object's parent.
			UIEventListener.Get(item.itemContainer.gameObject).onClick = onClickMenuItem;
			items.Add(item);
		}
	}

	/// <summary>
	/// The button is only enabled after onClickMenuItem has run refreshData, which sets
	/// upgradeType, upgradeCost and related fields on GUIHero.
	/// </summary>
	public void onClickButtonYes(GameObject go)
	{
		GUIHero.instance.onClickSkillButton();
	}

	/// <summary>
	/// Fades out the center, clears every entry's glow and restores label alpha to 1 after the 0.7
	/// dimming. It needs currentItem to be set, so playAnimOutro only calls it when isContentShown
	/// is true.
	/// </summary>
	public void onClickButtonNo(GameObject go)
	{
		isContentShown = false;
		btnYes.collider.enabled = false;
		btnNo.collider.enabled = false;
		HOTween.Kill(centerPanel);
		HOTween.To(centerPanel, 0.5f, "alpha", 0f);
		for (int i = 0; i < items.Count; i++)
		{
			HOTween.Kill(items[i].glow);
			HOTween.To(items[i].glow, 0.5f, "alpha", 0f);
			HOTween.Kill(items[i].label);
			HOTween.To(items[i].label, 0.5f, "alpha", 1f);
		}
		GUIHero.instance.statPointer.alpha = 0;
		GUIHero.instance.statItems[currentItem.itemID].isSelected = false;
		playAnimZoomOut();
	}

	/// <summary>
	/// Returns to the unzoomed state: background at oriBGscale and field of view 40, undoing the
	/// 1.05 scale and 38 set on selection.
	/// </summary>
	public void playAnimZoomOut()
	{
		HOTween.Kill(GUIHero.instance.mainBG);
		HOTween.To(GUIHero.instance.mainBG.transform, 0.5f, "localScale", GUIHero.instance.oriBGscale);
		HOTween.Kill(cam3d);
		HOTween.To(cam3d, 0.5f, "fieldOfView", 40);
	}

	public void onClickMenuItem(GameObject goItem)
	{
		// Clicks are ignored until onComplete_animIntro clears the flag, or immediately in the
		// simple intro.
		if (isPlayingIntro) return;
		isContentShown = true;
		btnYes.collider.enabled = true;
		btnNo.collider.enabled = true;
		// Deselects the previously chosen stat row before the new item replaces currentItem.
		if(currentItem != null)
			GUIHero.instance.statItems[currentItem.itemID].isSelected = false;
		currentItem = goItem.transform.parent.GetComponent<GUICircleMenuItem>();
		// Running tweens are killed first so the new rotation does not compete with an earlier one
		// on the same transform.
		HOTween.Kill(menu);
		HOTween.Kill(border);
		// The border turns to the item's world z rotation. The OnComplete callback is empty.
		HOTween.To( border, 0.5f, new TweenParms()
		.Prop( "localRotation", Quaternion.Euler(0,0,currentItem.transform.rotation.eulerAngles.z))
		.Ease(EaseType.EaseOutBack)
		.OnComplete(onComplete_rotateShow)
		);
		HOTween.Kill(currentItem.glow);
		HOTween.To(currentItem.glow, 0.5f, "alpha", 1f);
		HOTween.Kill(currentItem.label);
		HOTween.To(currentItem.label, 0.5f, "alpha", 1f);
		for (int i = 0; i < items.Count; i++)
		{
			if( i != currentItem.itemID)
			{
				HOTween.Kill(items[i].glow);
				HOTween.To(items[i].glow, 0.5f, "alpha", 0f);
				HOTween.Kill(items[i].label);
				HOTween.To(items[i].label, 0.5f, "alpha", 0.7f);
			}
		}
		HOTween.Kill(GUIHero.instance.mainBG);
		HOTween.To(GUIHero.instance.mainBG.transform, 0.5f, "localScale", GUIHero.instance.oriBGscale*1.05f);
		HOTween.Kill(cam3d);
		HOTween.To(cam3d, 0.5f, "fieldOfView", 38);
		GUIHero.instance.statPointer.alpha = 1;
		HOTween.Kill(GUIHero.instance.statPointer.transform);
		// The pointer's y goes down 41 units per item: item 0 gives 1.5, item 3 gives 1.5 - 123 =
		// -121.5.
		HOTween.To(GUIHero.instance.statPointer.transform, 0.3f, new TweenParms()
		.Prop( "localPosition", new Vector3(GUIHero.instance.statPointer.transform.localPosition.x, 1.5f - 41 * currentItem.itemID, GUIHero.instance.statPointer.transform.localPosition.z)));
		GUIHero.instance.statItems[currentItem.itemID].isSelected = true;
		refreshData();
	}

	/// <summary>
	/// Defaults of level 0 and max 4 stand for any itemID outside 0 to 4. Price is cleared first,
	/// so a maxed entry shows no price.
	/// </summary>
	public void refreshData()
	{
		HOTween.Kill(centerPanel);
		HOTween.To(centerPanel, 0.5f, "alpha", 1f);
		int currentLevel = 0;
		int maxLevel = 4;
		labelPrice.text = string.Empty;
		switch(currentItem.itemID)
		{
		case 0:
			JSONObject dataLeveling = DataControl.dataLeveling["levelMod"][GUIHero.instance.selectedHeroSlot];
			labelTitle.text = DataControl.dataLanguage["heroes"][GUIHero.instance.selectedHeroSlot]["weapon"].str.ToUpper();
			labelDesc.text = DataControl.dataLanguage["heroes"][GUIHero.instance.selectedHeroSlot]["weaponDesc"].str;
			currentLevel = (int) DataControl.dataPlayer["heroes"][GUIHero.instance.selectedHeroSlot]["weapon"].n;
			maxLevel = (int) DataControl.dataLeveling["levelMod"][GUIHero.instance.selectedHeroSlot]["maxLevel"].n;
			if(currentLevel < maxLevel)
			{
				// Marks every k-th next level as special, with k = maxLevel /
				// (specialWeaponMaxLevel - 1) cast to int. Example: maxLevel 20 and
				// specialWeaponMaxLevel 5 give k = 5, so current levels 4, 9, 14 and 19 are
				// special.
				bool isSpecial = currentLevel > 0 && (currentLevel+1)%((int)(maxLevel / (DataControl.specialWeaponMaxLevel - 1))) == 0;
				DataBaseUnit hero = DataControl.calcHeroData(GUIHero.instance.selectedHeroSlot);
				GUIHero.instance.upgradeType = 0;
				// Cost is the square of costIncr × (level + 1), times specialMult on special
				// levels. Example: costIncr 10 at level 2 gives 30 × 30 = 900 gold, or 1800 with
				// specialMult 2.
				GUIHero.instance.upgradeCost = dataLeveling["costIncr"].n * (currentLevel + 1) * (dataLeveling["costIncr"].n * (currentLevel + 1))*(isSpecial?dataLeveling["specialMult"].n:1);
				// Refreshes GUIHero's stats before selectedHero_nDPS is read below.
				GUIHero.instance.getHeroStats();
				// The DPS gain multiplies the two factors: damageIncr 1.1 and rofIncr 1.1 give
				// 1.21, shown as +21%.
				float upDPS = dataLeveling["damageIncr"].n * dataLeveling["rofIncr"].n;
				GUIHero.instance.upgradeDesc = "DPS: "+Utils.toStringF2(GUIHero.instance.selectedHero_nDPS * upDPS)
					+ " [00D7FF][+"+Utils.toStringF1(upDPS*100 - 100)+"%][-]"
					+(isSpecial?"\n[00D7FF][BONUS] "+DataControl.dataLanguage["heroes"][GUIHero.instance.selectedHeroSlot]["specialWeap"].str+"[-]":string.Empty);
				labelPrice.text = GUIHero.instance.upgradeCost+" GOLD";
			}
			break;
		case 1:
			dataLeveling = DataControl.dataLeveling["levelMod"][GUIHero.instance.selectedHeroSlot];
			labelTitle.text = DataControl.dataLanguage["heroes"][GUIHero.instance.selectedHeroSlot]["armor"].str.ToUpper();
			labelDesc.text = DataControl.dataLanguage["heroes"][GUIHero.instance.selectedHeroSlot]["armorDesc"].str;
			currentLevel = (int) DataControl.dataPlayer["heroes"][GUIHero.instance.selectedHeroSlot]["armor"].n;
			maxLevel = (int) DataControl.dataLeveling["levelMod"][GUIHero.instance.selectedHeroSlot]["maxLevel"].n;
			if(currentLevel < maxLevel)
			{
				DataBaseUnit hero = DataControl.calcHeroData(GUIHero.instance.selectedHeroSlot);
				GUIHero.instance.upgradeType = 1;
				// Same squared formula as the weapon, with no special multiplier.
				GUIHero.instance.upgradeCost = dataLeveling["costIncr"].n * (currentLevel + 1) * (dataLeveling["costIncr"].n * (currentLevel + 1));
				// healthIncr is a multiplier: 1.2 is shown as +20.
				GUIHero.instance.upgradeDesc = "Health: "+Utils.toStringF2(hero.health)+" [00D7FF][+"+(dataLeveling["healthIncr"].n * 100 - 100)+"%][-]";
				labelPrice.text = GUIHero.instance.upgradeCost+" GOLD";
			}
			break;
		case 2:
		case 3:
		case 4:
			// Items 2 to 4 map to skill slots 0 to 2 through itemID - 2.
			currentLevel = (int) DataControl.dataPlayer["heroes"][GUIHero.instance.selectedHeroSlot]["skills"][currentItem.itemID-2].n;
			labelTitle.text = DataControl.dataLanguage["skills"][GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["name"].str.ToUpper();
			// upMod[k] holds the value for level k + 1. A locked skill (level 0) therefore
			// previews the level 1 value, and an owned skill shows its current level's entry.
			if(currentLevel <= 0)
			{
				labelDesc.text = getSkillDesc(DataControl.dataLanguage["skills"][GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["desc"].str, DataControl.dataSkills[GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["upMod"][currentLevel].n);
			}
			else
			{
				labelDesc.text = getSkillDesc(DataControl.dataLanguage["skills"][GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["desc"].str, DataControl.dataSkills[GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["upMod"][currentLevel-1].n);
			}
			// The number of upMod entries is the max level. upCostGold must have at least that
			// many entries, because it is indexed by currentLevel whenever the skill is below max.
			maxLevel = DataControl.dataSkills[GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["upMod"].list.Count;
			if(currentLevel < maxLevel)
			{
				GUIHero.instance.upgradeType = 2;
				GUIHero.instance.upgradeSkillID = currentItem.itemID-2;
				GUIHero.instance.upgradeCost = DataControl.dataSkills[GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["upCostGold"][currentLevel].n;
				labelPrice.text = GUIHero.instance.upgradeCost+" GOLD";
				GUIHero.instance.upgradeDesc = getSkillDesc(DataControl.dataLanguage["skills"][GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["desc"].str, DataControl.dataSkills[GUIHero.instance.selectedHeroSlot][currentItem.itemID-2]["upMod"][currentLevel].n);
			}
			break;
		}
		btnNo.label.text = "CANCEL";
		GUIHero.instance.skillLevel = currentLevel;
		// At max the Yes button is hidden and No turns to 180 degrees to take its slot; otherwise
		// No sits at 216, one 36-degree step beside Yes.
		if (currentLevel >= maxLevel)
		{
			labelLevel.text = "[MAX]";
			NGUITools.SetActive(btnYes.gameObject, false);
			btnNo.transform.localRotation = Quaternion.Euler(0,0,180);
		}
		else
		{
			// Weapon and armor at level 0 are shown as BASIC and can be upgraded. Skills at level
			// 0 are locked, and isUnlock tells GUIHero which action Yes performs.
			if(currentLevel > 0 || currentItem.itemID<2)
			{
				if(currentItem.itemID<2 && currentLevel <= 0)
					labelLevel.text = "[BASIC]";
				else
					labelLevel.text = "[Level "+currentLevel+"]";
				NGUITools.SetActive(btnYes.gameObject, true);
				btnNo.transform.localRotation = Quaternion.Euler(0,0,180+36);
				btnYes.label.text = "UPGRADE";
				GUIHero.instance.isUnlock = false;
			}
			else
			{
				labelLevel.text = "[LOCKED]";
				NGUITools.SetActive(btnYes.gameObject, true);
				btnNo.transform.localRotation = Quaternion.Euler(0,0,180+36);
				btnYes.label.text = "UNLOCK";
				GUIHero.instance.isUnlock = true;
			}
		}
	}

	/// <summary>
	/// Replaces the first [n] with the raw upMod, [p] with upMod × 100 and [p1] with (upMod - 1) ×
	/// 100. Example: [p1] with 1.3 yields about 30. Only the text between the first and second
	/// marker survives a split, so each marker should appear at most once. "[p1]" does not contain
	/// "[p]", so the two checks do not collide.
	/// </summary>
	public string getSkillDesc(string oriString, float upMod)
	{
		if(oriString.Contains("[n]"))
		{
			oriString = oriString.Split(new string[]{"[n]"}, StringSplitOptions.None)[0]+upMod+oriString.Split(new string[]{"[n]"}, StringSplitOptions.None)[1];
		}
		if(oriString.Contains("[p]"))
		{
			oriString = oriString.Split(new string[]{"[p]"}, StringSplitOptions.None)[0]+Utils.toStringF1(upMod*100)+oriString.Split(new string[]{"[p]"}, StringSplitOptions.None)[1];
		}
		if(oriString.Contains("[p1]"))
		{
			oriString = oriString.Split(new string[]{"[p1]"}, StringSplitOptions.None)[0]+Utils.toStringF1((upMod-1)*100)+oriString.Split(new string[]{"[p1]"}, StringSplitOptions.None)[1];
		}
		return oriString;
	}

	/// <summary>
	/// Fades both panels and lifts items to y 600, the same offset the intro starts from. If
	/// content is open, it then runs cancel to reset the highlights and the zoom.
	/// </summary>
	public void playAnimOutro()
	{
		HOTween.To(centerPanel, 0.3f, "alpha", 0);
		HOTween.To(menuPanel, 1f, "alpha", 0);
		for (int i = 0; i < items.Count; i++)
			HOTween.To(items[i].itemContainer, 0.5f, new TweenParms()
			           .Prop( "localPosition", new Vector3(0,600,0))
			           .Ease(EaseType.EaseInBack));
		if(isContentShown)
			onClickButtonNo(null);
	}

	public void onComplete_rotateShow()
	{
	}

	/// <summary>
	/// The full intro spins the menu from 179 to 0 degrees over 2 s. Items drop in over 0.5 s each,
	/// staggered by 0.2 s, and each glow flashes as its item lands. Every glow flashes again
	/// together at 2 s. isPlayingIntro clears when the spin completes.
	/// </summary>
	public void playAnimIntro(bool simple = false)
	{
		isPlayingIntro = true;
		if (!simple)
		{
			menu.localRotation = Quaternion.Euler(0,0,179);
			float totalDur = 2f;
			HOTween.To(menu, totalDur, new TweenParms()
			           .Prop( "localRotation", Quaternion.Euler(0,0,0))
			           .OnComplete(onComplete_animIntro)
			           .Ease(EaseType.EaseInExpo));
			float itemDur = totalDur / 4;
			float itemDelay = totalDur / 10;
			Sequence seq = new Sequence();
			for (int i = 0; i < items.Count; i++)
			{
				items[i].button.target.alpha = 0.5f;
				items[i].itemContainer.localPosition = new Vector3(0,600,0);
				seq.Insert(i*itemDelay,HOTween.To(items[i].itemContainer, itemDur, new TweenParms()
				           .Prop( "localPosition", new Vector3(0,0,0))
				           .Ease(EaseType.EaseOutBack)));
				seq.Insert(itemDur+i*itemDelay,HOTween.To(items[i].glow, 0.01f, "alpha", 1));
				seq.Insert(itemDur+0.01f+i*itemDelay,HOTween.To(items[i].glow, 0.5f, "alpha", 0f));
				seq.Insert(totalDur,HOTween.To(items[i].glow, 0.01f, "alpha", 1));
				seq.Insert(totalDur+0.01f,HOTween.To(items[i].glow, 0.5f, "alpha", 0f));
			}
			seq.Play();
		}
		else
		{
			for (int i = 0; i < items.Count; i++)
			{
				HOTween.To(items[i].itemContainer, 0.5f, new TweenParms()
				           .Prop( "localPosition", new Vector3(0,0,0))
				           .Ease(EaseType.EaseOutBack));
			}
			// The simple path does not wait for its tweens, so items can be clicked while still
			// sliding in.
			isPlayingIntro = false;
		}
		// Stops any outro fade still running on the panel and forces it visible.
		HOTween.Kill(menuPanel);
		menuPanel.alpha = 1;
	}

	void onComplete_animIntro()
	{
		isPlayingIntro = false;
	}
}
