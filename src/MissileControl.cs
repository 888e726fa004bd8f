/*
 * Homing projectile that is destroyed after 3 s. On the first unpaused frame with a weapon set, it
 * attaches a flight particle and picks a tinted impact particle. It then turns toward its target
 * with random jitter, or flies straight without one, capped at height 7. A hit, by trigger or by
 * coming within 2 units, deals damage, may spawn an explosion and shakes the camera.
 */
using UnityEngine;


public class MissileControl : MonoBehaviour {
	public WeaponControl wc;
	public bool isAlreadyHit;
	
	public float damage = 15;
	public float explosionRadius;
	public float explosionVelocity;
	public GameObject goExplosion;
	
	/// <summary>
	/// Turn rate is deltaTime*100*eTime/totalTime. With totalTime 1 and 60 fps, the missile turns
	/// 0.16% of the way at launch and 80% per frame at eTime 0.5, so homing tightens over time.
	/// </summary>
	float eTime = 0.001f;
	public float totalTime = 1;
	public float velocity = 1;
	
	public float pieceSpeed = 50;
	
	public GameObject particleFly;
	public GameObject particleImpact;
	
	GameObject _target;
	public BaseUnit targetBU;
	
	public static float missileRandomShake = 3;
	
	/// <summary>
	/// The setter caches the target's BaseUnit, or leaves the old one if the value is null.
	/// </summary>
	public GameObject target {
		get {
			return _target;
		} set {
			_target = value;
			if (_target)
			targetBU = _target.GetComponent<BaseUnit>();
		}
	}
	
	public bool shakeCam;
	
	public float initForce;
	
	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		Destroy(gameObject,3);
	}
	
	bool isInitialized;
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused) return;
		if (!isInitialized && wc != null) {
			if (wc != null) {
				isInitialized = true;
				
				string pLevel = "01";
				if (particleFly == null) {
					if (wc.weaponType == "TITANMISSILE") {
						particleFly = (GameObject) Instantiate(Prefabs.instance.pfParticle_Tech_missile);
					} else {
						if (wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null) {
							// Weapon level 4 gives "5", which is padded to "05" and loads
							// Soldier_bullet_05.
							pLevel = (wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel+1).ToString();
						}
						if (pLevel.Length < 2) {
							pLevel = "0" + pLevel;
						}
						particleFly = (GameObject) Instantiate (Resources.Load("Particles/Prefabs/HeroBullet/Soldier/Soldier_bullet_"+pLevel));
					}
				}
			} else {
				particleFly = (GameObject) Instantiate(Prefabs.instance.pfParticle_Soldier_bullet);
			}
			if (particleFly != null) {
				particleFly.transform.parent = transform;
				particleFly.transform.position = transform.position;
				particleFly.transform.rotation = transform.rotation;
			}
			if (wc.weaponType != "TITANMISSILE") {
				particleImpact = Prefabs.instance.pfParticle_Soldier_bullet_imp;
			}
			if (wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null && particleImpact != null) {
				// Colour index is floor(weaponLevel/5): levels 0 to 4 use entry 0 and 5 to 9 use
				// entry 1.
				Utils.tintParticleColor(particleImpact,
					DataControl.dataParticles["heroes"][4]["color"][Mathf.FloorToInt(wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel/5f)]);
			}
			if (EventControl.isNoProjectileParticle) {
				Utils.setActive(particleFly, false);
			}
		}
		
		if (target != null) {
			// A proximity check lets the missile hit even when no trigger fires. If the target is
			// already dead, the missile is removed without effect.
			if (targetBU != null && Vector3.Distance(transform.position,target.transform.position)<2) {
				if (targetBU.isDead) {
					Destroy(gameObject);
				} else {
					OnTriggerEnter(target.collider);
				}
				return;
			}
			Quaternion toRotation = Quaternion.LookRotation(target.transform.position-transform.position,Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation,toRotation,Time.deltaTime*100*(eTime/totalTime));
			transform.rotation = Quaternion.Euler(
				transform.rotation.eulerAngles.x+Random.Range(-missileRandomShake,missileRandomShake),
				transform.rotation.eulerAngles.y+Random.Range(-missileRandomShake,missileRandomShake),
				transform.rotation.eulerAngles.z);
			
			gameObject.transform.position += transform.forward * velocity * Time.deltaTime;
			eTime+= Time.deltaTime;
		} else {
			gameObject.transform.position += transform.forward * velocity * Time.deltaTime;
			
		}
		
		// Clamps height at 7 so jitter and steering cannot carry it upward.
		if (transform.position.y>7) transform.position = new Vector3(transform.position.x,7,transform.position.z);
	}
	
	/// <summary>
	/// Swaps the flight particle for an impact effect and removes the missile a second later.
	/// </summary>
	public void showImpact() {
		if (particleFly!=null) Destroy(particleFly);
		if (particleImpact!=null) {
			if (!EventControl.isNoImpactParticle) {
				// The field now holds the spawned copy, not the prefab.
				particleImpact = (GameObject) Instantiate(particleImpact);
				particleImpact.transform.parent = transform;
				particleImpact.transform.position = transform.position;
			}
		}
		Destroy(gameObject,1);
	}
	
	void OnTriggerEnter(Collider col) {
		if (isAlreadyHit) return;
		// The collider is disabled on any contact, even with objects that are not units, so later
		// hits come only from the proximity check.
		collider.enabled = false;
		BaseUnit bu = col.gameObject.GetComponent("BaseUnit") as BaseUnit;
		if (bu && !bu.isTargetExcluded) {
			if (!isAlreadyHit) {
				isAlreadyHit = true;
			}
			showImpact();
			bu.takeDamage(damage,wc,wc.knockbackDistance,wc.knockbackChance,"DAMAGE_RANGE");
			if (wc.bulletExplodeChance>Random.value) {
				// On a successful roll the radius grows with weapon level: weapLevel 3 gives
				// 1+1.04*2 = 3.08.
				explosionRadius = 1+1.04f*(wc.weapLevel-1);
			}
			if (explosionRadius > 0) {

				GameObject goExp = (GameObject) Instantiate(goExplosion);
				// The explosion is placed one unit toward -z from the hit unit.
				goExp.transform.position = bu.transform.position-Vector3.forward;
				goExp.transform.parent = _ROOT.bulletContainer.transform;
				ExplosionControl ec = goExp.GetComponent<ExplosionControl>();
				ec.independant = true;
				ec.particleExplosionPrefab = wc.particleExplosionPrefab;
				ec.wc = wc;
				ec.damage = damage;
				ec.radius = explosionRadius;
				ec.explode(false);
			}
			// Adds a shake only when none is already running.
			if (CameraShake.instance.shake_intensity<=0) {
				if (shakeCam) CameraShake.instance.Shake(0.05f,0.001f);
			}
		}
	}
}
