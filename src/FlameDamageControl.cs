using UnityEngine;

public class FlameDamageControl : MonoBehaviour {
	
	public WeaponControl wc;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnTriggerStay(Collider other) {
		if (wc == null) return;
		
        BaseUnit bu = (BaseUnit) other.gameObject.GetComponent("BaseUnit");
        if (bu == null) return;
        // Damage is applied per second, scaled by the target's size, e.g. scale 1 and damage 10
        // give 2 per second.
        bu.takeDamage(bu.unitScale*wc.damage*Time.deltaTime/5, null, 0.0f, 0.0f, "DAMAGE_RANGE");
	}
}
