/*
 * One ring entry. It caches its button, glow and label from an ItemContainer child if one exists,
 * otherwise from itself, and starts the glow hidden. Each frame it turns the label 180 degrees
 * while the entry's world z lies between 90 and 270, keeping the text upright, and swaps y between
 * 233 and 238.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUICircleMenuItem:MonoBehaviour
{
	public MG_UIImageButton button;
	public GUICircleMenu parentMenu;
	public UISprite glow;
	public Transform itemContainer;
	public UILabel label;

	/// <summary>
	/// Stays -1 until initMenu assigns the entry's index in the list.
	/// </summary>
	public int itemID = -1;

	// Use this for initialization
	void Awake ()
	{
		itemContainer = transform.Find("ItemContainer");
		if(itemContainer != null)
		{
			button = itemContainer.GetComponent<MG_UIImageButton>();
			if(itemContainer.Find("Glow") != null)
			{
				glow = itemContainer.Find("Glow").GetComponent<UISprite>();
				glow.alpha = 0;
			}
			label = itemContainer.Find("Label").GetComponent<UILabel>();
		}
		else
		{
			button = GetComponent<MG_UIImageButton>();
			if(transform.Find("Glow") != null)
			{
				glow = transform.Find("Glow").GetComponent<UISprite>();
				glow.alpha = 0;
			}
			label = transform.Find("Label").GetComponent<UILabel>();
		}
	}

	// Use this for initialization
	void Start ()
	{

	}

	void Update()
	{
		if(transform.rotation.eulerAngles.z > 90 && transform.rotation.eulerAngles.z < 180+90)
		{
			// Tests the quaternion's z component, not an angle. It is 0 only with no z rotation
			// and 1 after Euler(0,0,180), so it acts as a "not yet flipped" check.
			if(label.transform.localRotation.z == 0)
			{
				label.transform.localRotation = Quaternion.Euler(0,0,180);
				label.transform.localPosition = new Vector3(0,233,0);
			}
		}
		else if(label.transform.localRotation.z != 0)
		{
			label.transform.localRotation = Quaternion.Euler(0,0,0);
			label.transform.localPosition = new Vector3(0,238,0);
		}
	}
}
