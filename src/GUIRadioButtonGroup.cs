/*
 * A vertical list of radio buttons built from label strings, working in single- or multi-select
 * mode. initRadioButtons destroys any previous buttons, creates one per label, moves the column up
 * by half its height, and selects the first button in single mode. Clicks go through the
 * selectedIndex setter, which colours the chosen button cyan and white and the others gray. In
 * multi-select mode the setter also maintains selectedIndexes, toggling entries and keeping
 * unstackableIndexes mutually exclusive. The popup reads height to size itself.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class GUIRadioButtonGroup : MonoBehaviour
{
    /// <summary>
    /// For three buttons: 3*40 + 2*5 = 130. A null list gives 0, and an empty list gives -5.
    /// </summary>
    public float        height
    {
        get
        {
            if (radioButtons == null) return 0;
                
            return radioButtons.Count * radioButtonHeight + (radioButtons.Count - 1) * radioButtonGap;
        }
    }
    
    public List<int>    unstackableIndexes;
    public List<int>    selectedIndexes;
    public bool         isMultiSelect;
    
    private int         _selectedIndex = -1;
    
    /// <summary>
    /// A value past the last index, or a missing list, clears the selection without repainting. A
    /// value of -1 grays the previous button in single mode and selects nothing.
    /// </summary>
    public int          selectedIndex
    {
        set
        {
            if ((radioButtons == null) || (radioButtons.Count - 1 < value))
            {
                _selectedIndex = -1;
                return;
            }

            // In multi mode, choosing an index that is already selected grays it and removes it,
            // which makes a click a toggle.
            if ((selectedIndexes != null) && (selectedIndexes.Contains(value)))
            {
                radioButtons[value].label.color = Color.gray;
                radioButtons[value].target.color = Color.gray;

                _selectedIndex = value;
                selectedIndexes.Remove(value);
                return;
            }
            
            // In single mode the previous choice is grayed before switching.
            if ((_selectedIndex >= 0) && (!isMultiSelect))
            {
                radioButtons[_selectedIndex].label.color = Color.gray;
                radioButtons[_selectedIndex].target.color = Color.gray;
            }

            _selectedIndex = value;
        
            if (_selectedIndex >= 0)
            {
                // selectedIndexes is created only by initRadioButtons in multi mode, so
                // isMultiSelect must be set before the buttons are built.
                if ((isMultiSelect) && (!selectedIndexes.Contains(_selectedIndex)))
                {
                    // Choosing an unstackable index first removes and grays every unstackable
                    // index, so at most one of them stays selected. For example, with unstackable
                    // {1, 2} and 1 selected, clicking 2 leaves only 2.
                    if ((unstackableIndexes != null) && (unstackableIndexes.Contains(_selectedIndex))) {
                        for (int i = 0; i < unstackableIndexes.Count; i++)
                        {
                            selectedIndexes.Remove(unstackableIndexes[i]);

                            radioButtons[unstackableIndexes[i]].label.color = Color.gray;
                            radioButtons[unstackableIndexes[i]].target.color = Color.gray;
                        }
                    }
                    
                    selectedIndexes.Add(_selectedIndex);
                }
                
                radioButtons[_selectedIndex].label.color = Color.cyan;
                radioButtons[_selectedIndex].target.color = Color.white;
            }
        }
        
        get
        {
            return _selectedIndex;
        }
    }
    

	public List<MG_UIImageButton> radioButtons;
	
	public float radioButtonHeight = 40f;
	public float radioButtonGap = 5f;

    /// <summary>
    /// Resets spacing to 40 and 5, replacing any values set on the component.
    /// </summary>
    void Awake()
    {
        radioButtonHeight = 40f;
        radioButtonGap = 5f;
    }
    
    public void removeRadioButtons()
    {
		if (radioButtons != null) 
		{
			for (int i = 0; i < radioButtons.Count; i++)
			{
                Destroy(radioButtons[i].gameObject);
            }
            
            // With the list null, height returns 0 and the setter rejects every value.
            radioButtons = null;
            _selectedIndex = -1;
        }
    }
    
    public void initRadioButtons(string[] labels = null)
    {
        removeRadioButtons();

        if (labels == null) return;
        
        if (isMultiSelect)
        {
            selectedIndexes = new List<int>();
        }

        radioButtons = new List<MG_UIImageButton>();

        for (int i = 0; i < labels.Length; i++)
        {
            GameObject item = (GameObject) Instantiate(Prefabs.instance.pfGUIRadioButton);

            MG_UIImageButton button = item.GetComponent<MG_UIImageButton>();
            button.buttonID = i;
            button.label.text = labels[i];
            button.target.color = Color.gray;
            button.label.color = Color.gray;
 
            button.transform.parent = transform;
            button.transform.localScale = new Vector3(1, 1, 1); 
            // Buttons are placed 45 units apart going down, at z -1 in front of the group.
            button.transform.localPosition = new Vector3(0, -i * (radioButtonHeight + radioButtonGap), -1);
            

            UIEventListener.Get(button.gameObject).onClick = onClickRadioButton;  
           
            radioButtons.Add(button);
        }

        // Moves the column up by half its height. For example, with three buttons the y values 0,
        // -45 and -90 become 65, 20 and -25.
        for (int i = 0; i < radioButtons.Count; i++)
		{
			radioButtons[i].transform.localPosition =  
				new Vector3 (radioButtons[i].transform.localPosition.x, radioButtons[i].transform.localPosition.y + height / 2f, radioButtons[i].transform.localPosition.z);
		}
        
        // Single mode starts with the first button chosen, and multi mode starts with none.
        if ((radioButtons.Count > 0) && (!isMultiSelect))
        {
            selectedIndex = 0;
        }
        else
        {
            _selectedIndex = -1;
        }
    }
    
    public void onClickRadioButton (GameObject go)
    {
        MG_UIImageButton button = go.GetComponent<MG_UIImageButton>();
        selectedIndex = button.buttonID;
    }
    
    void Start()
    {
    
    }
    
    void Update()
    {
    }
	
}
