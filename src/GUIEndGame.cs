/*
 * Runs the end-of-run results screen. Start plays a sound and calls showEndGame, which fills the
 * distance, gold, record and quest labels from the static gameResult and the player data. It then
 * fades and scales the result panels in one after another with a HOTween Sequence. The retry, home
 * (also Escape) and score buttons lead into playAnimHideList, whose fade-out completion loads the
 * "hero" or "main" scene depending on the retry flag. The score button reads the player's current
 * Facebook score and posts the rounded distance only when it is higher, showing the outcome on the
 * button label.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
public class GUIEndGame : MonoBehaviour
{
	//////////////////////////
	// VAR

	public   UIPanel          endGameGUI;
	public   GameObject       endGameList;
	public   GameObject       endGameTitle;
	public   UISprite         mainBG;
	public   UISprite         mainBGZoom;
	/// <summary>
	/// Must be assigned before this screen's Start runs, since showEndGame reads it at once.
	/// </summary>
	public	 static GameResult gameResult;
	
	public MG_UIImageButton   buttonRetry;
	public MG_UIImageButton   buttonHome;
	public MG_UIImageButton   buttonScore;
	public UIPanel            loading;
	
	public static GUIEndGame instance;
	
	/// <summary>
	/// Order matters: showEndGame staggers every entry but the last, then animates iGold on its
	/// own, so iGold must stay last.
	/// </summary>
	public List<UIPanel>      itemPanels;
	public GUIEndGameItem     iDistance;
	public GUIEndGameItem     iGoldCollected;
	public GUIEndGameItem     iQuest0;
    public GUIEndGameItem     iQuest1;
    public GUIEndGameItem     iQuest2;
    public UIPanel            iGold;
	public GUIEndGameItem     iScore;
	
	//////////////////////////
	// PRIVATE VAR

	private          bool     retry = false;
	private          bool     isScorePosted = false;
	private          float    currentMaxScore;
	
	public UILabel goldLabel;

	//////////////////////////
	// STD UNITY

	void Awake()
	{       
		instance       = this;
		// Each lookup is by object name, so every named object must exist and be active; a missing
		// one makes the chained call throw.
		endGameList    = GameObject.Find("EndGameList").gameObject;
		endGameTitle   = GameObject.Find("EndGameTitle").gameObject;

		endGameGUI     = GameObject.Find("EndGameGUI").GetComponent< UIPanel >();
		mainBG         = GameObject.Find("MainBackground").GetComponent< UISprite >();
		mainBGZoom     = GameObject.Find("MainBackgroundZoom").GetComponent< UISprite >();
		loading        = GameObject.Find("Loading").GetComponent< UIPanel >();

		buttonRetry = GameObject.Find("ButtonRetry").GetComponent<MG_UIImageButton>();
		buttonHome  = GameObject.Find("ButtonHome").GetComponent<MG_UIImageButton>();
		buttonScore = GameObject.Find("ButtonScore").GetComponent<MG_UIImageButton>();
		UIEventListener.Get( buttonRetry.gameObject ).onClick = onClickRetry;
		UIEventListener.Get( buttonHome.gameObject ).onClick  = onClickHome;
		UIEventListener.Get( buttonScore.gameObject ).onClick = onClickScore;

		iDistance      = GameObject.Find("Distance").GetComponent< GUIEndGameItem >();
		iGoldCollected = GameObject.Find("GoldCollected").GetComponent< GUIEndGameItem >();
		iQuest0        = GameObject.Find("Quest0").GetComponent< GUIEndGameItem >();
		iQuest1        = GameObject.Find("Quest1").GetComponent< GUIEndGameItem >();
		iQuest2        = GameObject.Find("Quest2").GetComponent< GUIEndGameItem >();
		iScore         = GameObject.Find("ResultScore").GetComponent< GUIEndGameItem >();
        iGold          = GameObject.Find("Gold").GetComponent< UIPanel >();
		goldLabel      = iGold.transform.Find("Label").GetComponent<UILabel>();
		itemPanels     = new List<UIPanel>(){   iDistance.panel, iGoldCollected.panel, iQuest0.panel, iQuest1.panel, iQuest2.panel, iScore.GetComponent< UIPanel >(), iGold };
	}

	//////////////////////////
	// BUTTONS

	public void onClickRetry( GameObject go )
	{
		retry = true;
		playAnimHideList();
		// The retry path also slides the title back up to 683, the position it starts from in
		// showEndGame.
		playAnimRetry();
	}

	public void onClickHome( GameObject go )
	{
        // Only the home path resets Time.timeScale to 1 before the scene change.
        Time.timeScale = 1;
		retry = false;
		playAnimHideList();
	}

	public void onClickScore( GameObject go )
	{
	    
        // The collider stays off while the request is pending, which blocks repeat taps;
        // postScoreHandler turns it back on only after a failure.
        buttonScore.collider.enabled = false;
		buttonScore.label.text       = "CONNECTING";

        if(DataControl.isFacebookLoggedIn)
        {
            postScore();
        }
        else
        {
            // Without a Facebook login only a login is requested here, and the button stays
            // disabled with its CONNECTING label.
            SocialManager.instance.login();
        }
	}

	public void postScore()
	{
		// The flag is cleared again by postScoreHandler or by the low-score branch.
		DataControl.isFacebookConnecting = true;
		SocialManager.log("check score...");
		Facebook.instance.graphRequest( "me/scores?fields=score", getScoresHandler );
	}

	void getScoresHandler( string error, object result )
	{
        // The error argument is never checked; a null result, a missing key or an unparsable score
        // throws here and is reported through postScoreHandler(false).
        try
        {
		    SocialManager.log( "getscore handler\n" );
		    Dictionary<string, object> dict = result as Dictionary<string, object>;
		    // Expects a response shaped like {"data":[{"score":...}]} and reads only the first
		    // entry.
		    List<object> data    = dict["data"] as List<object>;
		    if( data.Count == 0)
		    {
			    SocialManager.log("NO SCORE -> POST NEW");
			    fbPostScore();
		    }
		    else
		    {
			    Dictionary<string, object> dictData = data[ 0 ] as Dictionary<string, object>;

                // The value goes through ToString and int.Parse, so it must be integer text;
                // "1200.5" would throw and land in the catch.
                currentMaxScore = int.Parse( dictData["score"].ToString() );
                // Needs a strictly greater rounded distance. With a stored 1200, a distance of
                // 1200.4 rounds to 1200 and gives LOW SCORE, while 1200.6 rounds to 1201 and is
                // posted.
                if(currentMaxScore < Mathf.RoundToInt( gameResult.distanceTraveled))
			    {
				    fbPostScore();
			    }
			    else
			    {
                    DataControl.isFacebookConnecting = false;

                    // The collider is not re-enabled here, so the button stays inactive after a
                    // low score.
                    buttonScore.label.text = "["+DataControl.strColorGold+"]" + "LOW SCORE" +"[-]";
					SocialManager.log("LOWSCORE max" + currentMaxScore + " mine" + Mathf.RoundToInt( gameResult.distanceTraveled ) );
			    }

            }
	    }
	    catch(System.Exception ex)
        {
            SocialManager.log("GETSCORES EX:: " + ex.Message );
            postScoreHandler(false);
        }

    }

    void fbPostScore()
    {

	    Facebook.instance.postScore( Mathf.RoundToInt( gameResult.distanceTraveled ), postScoreHandler );
	    SocialManager.log("NEW HIGHSCORE");
    }

    void postScoreHandler( bool result )
    {
	    SocialManager.log("POSTSCORE:: " + result );
	    // Wraps the text in NGUI colour tags, where [-] ends the colour.
	    buttonScore.label.text = result ? "["+DataControl.strColorCyan+"]" + "SCORE POSTED" +"[-]" : "["+DataControl.strColorGold+"]" + "FAILED" +"[-]";
	    isScorePosted = result;
	    // A success keeps the button disabled for good; a failure lets the player try again.
	    buttonScore.collider.enabled = !result;
        DataControl.isFacebookConnecting = false;
    }

	//////////////////////////
	// ANIM

	public void playAnimRetry()
	{       
		HOTween.To( mainBG, 1f, "color", Color.white);
		HOTween.To( endGameTitle.transform, 1f, "localPosition", new Vector3( 0f, 683f, 0f ));
	}
	
	public void playAnimHideList()
	{
		BGScan.instance.fadeOut( 1f );
		
		// Only this tween carries the completion callback, so the scene loads once the whole GUI
		// reaches alpha 0 after 1 second.
		HOTween.To( endGameGUI, 1f, new TweenParms().Prop( "alpha", 0 ).OnComplete( onComplete_hideList ));
		HOTween.To( mainBG, 1f, "color", Color.white);
		HOTween.To( loading, 1f, "alpha",1 );
		
		// Unlike showEndGame, this loop includes iGold, so every result panel fades out.
		for ( int i = 0; i < itemPanels.Count; i++ )
		{
			HOTween.To( itemPanels[ i ], 1f, "alpha", 0 );
		}
		
	}
	
	public void onComplete_hideList()
	{
		if ( retry )
		{
			Application.LoadLevel( "hero" );
		}
		else
		{
			Application.LoadLevel( "main" );
		}
	}

	public void showEndGame()
	{
        // The record is rounded up but the current value to nearest. A record of 1234.2 shows
        // 1235m, while a run of 1234.4 shows 1234m.
        iDistance.record.text = "Record: " + Mathf.Ceil( DataControl.dataPlayer["longestTraveledDistance"].n ) + "m";
	    iDistance.val.text = Mathf.Round( gameResult.distanceTraveled ).ToString() + "m";

        iGoldCollected.record.text = "Record: " + Mathf.Ceil( DataControl.dataPlayer["mostGoldCollected"].n ) + "G";
        iGoldCollected.val.text = Mathf.Round( gameResult.goldCollected ).ToString() + "G";

        // The score row shows the distance record and copies the distance text, so both rows carry
        // the same figures.
        iScore.record.text = "Record: " + Mathf.Ceil( DataControl.dataPlayer["longestTraveledDistance"].n ) + "m";
        iScore.val.text = iDistance.val.text;

        // iGold 位置合わせ
		iGold.transform.localPosition = new Vector3(-( iGold.transform.Find("Label").transform.localPosition.x + Utils.getLabelWidth(iGold.transform.Find("Label").GetComponent<UILabel>()) ) / 2, iGold.transform.localPosition.y, iGold.transform.localPosition.z);
		// The x position is -(label x + label width)/2. A label at x 40 with width 120 puts the
		// panel at -80, centring that 160-unit span.
		iGold.alpha = 0;

        // Quest達成状況
        if ( gameResult.questResult.Count < 3)
        {
            iQuest2.val.text = "NOT AVAILABLE";
        }
        else if( gameResult.questResult[ 2 ] > 0 )
        {
            iQuest2.val.text = Mathf.Round( gameResult.questResult[ 2 ] ).ToString();
        }
        else
        {
            iQuest2.val.text = "INCOMPLETED";
        }

		if ( gameResult.questResult.Count < 2)
        {
            iQuest1.val.text = "NOT AVAILABLE";
        }
        else if( gameResult.questResult[ 1 ] > 0 )
        {
            iQuest1.val.text = Mathf.Round( gameResult.questResult[ 1 ] ).ToString();
        }
        else
        {
            iQuest1.val.text = "INCOMPLETED";
        }

        if ( gameResult.questResult.Count < 1)
        {
            iQuest0.val.text = "NOT AVAILABLE";
        }
        else if( gameResult.questResult[ 0 ] > 0 )
        {
            iQuest0.val.text = Mathf.Round( gameResult.questResult[ 0 ] ).ToString();
        }
        else
        {
            iQuest0.val.text = "INCOMPLETED";
        }

		// Starting states are set before tweening: the title moves from 683 down to 607 in 0.5 s,
		// and the GUI fades in over 3 s.
		mainBG.alpha = 0;
		endGameTitle.transform.localPosition = new Vector3( 0f, 683f, 0f );
		endGameGUI.alpha = 0;

		HOTween.To( mainBG, 0.5f, "alpha",1 );
		HOTween.To( endGameTitle.transform, 0.5f, "localPosition", new Vector3( 0f, 607f, 0f ));
		HOTween.To( endGameGUI, 3f, "alpha",1 );

		Sequence sAnim = new Sequence();

		// Entry i starts at i*0.2 s, so the six non-gold panels begin at 0, 0.2 … 1.0 s and shrink
		// from a (10,3,1) scale to 1 in 0.3 s.
		for ( int i = 0; i < itemPanels.Count - 1; i++ )
		{
			itemPanels[ i ].alpha = 0;
			itemPanels[ i ].transform.localScale = new Vector3(10, 3, 1);
			sAnim.Insert( i * 0.2f, HOTween.To( itemPanels[ i ], 0.5f, "alpha", 1 ));
			sAnim.Insert( i * 0.2f, HOTween.To( itemPanels[ i ].transform, 0.3f, new TweenParms().Prop( "localScale", new Vector3(1, 1, 1 ))));
		}
		
		// With seven panels iGold starts at 1.2 s, and its icon bounces down from four times its
		// scale.
		sAnim.Insert( ( itemPanels.Count - 1 ) * 0.2f, HOTween.To( iGold, 0.3f, new TweenParms().Prop( "alpha", 1 )));
		sAnim.Insert( ( itemPanels.Count - 1 ) * 0.2f, HOTween.From( iGold.transform.Find("Icon").transform, 0.5f, new TweenParms().Prop( "localScale", iGold.transform.Find("Icon").transform.localScale * 4 ).Ease( EaseType.EaseOutBounce )));

		// Counter animation
		playerGold = 0;
		goldLabel.alpha = 0;
		sAnim.Insert( ( itemPanels.Count - 1 ) * 0.2f + 0.5f, HOTween.To( goldLabel, 0.3f, new TweenParms().Prop( "alpha", 1 )));
		// HOTween drives the playerGold property by name, counting the label from 0 to the
		// player's gold over 2 s from 1.7 s on.
		sAnim.Insert( ( itemPanels.Count - 1 ) * 0.2f + 0.5f, HOTween.To( this, 2f, new TweenParms().Prop( "playerGold", Mathf.RoundToInt( DataControl.dataPlayer["gold"].n ))));

		sAnim.Play();
		
		// A logged-in player gets the same score check as a button press, with the button disabled
		// at once.
		if(DataControl.isFacebookLoggedIn == true)
		{
			// auto post score if FB is connected
			onClickScore(null);
		}
	}
	
	//////////////////////////
	// PLAYER MANAGER
	
	public int playerGold
	{
		set
		{
			// The setter only writes the label, so the counter tween updates the visible text
			// directly.
			goldLabel.text = value.ToString();
		}
		
		get
		{
			// Empty text counts as 0; any other non-numeric text makes int.Parse throw.
			if ( goldLabel.text.Length == 0) return 0;
			return int.Parse( goldLabel.text );
		}
	}

	//////////////////////////
	// STD UNITY

	void Start()
	{
        Sound2D.instance.play( DataControl.dataSounds["gui"]["endgameIn"].str, false, false );
		// The screen number is recorded before the results are built.
		DataControl.currentScreen = 3;
		
		showEndGame();
	}

	void Update() 
	{
        // Escape behaves exactly like the home button.
        if(Input.GetKeyDown(KeyCode.Escape)) onClickHome( null );

	}
}


/// <summary>
/// While its label has text, the label's alpha moves at one unit per second and reverses at 0 and
/// 1, so it pulses with a two-second period; empty text leaves the alpha untouched.
/// </summary>
public class GUIEndGameHeroButton : MonoBehaviour
{
	//////////////////////////
	// VAR
	
	public UILabel labelLevelUp;
	
	//////////////////////////
	// PRIVATE VAR
	
	private bool isFadingOut = true;
	
	//////////////////////////
	// STD UNITY
	
	void Awake()
	{
		labelLevelUp   = transform.Find("LabelLevelUp").GetComponent< UILabel >();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
        if ( labelLevelUp.text.Length > 0 )
		{
			if ( isFadingOut )
			{
				labelLevelUp.alpha -= Time.deltaTime;
			}
			else
			{
				labelLevelUp.alpha += Time.deltaTime;
			}
			
			
			// The alpha can pass a bound by one frame's step before the direction flips.
			if ( labelLevelUp.alpha >= 1 )
			{
				isFadingOut = true;
			}
			else if ( labelLevelUp.alpha <= 0 )
			{
				isFadingOut = false;
			}

		}

	}

}

/// <summary>
/// Caches the labels and panel of one result row; GUIEndGame reads val, record and panel from them.
/// </summary>
public class GUIEndGameItem : MonoBehaviour
{
	//////////////////////////
	// VAR

	public UILabel title;
	public UILabel val;
	public UILabel record;
	public UIPanel panel;

	//////////////////////////
	// STD UNITY

	void Awake()
	{
		title        = transform.Find("Title").GetComponent< UILabel >();
		val          = transform.Find("Value").GetComponent< UILabel >();

	    // Record is optional, and rows without a Record child keep it null.
	    if(transform.Find("Record")) record =         transform.Find("Record").GetComponent< UILabel >();
		panel        = gameObject.GetComponent< UIPanel >();
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
public class GUIFormLogin : MonoBehaviour
{   
	private string  _title;
	
	//////////////////////////
	// VAR
	
	public UILabel labelTitle;
	
	public MG_UIInput inputID;
	public MG_UIInput inputPassword;
	
	//////////////////////////
	// PROPERTY

	public string title
	{   
		// The setter stores the value and mirrors it into the title label.
		set
		{
			_title = value;
			labelTitle.text = _title;
		}
		
		get
		{
			return _title;
		}
	}

	//////////////////////////
	// STD UNITY
	
	void Awake()
	{	
		labelTitle = transform.Find("Title").GetComponent< UILabel >();
		inputID    = transform.Find("InputID").GetComponent< MG_UIInput >();
		inputPassword = transform.Find("InputPassword").GetComponent< MG_UIInput >();
		// Submitting from either field runs the same handler.
		UIEventListener.Get( inputID.gameObject ).onSubmit = onSubmitLogin;
		UIEventListener.Get( inputPassword.gameObject ).onSubmit = onSubmitLogin;

	}

	//////////////////////////
	// BUTTONS
	
	public void onSubmitLogin( GameObject go )
	{
		// Both fields must be non-empty before the credentials are passed to login.
		if ( inputID.text.Length > 0 && inputPassword.text.Length > 0 )
		{
			login( inputID.text, inputPassword.text );
		}
	}

	//////////////////////////
	// LOGIN

	public void login( string email, string password )
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
