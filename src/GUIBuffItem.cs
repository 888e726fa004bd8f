/*
 * Counts a buff's remaining seconds down each frame, showing the rounded-up value, and asks
 * GUIBuffs to remove it on reaching zero.
 */
using UnityEngine;

public class GUIBuffItem : MonoBehaviour {
	public UISprite icon;
	public UILabel label;
	/// <summary>
	/// -1 means no countdown; 2.3 seconds left shows 3.
	/// </summary>
	public float duration = -1;

	void Awake() {
		this.icon = this.transform.Find("Icon").GetComponent<UISprite>();
		this.label = this.transform.Find("Label").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if (this.duration > 0) {
			this.duration -= Time.deltaTime;
			this.label.text = Mathf.Ceil(this.duration).ToString();
		} else if (this.duration > -1) {
			this.duration = -1;
			GUIBuffs.instance.removeBuff(this);
		}
	}
}
