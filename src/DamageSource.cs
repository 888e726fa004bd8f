/*
 * Applies its WeaponControl's damage and knockback as pure damage to a touching BaseUnit. It does
 * so on trigger entry, and on every physics step while the unit is inside if isDamageOnTriggerStay
 * is set. The last unit hit is kept in buTarget.
 */
using UnityEngine;

public class DamageSource : BaseGameObject{
	public WeaponControl wc;

	public BaseUnit buTarget;

	public bool isDamageOnTriggerEnter = true; 
	public bool isDamageOnTriggerStay = false;

	// Use this for initialization
	protected override void Start () {
	}
	
	// Update is called once per frame
	protected override void Update () {
	}
	
	void OnTriggerEnter(Collider other){
		
		if(isDamageOnTriggerEnter){
			
			buTarget = other.GetComponent<BaseUnit>();
			
			buTarget.takeDamage(wc.damage, wc, wc.knockbackDistance, wc.knockbackChance, "DAMAGE_PURE");

		}
		
	}
	
	void OnTriggerStay(Collider other){
		
		if(isDamageOnTriggerStay){
			
			buTarget = other.GetComponent<BaseUnit>();
			
			buTarget.takeDamage(wc.damage, wc, wc.knockbackDistance, wc.knockbackChance, "DAMAGE_PURE");
		}

	}
}
