/*
 * A singleton modal dialog with a title, body text, up to two answer buttons and an optional
 * radio-button list. Show fills in the texts, sizes the panel, plays a scale-and-fade-in tween and
 * makes the dialog active. Awake looks up children by name and wires the buttons, so the object
 * needs children named Background, ButtonAnchor, ButtonYes, ButtonNo and RadioButtonGroup. A yes
 * or no click hides the dialog, clears isVisible and then reports true or false through the single
 * callback field, which callers set after calling Show. The panel height controls both the
 * background scale and the position of the button row.
 */
using UnityEngine;
using Holoville.HOTween;

using Holoville.HOTween.Core;


public class GUIPopUpMessage : MonoBehaviour
{
    public float         minHeight = 261;
    private float        _height;
    
    /// <summary>
    /// The getter reads the height back from the background's Y scale minus 94 padding, so it
    /// reflects the current scale rather than the stored field. The setter clamps the value to
    /// minHeight, scales the background to value + 94 and puts the button anchor at that scale
    /// minus 145. For example, setting 300 gives scale 394 and anchor y 249, while setting 100 is
    /// raised to 261 and gives scale 355 and anchor y 210.
    /// </summary>
    public float         height
	{
		get
		{
			_height = background.localScale.y - 94f;
	        return _height;
		}
		set
		{
			if(value < minHeight) value = minHeight;
			_height = value;
	        background.localScale = new Vector3 (background.localScale.x, _height + 94f, background.localScale.z);
	        buttonAnchor.localPosition = new Vector3 (buttonAnchor.localPosition.x, background.localScale.y - 145f, buttonAnchor.localPosition.z);
		}
	}
    
    public UILabel       title;
    public UILabel       body;
    
    public MG_UIImageButton yesButton;
    public MG_UIImageButton noButton;
    public GUIRadioButtonGroup radioButtonGroup;
    
    public Transform     buttonAnchor;
    public Transform     background;
    
    public static GUIPopUpMessage instance;
    /// <summary>
    /// Target X and Y scale of the show tween, shared by every instance.
    /// </summary>
    public static float scaleMult = 1.2f;
    
    /// <summary>
    /// Receives true from the yes button and false from the no button.
    /// </summary>
    public delegate void Callback(bool response);
    public Callback      callback;

	private bool mIsVisible = false;
	public bool isVisible
	{
		get { return mIsVisible; }
	}
    
    void Start()
    {
        transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, -3f);
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        instance = this;
        background = transform.Find("Background").transform;
        buttonAnchor = transform.Find("ButtonAnchor").transform;
        yesButton = transform.Find("ButtonYes").GetComponent<MG_UIImageButton>();
        noButton = transform.Find("ButtonNo").GetComponent<MG_UIImageButton>();
        radioButtonGroup = transform.Find("RadioButtonGroup").GetComponent<GUIRadioButtonGroup>();
        
        if (yesButton != null) 
        {
            UIEventListener.Get (yesButton.gameObject).onClick = OnButtonYes;
        }
        
        if (noButton != null) 
        {
            UIEventListener.Get (noButton.gameObject).onClick = OnButtonNo;
        }
    }

    /// <summary>
    /// The dialog is hidden before the callback runs, so a callback that calls Show again leaves it
    /// open.
    /// </summary>
    void OnButtonYes (GameObject go)
    {
		mIsVisible = false;

        NGUITools.SetActive (gameObject, false);
    
        if (callback != null)
        {
            callback(true);
        }
    }
    
    void OnButtonNo (GameObject go)
    {
		mIsVisible = false;

        NGUITools.SetActive(gameObject, false);
        
        if (callback != null)
        {
            callback(false);
        }
    }

    /// <summary>
    /// Existing tweens on the transform and panel are killed first so repeated calls don't fight
    /// each other. It starts from scale 2 and alpha 0 and tweens over 0.2 seconds to scaleMult and
    /// alpha 1. The time-scale-independent update keeps it running while Time.timeScale is 0.
    /// </summary>
    public void playAnimShow()
    {
        HOTween.Kill(transform);
        HOTween.Kill(gameObject.GetComponent<UIPanel>());
        
        gameObject.GetComponent<UIPanel>().alpha = 0;
        transform.localScale = new Vector3(2,2,1);
        
        HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", 
                                                          new Vector3(scaleMult, scaleMult, 1)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        HOTween.To(gameObject.GetComponent<UIPanel>(), 0.2f, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
    
    public void Show (string titleText, 
                      string bodyText, 
                      string yesText = null, 
                      string noText = null, 
                      string[] radioButtonLabels = null, 
                      bool playAnim = true)
    {
        Sound2D.instance.play(DataControl.dataSounds["gui"]["popup"].str, false, false);
        
        // Height is reset before the early return, so a previous radio list's height never carries
        // over.
        height = minHeight;

        playAnimShow();
        
        // With both button texts null, it returns without activating the dialog or changing its
        // text, although the sound and the tween have already started.
        if ((yesText == null) && (noText == null)) return;
        
		mIsVisible = true;

        NGUITools.SetActive(gameObject, true);
        
        title.text = titleText;
        body.text = bodyText;
        
        // When only one button has text, the other is hidden and the shown one is centred at x 0.
        if (yesText != null) 
        {
            NGUITools.SetActive(yesButton.gameObject, true);
            yesButton.transform.Find("Label").GetComponent<UILabel>().text = yesText;
        }
        else 
        {
            NGUITools.SetActive(yesButton.gameObject, false);
            noButton.transform.localPosition = new Vector3 (0, noButton.transform.localPosition.y, noButton.transform.localPosition.z);
        }
        
        if (noText != null) 
        {
            NGUITools.SetActive(noButton.gameObject, true);
            noButton.transform.Find("Label").GetComponent<UILabel>().text = noText;
        }
        else 
        {
            NGUITools.SetActive(noButton.gameObject, false);
            yesButton.transform.localPosition = new Vector3 (0, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
        }
        
        // With both buttons shown, they are placed symmetrically at x -112 and 112.
        if ((yesText != null) && (noText != null))
        {
            yesButton.transform.localPosition = new Vector3 (-112f, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
            noButton.transform.localPosition = new Vector3 (112f, noButton.transform.localPosition.y, noButton.transform.localPosition.z);
        }
        
        // A null label array only removes the previous radio buttons, so old choices never remain.
        radioButtonGroup.initRadioButtons(radioButtonLabels);
        
        if ((radioButtonGroup.radioButtons != null) && (radioButtonGroup.radioButtons.Count > 0))
        {
            // The panel grows to fit the list plus 121. For example, three buttons span 3*40 + 2*5
            // = 130, giving 251, which the setter raises to 261.
            height = radioButtonGroup.height + 121;
        }
    }
}
