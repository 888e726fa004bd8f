/*
 * Handles one team slot. Its setters restyle the slot for the dimmed, leader and selected states.
 * OnDrop and onClickOK edit the shared GUIHero.instance.teamSlots list, where each entry holds a
 * hero ID or -1 for empty. After a drop, GUIHero is asked to redraw the slots, hide the drag hint
 * and recompute stats.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIHeroSlotButton : MonoBehaviour {
	public MG_UIImageButton imageButton;
	public UISprite icon;
	public UISprite classIcon;
	public int slotID;
	
	private bool _isDimmed = false;
	public bool isDimmed {
		get {
			return _isDimmed;
		}
		set {
			_isDimmed = value;
			// Dimmed icons are drawn at 40 percent grey.
			icon.color = (_isDimmed)? new Color(0.4f,0.4f,0.4f) : Color.white;
		}
	}
	
	private bool _isLeader = false;
	public bool isLeader {
		get {
			return _isLeader;
		}
		set {
			_isLeader = value;
			imageButton.label.text = (_isLeader)? "LEADER" : "MEMBER";
			imageButton.target.color = (_isLeader)? DataControl.colorLeader : DataControl.colorMember;
			// The class icon copies the colour just set on the button target, so the two always
			// match.
			classIcon.color = imageButton.target.color;
		}
	}
	
	private bool _isSelected = false;
	public bool isSelected {
		get {
			return _isSelected;
		}
		set {
			_isSelected = value;
			// A selected slot hides its label and turns off its collider, so it gets no clicks or
			// drops until it is deselected.
			NGUITools.SetActive(imageButton.label.gameObject, !_isSelected);
			gameObject.collider.enabled = !_isSelected;
			imageButton.isToggled = _isSelected;
		}
	}
	
	void Awake()
	{
		imageButton = gameObject.GetComponent<MG_UIImageButton>();
		icon = transform.Find("Icon").GetComponent<UISprite>();
		classIcon = transform.Find("ClassIcon/Background").GetComponent<UISprite>();
	}
	
	public void onClickOK(GameObject go)
	{
		// Clears the first slot already holding the selected hero before placing it here, so the
		// move does not leave a copy behind.
		for(int i=0; i < GUIHero.instance.teamSlots.Count; i++)
		{
			if(GUIHero.instance.teamSlots[i] == GUIHero.instance.selectedHeroSlot)
			{
				GUIHero.instance.teamSlots[i] = -1;
				break;
			}
		}
		GUIHero.instance.teamSlots[slotID] = GUIHero.instance.selectedHeroSlot;
		
		GUIHero.instance.classButtons[GUIHero.instance.selectedHeroSlotLocal].target.color = (isLeader)? DataControl.colorLeader : DataControl.colorMember;
	}
	
	public void onClickCancel(GameObject go)
	{
		GUIHero.instance.displayTeamSlots();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Running the setter at start makes the label, collider and toggle match the unselected
		// state.
		isSelected = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrop(GameObject go)
	{
		GUIHeroSlotButton script = go.GetComponent<GUIHeroSlotButton>();
		
		MG_UIImageButton btnHero = go.GetComponent<MG_UIImageButton>();
		GUIButtonClass btnClass = go.GetComponent<GUIButtonClass>();
		
		// A drop is ignored unless the dragged object is a slot or class button, carries an image
		// button, and is not drag-locked.
		if((script == null && btnClass == null) || btnHero == null || btnHero.isDragLocked)
			return;
		
		if(btnClass != null)
		{
			// For a class button, buttonID is the hero ID. A locked hero opens the purchase prompt
			// and leaves every slot unchanged.
			if(!DataControl.dataPlayer.GetField("heroes")[btnHero.buttonID]["unlocked"].b)
			{
				GUIHero.instance.askBuyHero(btnHero.buttonID);
				return;
			}
			
			// Removes the hero from an earlier slot first. Dragging a hero that sits in slot 0
			// onto slot 2 leaves slot 0 at -1 and puts the hero in slot 2.
			for(int i=0; i < GUIHero.instance.teamSlots.Count; i++)
			{
				if(GUIHero.instance.teamSlots[i] == btnHero.buttonID)
				{
					GUIHero.instance.teamSlots[i] = -1;
					break;
				}
			}
			GUIHero.instance.teamSlots[slotID] = btnHero.buttonID;
		}
		else if(script != null)
		{
			// Dragging an empty slot changes nothing and skips the sound and refresh.
			if(GUIHero.instance.teamSlots[script.slotID] < 0)
				return;
			
			// Onto a filled slot the heroes swap: slots [5, 7] with slot 0 dropped on slot 1
			// become [7, 5]. Onto an empty slot the hero moves and the source becomes -1.
			if(GUIHero.instance.teamSlots[slotID] >= 0)
			{
				int tempHeroID = GUIHero.instance.teamSlots[script.slotID];
				GUIHero.instance.teamSlots[script.slotID] = GUIHero.instance.teamSlots[slotID];
				GUIHero.instance.teamSlots[slotID] = tempHeroID;
			}
			else
			{
				GUIHero.instance.teamSlots[slotID] = GUIHero.instance.teamSlots[script.slotID];
				GUIHero.instance.teamSlots[script.slotID] = -1;
			}
		}
		
		Sound2D.instance.play(DataControl.dataSounds["gui"]["equip"].str, false, false);
		GUIHero.instance.displayTeamSlots();
		GUIHero.instance.dragHint.hideHint();
		GUIHero.instance.refreshHeroStats();
	}
}
