/*
 * Caches the icon, title, level, description, progress bar and reward label of one mission list
 * row by child name, so other code can fill them in directly.
 */
using UnityEngine;

public class GUIMissionListItem : MonoBehaviour {
	public UISprite icon;
	public UILabel title;
	public UILabel level;
	public UILabel desc;
	public UISlider prog;
	public UILabel reward;
	
	/// <summary>
	/// Each lookup needs a child with exactly this name under the row.
	/// </summary>
	void Awake()
	{
		icon = transform.Find("Icon").GetComponent<UISprite>();
		title = transform.Find("Title").GetComponent<UILabel>();
		reward = transform.Find("Reward").GetComponent<UILabel>();
		level = transform.Find("Level").GetComponent<UILabel>();
		desc = transform.Find("Desc").GetComponent<UILabel>();
		prog = transform.Find("Prog").GetComponent<UISlider>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
