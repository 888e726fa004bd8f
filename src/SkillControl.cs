/*
 * Carries out a unit's skills. Each bool skill method sets values on PlayerGroupControl, spawns
 * and configures a prefab, or targets enemies from EventControl.instance.aliveEnemies, then
 * returns true. The big laser is the only effect whose lifetime is kept here: skillSuperLaser arms
 * bigLaserCountdown, and Update counts it down and hides the laser. Missiles go through the
 * delayedLaunchMissile coroutine, which waits and then calls launchMissile; launchMissile falls
 * back to this component's wc when no weapon is passed.
 */
using UnityEngine;
using System.Collections;

public class SkillControl : MonoBehaviour {

	public float maxMana = 100;
	private float _mana = -1;
	/// <summary>
	/// Reading mana mirrors buOwner.mana, or -1 with no owner, so a value written through the
	/// setter is replaced on the next read.
	/// </summary>
	public float mana{
		get{
			if (buOwner){
				_mana = buOwner.mana;
			}
			else{
				_mana = -1;
			}
			
			return _mana;
		}
		set{
			_mana = value;
		}
	}

	//internal
	public WeaponControl wc;
	public GameObject goMissile;
	public BaseUnit buOwner;
	public GameObject goLaserBig;
	public float bigLaserCountdown=0;
	public BigLaserControl blc;
	private float maxSuperLaserDur;
	private JetDropBomb jet;

