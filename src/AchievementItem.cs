/*
 * Drives one achievement slot's look. Awake finds the button and the child "Focus" sprite and
 * hides the focus. Setting isFocused shows or hides that sprite. Setting isUnlocked swaps the
 * button's sprite between unlockedName and lockedName and tints the "Background" child. Both
 * setters need the references Awake fills, so they only work after it has run.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
	public string unlockedName ;
	public string lockedName = "Achievement_lock";
	
	public MG_UIImageButton imageButton;
	public UISprite focus;
	
	public int col = 0;
	public bool _isFocused = false;
	public bool _isUnlocked = false;
	
	void Awake ()
	{
		imageButton = gameObject.GetComponent<MG_UIImageButton> ();
		
		focus = this.transform.Find ("Focus").GetComponent<UISprite> ();
		isFocused = false;
		
	} 
	
	void Start ()
	{	
	}
	
	void Update ()
	{
	}
	
	
	
	//getter and setter
	public bool isFocused {
		get {
			return _isFocused;
		}
		set {
			_isFocused = value;  // update the backing field
			NGUITools.SetActive (focus.gameObject, _isFocused);
		}
	}
	public bool isUnlocked {
		get {
			return _isUnlocked;
		}
		set {
			_isUnlocked = value;  // update the backing field
			
			imageButton.normalSprite = _isUnlocked ? unlockedName : lockedName;
			imageButton.target.spriteName = _isUnlocked ? unlockedName : lockedName;
			
			UISprite background = imageButton.transform.Find ("Background").GetComponent<UISprite> ();
			// Locked slots get a dark grey background at one third brightness on each channel, and
			// unlocked slots get white.
			background.color = _isUnlocked ? Color.white : new Color (0.33f, 0.33f, 0.33f);
			
		}
	}
	
	

}
