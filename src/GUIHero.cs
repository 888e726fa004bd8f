/*
 * Drives a hero selection screen built with NGUI and HOTween. Awake looks up scene objects by name
 * and wires click handlers; Start then sets stat limits, builds one class button per hero entry,
 * loads the saved team and plays the intro tweens. Choosing a hero goes through
 * selectedHeroSlotLocal, which highlights its class button and sets selectedHeroSlot, which in
 * turn swaps the 3D model, recomputes stats and updates the name label. currentState picks between
 * the main view (0), the quest wing (1) and the shop wing (2) by tweening guiCenterX, after which
 * onComplete_changeState deactivates the panels out of view. Purchases and upgrades share one
 * pop-up whose callback is reassigned before each Show, and both run through spendGold, a save and
 * refreshMoney.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using System;

public class GUIHero : MonoBehaviour {

	public GUIShop guiShop;
	public GUIQuest guiQuest;
	public UISprite statPointer;
	public UIPanel loading;
	/// <summary>
	/// Set in Awake to the most recent instance, giving other scripts static access to this screen.
	/// </summary>
	public static GUIHero instance;
	
	/// <summary>
	/// Index of the hero whose model and stats are shown; -1 until a hero is chosen. Write it
	/// through selectedHeroSlot so that the model and stats follow.
	/// </summary>
	private int _selectedHeroSlot = -1;

	public GUIHeroStatItem statWeapon;
	public GUIHeroStatItem statArmor;
	public GUIHeroStatItem statActive;
	public GUIHeroStatItem statPassive;
	public GUIHeroStatItem statAura;

	public  Collider blockage;

	public UIPanel topMostContainer;
	public UIPanel topContainer;
	public UIPanel bottomContainer;
	public UIPanel wingLeft_Quest;
	public UIPanel wingRight_Shop;
	public GameObject goModel;

	public MG_UIImageButton buttonRestore;
	public GameObject buttonRotate;
	public GUICircleMenu circleMenu;

	public UISprite mainBG;
	public UISprite mainBGZoom;
	public GameObject heroGlow;

	public UIRoot root2D;
	/// <summary>
	/// Width and gap of each class button, used by initiateClassButtons to lay the row out centred
	/// on its container.
	/// </summary>
	private float buttonClassW = 64;
	private float buttonClassGap = 20;

	public UILabel labelTips;
	public UILabel labelLeft;
	/// <summary>
	/// Local x positions that the shop and quest buttons start from in the intro and return to in
	/// the outro; introSlideDur is in seconds.
	/// </summary>
	private float buttonShopOutScreen = 175;
	private float buttonQuestOutScreen = -175;
	private float introSlideDur = 1f;
	public UIPanel panel;

	public List<MG_UIImageButton> classButtons;
	public MG_UIImageButton buttonShop;
	public MG_UIImageButton buttonQuest;
	public MG_UIImageButton buttonGoBack;
	public GameObject buttonClassContainer;

	public GameObject particleSpawn;
	public GameObject bgContainer;
	public UIPanel panel3D;


	private Vector3 classIconOriScale;
	/// <summary>
	/// Index of the highlighted class button; -1 means none. Its setter keeps the highlight and
	/// selectedHeroSlot in step.
	/// </summary>
	private int _selectedHeroSlotLocal = -1;
	/// <summary>
	/// Vertical offsets that put the top and bottom containers off screen. The intro slides them
	/// from here to 0, and the outro slides them back.
	/// </summary>
	private float topOutScreen = 290;
	private float bottomOutScreen = -360;
	public DataBaseUnit dbu;


	


	/// <summary>
	/// Results of getHeroStats after team skill bonuses are applied, shown by the weapon and armor
	/// stat items.
	/// </summary>
	public float selectedHero_nDPS;
	public float selectedHero_nHealth;

	/// <summary>
	/// Hero index per team position, always three entries with -1 for an empty position; position 0
	/// is the leader.
	/// </summary>
	public List<int> teamSlots;
	public UIAnchor anchor_Top;
	public UIAnchor anchor_Bottom;
	public UIAnchor anchor_Center;
	public GUIHeroSlotButton buttonLeader;
	public GUIHeroSlotButton buttonMember1;
	public GUIHeroSlotButton buttonMember2;
	public MG_UIImageButton buttonDone;
	public List<GUIHeroSlotButton> teamButtons;
	public GUIPopUpMessage popUpMessage;


	public List<GUIHeroStatItem> statItems;
	private bool isRotating = false;
	public Vector3 oriBGscale;


	public string[] itemsToUse; 
	/// <summary>
	/// Static, so both lists outlive the scene load that starts the game. startGameItems holds the
	/// shop indexes the player owns and may use; selectedStartGameItems holds the ones picked in
	/// the pop-up. Awake resets both to null.
	/// </summary>
	public static List<int> startGameItems;
	public static List<int> selectedStartGameItems;
	public GUIDragHint dragHint;
	public string upgradeDesc = string.Empty;

	public int selectedHeroSlot{
		get{
			return _selectedHeroSlot;
		}
		// Every assignment, even of the same index, reloads the model with its fly-out tween,
		// recomputes stats and replays the name animation. That animation uses the component Awake
		// adds to labelLeft. The value indexes the language hero list, so it must be a valid hero
		// index.
		set{
			_selectedHeroSlot = value;
    		loadHeroModel(_selectedHeroSlot);
			refreshHeroStats();
			labelLeft.text = DataControl.dataLanguage["heroes"][selectedHeroSlot]["name"].str;
			labelLeft.GetComponent<GUIAnimRandomText>().playAnim(-1);
		}
	}

	/// <summary>
	/// Gets base stats from DataControl.calcHeroData and then applies team bonuses. An index's
	/// bonus counts when that hero is in teamSlots or is the one currently selected. Each mod
	/// applies only when it is above zero, so 0 or -1 leaves the stat as it is. Example: health 100
	/// with a mod of 1.25 gives 125.
	/// </summary>
	public void getHeroStats(){
		dbu = DataControl.calcHeroData(
    		_selectedHeroSlot,
    		-1,
    		-1,
    		-1,
    		false
		);
		selectedHero_nHealth = dbu.health;
		float damage = dbu.damage;
		float rof = dbu.rof;
		float mod = -1;

		// The bonus read for index 4 multiplies health; the two checks below do the same for
		// damage (index 0) and rate of fire (index 1).
		if (teamSlots.IndexOf(4) >= 0 || _selectedHeroSlot == 4){
			mod = DataControl.getSkillUpMod(4,2);
			if(mod > 0){
				selectedHero_nHealth *= mod;
			}
		}

		if (teamSlots.IndexOf(0) >= 0 || _selectedHeroSlot == 0){
			mod = DataControl.getSkillUpMod(0,2);
			if(mod > 0){
				damage *= mod;
			}
		}

		if (teamSlots.IndexOf(1) >= 0 || _selectedHeroSlot == 1){
			mod = DataControl.getSkillUpMod(1,2);
			if(mod > 0){
				rof *= mod;
			}
		}	

		// Both multipliers stack in the product: damage 10 × 1.5 and rof 2 × 1.2 give 15 × 2.4 =
		// 36.
		selectedHero_nDPS = damage * rof;
	}

	/// <summary>
	/// Recomputes stats for selectedHeroSlot, refreshes the circle menu only while its content is
	/// shown, and tweens the five stat bars to the stored levels.
	/// </summary>
	public void refreshHeroStats(){
		getHeroStats();
		if(circleMenu.isContentShown){
			circleMenu.refreshData();
		}

		statWeapon.tweenToLevel(dbu.weaponLevel);
		statArmor.tweenToLevel(dbu.armorLevel);

		// skillLevels 0, 1 and 2 feed the passive, active and aura items, in that order.
		statPassive.tweenToLevel(dbu.skillLevels[0]);
		statActive.tweenToLevel(dbu.skillLevels[1]);
		statAura.tweenToLevel(dbu.skillLevels[2]);

		statWeapon.val = selectedHero_nDPS;
		// Health is rounded for display, while DPS is shown unrounded.
		statArmor.val = Mathf.Round(selectedHero_nHealth);
	}

	/// <summary>
	/// Each GameObject.Find below needs an object of that exact name in the scene. If one is
	/// missing, the chained GetComponent call throws a NullReferenceException.
	/// </summary>
	void Awake(){
		instance = this;
		// These lists are static and so survive scene loads; clearing them here drops any picks
		// left from an earlier visit.
		startGameItems = null;
		selectedStartGameItems = null;

		statPointer = GameObject.Find("StatPointer").GetComponent<UISprite>();
		statPointer.alpha = 0;
		labelTips =  GameObject.Find("LabelTips").GetComponent<UILabel>();
		UIEventListener.Get(labelTips.gameObject).onClick = onClickDragTip;



		wingLeft_Quest = GameObject.Find("WingLeft").GetComponent<UIPanel>();
		wingRight_Shop = GameObject.Find("WingRight").GetComponent<UIPanel>();
		guiShop = wingRight_Shop.gameObject.GetComponent<GUIShop>();
		guiQuest = wingLeft_Quest.gameObject.GetComponent<GUIQuest>();


		bgContainer = GameObject.Find("BGContainer").gameObject;
		panel3D = GameObject.Find("Panel3D").GetComponent<UIPanel>();


		// The blockage collider is switched on during transitions to catch input, and off again in
		// onComplete_changeState.
		blockage = GameObject.Find("Blockage").collider;
		blockage.enabled = false;


		buttonShop = GameObject.Find("ButtonRight").GetComponent<MG_UIImageButton>();
		// Each side button can be either dragged or clicked. Both routes end in the same handler,
		// which sets currentState.
		buttonShop.gameObject.GetComponent<GUIButtonDrag>().oriPos = buttonShop.transform.localPosition;
		buttonShop.gameObject.GetComponent<GUIButtonDrag>().maxX = -30;
		buttonShop.gameObject.GetComponent<GUIButtonDrag>().callback = () => onClickButtonShop();		
		UIEventListener.Get(buttonShop.gameObject).onClick = onClickButtonShop;	

		buttonQuest = GameObject.Find("ButtonLeft").GetComponent<MG_UIImageButton>();
		buttonQuest.gameObject.GetComponent<GUIButtonDrag>().oriPos = buttonQuest.transform.localPosition;
		buttonQuest.gameObject.GetComponent<GUIButtonDrag>().maxX = 30;
		buttonQuest.gameObject.GetComponent<GUIButtonDrag>().callback = () => onClickButtonQuest();		
		UIEventListener.Get(buttonQuest.gameObject).onClick = onClickButtonQuest;			
		
		
		circleMenu = GameObject.Find("CircleMenu").GetComponent<GUICircleMenu>();





		anchor_Bottom = GameObject.Find("Anchor_Bottom").GetComponent<UIAnchor>();



		mainBG = GameObject.Find("MainBackground").GetComponent<UISprite>();
		mainBGZoom = GameObject.Find("MainBackgroundZoom").GetComponent<UISprite>();
		root2D = GameObject.Find("UI Root (2D)").GetComponent<UIRoot>();

		loading = GameObject.Find("Loading").GetComponent<UIPanel>();


		particleSpawn = GameObject.Find("ParticleSpawn").gameObject;
		topMostContainer = GameObject.Find("TopMostContainer").GetComponent<UIPanel>();
		topContainer = GameObject.Find("TopContainer").GetComponent<UIPanel>();
		bottomContainer = GameObject.Find("BottomContainer").GetComponent<UIPanel>();
		buttonClassContainer = GameObject.Find("ButtonClassContainer");
		labelLeft = topContainer.transform.Find("LabelLeft").GetComponent<UILabel>(); 
		// Added here because the selectedHeroSlot setter calls playAnim on this component each
		// time a hero is chosen.
		labelLeft.gameObject.AddComponent<GUIAnimRandomText>();
		labelLeft.GetComponent<GUIAnimRandomText>().isFadeOnly = true;

		buttonRestore = GameObject.Find("ButtonRestore").GetComponent<MG_UIImageButton>();

		buttonLeader = GameObject.Find("ButtonLeader").GetComponent<GUIHeroSlotButton>();
		buttonMember1 = GameObject.Find("ButtonMember1").GetComponent<GUIHeroSlotButton>();
		buttonMember2 = GameObject.Find("ButtonMember2").GetComponent<GUIHeroSlotButton>();
		buttonDone = GameObject.Find("ButtonDone").GetComponent<MG_UIImageButton>();
		buttonDone.isNoScaleH = true;

		buttonGoBack = GameObject.Find("ButtonGoBack").GetComponent<MG_UIImageButton>();
		teamButtons = new List<GUIHeroSlotButton>(){buttonLeader, buttonMember1, buttonMember2};

		UIEventListener.Get(buttonGoBack.gameObject).onClick = onClickGoBack;
		UIEventListener.Get(buttonDone.gameObject).onClick = onClickDone;
		buttonRotate = GameObject.Find("ButtonRotate").gameObject;
		UIEventListener.Get(buttonRotate).onPress = onPressRotate;

		goModel = GameObject.Find("Model").gameObject;
		heroGlow = GameObject.Find("HeroGlow").gameObject;
		goldLabel = GameObject.Find("GoldLabel").GetComponent<UILabel>();
		dragHint = GameObject.Find("DragDropHint").GetComponent<GUIDragHint>();

        // initPopUp parents the pop-up to panel, which Awake does not look up, so panel must
        // already be assigned.
        initPopUp();

        statWeapon = GameObject.Find("HeroStatItem0").GetComponent<GUIHeroStatItem>();
        statArmor = GameObject.Find("HeroStatItem1").GetComponent<GUIHeroStatItem>();
        statPassive = GameObject.Find("HeroStatItem2").GetComponent<GUIHeroStatItem>();
        statActive = GameObject.Find("HeroStatItem3").GetComponent<GUIHeroStatItem>();
        statAura = GameObject.Find("HeroStatItem4").GetComponent<GUIHeroStatItem>();
		// itemID doubles as the index into circleMenu.items in onClickStatButton, so these numbers
		// must match the circle menu's order.
		statWeapon.itemID = 0;
		statArmor.itemID = 1;
		statPassive.itemID = 2;
		statActive.itemID = 3;
		statAura.itemID = 4;

		UIEventListener.Get(statWeapon.gameObject).onClick = onClickStatButton;
		UIEventListener.Get(statArmor.gameObject).onClick = onClickStatButton;
		UIEventListener.Get(statActive.gameObject).onClick = onClickStatButton;
		UIEventListener.Get(statPassive.gameObject).onClick = onClickStatButton;
		UIEventListener.Get(statAura.gameObject).onClick = onClickStatButton;

		UIEventListener.Get(buttonRestore.gameObject).onClick = onClickRestoreButton;

        // List order matches itemID 0 to 4.
        statItems = new List<GUIHeroStatItem>(){statWeapon, statArmor, statPassive, statActive, statAura};

		
	}


	/// <summary>
	/// Forwards a click on a stat bar to the matching circle menu entry, so both open the same
	/// content.
	/// </summary>
	public void onClickStatButton(GameObject go){
		GUIHeroStatItem stat = go.GetComponent<GUIHeroStatItem>();
		circleMenu.onClickMenuItem(circleMenu.items[stat.itemID].itemContainer.gameObject);
	}

	public void onClickDragTip(GameObject go){
		dragHint.showHint();
	}

	/// <summary>
	/// Called every frame from Update. Turn speed, in degrees per second, is the horizontal
	/// distance from where the press began. Pressed at x 400 and now at 300, the model turns 100
	/// degrees per second about its up axis; moving right of the start point turns it the other
	/// way.
	/// </summary>
	private void updateRotateModel(){
		if (isRotating && selectedHeroSlotLocal >= 0){
			goModel.transform.Rotate(Vector3.up, (startRotateMouseX - Input.mousePosition.x)*Time.deltaTime);
		}
	}

	float startRotateMouseX;
	/// <summary>
	/// The start position is recorded only when a hero is selected, and rotation stops as soon as
	/// the press ends.
	/// </summary>
	public void onPressRotate(GameObject go, bool isPressed){
		if (isPressed && selectedHeroSlotLocal >= 0){
			startRotateMouseX = Input.mousePosition.x;
		}
		isRotating = isPressed;
	}

	/// <summary>
	/// Rebuilds the row from scratch, destroying any earlier buttons. Buttons are spaced
	/// buttonClassW + buttonClassGap apart and centred: with three heroes the step is 84, so x is
	/// -84, 0 and 84.
	/// </summary>
	public void initiateClassButtons(){
		if (classButtons != null){
			for(int a = 0; a < classButtons.Count; a++){
				Destroy(classButtons[a].gameObject);
			}
		}
		classButtons = new List<MG_UIImageButton>();
		for(int a = 0; a < DataControl.dataHeroes.list.Count; a++){
			GameObject go = (GameObject)Instantiate(Prefabs.instance.pfGUIHeroClassButton);
			MG_UIImageButton button = go.GetComponent<MG_UIImageButton>();
			classButtons.Add(button);
			// Lock state comes from the player's unlocked flag for the hero at the same index.
			button.gameObject.GetComponent<GUIButtonClass>().isLocked = !DataControl.dataPlayer.GetField("heroes")[a]["unlocked"].b;
			button.buttonID = a;
			button.transform.parent = buttonClassContainer.transform;

			button.transform.localScale = new Vector3(1,1,1);
			button.transform.localPosition = new Vector3(a * (buttonClassW + buttonClassGap) - (buttonClassW + buttonClassGap) * ((float)DataControl.dataHeroes.list.Count - 1)/2f, 0,0);

			button.normalSprite = DataControl.heroIcons[a];
			button.target.spriteName = DataControl.heroIcons[a];
			// Unselected buttons sit at 0.4 alpha; selectedHeroSlotLocal raises the chosen one to
			// 1.
			button.target.alpha = 0.4f;

			button.isToggled = false;
			UIEventListener.Get(button.gameObject).onClick = onClickClassButton;
			button.isAnimToggle = true;
		}
		// The original icon scale is read from the first button, so at least one hero entry is
		// required. selectedHeroSlotLocal scales from this value.
		classIconOriScale = classButtons[0].target.transform.localScale;
	}

	/// <summary>
	/// A locked hero is still shown, and then the unlock pop-up is offered. The check reads
	/// selectedHeroSlot, which the setter has just set to the clicked index.
	/// </summary>
	public void onClickClassButton(GameObject go){
		MG_UIImageButton btn = go.GetComponent<MG_UIImageButton>();
		selectedHeroSlotLocal =  btn.buttonID;

		if(!DataControl.dataPlayer["heroes"][selectedHeroSlot]["unlocked"].b){
			askBuyHero(selectedHeroSlot);
		}
	}

	/// <summary>
	/// An index past the end of the hero list is shown as an offer for all heroes. Confirming calls
	/// gotoBuyHero, which opens the shop wing.
	/// </summary>
	public void askBuyHero(int heroIndex){
		print("ASK BUY HERO " + heroIndex);
		popUpMessage.callback = gotoBuyHero;
		string heroName = "";
		if(heroIndex < DataControl.dataHeroes.list.Count){
			heroName = DataControl.dataLanguage["heroes"][heroIndex]["name"].str.ToUpper();
		}else{
			heroName = "ALL HEROES";
		}
		popUpMessage.Show("UNLOCK " + heroName, DataControl.dataLanguage["heroes"][heroIndex]["desc"].str, "UNLOCK", "CANCEL", null);
	}

	/// <summary>
	/// Order matters: the class buttons must exist before refreshTeamSlots and the
	/// selectedHeroSlotLocal assignment, since both index classButtons.
	/// </summary>
	void Start(){
		Sound2D.instance.play(DataControl.dataSounds["gui"]["heroIn"].str);

		statWeapon.maxLevel = 20;
        statArmor.maxLevel = 20;
        statActive.maxLevel = 5;
        statPassive.maxLevel = 5;
        statAura.maxLevel = 5;


		QuestControl.getNextQuests();
		guiQuest.initList();


		// Both wings start hidden and inactive; the currentState setter activates them and fades
		// them in.
		wingLeft_Quest.alpha =0;
		wingRight_Shop.alpha = 0;

		NGUITools.SetActive(wingLeft_Quest.gameObject, false);
		NGUITools.SetActive(wingRight_Shop.gameObject, false);

		// Base scale for the zoom in playAnimGoBack, which grows both backgrounds to twice this
		// size.
		oriBGscale = mainBGZoom.transform.localScale;
		

		DataControl.currentScreen = 2;

		// Position 0 is the leader; slotID maps a clicked button back to its entry in teamSlots.
		for(int a = 0; a < teamButtons.Count; a++){
			teamButtons[a].isLeader = a == 0;
			teamButtons[a].slotID = a;

			teamButtons[a].imageButton.isAnimToggle = true;

			UIEventListener.Get(teamButtons[a].gameObject).onClick = onClickTeamButton;
		}

		initiateClassButtons();
		refreshTeamSlots();
		// Selects the leader. With no leader (-1), nothing is highlighted and no model is loaded.
		selectedHeroSlotLocal = teamSlots[0];	

		refreshMoney();



        // Stored before any state change moves the back button, so that state 0 can tween it back
        // here.
        btnBackOriPos = buttonGoBack.transform.localPosition;
		playAnimIntro();
	}

	/// <summary>
	/// Kills running tweens on the containers first, so an interrupted outro cannot fight the
	/// intro. It then snaps them off screen and slides them to 0 with EaseOutBack. With animOnly
	/// true, used when returning from a wing, the top-most container is left where it is.
	/// </summary>
	public void playAnimIntro(bool animOnly = false){
		TweenParms parms;
		HOTween.Kill(topContainer);
		HOTween.Kill(bottomContainer);
		HOTween.Kill(topContainer.transform);
		HOTween.Kill(bottomContainer.transform);
		if(!animOnly){
			Utils.playFlickerAnimation(topMostContainer,9, 0.04f);
		}
		Utils.playFlickerAnimation(topContainer,9, 0.04f);
		Utils.playFlickerAnimation(bottomContainer,9, 0.04f);	
		if(!animOnly){
			topMostContainer.transform.localPosition = new Vector3(0, topOutScreen,0);
		}
		topContainer.transform.localPosition = new Vector3(0, topOutScreen,0);
		bottomContainer.transform.localPosition = new Vector3(0, bottomOutScreen,0);


		//TOP
		if(!animOnly){

			parms = new TweenParms()
				.Prop("localPosition", new Vector3(0,0,0))
				.Ease(EaseType.EaseOutBack);
			HOTween.To(topMostContainer.transform, introSlideDur, parms);
		}


		parms = new TweenParms()
			.Prop("localPosition", new Vector3(0,0,0))
			.Ease(EaseType.EaseOutBack);
		HOTween.To(topContainer.transform, introSlideDur, parms);	


		//BOTTOM
		parms = new TweenParms()
			.Prop("localPosition", new Vector3(0,0,0))
			.Ease(EaseType.EaseOutBack);
		HOTween.To(bottomContainer.transform, introSlideDur, parms);	


		//BUTTON SHOP & QUEST

		buttonShop.transform.localPosition = new Vector3(buttonShopOutScreen, buttonShop.transform.localPosition.y, 0);
		// Together with the line above, the shop and quest buttons start at 175 and -175 and then
		// slide to x 0 in half of introSlideDur, keeping their y.
		buttonQuest.transform.localPosition = new Vector3(buttonQuestOutScreen, buttonQuest.transform.localPosition.y, 0);

		HOTween.To(buttonShop.transform, introSlideDur/2f, new TweenParms().Prop("localPosition", new Vector3(0, buttonShop.transform.localPosition.y,0)).Ease(EaseType.EaseOutBack));
		HOTween.To(buttonQuest.transform, introSlideDur/2f, new TweenParms().Prop("localPosition", new Vector3(0, buttonQuest.transform.localPosition.y,0)).Ease(EaseType.EaseOutBack));



		//GLOW

		HOTween.Kill(heroGlow);
		// The glow restarts from fully transparent on every intro.
		heroGlow.GetComponent<UISprite>().alpha = 0;
		HOTween.To(heroGlow.GetComponent<UISprite>(), 0.5f, "alpha", 1);


		circleMenu.playAnimIntro(animOnly);
	}

	/// <summary>
	/// Always three entries: the saved team array is copied position by position, and any position
	/// it lacks stays -1. The saved array must hold no more than three entries.
	/// </summary>
	public void refreshTeamSlots(){
		teamSlots = new List<int>(){-1,-1,-1};
		for(int a = 0; a < DataControl.dataPlayer.GetField("team").list.Count; a++){
			teamSlots[a] = (int)DataControl.dataPlayer.GetField("team")[a].n;
		}
		displayTeamSlots();
	}

	/// <summary>
	/// An empty position disables dragging, hides the class icon, and shows the empty-leader face
	/// for position 0 or the empty-hero face otherwise.
	/// </summary>
	public void displayTeamSlots(){
		for(int a = 0; a < classButtons.Count; a++){
			float alpha = classButtons[a].target.alpha;
			classButtons[a].target.alpha = alpha;
		}
		for(int a = 0; a < teamSlots.Count; a++){
			MG_DragDropItem dragDrop = teamButtons[a].gameObject.GetComponent<MG_DragDropItem>();
			if(teamSlots[a] >= 0){
				dragDrop.enabled = true;


				NGUITools.SetActive(teamButtons[a].classIcon.gameObject, true);
				teamButtons[a].icon.spriteName = DataControl.heroIcons[teamSlots[a]];
				teamButtons[a].classIcon.spriteName = DataControl.classIcons[teamSlots[a]];
				teamButtons[a].classIcon.MakePixelPerfect();

				float alpha = classButtons[teamSlots[a]].target.alpha;
				classButtons[teamSlots[a]].target.alpha = alpha;
			}else{
				dragDrop.enabled = false;

				teamButtons[a].icon.spriteName = a == 0 ? DataControl.emptyLeaderFace : DataControl.emptyHeroFace;
				NGUITools.SetActive(teamButtons[a].classIcon.gameObject, false);
			}
		}
	}

	/// <summary>
	/// Lifts the model container to y 700 over 0.25 s and swaps the model when that tween
	/// completes. The incoming model comes from selectedHeroSlot as it stands at completion.
	/// </summary>
	public void loadHeroModel(int index){
		if(goModel == null){
			return;
		}
    	particleSpawn.particleSystem.Play(true);

        HOTween.To(goModel.transform.Find("ModelContainer"),0.25f, 
            new TweenParms()
            .Prop("localPosition", new Vector3(0,700,0))
            .OnComplete(onComplete_heroFlyUp)
            );
	}

	/// <summary>
	/// Destroys only the first child, then parents a fresh model prefab for selectedHeroSlot at
	/// unit scale and drops the container back to y 8.
	/// </summary>
	public void onComplete_heroFlyUp(){
		if(goModel.transform.Find("ModelContainer").transform.childCount > 0){
        	Destroy(goModel.transform.Find("ModelContainer").transform.GetChild(0).gameObject);
		}
        GameObject go = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[selectedHeroSlot]);
        go.transform.parent = goModel.transform.Find("ModelContainer");
        go.transform.localScale = new Vector3(1,1,1);
        go.transform.localPosition = new Vector3(0,0,0);

        HOTween.To(goModel.transform.Find("ModelContainer"),0.25f, 
            new TweenParms()
            .Prop("localPosition", new Vector3(0,8,0))
            );
	}

	public int selectedHeroSlotLocal{
		get{
			return _selectedHeroSlotLocal;
		}
		// Reads made before the assignment still return the old index. The previous button is
		// therefore reset (alpha 0.4, original scale, untoggled) before the new one is raised to
		// alpha 1 and 1.2× scale. Only non-negative values reach selectedHeroSlot, so assigning -1
		// just clears the highlight.
		set{
			if(selectedHeroSlotLocal >= 0){
				classButtons[selectedHeroSlotLocal].target.alpha = 0.4f;
				classButtons[selectedHeroSlotLocal].target.transform.localScale 
					= classIconOriScale;
				classButtons[selectedHeroSlotLocal].isToggled = false;
			}

			_selectedHeroSlotLocal= value;
			if(selectedHeroSlotLocal >= 0){

				classButtons[selectedHeroSlotLocal].target.alpha = 1;
				classButtons[selectedHeroSlotLocal].target.transform.localScale 
					= classIconOriScale * 1.2f;
				classButtons[selectedHeroSlotLocal].isToggled = true;
				selectedHeroSlot = _selectedHeroSlotLocal;
			}
		}
	}

	/// <summary>
	/// Tweens the screen out. goBack with animOnly false fades in the loading panel and loads
	/// "main". goBack false also fades the music, zooms the backgrounds and loads "ingame".
	/// animOnly true, used when entering a wing, only fades and slides the top and bottom
	/// containers, taking a quarter of introSlideDur instead of a third.
	/// </summary>
	public void playAnimGoBack(bool goBack = true, bool animOnly = false){
		// Blocks input during the transition; onComplete_changeState switches it off again.
		blockage.enabled = true;


		if(!animOnly){
			Sound2D.instance.play(DataControl.dataSounds["gui"]["heroOut"].str);
		}


		if(!animOnly){
			HOTween.To(loading, 1, "alpha", 1);	
		}
		HOTween.To(topContainer, 1, "alpha", 0);

		if(!animOnly){
			HOTween.To(topMostContainer, 1, "alpha", 0);
		}

		if(!animOnly){

			if(goBack){	

				// The scene change waits for this fade, which runs for introSlideDur and so lasts
				// as long as the longest tween here.
				HOTween.To(bottomContainer, introSlideDur, new TweenParms().
					Prop("alpha", 0).
					OnComplete(onComplete_goBack)
				);	

			}else{

	           	BGMControl.instance.fadeOut(0.5f);

				HOTween.To(bottomContainer, introSlideDur, new TweenParms().
					Prop("alpha", 0).
					OnComplete(onComplete_goNext)
				);	
			
			}


		}else{
			HOTween.To(bottomContainer, introSlideDur, new TweenParms().
				Prop("alpha", 0)
			);	
		}
		if(!animOnly){

			HOTween.To(topMostContainer.transform, introSlideDur/2f, new TweenParms().
				Prop("localPosition", new Vector3(0,topOutScreen ,0))
			);
		}
		HOTween.To(topContainer.transform, animOnly ? introSlideDur/4f : introSlideDur/3f, new TweenParms().
			Prop("localPosition", new Vector3(0,topOutScreen ,0))
		);
		HOTween.To(bottomContainer.transform, animOnly ? introSlideDur/4f : introSlideDur/3f, new TweenParms().
			Prop("localPosition", new Vector3(0,bottomOutScreen ,0))
		);
		HOTween.To(buttonShop.transform, introSlideDur/2f, new TweenParms().
			Prop("localPosition", new Vector3(buttonShopOutScreen, buttonShop.transform.localPosition.y , 0))
		);

		HOTween.To(buttonQuest.transform, introSlideDur/2f, new TweenParms().
			Prop("localPosition", new Vector3(buttonQuestOutScreen, buttonQuest.transform.localPosition.y , 0))
		);

		circleMenu.playAnimOutro();
		if(!animOnly){
			particleSpawn.particleSystem.Play(true);
		}

        if(!animOnly){
	        HOTween.To(goModel.transform.Find("ModelContainer"),0.25f, 
	            new TweenParms()
	            .Prop("localPosition", new Vector3(0,700,0))
	            );
	    }


	    if(!animOnly){
	        HOTween.To(heroGlow.GetComponent<UISprite>(), 0.5f, "alpha", 0);
	    }


		if(!animOnly){
			BGScan.instance.fadeOut(1f);
		}


		// Only the start-game path zooms: both backgrounds grow to twice oriBGscale while the
		// plain one fades out and the zoomed one fades in.
		if(!goBack && !animOnly){	
			HOTween.To(mainBG.transform, 1, "localScale", oriBGscale * 2);
			HOTween.To(mainBG, 1, "alpha", 0);
			HOTween.To(mainBGZoom.transform, 1, "localScale", oriBGscale * 2);
			HOTween.To(mainBGZoom, 1, "alpha", 1);
		}
	}

	/// <summary>
	/// Does nothing while the leader position is empty.
	/// </summary>
	public void onClickDone(GameObject go){
		if(teamSlots[0] >= 0){
			useStartItems();
		}
	}

	/// <summary>
	/// Collects the shop indexes whose key is one of the four listed and whose inventory count,
	/// read at the same index, is above zero. With none owned, the game starts at once; otherwise a
	/// multi-select pop-up lists them by name.
	/// </summary>
	public void useStartItems(){
		startGameItems = new List<int>();
		for(int a = 0; a < DataControl.dataShop.list.Count; a++){
			switch(DataControl.dataShop.keys[a].ToString()){
				case "HELI":
				case "JET":
				case "COMBO":
				case "DOUBLEGOLD":
					if(DataControl.dataPlayer["inventory"][a].n > 0){
						startGameItems.Add(a);
					}
				break;
						
			}

		}

		if(startGameItems.Count == 0){
			startGame();
			return;
		}
		itemsToUse = new string[startGameItems.Count];
		for(int a = 0; a < startGameItems.Count; a++){
			itemsToUse[a] =  DataControl.dataLanguage["shop"][startGameItems[a]]["name"].str;
		}



		if(itemsToUse.Length > 0){

			// When shop indexes 0 and 1 are both offered, the radio group is told they cannot be
			// picked together. Its indexes are pop-up rows, and these equal the shop indexes here
			// because startGameItems is built in ascending order.
			if(startGameItems.Contains(0) && startGameItems.Contains(1)){
				popUpMessage.radioButtonGroup.unstackableIndexes = new List<int>(){0,1};
			}


			popUpMessage.radioButtonGroup.isMultiSelect = true;
			popUpMessage.callback = onUseItemAnswer;
			popUpMessage.Show("USE ITEM", string.Empty, "ACCEPT", "CANCEL", itemsToUse);
		}
	}

	/// <summary>
	/// Maps pop-up rows back to shop indexes: with startGameItems [1,3] and row 1 picked, shop item
	/// 3 is selected. Cancelling leaves an empty list and does not start the game.
	/// </summary>
	public void onUseItemAnswer(bool answer){
	    selectedStartGameItems = new List<int>();
		if(answer){
			for(int a = 0; a < popUpMessage.radioButtonGroup.selectedIndexes.Count; a++){
				selectedStartGameItems.Add(startGameItems[popUpMessage.radioButtonGroup.selectedIndexes[a]]);
			}
			startGame();
		}
	}

	public void startGame(){
		// Writes the team as a JSON array, for example [2,-1,0], before the outro that loads
		// "ingame".
		DataControl.dataPlayer.SetField("team", new JSONObject("["+teamSlots[0]+","+teamSlots[1]+","+teamSlots[2]+"]"));	
		playAnimGoBack(false);
	}

	public void onComplete_goBack(){
		Application.LoadLevel("main");
	}
	public void onComplete_goNext(){
		Application.LoadLevel("ingame");
	}


	/// <summary>
	/// A filled position selects its hero; an empty one shows the drag hint.
	/// </summary>
	public void onClickTeamButton(GameObject go){
		GUIHeroSlotButton teamButton = go.GetComponent<GUIHeroSlotButton>();
		if(teamSlots[teamButton.slotID] >= 0){
			selectedHeroSlotLocal = teamSlots[teamButton.slotID];
		}else{
			dragHint.showHint();
		}
	}



	/// <summary>
	/// Tweened by the currentState setter. Each write places the quest wing one scaled screen width
	/// left of this centre and the shop wing one to the right. With screenWidth 800 and
	/// relativeScale 1.1, the offset is about 727.3, so a centre of 727.3 puts the quest wing at 0
	/// and -727.3 puts the shop wing at 0.
	/// </summary>
	float _guiCenterX = 0;
	public float guiCenterX{
		get{
			return _guiCenterX;
		}
		set{
			_guiCenterX = value;
			Utils.setPosX(wingLeft_Quest.transform, _guiCenterX - screenWidth/relativeScale);	
			Utils.setPosX(wingRight_Shop.transform, _guiCenterX + screenWidth/relativeScale);	
		}
	}

	Vector3 btnBackOriPos;
	/// <summary>
	/// Default width, used until the currentState setter replaces it with the measured NGUI screen
	/// width.
	/// </summary>
	public float screenWidth = 800;
	public float relativeScale = 1.1f;
	int _currentState;


	/// <summary>
	/// Escape quits from the main view and returns to it from either wing.
	/// </summary>
	void Update(){

		if (Input.GetKeyDown(KeyCode.Escape)) {
           switch (currentState) {
               case 0:
                   Application.Quit();
                   break;
               case 1:
               case 2:
                   currentState = 0;
                   break;
           }
       }

		updateRotateModel();
	}

	/// <summary>
	/// Creates the pop-up once, under panel, and keeps it inactive until Show is called.
	/// </summary>
	public void initPopUp(){
		if(popUpMessage == null){
			GameObject go = (GameObject)Instantiate(Prefabs.instance.pfGUIPopUpMessage);
			popUpMessage = go.GetComponent<GUIPopUpMessage>();

			popUpMessage.transform.parent = panel.transform;
			popUpMessage.transform.localPosition = new Vector3(0,30,0);
			
			NGUITools.SetActive(popUpMessage.gameObject, false);
		}
	}

	/// <summary>
	/// Deducts only when gold covers the amount; otherwise it returns false with nothing changed.
	/// Example: 100 gold and a cost of 30 leave 70. goldSpent grows only while QuestControl reports
	/// check 63 as valid. Nothing is saved here; callers save afterwards.
	/// </summary>
	public bool spendGold(float amount){
		if((float)DataControl.dataPlayer["gold"].n >= amount){
			DataControl.dataPlayer.SetField("gold", new JSONObject(
				(float)DataControl.dataPlayer["gold"].n - amount)
			);	
    		if(QuestControl.instance.isValidToCheck(63)){
    			DataControl.dataPlayer.SetField("goldSpent", new JSONObject(
    				(float)DataControl.dataPlayer["goldSpent"].n + amount)
    			);	
    		}
			
			return true;
		}
		return false;
	}




	float purchaseItemCost = 0;
	int purchaseItemID = -1;
	/// <summary>
	/// Checks run in this order: the stack limit first, then real-money items, then the gold
	/// pop-up. The real-money flag and shopID are read at guiShop.selectedIndex, while the stack
	/// limit uses itemID.
	/// </summary>
	public void onPurchaseItem(int itemID, float cost, string desc, string name){
		bool isReal = false;

			if(DataControl.dataShop[guiShop.selectedIndex]["isCostReal"] != null && DataControl.dataShop[guiShop.selectedIndex]["isCostReal"].b){
				isReal = true;
			}

		// Owning maxStack or more blocks the purchase: with maxStack 3 and 3 owned, the pop-up
		// reports a limit of 3. The pop-up gets no callback and a null accept label, so only BACK
		// is offered.
		if(DataControl.dataShop[itemID]["maxStack"] != null 
			&& DataControl.dataShop[itemID]["maxStack"].n <= DataControl.dataPlayer["inventory"][itemID].n
		){
			popUpMessage.callback = null;
			string desc2 = "";

			if(DataControl.dataShop[itemID]["maxStack"].n == 1){
				desc2 = "You already own that item.";
			}else{
				desc2 = "You can only have [FFFFFF]"+DataControl.dataShop[itemID]["maxStack"].n.ToString()+"[-] of this item at a time.";
			}
			popUpMessage.Show(
				"LIMIT REACHED",
				desc2,
			    null,
				"BACK",
				null
			);
			return;
					
		}

		if(isReal){
			onBuyGold(DataControl.dataShop[guiShop.selectedIndex]["shopID"].str);
			return;
		}


		// Cost and id are kept in fields because the confirm callback receives only the answer.
		popUpMessage.callback = onPurchaseConfirm;
		purchaseItemCost = cost;
		purchaseItemID = itemID;
		popUpMessage.Show(
			"PURCHASE: " + name,
			"[00D7FF]COST: " + cost + " GOLD[-]\n"+desc,
		    "[00D7FF]ACCEPT[-]",
			"CANCEL",
			null
		);
	}
		


	public void onClickRestoreButton(GameObject go){
		popUpMessage.callback = onRestoreTransactions;
		popUpMessage.Show(
			"RESTORE TRANSACTIONS",
			DataControl.dataLanguage["misc"]["restoreDesc"].str,
		    "RESTORE",
			"CANCEL",
			null
		);
	}

	/// <summary>
	/// On acceptance, shows the network preloader and asks IABAndroid to restore purchases.
	/// </summary>
	public void onRestoreTransactions(bool answer){
		if(answer){
			GUINetPreloader.show(true);
			IABAndroid.restoreTransactions();
		}
	}

	public void onBuyGold(string shopID){
		print("ON BUY GOLD " + shopID);
		GUINetPreloader.show(true);

        IABAndroid.purchaseProduct(shopID);
	}

	/// <summary>
	/// On success, the item is added and player data is saved and re-fetched; then the gold label
	/// and shop list are redrawn. Without enough gold, the pop-up is reused to offer the gold
	/// section of the shop.
	/// </summary>
	public void onPurchaseConfirm(bool answer){
		if(answer){
			if(spendGold(purchaseItemCost)){
				DataControl.addShopItem(purchaseItemID);
				DataControl.savePlayerData();
				DataControl.fetchAll();

				refreshMoney();
				guiShop.renderList();
				Sound2D.instance.play(DataControl.dataSounds["gui"]["buy"].str);
			}else{
				popUpMessage.callback = onGotoBuyGold;
				popUpMessage.Show(
					"INSUFFICIENT FUNDS",
				    "You do not have enough gold.\nGet more gold?",
				    "[00D7FF]YES[-]",
				    "NO",
				    null
				);

			}
		}
	}

	/// <summary>
	/// This class only reads these fields, so callers set them before onClickSkillButton.
	/// upgradeType 0 upgrades the weapon, 1 the armor, and 2 the skill at upgradeSkillID.
	/// </summary>
	public bool isUnlock;
	public int skillLevel;
	public int upgradeSkillID;
	public int upgradeType;
	public double upgradeCost;


	/// <summary>
	/// A locked hero gets the unlock offer instead of the upgrade pop-up.
	/// </summary>
	public void onClickSkillButton(){

		if(!DataControl.dataPlayer["heroes"][selectedHeroSlot]["unlocked"].b){
			askBuyHero(selectedHeroSlot);
			return;
		}

		popUpMessage.callback = onUpgradeConfirm;
		popUpMessage.Show(
			isUnlock ? "UNLOCK" :  "UPGRADE",
			"[00D7FF]COST: "+upgradeCost+" GOLD[-]\n"+upgradeDesc,
			"[00D7FF]OK[-]",
			"BACK",
			null
		);
	}

	/// <summary>
	/// After a successful charge, the chosen upgrade runs, which saves and refreshes; then the
	/// hero's isFullyUpgraded flag is recomputed from the new levels.
	/// </summary>
	public void onUpgradeConfirm(bool answer){
		if(answer){
			if(spendGold((float)upgradeCost)){
				switch(upgradeType){
					case 0:
						upgradeWeapon(selectedHeroSlot);
						break;
					case 1:
						upgradeArmor(selectedHeroSlot);
						break;
					case 2:
						upgradeSkill(selectedHeroSlot, upgradeSkillID);
						break;
				}
				DataControl.dataPlayer["heroes"][selectedHeroSlot].SetField(
					"isFullyUpgraded", 
					new JSONObject(QuestControl.isHeroFullyUpgraded(selectedHeroSlot))
				);
				Sound2D.instance.play(DataControl.dataSounds["gui"]["up"].str);
			}else{
				popUpMessage.callback = onGotoBuyGold;
				popUpMessage.Show(
					"INSUFFICIENT FUNDS",
				    "You do not have enough gold.\nGet more gold?",
				    "[00D7FF]YES[-]",
				    "NO",
				    null
				);
			}
		}
	}

	/// <summary>
	/// Opens the shop wing with its last item selected.
	/// </summary>
	public void onGotoBuyGold(bool answer){
		if(answer){
			currentState = 2;
			guiShop.selectedIndex = guiShop.items.Count - 1;
		}
	}

	/// <summary>
	/// Opens the shop wing with the item five from the end selected.
	/// </summary>
	public void gotoBuyHero(bool answer){
		if(answer){
			currentState = 2;
			guiShop.selectedIndex = guiShop.items.Count - 1 - 4;
		}
	}


	/// <summary>
	/// Raises the skill entry by one. Like the weapon and armor upgrades below, it then saves,
	/// re-fetches data and refreshes gold and stats, so the bars tween to the new level.
	/// </summary>
	public void upgradeSkill(int heroIndex, int skillIndex){
		DataControl.dataPlayer["heroes"][heroIndex]["skills"].list[skillIndex] = new JSONObject(DataControl.dataPlayer["heroes"][heroIndex]["skills"][skillIndex].n + 1);

		DataControl.savePlayerData();
		DataControl.fetchAll();
		refreshMoney();
		refreshHeroStats();
	}




	public void upgradeWeapon(int heroIndex){
		DataControl.dataPlayer["heroes"][heroIndex].SetField("weapon", 
			new JSONObject(DataControl.dataPlayer["heroes"][heroIndex]["weapon"].n + 1));

		DataControl.savePlayerData();
		DataControl.fetchAll();
		refreshMoney();
		refreshHeroStats();
	}



	public void upgradeArmor(int heroIndex){
		DataControl.dataPlayer["heroes"][heroIndex].SetField("armor", 
			new JSONObject(DataControl.dataPlayer["heroes"][heroIndex]["armor"].n + 1));

		DataControl.savePlayerData();
		DataControl.fetchAll();
		refreshMoney();
		refreshHeroStats();
	}

    public UILabel goldLabel;

	public void refreshMoney(){
		playAnimMoney((int)(DataControl.dataPlayer.GetField("gold").n));
	}

	/// <summary>
	/// Exposes the label as an int so that HOTween can count it up or down; the label text must
	/// parse as an integer.
	/// </summary>
	public int playerGold{
		get{
			return int.Parse(goldLabel.text);
		}
		set{
			goldLabel.text = value.ToString();
		}
	}

	/// <summary>
	/// Counts toward the target over 0.5 s, flashing red when gold drops and green when it rises,
	/// then fades the colour to DataControl.colorMember over 1 s. Example: showing 500 with a
	/// target of 300 turns red. No tween starts when the values already match.
	/// </summary>
	public void playAnimMoney(int targetGold){
		if(playerGold != targetGold){
			HOTween.To(this, 0.5f, "playerGold", targetGold);
			goldLabel.color = playerGold > targetGold ? Color.red : Color.green;
			HOTween.To(goldLabel, 1f, "color", DataControl.colorMember);
		}
	}

	public void onClickButtonShop(GameObject go = null){
		currentState = 2;
	}
	public void onClickButtonQuest(GameObject go = null){
		currentState = 1;
	}

	/// <summary>
	/// In the main view this leaves the screen and loads "main"; from a wing it returns to the main
	/// view.
	/// </summary>
	public void onClickGoBack(GameObject go){
		switch(currentState){
			case 0:
				playAnimGoBack(true, false);
				break;
			case 1:
			case 2:
				currentState = 0;
				break;
		}
	}


	public int currentState{
		get{
			return _currentState;
		}
		// Activates every panel first, so outgoing and incoming panels can both animate. Leaving
		// state 0 plays the short outro and entering it plays the short intro; moving between the
		// two wings plays neither. The wing being left fades out, and the drag sound plays only on
		// a real change. Setting the same state again still reruns its tweens.
		set{
			screenWidth = Utils.getNGUIScreenSize(circleMenu.gameObject).width;

			NGUITools.SetActive(circleMenu.gameObject, true);
			NGUITools.SetActive(bottomContainer.gameObject, true);
			NGUITools.SetActive(topContainer.gameObject, true);

			NGUITools.SetActive(wingLeft_Quest.gameObject, true);
			NGUITools.SetActive(wingRight_Shop.gameObject, true);

			if(_currentState == 0 && value != 0){
				playAnimGoBack(true, true);
			}
			if(_currentState != 0 && value == 0){
				playAnimIntro(true);
			}			

			if(_currentState == 1 && value != 1){
				HOTween.To(wingLeft_Quest, 0.5f, "alpha", 0);
			}

			if(_currentState == 2 && value != 2){
				HOTween.To(wingRight_Shop, 0.5f, "alpha", 0);
			}
			if(_currentState != value){
				Sound2D.instance.play(DataControl.dataSounds["gui"]["drag"].str);
			}
			_currentState = value;
			switch(_currentState){
				// State 0 recentres the view and brings the back button home. The wings shift the
				// 3D panel by ±15 and the background by ±25 for a parallax effect, and lift the
				// back button by topOutScreen.
				case 0:
		            HOTween.To(buttonGoBack.transform, introSlideDur, 
		                new TweenParms()
		                .Prop("localPosition", btnBackOriPos)
		                .Ease(EaseType.EaseOutBack)
		                );			
					HOTween.To(this, 0.6f, new TweenParms().Prop("guiCenterX", 0).OnComplete(onComplete_changeState).Ease(EaseType.EaseOutBack));
					HOTween.To(panel3D.transform, 0.5f, "localPosition", new Vector3(0,0,0));
					HOTween.To(bgContainer.transform, 0.5f, "localPosition", new Vector3(0,0,0));

				break;
				case 1:
					// The quest wing records the centre it will sit at; state 2 does the same for
					// the shop using the negative offset.
					guiQuest.oriPosX = screenWidth/relativeScale;
					HOTween.To(this, 0.6f, new TweenParms().Prop("guiCenterX", screenWidth/relativeScale).OnComplete(onComplete_changeState).Ease(EaseType.EaseOutBack));
					HOTween.To(wingLeft_Quest, 0.5f, "alpha", 1);

					HOTween.To(panel3D.transform, 0.5f, "localPosition", new Vector3(15,0,0));
					HOTween.To(bgContainer.transform, 0.5f, "localPosition", new Vector3(25,0,0));

					HOTween.To(buttonGoBack.transform, introSlideDur/4, 
                    new TweenParms().Prop("localPosition", new Vector3(btnBackOriPos.x,btnBackOriPos.y + topOutScreen, btnBackOriPos.z)));
					guiQuest.initList();
				break;
				case 2:
					guiShop.oriPosX = -screenWidth/relativeScale;
					HOTween.To(this, 0.6f, new TweenParms().Prop("guiCenterX", -screenWidth/relativeScale).OnComplete(onComplete_changeState).Ease(EaseType.EaseOutBack));
					HOTween.To(wingRight_Shop, 0.5f, "alpha", 1);

					HOTween.To(panel3D.transform, 0.5f, "localPosition", new Vector3(-15,0,0));
					HOTween.To(bgContainer.transform, 0.5f, "localPosition", new Vector3(-25,0,0));

					HOTween.To(buttonGoBack.transform, introSlideDur/4, 
                    new TweenParms().Prop("localPosition", new Vector3(btnBackOriPos.x,btnBackOriPos.y + topOutScreen, btnBackOriPos.z)));
		            guiShop.renderList();
				break;
			}

		}
	}

	/// <summary>
	/// Runs when the guiCenterX tween ends: re-enables input and keeps only the current state's
	/// panels active.
	/// </summary>
	public void onComplete_changeState(){
		blockage.enabled = false;
		NGUITools.SetActive(circleMenu.gameObject, currentState == 0);
		NGUITools.SetActive(bottomContainer.gameObject, currentState == 0);
		NGUITools.SetActive(topContainer.gameObject, currentState == 0);

		NGUITools.SetActive(wingLeft_Quest.gameObject, currentState == 1);
		NGUITools.SetActive(wingRight_Shop.gameObject, currentState == 2);
	}

}
