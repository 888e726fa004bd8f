/*
 * Runs the main menu. Awake sets the frame rate, starts the sound, social and music systems,
 * caches widgets by scene-wide name, fetches data and picks a quality level from a stored setting.
 * Start chooses an entry animation from DataControl.currentScreen, then resets it to 0.
 * switchScreen animates the top and bottom containers. For screens 1 and 2, tween completion
 * callbacks set currentScreen and load the achievement or hero scene. The static instance gives
 * other code access to this menu.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.IO;
using Random = UnityEngine.Random;

public class GUIMain : MonoBehaviour {
	public static GUIMain instance;
	public static string language = "en_us";
	
	public UIPanel panel;
	
	public GameObject prefabs;
	public GUIPopUpMessage popUpMessage;
	
	public UISprite spriteLogo;
	
	public MG_UIImageButton buttonStart;
	public GameObject quickSettings;
	public GUIFriendList friendList;
	
	public GameObject topContainer;
	public GameObject bottomContainer;
	public UIPanel panelFriendList;
	public UIPanel panelFriendListContainer;
	
	public UIPanel loading;
	
	float topOutScreen = 930f;
	float bottomOutScreen = -360f;
	
	void Awake()
	{
		// Caps rendering at 40 frames per second.
		Application.targetFrameRate = 40;
		
		Sound2D.init();
		SocialManager.init();
		BGMControl.init();
		
		DataControl.isFacebookConnecting = false;
		instance = this;
		// GameObject.Find only returns active objects, so each named object must be active when
		// Awake runs.
		popUpMessage = GameObject.Find("PopUpMessage").GetComponent<GUIPopUpMessage>();
		spriteLogo = GameObject.Find("SpriteLogo").GetComponent<UISprite>();
		
		panelFriendList = GameObject.Find("FriendList").GetComponent<UIPanel>();
		panelFriendListContainer = panelFriendList.transform.Find("ItemContainer").GetComponent<UIPanel>();
				
		topContainer = GameObject.Find("TopContainer").gameObject;
		bottomContainer = GameObject.Find("BottomContainer").gameObject;
		quickSettings = GameObject.Find("QuickSettings").gameObject;
		
		buttonStart = GameObject.Find("ButtonStart").GetComponent<MG_UIImageButton>();
		buttonStart.isNoScaleV = true;
		
		friendList = GameObject.Find("FriendList").GetComponent<GUIFriendList>();
		
		loading = GameObject.Find("Loading").GetComponent<UIPanel>();
		
		UIEventListener.Get(buttonStart.gameObject).onClick = onClickStart;
		
		DataControl.fetchAll(false);
		// Entry 3 of the player settings holds the HD flag. When it is on, Fast quality is used,
		// otherwise Fastest; the level is only set when it differs.
		EventControl.isHDon = DataControl.dataPlayer["settings"][3].b;
		
		if(EventControl.isHDon)
		{
			if(QualitySettings.currentLevel != QualityLevel.Fast)
			{
				QualitySettings.currentLevel = QualityLevel.Fast;
			}
		}
		else if(!EventControl.isHDon)
		{
			if(QualitySettings.currentLevel != QualityLevel.Fastest)
			{
				QualitySettings.currentLevel = QualityLevel.Fastest;
			}
		}
	}
	
	public void onComplete_heroToMain()
	{
		Utils.playFlickerAnimation(spriteLogo, 9, 0.04f);
	}
	
	public void switchScreen(int index)
	{
		float animationDuration = 0.5f;
		switch (index) {
		// Slides both containers back to their rest position and shows the quick settings.
		case 0:
			HOTween.To(topContainer.transform, animationDuration, "localPosition", new Vector3(0f, 0f, 0f));
			HOTween.To(bottomContainer.transform, animationDuration, "localPosition", new Vector3(0f, 0f, 0f));
			NGUITools.SetActive(quickSettings, true);
			break;
		// Full entry: the logo is hidden, and the friend list and bottom panel fade in over 2
		// seconds while both containers slide in from off screen.
		case 10:
			spriteLogo.alpha = 0f;
			bottomContainer.GetComponent<UIPanel>().alpha = 0f;
			friendList.GetComponent<UIPanel>().alpha = 0;
			HOTween.To(friendList.GetComponent<UIPanel>(), 2f, "alpha", 1);
			HOTween.To(bottomContainer.GetComponent<UIPanel>(), 2f, "alpha", 1);
			
			bottomContainer.transform.localPosition = new Vector3(0, bottomOutScreen, 0);
			topContainer.transform.localPosition = new Vector3(0, topOutScreen, 0);
			
			// Only the bottom slide has the completion callback; it flickers the logo once both
			// 0.5-second slides finish together.
			HOTween.To(bottomContainer.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).OnComplete(onComplete_heroToMain));
			HOTween.To(topContainer.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)));
			break;
		case 1:
			HOTween.To(loading, animationDuration, "alpha", 1);
			// Both containers move to screenHeight - 169. The top tween's completion loads the
			// achievement scene.
			HOTween.To(topContainer.transform, animationDuration, new TweenParms().Prop("localPosition", new Vector3(0f, DataControl.screenHeight - 160 - 9, 0f)).OnComplete(onComplete_showAchievement));
			HOTween.To(bottomContainer.transform, animationDuration, "localPosition", new Vector3(0f, DataControl.screenHeight - 160 - 9, 0f));
			NGUITools.SetActive(quickSettings, false);
			BGScan.instance.fadeOut(1f);
			break;
		case 2:
			HOTween.To(loading, animationDuration, "alpha", 1);
			HOTween.To(panelFriendList, animationDuration, "alpha", 0);
			HOTween.To(panelFriendListContainer, animationDuration, "alpha", 0);
			
			// The top container rises to 930 and the bottom drops to -360. The top tween's
			// completion loads the hero scene.
			HOTween.To(topContainer.transform, animationDuration, new TweenParms().Prop("localPosition", new Vector3(0f, topOutScreen, 0f)).OnComplete(onComplete_showHero));
			HOTween.To(bottomContainer.transform, animationDuration, new TweenParms().Prop("localPosition", new Vector3(0f, bottomOutScreen, 0f)));
			HOTween.To(bottomContainer.GetComponent<UIPanel>(), animationDuration, "alpha", 0);
			BGScan.instance.fadeOut(1f);
			break;
		}
	}
	
	public void onComplete_showHero()
	{
		DataControl.currentScreen = 2;
		
		// If a file named sd exists under the persistent data path, player data is loaded from it;
		// otherwise data is fetched with true.
		if(File.Exists(Application.persistentDataPath + "/sd"))
		{
			DataControl.loadPlayerDataOffline();
		}
		else
		{
			DataControl.fetchAll(true);
			Application.LoadLevel("hero");
		}
		
		Application.LoadLevel("hero");
	}
	
	public void onComplete_showAchievement()
	{
		DataControl.currentScreen = 1;
		Application.LoadLevel("achievement");
	}
	
	// Use this for initialization
	void Start () {
		NGUITools.SetActive(popUpMessage.gameObject, false);
		
		// Coming back with currentScreen at 1 or 3 places the containers at screenHeight - 160 and
		// slides them down. Any other value, including 2, plays the full entry animation.
		if(DataControl.currentScreen == 1 || DataControl.currentScreen == 3)
		{
			topContainer.transform.localPosition = new Vector3(0, DataControl.screenHeight - 160, 0);
			bottomContainer.transform.localPosition = new Vector3(0, DataControl.screenHeight - 160, 0);
			switchScreen(0);
		}
		else
		{
			switchScreen(10);
		}
		
		// Reset here, so the next Start plays the full entry unless a screen switch sets the value
		// again.
		DataControl.currentScreen = 0;
		Sound2D.instance.play(DataControl.dataSounds["gui"]["mainIn"].str, false, false);
		
		EasyAnalytics.Instance.trackerWithTrackingId("UA-XXXXXXXX-X");
		EasyAnalytics.Instance.sendView("menu");
	}
	
	// Update is called once per frame
	void Update () {
		// Escape, which Unity also reports for the Android back key, quits the application.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit(); 
		}
	}
	
	public void onClickStart(GameObject go)
	{
		switchScreen(2);
	}
}