	// Use this for initialization
	void Start () {
		if (goLaserBig != null) Utils.setActive(goLaserBig, false);
	}
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused) return;

		// The laser is hidden when the first character dies or the countdown runs out; setting the
		// countdown to 0 ensures a death leaves no time on it.
		if (PlayerGroupControl.instance.chars[0].isDead || bigLaserCountdown <= 0){
			if (goLaserBig != null && NGUITools.GetActive(goLaserBig)){
				bigLaserCountdown = 0;
				Utils.setActive(goLaserBig, false);
			}
		}

		if (bigLaserCountdown > 0){
			bigLaserCountdown -=Time.deltaTime;
		}
		
	}

	public bool skillSuperLaser(float damage, float duration, float burnDamage, float burnDuration){
		// The laser and its BigLaserControl are created once, 1.9 units above this unit and
		// parented to it. Later casts reuse them, only restarting the countdown and replacing the
		// damage and burn values.
		if (goLaserBig == null){
			goLaserBig = (GameObject)Instantiate(Prefabs.instance.pfLaserBig);
			goLaserBig.transform.rotation = transform.rotation;
			goLaserBig.transform.position = new Vector3(transform.position.x, transform.position.y+1.9f, transform.position.z);
			goLaserBig.transform.parent = transform;
			blc = goLaserBig.GetComponent("BigLaserControl") as BigLaserControl;

			
		}
		Utils.setActive(goLaserBig, true);
		bigLaserCountdown = duration;
		maxSuperLaserDur = duration;
		blc.damagePerSecond = damage;
		blc.burnDamage = burnDamage;
		blc.burnDuration = burnDuration;
		return true;
	}

	public bool skillHealMedic(float healPercent){
		PlayerGroupControl.instance.addHealthPercent(healPercent);
		return true;
	}

	public bool skillAirStrike(float damage, float velocity){
		// The strike spawns at this unit's x, at height 6 and z 0, with an 8 second lifetime on
		// JetDropBomb.
		GameObject g = (GameObject) Instantiate(Prefabs.instance.pfEngineerSkill, new Vector3(transform.position.x, 6, 0), Quaternion.Euler(Vector3.forward));
		jet = g.GetComponent<JetDropBomb>();
		jet.damage = damage;
		jet.velocity = velocity;
		jet.lifeTime = 8f;//HARDCODED
		return true;
	}

	public bool skillIgnorePain(float rate, float duration){
		PlayerGroupControl.instance.ignorePainRate = rate;
		PlayerGroupControl.instance.ignorePainDuration = duration;
		return true;
	}

	public bool piercingAmmo(float damage, int nBullets, WeaponControl wc){
		wc.assaultPiercingCount = nBullets;
		return true;
	}

	public bool skillMissileCloestEnemies(float damage, float velocity, int hits, bool noBack, Vector3 launchPos){
		System.Collections.Generic.List<ComparableObject> enemiesInfo = new System.Collections.Generic.List<ComparableObject>();
		for (int i=0; i<EventControl.instance.aliveEnemies.Count; i++){
			GameObject goTemp = EventControl.instance.aliveEnemies[i].gameObject;
			BaseUnit buTemp = goTemp.GetComponent("BaseUnit") as BaseUnit;
			if (buTemp != null && buTemp.isEnemy && !buTemp.isDead){
				// With noBack set, only enemies at or ahead of this unit's z are kept; each entry
				// pairs the enemy with its distance to this unit for ComparableObject's ordering
				// in Sort.
				if (buTemp.transform.position.z >= transform.position.z || (!noBack)){
					enemiesInfo.Add(new ComparableObject(Vector3.Distance(goTemp.transform.position, transform.position), goTemp));
				}
			
			}
		}

		if (enemiesInfo.Count > 0){
			enemiesInfo.Sort();
			// Hits are spread over the sorted enemies in blocks of nMod. For 5 hits on 2 enemies,
			// nMod is 3, so missiles 0-2 go to the first enemy and 3-4 to the second; for 2 hits
			// on 5 enemies, nMod is 1 and only the first two are hit.
			int nMod = Mathf.CeilToInt((float)hits/(float)enemiesInfo.Count);
			for (int i=0; i<hits; i++){
				GameObject g = enemiesInfo[Mathf.FloorToInt((float)i/(float)nMod)].go;
				
				GameObject gTarget = (GameObject)Instantiate(Prefabs.instance.pfParticle_HeatSeeker_target);
				Destroy(gTarget, 1.0f);
				gTarget.transform.parent = g.transform;
				gTarget.transform.position = new Vector3(g.transform.position.x, 
				                                         g.transform.position.y + g.GetComponent<BaseUnit>().unitScale,
				                                         g.transform.position.z);

				// Each missile launches 0.1 s after the previous one and tracks at 500 times its
				// speed, from launchPos shifted along x by i*0.15 - (hits-1)*0.05; with 3 hits the
				// shifts are -0.1, 0.05 and 0.2.
				StartCoroutine(delayedLaunchMissile(i*0.1f, g, damage, velocity, true, 500*velocity, Quaternion.Euler(-80, 0, 0), new Vector3(launchPos.x + i*0.15f - (hits-1)*0.1f/2, launchPos.y, launchPos.z)));
			}
		}

		return true;
	}

	public IEnumerator delayedLaunchMissile(float delay, GameObject target, float damage, float velocity, 
	                                        bool shakeCam, float trackSpeed, Quaternion initRotation, Vector3 initPosition, WeaponControl wCtrl = null){
		yield return new WaitForSeconds(delay);
		launchMissile(target, damage, velocity,
		              shakeCam, trackSpeed, initRotation, initPosition, wCtrl);
	}

	public void skillBombAll(float damage=0){
		for (int i=0; i<EventControl.instance.aliveEnemies.Count; i++){
			GameObject goTemp = EventControl.instance.aliveEnemies[i].gameObject;
			BaseUnit buTemp = goTemp.GetComponent("BaseUnit") as BaseUnit;
			if (buTemp != null && buTemp.isEnemy){
				// A damage of 0 means each enemy takes its own maxHealth as DAMAGE_PURE; entries
				// already dead are not skipped here.
				buTemp.takeDamage(damage==0?buTemp.maxHealth:damage, null, 0, 0, "DAMAGE_PURE");
			}
		}
		CameraShake.instance.Shake(0.05f, 0.001f);

	}

	public void launchMissile(GameObject target, float damage, float velocity, 
	                          bool shakeCam, float trackSpeed, Quaternion initRotation, Vector3 initPosition, WeaponControl wCtrl = null){
		GameObject g = (GameObject)Instantiate(Prefabs.instance.pfMissile);
		MissileControl mc = g.GetComponent<MissileControl>();
		//KEEP THE ORDER
		//1) set missile inactive
		NGUITools.SetActive(g, false);

		//2) set parent, position, local position and rotation....
		mc.transform.parent = _ROOT.bulletContainer.transform;
		mc.transform.rotation = initRotation;
		mc.transform.position = initPosition;
		
		//3) reset missile active
		NGUITools.SetActive(g, true);
		if (wCtrl != null) mc.wc = wCtrl;
		else mc.wc = wc;
		mc.damage = damage;
		mc.velocity = velocity;
		mc.shakeCam = shakeCam;
		mc.target = target;
	}
}
