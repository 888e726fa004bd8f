/*
 * Runs the in-game HUD. Awake finds scene objects by exact name, caches them, wires the button
 * handlers and stores the last-awakened component in the static instance. Update counts down the
 * combo and tip timers and refreshes the distance label every frame, while addCombo restarts the
 * combo timer and recomputes the multiplier from the kill count. Setting currentState slides
 * between the HUD (0) and the quest list (1) by tweening guiCenterX, and onComplete_changeState
 * then hides whatever that state does not use. The pause menu is built on the first showMenu, and
 * its end/quit options go through a popup whose callback saves player data before loading the
 * end-game scene or quitting.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GUIHUD : MonoBehaviour
{
	/// <summary>
	/// Kills in the current combo; Update resets it to 0 when the combo timer runs out, and
	/// addCombo feeds it into the run's highest combo.
	/// </summary>
	public int comboCount;

	public UILabel labelDistance;
	public GUICombo combo;
	public GUIBuffs buffs;
	public UILabel labelTips;
	public UILabel goldLabel;

	public UISlider progSkill;

	public MG_UIImageButton buttonSkill;
	public MG_UIImageButton buttonMenu;
	public MG_UIImageButton buttonHeroes;
	public UILabel buttonHeroLeader;
	public UILabel buttonHeroMember1;
	public UILabel buttonHeroMember2;

	public GameObject inGameMenu;
	public List<MG_UIImageButton> menuButtons;
	public List<UILabel> heroButtons;

	public static GUIHUD instance;

	public UIWidget spriteZoom;

	public UIPanel panel;
	public MG_UIImageButton buttonRevive;
	public GUIPopUpMessage popUpMessage;

	/// <summary>
	/// Both positions are recorded in Start; the closed one is 135 units below the opened one on y.
	/// </summary>
	Vector3 posButtonHeroesClosed;
	Vector3 posButtonHeroesOpened;

	/// <summary>
	/// Starts false, so the first click on the heroes button moves it to the closed position.
	/// </summary>
	public bool isButtonHeroesClosed;

	public TweenAlpha heroHit1;
	public TweenAlpha heroHit2;
	public TweenAlpha heroHit3;
	public TweenAlpha[] heroHits;

	public UIPanel panelBottom;
	public UIPanel panelQNotification;
	public UIPanel panelTopRight;
	public GameObject panelTopLeft;

	public TweenAlpha twnAlphaLabelTips;
	public TweenScale twnScaleLabelTips;
	public Transform tipContainer;

	public bool isEndGameShown;

	/// <summary>
	/// Base combo window in seconds; addCombo scales it by itemComboTimeMult, and Update divides by
	/// the same factor to get the bar fraction.
	/// </summary>
	float comboInterval = 2f;
	float comboCurrentTime;

	float _guiCenterX;
	public GUIQuest guiQuest;

	//0 - unit use, 1 - quest
	int _currentState;

	/// <summary>
	/// Shown multiplier, also used as an index into dataCombo by updateComboProg.
	/// </summary>
	public int comboRate = 1;
	/// <summary>
	/// Recomputed from the center panel each time currentState is set; screenWidth/relativeScale is
	/// how far the quest panel slides.
	/// </summary>
	public float screenWidth = 800;
	public float relativeScale = 1.1f;

	public bool isSkillUsedOnce;

	UILabel labelSensivity;
	public UISlider sensivityBar;

	public string currentTip = "";
	/// <summary>
	/// -1 means no pending auto-hide; a positive value counts down in Update until hideTip runs.
	/// </summary>
	float hideTipTimer = -1f;

	void Awake()
	{
		instance = this;

		// If a named object is missing, Find returns null and the chained call throws, so renaming
		// scene objects breaks Awake.
		panelTopLeft = GameObject.Find ("Anchor_TopLeft").gameObject;
		panelTopRight = GameObject.Find ("Anchor_TopRight").GetComponent<UIPanel> ();
		panelQNotification = GameObject.Find ("QuestNotification").GetComponent<UIPanel> ();
		panelBottom = GameObject.Find ("Anchor_Bottom").GetComponent<UIPanel> ();
		panel = GameObject.Find ("PanelCenter").GetComponent<UIPanel> ();
		guiQuest = GameObject.Find ("WingLeft").GetComponent<GUIQuest> ();

		buttonRevive = GameObject.Find ("ButtonRevive").GetComponent<MG_UIImageButton> ();
		// Revive and Final Run share this one button; onClickRevive chooses between them by
		// whether any hero is still alive.
		UIEventListener.Get (buttonRevive.gameObject).onClick = onClickRevive;
		NGUITools.SetActive (buttonRevive.gameObject, false);

		buffs = GameObject.Find ("Buffs").GetComponent<GUIBuffs> ();

		labelDistance = GameObject.Find ("LabelDistance").GetComponent<UILabel> ();
		heroHit1 = GameObject.Find ("SpriteHeroHit1").GetComponent<TweenAlpha> ();
		heroHit2 = GameObject.Find ("SpriteHeroHit2").GetComponent<TweenAlpha> ();
		heroHit3 = GameObject.Find ("SpriteHeroHit3").GetComponent<TweenAlpha> ();
		// The three hit flashes start fully transparent until their tweens play.
		heroHits = new TweenAlpha[] { heroHit1, heroHit2, heroHit3 };
		for (int i=0; i<heroHits.Length; i++) {
			heroHits [i].gameObject.GetComponent<UIWidget> ().alpha = 0f;
		}
		spriteZoom = GameObject.Find ("SpriteZoom").GetComponent<UIWidget> ();
		combo = GameObject.Find ("Combo").GetComponent<GUICombo> ();

		goldLabel = GameObject.Find ("GoldLabel").GetComponent<UILabel> ();

		progSkill = GameObject.Find ("ProgSkill").GetComponent<UISlider> ();
		buttonSkill = GameObject.Find ("ButtonSkill").GetComponent<MG_UIImageButton> ();
		buttonMenu = GameObject.Find ("ButtonMenu").GetComponent<MG_UIImageButton> ();
		buttonHeroes = GameObject.Find ("ButtonHeroes").GetComponent<MG_UIImageButton> ();

		buttonHeroLeader = GameObject.Find ("ButtonHeroLeader").GetComponent<UILabel> ();
		buttonHeroMember1 = GameObject.Find ("ButtonHeroMember1").GetComponent<UILabel> ();
		buttonHeroMember2 = GameObject.Find ("ButtonHeroMember2").GetComponent<UILabel> ();

		heroButtons = new List<UILabel> (){ buttonHeroLeader, buttonHeroMember1, buttonHeroMember2 };

		inGameMenu = GameObject.Find ("InGameMenu").gameObject;

		labelTips = GameObject.Find("LabelTips").GetComponent<UILabel>();
		labelTips.alpha = 0f;
		twnAlphaLabelTips = labelTips.GetComponent<TweenAlpha>();
		tipContainer = GameObject.Find("TipContainer").transform;
		twnScaleLabelTips = tipContainer.GetComponent<TweenScale>();

		//Events
		UIEventListener.Get(buttonMenu.gameObject).onClick = onClickMenu;
		UIEventListener.Get(buttonSkill.gameObject).onDoubleClick = onDoubleClickSkill;
		UIEventListener.Get(buttonHeroes.gameObject).onClick = onClickHeroes;

		//PopupMessage
		if (popUpMessage == null) {
			// Built only when no popup was assigned, then parented to the center panel and kept
			// hidden until onQuitClicked calls Show.
			GameObject obj = (GameObject)GameObject.Instantiate(Prefabs.instance.pfGUIPopUpMessage);
			popUpMessage = obj.GetComponent<GUIPopUpMessage>();
			popUpMessage.transform.parent = panel.transform;
			popUpMessage.transform.localPosition = new Vector3(0, 0, 0);
			popUpMessage.transform.localScale = new Vector3(GUIPopUpMessage.scaleMult, GUIPopUpMessage.scaleMult, 1f);
			NGUITools.SetActive(popUpMessage.gameObject, false);
		}

	}

	/// <summary>
	/// Restarting both tweens replays the fade and scale on every new tip. autoHide 0 or below
	/// hides on the next frame, while exactly -1 never auto-hides.
	/// </summary>
	public void showTip(string str, float autoHide = 5)
	{
		float delayToFade = 0.5f;
		currentTip = str;
		labelTips.text = currentTip;
		twnAlphaLabelTips.Reset();
		twnAlphaLabelTips.enabled = true;
		twnScaleLabelTips.Reset ();
		twnScaleLabelTips.enabled = true;
		hideTipTimer = autoHide;
	}

	/// <summary>
	/// The tweens are disabled, so alpha is set to 0 directly to make the label vanish at once.
	/// </summary>
	public void hideTip()
	{
		currentTip = "";
		twnAlphaLabelTips.enabled = false;
		labelTips.alpha = 0f;
		twnScaleLabelTips.enabled = false;

	}

	public void onClickRevive(GameObject go)
	{
		// With a hero alive, one Revive (inventory slot 2) is spent on a dying hero; otherwise one
		// Final Run (slot 3) is spent.
		bool resolveWithHero = PlayerGroupControl.instance.getAliveHeroes().Count > 0;

		if(resolveWithHero)
		{
			// The inventory entry is replaced with a new JSONObject holding the count minus one;
			// quest 36 also counts the use.
			DataControl.dataPlayer["inventory"].list[2] = new JSONObject(DataControl.dataPlayer["inventory"][2].n - 1);
			if(QuestControl.instance.isValidToCheck(36))
			{
				DataControl.dataPlayer["shopItemsUsed"].list[2] = new JSONObject(DataControl.dataPlayer["shopItemsUsed"][2].n + 1);
			}

			// The leader (chars[0]) is revived first if dying; otherwise the only dying hero, or a
			// coin flip between the first two entries.
			if(PlayerGroupControl.instance.dyingHeroes.Contains(PlayerGroupControl.instance.chars[0]))
				PlayerGroupControl.instance.chars[0].revive();
			else if(PlayerGroupControl.instance.dyingHeroes.Count == 1)
				PlayerGroupControl.instance.dyingHeroes[0].revive();
			else if(Random.value < 0.5f)
				PlayerGroupControl.instance.dyingHeroes[0].revive();
			else
				PlayerGroupControl.instance.dyingHeroes[1].revive();
		}
		else
		{
			DataControl.dataPlayer["inventory"].list[3] = new JSONObject(DataControl.dataPlayer["inventory"][3].n - 1);
			if(QuestControl.instance.isValidToCheck(37))
			{
				DataControl.dataPlayer["shopItemsUsed"].list[3] = new JSONObject(DataControl.dataPlayer["shopItemsUsed"][3].n + 1);
			}

			// Final Run lasts as long as the rhino drop's first value from the drop data.
			PlayerGroupControl.instance.itemRhinoDur = DataControl.dataDrops["DROP_RHINO"][0].n;
			PlayerGroupControl.instance.itemFinalRunDur = PlayerGroupControl.instance.itemRhinoDur;
			PlayerGroupControl.instance.itemFinalRunUsed = true;
			Sound2D.instance.play(DataControl.dataSounds["shop"]["FINALRUN"].str);
		}

		// Finishes any running camera zoom right away.
		if(CameraControl.instance.isZooming)
			CameraControl.instance.onComplete_ZoomIn();
	}

	public void showButtonFinalRun()
	{
		// The button appears only when at least one Final Run is owned; its count label is
		// cleared.
		int numFinalRun = (int)DataControl.dataPlayer["inventory"][3].n;
		if(numFinalRun > 0)
		{
			NGUITools.SetActive(buttonRevive.gameObject, true);
			buttonRevive.transform.Find("TextIcon").GetComponent<UISprite>().spriteName = "HUD_FinalRunText";
			buttonRevive.transform.Find("TextIcon").GetComponent<UISprite>().MakePixelPerfect();
			buttonRevive.transform.Find("TextIcon").transform.localScale *= 0.8f;
			buttonRevive.transform.Find("Label").GetComponent<UILabel>().text = "";

			// The previous scale tween is killed first. The button then springs from 10 wide to
			// 1.1 in 0.5s, independent of time scale, so it animates while the game is paused or
			// slowed.
			HOTween.Kill(buttonRevive.transform);
			buttonRevive.transform.localScale = new Vector3(10f, 1.1f, 1f);
			HOTween.To(buttonRevive.transform, 0.5f,
			           new TweenParms().
			           	Prop("localScale", new Vector3(1.1f, 1.1f, 1f)).
			           	UpdateType(UpdateType.TimeScaleIndependentUpdate)
			           );
		}
	}

	public void showButtonRevive()
	{
		int numRevive = (int)DataControl.dataPlayer["inventory"][2].n;
		if(numRevive > 0)
		{
			NGUITools.SetActive(buttonRevive.gameObject, true);
			buttonRevive.transform.Find("TextIcon").GetComponent<UISprite>().spriteName = "HUD_ReviveText";
			buttonRevive.transform.Find("TextIcon").GetComponent<UISprite>().MakePixelPerfect();
			buttonRevive.transform.Find("TextIcon").transform.localScale *= 0.8f;
			// For example 1 gives "1 TIME LEFT" and 3 gives "3 TIMES LEFT".
			buttonRevive.transform.Find("Label").GetComponent<UILabel>().text = numRevive.ToString() + (numRevive>1?" TIMES":" TIME") + " LEFT";

			HOTween.Kill(buttonRevive.transform);
			buttonRevive.transform.localScale = new Vector3(10f, 1.1f, 1f);
			HOTween.To(buttonRevive.transform, 0.5f,
			           new TweenParms().
			           	Prop("localScale", new Vector3(1.1f, 1.1f, 1f)).
			           	UpdateType(UpdateType.TimeScaleIndependentUpdate)
			           );
		}
	}

	public void hideButtonRevive()
	{
		// Replaces the dying list with an empty one, so no hero stays queued for revival.
		PlayerGroupControl.instance.dyingHeroes = new List<PlayerControl>();
		NGUITools.SetActive(buttonRevive.gameObject, false);
	}

	public void showEndGame()
	{
		// The flag is set before the "endgame" scene is loaded.
		isEndGameShown = true;
		BGMControl.instance.play(null);
		Application.LoadLevel("endgame");
	}

	public void addCombo()
	{
		comboCount++;
		// The record lives in GUIEndGame.gameResult, which Start replaces with a fresh GameResult.
		if(comboCount > GUIEndGame.gameResult.highestCombo)
		{
			GUIEndGame.gameResult.highestCombo = comboCount;
		}
		int lastRate = comboRate;
		// The previous rate is kept only so the level-up sound plays when the multiplier rises.
		comboRate = DataControl.getComboRate(DataControl.getComboLevel(comboCount));
		combo.label.text = "x" + comboRate.ToString();
		combo.labelKills.text = comboCount + " K.O";

		if(lastRate < comboRate)
		{
			Sound2D.instance.play(DataControl.dataSounds["misc"]["comboLevelUp"].str);
		}

		// Each kill refills the window; for example a multiplier of 1.5 gives 3 seconds.
		comboCurrentTime = comboInterval * ShopItemControl.instance.itemComboTimeMult;

		updateComboProg();
	}

	public void updateComboProg()
	{
		// dataCombo holds cumulative kill thresholds. With comboRate 2, dataCombo[1].kills 5,
		// dataCombo[2].kills 15 and comboCount 10, the bar is (10-5)/(15-5) = 0.5. Past the last
		// entry the bar stays full.
		if(comboRate < DataControl.dataCombo.list.Count)
		{
			float levelKills = DataControl.dataCombo[comboRate]["kills"].n - DataControl.dataCombo[comboRate-1]["kills"].n;
			float killsIntoLevel = (float)comboCount - DataControl.dataCombo[comboRate-1]["kills"].n;
			combo.levelProg.sliderValue = killsIntoLevel/levelKills;
		}
		else
			combo.levelProg.sliderValue = 1f;
	}

	void Start()
	{
		// The quest list is filled once here and kept hidden until state 1 is chosen.
		guiQuest.initList();
		NGUITools.SetActive(guiQuest.gameObject, false);

		// A negative team entry marks an empty slot and hides its button; otherwise the value
		// indexes the hero name in the language data. There are only three hero labels.
		for(int i=0; i<DataControl.dataPlayer.GetField("team").list.Count; i++)
		{
			if(DataControl.dataPlayer.GetField("team")[i].n >= 0)
			{
				NGUITools.SetActive(heroButtons[i].gameObject, true);
				heroButtons[i].text = DataControl.dataLanguage.GetField("heroes")[(int)DataControl.dataPlayer.GetField("team")[i].n].GetField("name").str;
			}
			else
			{
				NGUITools.SetActive(heroButtons[i].gameObject, false);
			}
		}

		posButtonHeroesOpened = buttonHeroes.transform.position;
		posButtonHeroesClosed = new Vector3(buttonHeroes.transform.position.x, buttonHeroes.transform.position.y-135, buttonHeroes.transform.position.z);
		// The default resumeGame=true also clears the paused flag at scene start.
		hideMenu();
		GUIEndGame.gameResult = new GameResult();

	}

	/// <summary>
	/// Four options stack downward 100 apart, with buttonID matching the switch in
	/// onClickMenuOption. Quick settings sit at round(-4*100-50-10) = -460, and the sensitivity bar
	/// sits 45 lower at -505, x -200.
	/// </summary>
	public void initMenu()
	{
		menuButtons = new List<MG_UIImageButton>();
		float space = 100f;
		string[] menu = {"RESUME", "MISSIONS", "END GAME", "QUIT"};
		for(int i=0; i<menu.Length; i++)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Prefabs.instance.pfGUIMenuOption);
			MG_UIImageButton btn = go.GetComponent<MG_UIImageButton>();
			menuButtons.Add(btn);
			btn.transform.parent = inGameMenu.transform;
			btn.transform.localScale = new Vector3(1f, 1f, 1f);
			btn.transform.localPosition = new Vector3(0, -i*space, 0f);
			btn.label.text = menu[i];
			btn.buttonID = i;
			UIEventListener.Get(btn.gameObject).onClick = onClickMenuOption;
		}

		GameObject quickSettings = (GameObject)GameObject.Instantiate(Prefabs.instance.pfGUIQuickSettings);
		quickSettings.transform.parent = inGameMenu.transform;
		quickSettings.transform.localScale = new Vector3(1f, 1f, 1f);
		quickSettings.transform.localPosition = new Vector3(0, Mathf.Round(-menu.Length*space-space/2-10), 0f);

		GameObject senBar = (GameObject)GameObject.Instantiate(Prefabs.instance.pfGUISensivityBar);
		senBar.transform.parent = inGameMenu.transform;
		senBar.transform.localScale = new Vector3(1f, 1f, 1f);
		senBar.transform.localPosition = new Vector3(-200, quickSettings.transform.localPosition.y-45, 0f);
		sensivityBar = senBar.GetComponent<UISlider>();
		labelSensivity = sensivityBar.transform.Find("Label").GetComponent<UILabel>();
		// The slider starts from the saved sensitivity, and later changes go through
		// onSensivityChange.
		sensivityBar.sliderValue = DataControl.dataPlayer["sensivity"].n;
		sensivityBar.onValueChange = onSensivityChange;
	}

	/// <summary>
	/// HOTween drives this property by the name "guiCenterX". The setter puts the quest panel at
	/// value minus screenWidth/relativeScale: at 0 it sits one scaled width left, and at 800/1.1 ≈
	/// 727.3 it sits at 0.
	/// </summary>
	public float guiCenterX{
		set{ 
			_guiCenterX = value;
			Utils.setPosX(guiQuest.transform, _guiCenterX - screenWidth/relativeScale, true);
		}
		get{
			return _guiCenterX;
		}
	}

	/// <summary>
	/// End game and quit hide the menu but stay paused while the popup is open; the confirm
	/// handlers unpause.
	/// </summary>
	public void onClickMenuOption(GameObject go)
	{
		MG_UIImageButton btn = go.GetComponent<MG_UIImageButton>();
		switch(btn.buttonID)
		{
		case 0://resume
			hideMenu();
			break;
		case 1://mission
			currentState = 1;
			break;
		case 2://endgame
			hideMenu(false);
			onQuitClicked(false);
			break;
		case 3://quit
			hideMenu(false);
			onQuitClicked(true);
			break;
		}
	}

	/// <summary>
	/// Runs when the slide tween ends. State 0 shows the four HUD panels and any other state hides
	/// them; the quest panel is shown only in state 1.
	/// </summary>
	public void onComplete_changeState()
	{
		if(currentState == 0)
		{
			NGUITools.SetActive(panel.gameObject, true);
			NGUITools.SetActive(panelBottom.gameObject, true);
			NGUITools.SetActive(panelTopRight.gameObject, true);
			NGUITools.SetActive(panelTopLeft, true);
		}
		else
		{
			NGUITools.SetActive(panel.gameObject, false);
			NGUITools.SetActive(panelBottom.gameObject, false);
			NGUITools.SetActive(panelTopRight.gameObject, false);
			NGUITools.SetActive(panelTopLeft, false);
		}

		if(currentState == 1)
		{
			NGUITools.SetActive(guiQuest.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(guiQuest.gameObject, false);
		}

	}

	/// <summary>
	/// The setter activates every panel first so both sides are visible during the slide. It fades
	/// the HUD to alpha 0 when leaving state 0 and back to 1 when returning, and plays the drag
	/// sound only on a real change.
	/// </summary>
	public int currentState{
		get{
			return _currentState;
		}
		set{
			screenWidth = Utils.getNGUIScreenSize(panel.gameObject).width;
			NGUITools.SetActive(panel.gameObject, true);
			NGUITools.SetActive(panelBottom.gameObject, true);
			NGUITools.SetActive(panelTopRight.gameObject, true);
			NGUITools.SetActive(panelTopLeft, true);
			NGUITools.SetActive(guiQuest.gameObject, true);

			float duration = 0.2f;
			if(_currentState == 0 && value != 0)
			{
				HOTween.To(panel, duration, new TweenParms().Prop("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				HOTween.To(panelBottom, duration, new TweenParms().Prop("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				HOTween.To(panelTopRight, duration, new TweenParms().Prop("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				NGUITools.SetActive(panelTopLeft, false);
			}
			if(_currentState != 0 && value == 0)
			{
				HOTween.To(panel, duration, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				HOTween.To(panelBottom, duration, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				HOTween.To(panelTopRight, duration, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			}
			if(_currentState != value)
			{
				Sound2D.instance.play(DataControl.dataSounds["gui"]["drag"].str);
			}

			// The new state is stored before the tween starts because onComplete_changeState reads
			// it; values other than 0 and 1 start no slide.
			_currentState = value;
			switch(_currentState)
			{
			case 0:
				HOTween.To(this, duration, new TweenParms().Prop("guiCenterX", 0).OnComplete(onComplete_changeState).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				break;
			case 1:
				guiQuest.oriPosX = screenWidth/relativeScale;
				HOTween.To(this, duration, new TweenParms().Prop("guiCenterX", screenWidth/relativeScale).OnComplete(onComplete_changeState).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				guiQuest.initList();
				guiQuest.GetComponent<UIPanel>().alpha = 1f;
				break;
			}
		}
	}


	/// <summary>
	/// With resumeGame false the game stays paused, as the end/quit popup needs.
	/// </summary>
	public void hideMenu(bool resumeGame = true)
	{
		NGUITools.SetActive(inGameMenu, false);
		if(resumeGame)
			_ROOT.instance.isPaused = false;
		if(TestIngame.instance != null)
			TestIngame.instance.enabled = false;
	}

	public void showMenu()
	{
		// The menu is built only the first time, when inGameMenu still has no children.
		if(inGameMenu.transform.childCount == 0)
		{
			initMenu();
		}

		NGUITools.SetActive(inGameMenu, true);
		GUIQuickSettings.instance.updateButtons();
		_ROOT.instance.isPaused = true;
		if(TestIngame.instance!=null){
			TestIngame.instance.enabled = true;
		}
	}

	void Update()
	{
		// Escape toggles the menu the same way as the menu button.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			onClickMenu(null);
		}
			
		if(comboCurrentTime > 0)
		{
			comboCurrentTime -= Time.deltaTime;
			// This is the remaining fraction of the scaled window: with a multiplier of 1.5 and
			// 1.5s left, 1.5/2/1.5 = 0.5.
			combo.timerPercent = comboCurrentTime/comboInterval/ShopItemControl.instance.itemComboTimeMult;
		}
		else
		{
			// The combo expired, so it resets once; comboCount stays 0 until the next kill.
			if(comboCount > 0)
			{
				comboCount = 0;
				combo.resetCombo();
				updateComboProg();
			}
		}

		//labelDistance updater
		labelDistance.text = Mathf.Round(DataControl.currentTraveledDistance).ToString() + "m";

		//tips timer
		if(hideTipTimer > 0)
			hideTipTimer -= Time.deltaTime;
		else if(hideTipTimer > -1)
		{
			// Parking at -1 makes hideTip run only once after the countdown passes zero.
			hideTipTimer = -1;
			hideTip();
		}
	}

	public void onClickMenu(GameObject go)
	{
		// The menu cannot be toggled while the camera has a zoom target.
		if(CameraControl.instance.zoomTarget != null)
			return;
		if(NGUITools.GetActive(inGameMenu))
		{
			hideMenu();
		}
		else
		{
			showMenu();
		}
	}

	public void onClickHeroes(GameObject go)
	{
		// Moves the clicked button between the two positions recorded in Start over 0.5s.
		TweenPosition.Begin(go, 0.5f, isButtonHeroesClosed?posButtonHeroesOpened:posButtonHeroesClosed);
		isButtonHeroesClosed = !isButtonHeroesClosed;
	}

	public void onDoubleClickSkill(GameObject go)
	{
		// Double-clicks are ignored during a zoom, while paused, or when the group is dead; the
		// skill belongs to the leader, chars[0].
		if(CameraControl.instance.zoomTarget != null || _ROOT.instance.isPaused)
			return;
		if(!PlayerGroupControl.instance.isDead)
		{
			isSkillUsedOnce = true;
			PlayerGroupControl.instance.chars[0].useSkill();
		}
	}

	public void onQuitConfirm(bool answer)
	{
		// Both answers unpause. Yes updates the best-gold record, fills in the result, saves and
		// exits the application.
		_ROOT.instance.isPaused = false;
		if(answer)
		{
			if(DataControl.dataPlayer["mostGoldCollected"].n < GUIEndGame.gameResult.goldCollected)
				DataControl.dataPlayer.SetField("mostGoldCollected", new JSONObject(GUIEndGame.gameResult.goldCollected));
			GUIEndGame.gameResult.distanceTraveled = DataControl.currentTraveledDistance;
			GUIEndGame.gameResult.expGained = PlayerGroupControl.instance.totalExp;
			DataControl.savePlayerData(false);
			Application.Quit();
		}
	}

	public void onEndGameConfirm(bool answer)
	{
		// Like quit, but yes loads the end-game scene instead of exiting, and the best-gold record
		// is not updated here.
		_ROOT.instance.isPaused = false;
		if(answer)
		{
			GUIEndGame.gameResult.distanceTraveled = DataControl.currentTraveledDistance;
			GUIEndGame.gameResult.expGained = PlayerGroupControl.instance.totalExp;
			DataControl.savePlayerData(false);
			showEndGame();

		}
	}

	public void onQuitClicked(bool realQuit = false)
	{
		// The callback is set before Show so the popup reports the YES/NO answer to the matching
		// handler.
		if(realQuit)
			popUpMessage.callback = onQuitConfirm;
		else
			popUpMessage.callback = onEndGameConfirm;
		popUpMessage.Show("QUIT GAME", realQuit?"Are you sure want to quit?":"Are you sure want to end game?", "YES", "NO");
	}

	void reloadMap()
	{
		// Reloads the current scene by its index.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void onSensivityChange(float val)
	{
		// The raw slider value is saved; the player rate is three times it, so 0.5 gives 1.5.
		DataControl.dataPlayer.SetField("sensivity", new JSONObject(val));
		PlayerGroupControl.instance.senRate = val*3;


		//make sure sensitivity label always be shown
		if(val <= 0.4f)
		{
			// At 0.4 or below the label moves right to x 284 in white, otherwise to x 5 in black;
			// it is rewritten only when its x differs.
			if(labelSensivity.transform.localPosition.x != 284)
			{
				labelSensivity.transform.localPosition = new Vector3(284, labelSensivity.transform.localPosition.y, labelSensivity.transform.localPosition.z);
				labelSensivity.color = Color.white;
			}
		}
		else
		{
			if(labelSensivity.transform.localPosition.x != 5)
			{
				labelSensivity.transform.localPosition = new Vector3(5, labelSensivity.transform.localPosition.y, labelSensivity.transform.localPosition.z);
				labelSensivity.color = Color.black;
			}
		}
	}

	void OnEnable()
	{
		// Background music stops each time this component is enabled.
		BGMControl.instance.stop();
	}
}
