/*
 * Drives a pooled projectile. On the first unpaused Update after a WeaponControl is assigned, it
 * builds its flight and impact particles once, chosen by the weapon type string. Each frame it
 * then moves along its forward axis plus the ground scroll velocity, and starts deactivate with no
 * delay once it leaves the play area. A trigger hit on a BaseUnit either creates and fires an
 * ExplosionControl, when explosionRadius is positive, or applies direct damage with the weapon's
 * knockback. deactivate stops the particles and puts the object back into EventControl's bullet
 * pool list for its bulletTypeID, and activate readies it for the next shot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class BulletControl : BaseGameObject {
	
	public WeaponControl wc;

	public float bulletVelocity = 50;
	
	public float damage = 15;
	public float lifeTime = 5;
	public int bulletTypeID;
	public int poolID;
	/// <summary>
	/// Starts true; deactivate clears it and pools the object, and activate sets it again. Each
	/// returns early when the flag already holds the value it would set.
	/// </summary>
	public bool isActivated = true;
	
	public int bulletID;
	
	public static Vector3 oriScale;
	
	public bool isAlreadyHit;
	
	/// <summary>
	/// When true, the first hit hides the flight particle and schedules deactivate. When false, the
	/// hit checks in Update and OnTriggerEnter never pass, so the bullet keeps flying and can hit
	/// again.
	/// </summary>
	public bool isHitOnlyOnce =true;
	
	private bool _isEnemyWeapon;
	public bool isEnemyWeapon{
		get{
			return _isEnemyWeapon;
		}
		
		set {
			_isEnemyWeapon = value;
			
			// Enemy bullets move to layer 10, and their box collider center shifts 0.5 back on z.
			// Setting the flag to false leaves both unchanged.
			if(_isEnemyWeapon){
				
				gameObject.layer = 10;
				
				BoxCollider bcol = gameObject.collider as BoxCollider;
				bcol.center = new Vector3(0, 0, -0.5F);
				
			}
			
		}
	}
	
	public float explosionRadius;
	public float explosionVelocity;
	
	bool isInitialized = false;

	public GameObject particleFly;
	public GameObject particleImpact;
	public ExplosionControl xc;

	// Use this for initialization

	void Awake(){
		
		
	}

	protected override void Start (){
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {

		if(_ROOT.instance.isPaused){
			return;
		}

		bool canFlyForward = false;
		
		if(!isInitialized && wc != null){

			// Set once and never cleared in this class, so a pooled bullet keeps the particles it
			// built on its first flight.
			isInitialized = true;

			string weapLvname = "01";


			// The simple bullet is created before the switch, and every branch fills particleFly
			// only when it is empty, so this choice wins over the weapon-specific ones.
			if(EventControl.isNoHDBullet){
				if(particleFly == null){
					particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_SimpleBullet);
				}

				if(isEnemyWeapon){
					particleFly.particleSystem.startColor = Color.red;
				}
			}


			switch(wc.weaponType){
				case "Defiler":

					if(particleFly == null){
						particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Defiler_bullet);
					}

					if(particleImpact == null){
						particleImpact = Prefabs.instance.pfParticle_Defiler_bullet_imp;
					}

					break;

				case "ASSAULT":

					if(particleFly == null){
						if(wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null){
							// Builds a two-digit resource suffix from weaponLevel + 1: level 4
							// gives "5", padded to "05"; level 9 gives "10", which is left as is.
							// Without a PlayerControl the suffix stays "01".
							weapLvname = (wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel + 1).ToString();
						}

						if(weapLvname.Length < 2){
							weapLvname = "0" + weapLvname;
						}


						particleFly = (GameObject) Instantiate( Resources.Load("Particles/Prefabs/HeroBullet/Assault/Assault_bullet_" + weapLvname));
					}

					if(particleImpact == null){
						particleImpact = Prefabs.instance.pfParticle_Assault_bullet_imp;
					}


					if(wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null){
						// Picks a color from hero entry 0's list at index floor(weaponLevel / 5);
						// for example, level 7 gives index 1. This tints particleImpact while it
						// still refers to the object that is cloned further down.
						Utils.tintParticleColor(particleImpact, DataControl.dataParticles["heroes"][0]["color"][
                            Mathf.FloorToInt(wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel / 5f)
                        ]);
					}

					break;

				case "AUTOCANNON":

					if(particleFly == null){
						particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Tank_hmg_bullet);
					}

					if(particleImpact == null){
						particleImpact = Prefabs.instance.pfParticle_Assault_bullet_imp;
					}
					
					break;

				case "MEDIC":
				case "DRAKE":

					if(particleFly == null){
						if(wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null){
							weapLvname = (wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel + 1).ToString();
						}
						
						if(weapLvname.Length < 2){
							weapLvname = "0" + weapLvname;
						}
						
						
						particleFly = (GameObject) Instantiate( Resources.Load("Particles/Prefabs/HeroBullet/Medic/Medic_bullet_" + weapLvname));
					}
					
					if(particleImpact == null){
						particleImpact = Prefabs.instance.pfParticle_Medic_bullet_imp;
					}


					if(wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null){
						// Same tinting as the assault branch, but reading hero entry 3's color
						// list.
						Utils.tintParticleColor(particleImpact, DataControl.dataParticles["heroes"][3]["color"][
                            Mathf.FloorToInt(wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel / 5f)
                            ]);
					}

					break;

				case "VANGUARD":					
				case "TITAN":
				case "Boss":

					// Boss uses its own bullet prefab and TITAN uses the vanguard prefab. VANGUARD
					// loads its level-numbered resource instead. None of the three sets an impact
					// particle.
					if(wc.weaponType == "Boss"){
						if(particleFly == null){
							particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Boss_bullet);
						}
					}else{
						if(wc.weaponType == "TITAN"){
							if(particleFly == null){
								particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Vanguard_bullet);
							}
						}else{
							if(particleFly == null){
								if(wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null){
									weapLvname = (wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel + 1).ToString();
								}
								
								if(weapLvname.Length < 2){
									weapLvname = "0" + weapLvname;
								}
								
								
								particleFly = (GameObject) Instantiate( Resources.Load("Particles/Prefabs/HeroBullet/Vanguard/Vanguard_bullet_" + weapLvname));
							}
						}

					}

					break;

				case "TYPHON":
					if(particleFly == null){
						particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Tank_bullet);
					}
					
					break;

				case "CRUISEMISSILE":
					if(particleFly == null){
						particleFly = (GameObject) Instantiate( Prefabs.instance.pfParticle_Tech_missile);
					}
					
					break;
			}


			// Parenting the flight particle to the bullet makes it follow the bullet's movement
			// without further updates.
			if(particleFly != null){
				particleFly.transform.parent = transform;
				particleFly.transform.position = transform.position;
				particleFly.transform.rotation = transform.rotation;
			}



			// Replaces particleImpact with a fresh instance parented to the bullet. Player bullets
			// fired by non-vehicle owners offset it 1 down and 1 back; enemy and vehicle shots get
			// no offset.
			if(particleImpact != null && !EventControl.isNoImpactParticle){
				particleImpact = (GameObject) Instantiate( particleImpact);


				particleImpact.transform.parent = transform;
								
				particleImpact.transform.position = new Vector3( transform.position.x, transform.position.y 
					- (( isEnemyWeapon || (wc != null && wc.ownerBU.isVehicle) ) ? 0 : 1),
				transform.position.z - (( isEnemyWeapon || (wc != null && wc.ownerBU.isVehicle) ) ? 0 : 1));

				particleImpact.transform.rotation = transform.rotation;
				
				Utils.setActive(particleImpact, true);
			}

		}
		
		// Cruise missiles first rise under gravity while y > 0.5. Each frame they drift along
		// transform.up at 5 units per second plus half the ground scroll. Once they are low
		// enough, gravity is switched off, the rigidbody is stilled, the missile is aligned with
		// the weapon, and forward flight is allowed.
		if(wc != null && wc.weaponType == "CRUISEMISSILE") {
			if(transform.position.y > 0.5f){
				gameObject.rigidbody.useGravity = true;
				transform.position += transform.up * Time.deltaTime * 5F + GroundSlide.instance.velocity * 0.5F;
				
				// Spins 180 degrees per second about z (0.5 × 360); bulletID 1 turns the opposite
				// way.
				transform.Rotate(new Vector3(0, 0, 0.5F * Time.deltaTime * ( bulletID == 1 ? - 360 : 360 ) ));
				
				canFlyForward = false;
			}else{
				gameObject.rigidbody.useGravity = false;
				
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				transform.rotation = wc.transform.rotation;
				
				canFlyForward = true;
			}
		}
		
		// Once a hit-once bullet has hit, it only rides the ground scroll until deactivate's delay
		// runs out.
		if(isHitOnlyOnce && isAlreadyHit){
			
			transform.position += GroundSlide.instance.velocity;
			return;
		}
		
		if(!isEnemyWeapon){
			// Bounds for player bullets: past _ROOT.originZ + playerHitDistance +
			// destroyOverCamFarOffset on z, or more than 20 to either side on x.
			if(transform.position.z > _ROOT.originZ + WeaponControl.playerHitDistance + destroyOverCamFarOffset || transform.position.x > 20 || transform.position.x < -20){
				StartCoroutine(deactivate(0));
				return;
			}else{

				// Moves every bullet except a cruise missile that is still in its rising phase.
				if(wc == null || (wc != null && wc.weaponType != "CRUISEMISSILE") ||
				   (wc != null && wc.weaponType == "CRUISEMISSILE" && canFlyForward ) ){
					transform.position += transform.forward * Time.deltaTime * bulletVelocity + GroundSlide.instance.velocity;
				}
			}
			
		}else{
			
			
			if(transform.position.z < _ROOT.originZ ){
				StartCoroutine(deactivate(0));
				return;
			}else{
				
				// Algebraically the same step as the player branch: forward × deltaTime ×
				// bulletVelocity, plus the ground scroll.
				transform.position -= transform.forward * -Time.deltaTime * bulletVelocity - GroundSlide.instance.velocity;
			}
		}

	}
	
	void OnTriggerEnter(Collider col){
		
		if(isAlreadyHit && isHitOnlyOnce)
			return;
		
		BaseUnit bu = col.gameObject.GetComponent<BaseUnit>();
		
		if(bu != null){
			isAlreadyHit = true;

			if(particleFly != null && isHitOnlyOnce){
				Utils.setActive(particleFly, false);
			}

			if(particleImpact != null){
				particleImpact.particleSystem.Play(true);
			}



			if(isHitOnlyOnce){
				// The default 1.01 s delay leaves time for the impact particle to play before
				// pooling.
				StartCoroutine(deactivate());
			}
			
			if(explosionRadius > 0){
				
				// The explosion is created on the first hit only, then kept as a child and reused
				// on later hits and later pool reuses.
				if(xc == null){
					
					GameObject goXC;

					if(wc.weaponType == "TYPHON") {
						goXC = (GameObject) Instantiate(Prefabs.instance.pfExplosionTyphon);
					}else{
						goXC = (GameObject) Instantiate(Prefabs.instance.pfExplosion);
					}

					if(wc.weaponType == "TYPHON") {
						// Typhon explosions sit 3 units further along z. Other explosions use the
						// same offset rule as the impact particle.
						goXC.transform.position = new Vector3( transform.position.x, transform.position.y,
						                                      transform.position.z + 3);
					}else{
						goXC.transform.position = new Vector3( transform.position.x, transform.position.y 
					                                          - (( isEnemyWeapon || wc != null && wc.ownerBU.isVehicle )? 0 : 1),
					                                      transform.position.z - ((isEnemyWeapon || wc != null && wc.ownerBU.isVehicle )? 0 : 1));
					}

					goXC.transform.parent = transform;
					
					xc = goXC.GetComponent<ExplosionControl>();
					
					xc.ownerBullet = this;
					xc.particleExplosionPrefab = wc.particleExplosionPrefab;
					xc.wc = wc;
					xc.damage = damage;
					xc.radius = explosionRadius;
					
					xc.isEnemyWeapon = isEnemyWeapon;
				}
				
				xc.explode(EventControl.isNoGeneralImpactParticle);
				
			}else{
				// Non-explosive hits damage only the unit that was touched, passing the weapon's
				// knockback distance and chance.
				bu.takeDamage(damage, wc, wc.knockbackDistance, wc.knockbackChance, "DAMAGE_RANGE");
			}		
			
			
		}
		
	}
	
	public virtual void activate() {

		if(particleFly != null){
			// The flight particle's visibility is refreshed on every call, even when the bullet is
			// already active, so the particle setting is honored each time.
			Utils.setActive(particleFly, !EventControl.isNoProjectileParticle);
		}

		if(isActivated){
			return;
		}
		
		isAlreadyHit = false;
		collider.enabled = true;
		isActivated = true;
		
	}
	
	public virtual IEnumerator deactivate(float delay =  1.01f){

		yield return new WaitForSeconds(delay);

		// Both the hit path and the out-of-bounds path can start this coroutine. The first run to
		// finish clears the flag, so the later run exits and the object is added to the pool only
		// once.
		if(!isActivated){
			yield break;
		}

		isActivated = false;

		if(particleImpact != null){
			particleImpact.particleSystem.Stop(true);
		}

		if(xc != null && xc.goParticleExplosion != null){

			xc.goParticleExplosion.particleSystem.Stop(true);

		}

		// Returns the object to the pool list for its bullet type before hiding it.
		EventControl.instance.bulletPool[ bulletTypeID ].Add(gameObject);
		Utils.setActive(gameObject, false);
	}
}
