/*
 * Turns this object's trigger volume into a laser. Any BaseUnit inside it takes pure damage every
 * physics step, scaled by frame time. A unit that leaves is handed this laser's burn damage and
 * burn duration.
 */
using UnityEngine;

public class BigLaserControl : MonoBehaviour {

	public float damagePerSecond;

	public float burnDamage;
	public float burnDuration;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerExit (Collider other){

		BaseUnit bu = other.gameObject.GetComponent("BaseUnit") as BaseUnit;
		if (bu == null) return;
		bu.burnDamage = this.burnDamage;
		bu.burnDuration = this.burnDuration;
		
	}
	
	void OnTriggerStay (Collider other){
		
		BaseUnit bu = other.gameObject.GetComponent("BaseUnit") as BaseUnit;
		if (bu == null) return;
		// Converts the per-second rate into this frame's share; for example, 30 per second over a
		// 0.02 s step gives 0.6.
		float damageOfTheFrame = damagePerSecond * Time.deltaTime;
		bu.takeDamage( damageOfTheFrame, null, 0, 0, "DAMAGE_PURE");
		
	}

	void OnDisable(){
	}

}
