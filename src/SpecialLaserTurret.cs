/*
 * An enemy whose child SpecialLaser does the damage: each unpaused frame while alive copies this
 * unit's damage into the laser, and on death the laser object is destroyed.
 */
using UnityEngine;

public class SpecialLaserTurret : EnemyControl {

	public SpecialLaser laser;
	private bool laserDeathHandled = false;

	protected override void Awake(){
		base.Awake ();

		laser = transform.Find ("SpecialLaser").GetComponent<SpecialLaser> ();
		goModel = transform.Find ("Model").gameObject;
		isSpecial = true;
	}

	// Use this for initialization
	protected override void Start () {
		if (audioReady == null){
			audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["specials"]["SpecialLaserTurret"]["ready"]);
		}
		base.Start ();
	}
	
	// Update is called once per frame
	protected override void Update () {
		if (_ROOT.instance.isPaused) return;
		base.Update ();
		if (isDead){
			// The flag ensures the laser is destroyed only once; frames after death just return.
			if (!laserDeathHandled){
				laserDeathHandled = true;
				Destroy(laser.gameObject);
			}
			return;
		}
		laser.damagePerSecond = damage;
	}
}
