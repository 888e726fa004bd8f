/*
 * One shop grid cell. Awake finds its toggle button, icon, focus sprite and label by child name,
 * clears the label and hides the focus sprite. GUIShop then fills in the icon, label and itemID
 * after creating the cell.
 */
using UnityEngine;

public class GUIShopItem : MonoBehaviour
{
    public MG_UIImageButton button;
    
    public UISprite icon;
	public UISprite focus;
	
    public UILabel label;
    
    /// <summary>
    /// Position in the shop data, read back when the cell is clicked.
    /// </summary>
    public int      itemID;
	
    void Awake()
    {
        button = gameObject.GetComponent<MG_UIImageButton>();
        icon = transform.Find("Icon").GetComponent<UISprite>();
        focus = transform.Find("Focus").GetComponent<UISprite>();
        label = transform.Find("Label").GetComponent<UILabel>();
		label.text = string.Empty;
        NGUITools.SetActive(focus.gameObject, false);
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
