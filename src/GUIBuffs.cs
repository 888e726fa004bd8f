/*
 * Keeps a centred horizontal row of buff icons as a scene-wide singleton set in Awake. addBuff
 * either resets the duration of an icon with the same sprite name or creates a new one, removeBuff
 * drops one by item or by sprite name, and both re-centre the row through updateItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIBuffs : MonoBehaviour
{
	public static GUIBuffs instance;

	public List<GUIBuffItem> items;
	private float itemWidth = 110;

	void Awake ()
	{
		instance = this;
		this.items = new List<GUIBuffItem>();
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// A duration of -1 leaves the icon up with no countdown; 0 makes it remove itself on its next
	/// frame.
	/// </summary>
	public void addBuff(string spriteName, float duration = -1) {
		for (int i = 0; i < this.items.Count; i++) {
			if (this.items[i].icon.spriteName == spriteName) {
				this.items[i].duration = duration;
				return;
			}
		}

		GameObject go = (GameObject) Instantiate(Prefabs.instance.pfGUIBuffItem);
		GUIBuffItem newItem = go.GetComponent<GUIBuffItem>();
		this.items.Add(newItem);

		newItem.transform.parent = this.transform;
		newItem.transform.localScale = Vector3.one;
		newItem.icon.spriteName = spriteName;
		newItem.icon.MakePixelPerfect();
		newItem.icon.color = (spriteName == "silent") ? DataControl.colorLeader : DataControl.colorMember;
		newItem.duration = duration;

		updateItems ();
	}

	public void removeBuff(GUIBuffItem item = null, string spriteName = null) {
		if (item == null && spriteName == null) {
			return;
		}

		if (item == null && spriteName != null) {
			for (int i = 0; i < this.items.Count; i++) {
				if (this.items[i].icon.spriteName == spriteName) {
					item = this.items[i];
					break;
				}
			}
		}

		if (item == null) {
			return;
		}

		this.items.Remove(item);
		Destroy (item.gameObject);

		updateItems ();
	}

	public void updateItems() {
		for (int i = 0; i < this.items.Count; i++) {
			// With 3 items of width 110 the x positions are -110, 0 and 110.
			this.items[i].transform.localPosition = new Vector3(i * itemWidth - this.items.Count * itemWidth / 2 + itemWidth / 2, 0, 0);
		}
	}
}
