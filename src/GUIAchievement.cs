/*
 * Builds the achievements screen: Start places one item per achievement entry in a centred
 * three-column grid and fades them in with a stagger. Clicking an item shows its name and
 * description in the tooltip below it and moves the highlight tracked by focusedIndex. Back or
 * Escape fades everything out, and the first item's fade completion loads the main level.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

public class GUIAchievement : MonoBehaviour
{
	public MG_UIImageButton buttonBack;
	private TooltipControl tooltip;
	public List<AchievementItem> achievementButtons;
	public UIPanel loading;
	public UISprite mainBG;
	private Sequence mySequence;
	private int maxCols = 3;
	private float itemWidth = 137;
	private float itemHeight = 145;
	private float itemGapX = 100;
	private float itemGapY = 70;
	private float scaleMult = 1.25f;
	private float tooltipWidth = 360;
	/// <summary>
	/// Index of the highlighted item, or -1 when none is.
	/// </summary>
	public int focusedIndex = -1;

	void Awake ()
	{
		// These objects are found by name in the scene; if one is missing, Find returns null and
		// the GetComponent call throws.
		this.loading = GameObject.Find ("Loading").GetComponent<UIPanel> ();
		this.tooltip = GameObject.Find ("Tooltip").GetComponent<TooltipControl> ();
		this.buttonBack = GameObject.Find ("ButtonBack").GetComponent<MG_UIImageButton> ();
		UIEventListener.Get (this.buttonBack.gameObject).onClick = onClickBack;
		this.mainBG = GameObject.Find ("MainBackground").GetComponent<UISprite> ();
	}

	// Use this for initialization
	void Start ()
	{
		DataControl.currentScreen = 1;
		this.achievementButtons = new List<AchievementItem> ();

		int col = 0;
		int row = 0;
		for (int i = 0; i < DataControl.dataAchievement.list.Count; i++) {
			GameObject go = (GameObject) Instantiate (Prefabs.instance.pfGUIAchievementItem);
			AchievementItem item = go.GetComponent<AchievementItem> ();
			this.achievementButtons.Add (item);
			UIEventListener.Get (item.gameObject).onClick = onClickAchievement;

			item.col = col;
			item.imageButton.buttonID = i;
			// Icons and the player's achievements array are read by list position, so each needs
			// at least as many entries as the achievement list.
			item.unlockedName = DataControl.achievementIcons [i];
			item.isUnlocked = DataControl.dataPlayer.GetField ("achievements") [i].b;

			item.transform.parent = GameObject.Find ("Panel").transform;
			item.transform.localScale = new Vector3 (scaleMult, scaleMult, scaleMult);
			// Centres the grid horizontally: with 3 columns and a step of 237, the columns sit at
			// -237, 0 and 237. Rows are centred the same way, counting a partial last row.
			item.transform.localPosition = new Vector3 (col * (itemWidth + itemGapX) - (maxCols - 1) * (itemWidth + itemGapX) / 2,
				-row * (itemHeight + itemGapY) + Mathf.Ceil ((float) DataControl.dataAchievement.list.Count / maxCols - 1) * (itemHeight + itemGapY) / 2, 0);

			// Items 0 to 2 fill row 0; item 3 wraps to column 0 of row 1.
			if (col < maxCols - 1) {
				col++;
			} else {
				col = 0;
				row++;
			}
		}

		playAnimShowList ();
	}

	public void playAnimShowList ()
	{
		this.mySequence = new Sequence ();
		for (int i = 0; i < this.achievementButtons.Count; i++) {
			this.achievementButtons [i].imageButton.target.alpha = 0;
			this.achievementButtons [i].focus.alpha = 0;
			// Each item starts 0.1 s after the previous one and fades over 1 s; with 6 items the
			// last one starts at 0.5 s.
			this.mySequence.Insert (i * 0.1f, HOTween.To (this.achievementButtons [i].imageButton.target, 1, "alpha", 1));
			this.mySequence.Insert (i * 0.1f, HOTween.To (this.achievementButtons [i].focus, 1, "alpha", 1));
		}
		this.mySequence.Play ();

		HOTween.To (this.mainBG, 1, "color", new Color (0.23529412f, 0.23529412f, 0.23529412f));
	}

	public void playAnimHideList ()
	{
		BGScan.instance.fadeOut (1);

		// Only the first item's tween carries the callback that loads the main level, so the list
		// must not be empty; every fade here lasts 1 s.
		HOTween.To (this.achievementButtons [0].imageButton.target, 1, new TweenParms ().Prop ("alpha", 0).OnComplete (onComplete_hideList));
		for (int i = 1; i < this.achievementButtons.Count; i++) {
			HOTween.To (this.achievementButtons [i].imageButton.target, 1, "alpha", 0);
			HOTween.To (this.achievementButtons [i].focus, 1, "alpha", 0);
		}

		HOTween.To (this.mainBG, 1, "color", Color.white);

		if (this.focusedIndex >= 0) {
			this.achievementButtons [this.focusedIndex].isFocused = false;
			this.tooltip.hideTooltip (false);
		}

		HOTween.To (this.loading, 1, "alpha", 1);
	}

	public void onComplete_hideList ()
	{
		Application.LoadLevel ("main");
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			onClickBack (null);
		}
	}

	public void onClickBack (GameObject go)
	{
		playAnimHideList ();
	}

	public void onClickAchievement (GameObject go)
	{
		// buttonID holds the list position set in Start, so index addresses both the achievement
		// data and achievementButtons.
		int index = go.GetComponent<AchievementItem> ().imageButton.buttonID;
		this.tooltip.showTooltip (DataControl.dataAchievement [index].GetField ("name").str, DataControl.dataAchievement [index].GetField ("desc").str, -1);

		float posX = 0;
		// Column 0 puts the tooltip at x -352, column 1 at -180 and column 2 at -8.
		switch (go.GetComponent<AchievementItem> ().col) {
		case 0:
			posX = -tooltipWidth + 8;
			break;
		case 1:
			posX = -tooltipWidth / 2;
			break;
		case 2:
			posX = -8;
			break;
		}
		// The scaled half-height is 1.25 × 145 / 2 = 90.625, so the tooltip's y sits 80.625 below
		// the item's centre.
		this.tooltip.transform.localPosition = new Vector3 (posX, go.transform.localPosition.y - scaleMult * itemHeight / 2 + 10, -1);

		if (this.focusedIndex >= 0) {
			this.achievementButtons [this.focusedIndex].isFocused = false;
		}
		this.focusedIndex = index;
		this.achievementButtons [this.focusedIndex].isFocused = true;
	}
}
