/*
 * Keeps one persistent background-music player that plays, stops, sets the volume of and fades a
 * single looping track through Sound2D, keyed by playingPath. Reading instance creates a
 * "BGMControl" object if none exists, and Awake registers itself and survives scene loads. Start
 * reads the out-of-game track path, plays it and sets its volume from EventControl.isBGMon.
 */
using UnityEngine;

/// <summary>
/// BGM 音樂控制
/// </summary>
public class BGMControl : MonoBehaviour {

	public string playingPath;

    private static BGMControl _instance;
    
	public static BGMControl instance {
		get {
			init ();

			return _instance;
		}
		set{
			_instance = value;
		}
	}

    public static void init()
    {
		if (_instance == null) {

			GameObject goBGMCtrl = new GameObject ();
			goBGMCtrl.name = "BGMControl";
			_instance = goBGMCtrl.AddComponent<BGMControl> ();
		}
	}
	
	void Awake()
    {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static string OOG_NORMAL;

	void Start(){

		OOG_NORMAL = DataControl.dataSounds ["bgm"] ["outofgame"] ["normal"].str;
		
		play(OOG_NORMAL);

		setVolume (EventControl.isBGMon ? 1 : 0);
	}

	private float oriFadeDur;
	/// <summary>
	/// A value of -1 means no fade is running, and Update sets it back to -1 after stopping the
	/// track.
	/// </summary>
	private float fadeOutDur = -1;
	public void fadeOut(float dur = 0.5f ){
		fadeOutDur = dur;
		oriFadeDur = dur;
	}

	public void play(string path = null){
		if (path != null) {
			playingPath = path;
		}
		// With no path given and none playing, it falls back to OOG_NORMAL, which stays null until
		// Start has run.
		if (playingPath == null) {
			playingPath = OOG_NORMAL;
		}

		Sound2D.instance.play (playingPath, true, true);
	}

	public void stop(){
		Sound2D.instance.stop (playingPath);
	}

	public void setVolume(float vol){
		Sound2D.instance.setVolume(playingPath, vol);
	}

	public float getVolume(){
		return Sound2D.instance.getVolume (playingPath);
	}

	void Update () {
		// While a GUIHUD instance exists, the fade is frozen and its countdown does not advance.
		if (GUIHUD.instance != null) {
			return;
		}

		if (fadeOutDur > 0) {
			fadeOutDur -= Time.deltaTime;


			if (getVolume() > 0){
				// Volume follows the remaining fraction of the fade, so with dur 0.5, after 0.25 s
				// the volume is 0.5.
				setVolume (fadeOutDur / oriFadeDur);
			}
		} else if (fadeOutDur > -1) {
			fadeOutDur  = -1;
			stop();
		}
	}
}
