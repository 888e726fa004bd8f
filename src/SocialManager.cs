/*
 * Handles Facebook login and in-app purchases on Android, plus an optional on-screen debug log.
 * The instance property creates the object from the SocialManager resource on first use, and Awake
 * keeps it across scene loads. Plugin events are subscribed in OnEnable and removed in OnDisable.
 * The handlers update DataControl's Facebook flags, credit purchased shop items, and hide
 * GUINetPreloader, which fbLogin shows while waiting.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour {

	public static GUIText txtDebug;
	
	private static SocialManager _instance;
	public static SocialManager instance{
		get{
			init ();
			return _instance;
		}
		set {
			_instance = value;
		}
	}

	public static void log(string str){
		Debug.Log(str);
		// Lines reach the debug text only when Awake found it, which needs a TextDebug child and
		// DataControl.isDebug.
		if (txtDebug != null) txtDebug.text += str+"\n";
	}
	
	private Vector2 scrollPosition = Vector2.zero;
	private Vector3 debugTextOriPos;
	/// <summary>
	/// UP and DOWN move the debug text 0.1 units per click so it can be scrolled; CLEAR empties it
	/// and restores the position saved in Awake.
	/// </summary>
	void OnGUI(){
		if (txtDebug != null){
			//controller for debug
			if (GUI.Button(new Rect(20, Screen.height/2 - 50, 100, 40), "UP")){
				txtDebug.transform.Translate(-Vector3.up * 0.1f);
			}

			if (GUI.Button(new Rect(20, Screen.height/2 + 10, 100, 40), "DOWN")){
				txtDebug.transform.Translate(Vector3.up * 0.1f);
			}

			if (GUI.Button(new Rect(20, Screen.height/2 + 70, 100, 40), "CLEAR")){
				txtDebug.text = string.Empty;
				txtDebug.transform.localPosition = debugTextOriPos;
			}
		}
	}

	void Awake () {
		_instance = this;
		if (transform.Find("TextDebug") != null && DataControl.isDebug){
			txtDebug = transform.Find("TextDebug").GetComponent<GUIText>();
		}
		if (txtDebug) debugTextOriPos = txtDebug.transform.localPosition;
		log("DEBUG ----------------");
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Instantiating the resource runs that object's Awake, which already assigns _instance before
	/// the GetComponent result is stored.
	/// </summary>
	public static void init(){
		if (_instance == null){
			GameObject g = (GameObject) Instantiate(Resources.Load("SocialManager"));
			_instance = g.GetComponent<SocialManager>();
		}
	}

	// Use this for initialization
	void Start () {
		FacebookAndroid.init(true);
		IABAndroid.init(DataControl.iabPublicKey);
	}

	public void login(){
		if (GUIPopUpMessage.instance != null){
			// When a pop-up exists, login waits for its OK through the callback; otherwise it
			// starts at once. fbLogin proceeds whatever the answer value is.
			GUIPopUpMessage.instance.callback = fbLogin;
			GUIPopUpMessage.instance.Show("FACEBOOK LOGIN", 
			                              DataControl.dataLanguage["misc"]["facebookLoginDesc"].str, 
			                              null, "OK", null, true);
		}
		else{
			fbLogin(true);
		}
	}

	public void fbLogin(bool answer){
		GUINetPreloader.show(true);
		// isFacebookConnecting stays true until the session, reauthorization or failure handler
		// below clears it.
		DataControl.isFacebookConnecting = true;
		FacebookAndroid.loginWithReadPermissions(new string[]{"email"});
	}

	// Update is called once per frame
	void Update () {
		
	}

	#region event handling

	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += GUINetPreloader.hide;
	}
		
	
	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= GUINetPreloader.hide;
		
	}
	
	
	void sessionOpenedEvent()
	{
		// A session without publish_actions does not count as logged in yet: this requests a
		// reauthorization for it, and reauthorizationSucceededEvent completes the login instead.
		if (!FacebookAndroid.getSessionPermissions().Contains("publish_actions"))
		{
			DataControl.isFacebookConnecting = true;
			FacebookAndroid.reauthorizeWithPublishPermissions(new string[]{"publish_actions"},FacebookSessionDefaultAudience.FRIENDS);
		}else{
			DataControl.isFacebookLoggedIn = true;
			if (txtDebug != null) txtDebug.text += "Successfully logged in facebook.\n";
			DataControl.isFacebookConnecting = false;
			if (GUIMain.instance != null)
				GUIMain.instance.friendList.currentGettingList = 0;

			if (GUIEndGame.instance != null){
				GUIEndGame.instance.onClickScore(null);
			}
		}
		
	}
	
	void reauthorizationSucceededEvent()
	{
		DataControl.isFacebookLoggedIn = true;
		DataControl.isFacebookConnecting = false;
		
		if (GUIEndGame.instance != null){
			GUIEndGame.instance.onClickScore(null);
		}
		
	}
	
	
	void loginFailedEvent( string error )
	{
		if (txtDebug != null) txtDebug.text += "Facebook login failed: "+ error +"\n";
		DataControl.isFacebookConnecting = false;
		GUINetPreloader.hide();
	}

	void purchaseSucceededEvent( string productId )
	{
		// The bought item is the shop entry with that shopID; it is credited and saved, then the
		// preloader shown by GUIHero.onBuyGold is hidden.
		for (int i = 0; i < DataControl.dataShop.list.Count; i++)
			if (DataControl.dataShop[i]["shopID"] != null && DataControl.dataShop[i]["shopID"].str == productId)
				DataControl.addShopItem(i);
		// Saving and hiding happen once after the scan, whether or not any entry matched, and
		// every entry whose shopID matches is credited.
		DataControl.savePlayerData();
		GUINetPreloader.hide();
	}

	void purchaseFailedEvent( string error )
	{
		GUINetPreloader.hide();
	}
	#endregion//event handling
}
