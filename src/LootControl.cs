using UnityEngine;


public class LootControl : MonoBehaviour {
	public LootControl instance;
	
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		// No looting while the camera has a zoom target.
		if (CameraControl.instance.zoomTarget!=null) return;

		DropControl dc = col.gameObject.GetComponent("DropControl") as DropControl;

		if (!dc) return;
		// Only sets the flag on the drop.
		dc.isBeingLooted = true;
	}
}
