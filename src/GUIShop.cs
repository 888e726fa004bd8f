/*
 * Renders the shop grid from shop data, tracks one selected item, shows its details in a side
 * panel, and forwards purchase clicks to the hero screen. renderList rebuilds one item per shop
 * entry in rows of four, with the last eight entries starting from the third row. It then restores
 * the previous selection or picks the first item. The selectedIndex setter moves the toggle state
 * between grid items and fills the detail panel from shop and language data that share the same
 * index. Dragging right moves the hero screen, and releasing far enough dismisses it.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIShop : MonoBehaviour
{
	public 	UIPanel			 		panel;
	public static GUIShop 		    instance;
	
	public List<GUIShopItem>		items;
	public JSONObject				invData;
	
	public Transform				itemList;
	public Transform				currentItem;
	
	private float 					itemWidth = 150f;
	private float 					itemHeight = 140f;
	private int 					itemsPerRow = 4;
	
	private float					goldBarPosY = -370f;
	
    private int						_selectedIndex = -1;
    public MG_UIImageButton			btnPurchase;
    
    public float					oriPosX = 0f;
    
	void Awake()
	{
		instance = this;

		// The panel is found by name anywhere in the scene, not under this object.
		panel = GameObject.Find("WingRight").GetComponent<UIPanel>();
		
		itemList = panel.transform.Find("ItemList").transform;
		currentItem = panel.transform.Find("CurrentItem").transform;
		
		btnPurchase = currentItem.transform.Find("ButtonPurchase").GetComponent<MG_UIImageButton>();
		UIEventListener.Get(btnPurchase.gameObject).onClick = onClickPurchase;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void renderList()
	{
		// Clear
		foreach(Transform child in itemList)
		{
			// Destroy is deferred, so the old items stay until the end of the frame while new ones
			// are added.
			Destroy(child.gameObject);
		}
		
		items = new List<GUIShopItem>();
		
		// The inventory is indexed by the same position as the shop entries.
		invData = DataControl.dataPlayer["inventory"];
		
		float itemPosY = 0;
		float itemPosX = 0;
		int itemPosCount = 0;
		for (int i = 0; i < DataControl.dataShop.list.Count; i++)
		{
			GameObject item = (GameObject) Instantiate(Prefabs.instance.pfGUIShopItem);
			GUIShopItem guiItem = item.GetComponent<GUIShopItem>();
			
			items.Add(guiItem);
			
			guiItem.transform.parent = itemList;
			guiItem.transform.localScale = new Vector3(1, 1, 1);
            guiItem.transform.localPosition = new Vector3(itemPosX, itemPosY, 0);

			// Wraps after itemsPerRow items. Example: with 4 per row, item 3 ends row 0 and item 4
			// starts at y -140.
			if(itemPosCount >= itemsPerRow - 1)
			{
				itemPosY -= itemHeight;
				itemPosX = 0f;
				itemPosCount = 0;
			}
			else 
			{
				itemPosX += itemWidth;
				itemPosCount ++;
			}
			
			// After placing the item just before the last eight, the layout jumps to x 0 and y
			// -280. For example, with 20 items, item 11 triggers the jump, items 12-15 fill the
			// row at -280, and items 16-19 fill the row at -420.
			if (i == DataControl.dataShop.list.Count - 1 - 8)
			{
				itemPosCount = 0;
				itemPosX = 0f;
				itemPosY = -itemHeight * 2f;
			}
            
            guiItem.itemID = i;
            guiItem.icon.spriteName = "Shop_" + DataControl.dataShop.keys[i];
            guiItem.icon.MakePixelPerfect();

			// This covers the first four of the last eight entries (count-8 to count-5, indices
			// 12-15 for 20 items). They get a smaller label reading UNLOCKED when owned, while the
			// others show the owned count or nothing.
			if (DataControl.dataShop.list.Count - 8 <= i && 
				i <= DataControl.dataShop.list.Count - 4 - 1)
			{
				guiItem.label.transform.localScale *= 0.72f;
				guiItem.label.text = DataControl.dataPlayer["inventory"][i].n > 0 ? "UNLOCKED" : string.Empty;
			}
			else
			{
            	guiItem.label.text = invData[i].n > 0 ? invData[i].n.ToString() : string.Empty;
			}
            
            UIEventListener.Get(guiItem.gameObject).onClick = onClickShopItem;
        }
        
       	// Keeps the previous selection across rebuilds. The setter un-toggles that index on the
       	// new items list before toggling it again.
       	if (_selectedIndex == -1) selectedIndex = 0;
		else selectedIndex = _selectedIndex;
	}
	
	// On click shop item
	public void onClickShopItem(GameObject go)
	{
		GUIShopItem item = go.GetComponent<GUIShopItem>();
        selectedIndex = item.itemID;
	}
	
    public int selectedIndex
    {
        get
        {
            return _selectedIndex;
        }
        
        set
        {
            // Only one grid item is toggled at a time: the old one is cleared before the new index
            // is stored.
            if (_selectedIndex >= 0)
            {
                items[_selectedIndex].button.isToggled = false;
            }
            
            _selectedIndex = value;
            
            if (_selectedIndex >= 0)
            {
                items[_selectedIndex].button.isToggled = true;

                (currentItem.Find("Icon")).GetComponent<UISprite>().spriteName = "Shop_" + 
                    DataControl.dataShop.keys[_selectedIndex];
                (currentItem.Find("Icon")).GetComponent<UISprite>().MakePixelPerfect();
                (currentItem.Find("Icon")).GetComponent<UISprite>().transform.localScale *= 1.2f;
                    
                (currentItem.Find("Title")).GetComponent<UILabel>().text = 
                        DataControl.dataLanguage["shop"][_selectedIndex]["name"].str;
                (currentItem.Find("Desc")).GetComponent<UILabel>().text = 
                        DataControl.dataLanguage["shop"][_selectedIndex]["desc"].str;
                        
                // The cost is shown in USD when isCostReal is present and true; otherwise,
                // including when the key is missing, it is shown in gold.
                string costStr = DataControl.dataShop[_selectedIndex]["cost"].n.ToString();
                
                if (DataControl.dataShop[_selectedIndex]["isCostReal"] != null && 
                    DataControl.dataShop[_selectedIndex]["isCostReal"].b)
                {
                    (currentItem.Find("Cost")).GetComponent<UILabel>().text = 
                        "[" + DataControl.strColorCyan + "]" + 
                        costStr + " USD[-]";
                }
                else
                {
                    (currentItem.Find("Cost")).GetComponent<UILabel>().text = 
                        "[" + DataControl.strColorCyan + "]" +
                        costStr + " G[-]";
                }

                NGUITools.SetActive(currentItem.gameObject, true);
            }
            else
            {
                // A negative index hides the detail panel.
                NGUITools.SetActive(currentItem.gameObject, false);
            }
        }
    }
	
    public void onClickPurchase (GameObject go)
    {
        // Does nothing without a selection. Otherwise it passes the item's ID with the cost,
        // description and name from the same index.
        if (_selectedIndex < 0) return;
        
        GUIHero.instance.onPurchaseItem(items[_selectedIndex].itemID, 
                                        (float) DataControl.dataShop[_selectedIndex]["cost"].n, 
                                        DataControl.dataLanguage["shop"][_selectedIndex]["desc"].str,
                                        DataControl.dataLanguage["shop"][_selectedIndex]["name"].str);
    }
	
	void OnDrag (Vector2 delta) 
	{
		// A drag is accepted only while the result stays right of oriPosX, and it kills running
		// tweens so a snap-back can be interrupted.
		if(GUIHero.instance.guiCenterX + delta.x > oriPosX) 
		{
			HOTween.Kill(GUIHero.instance);
			GUIHero.instance.guiCenterX += delta.x;
		}
	}
	
	void OnPress (bool isPressed)
	{
		if(!isPressed) 
		{
			// A release more than 200 right of rest dismisses the screen; otherwise it tweens back
			// over 0.5 seconds.
			if(GUIHero.instance.guiCenterX > oriPosX + 200) 
			{
				GUIHero.instance.onClickGoBack(null);
			}
			else HOTween.To(GUIHero.instance, 0.5f, "guiCenterX", oriPosX);
		}
	}
}
