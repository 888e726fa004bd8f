/*
 * Damage volume for explosions. Calling explode() arms it, Update scales the trigger up and counts
 * down 0.3 seconds before disabling the collider, and OnTriggerEnter damages each BaseUnit that
 * enters in the meantime. The optional particle object is created on the first explode and then
 * reused through reset(). Independent explosions drift with the ground and destroy themselves one
 * second after exploding.
 */
using UnityEngine;

public class ExplosionControl : BaseGameObject {
	
	public float damage;
	
    public bool isExploding = false;
	public float radius = 1.0f;
	private float explodingDuration = 0.3f;
	private Vector3 oriScale;
	
	public bool independant;
	
	public GameObject particleExplosionPrefab;				// optional on hit particle effect
	public float particleScaleFactor = 1;
	public GameObject goParticleExplosion;
	
	public WeaponControl wc;
	public BulletControl ownerBullet;				// for particle colour purpose
	
	private bool _isEnemyWeapon = false;
	public float disarmDuration = 0;					// disarm effect on hit
	
	protected override void Start() {
        this.isDestroyedOverCam = false;
		base.Start();
		
		// This is the base scale that radius multiplies, fixed at 1 whatever the prefab's scale
		// is.
		this.oriScale = new Vector3(1, 1, 1);
    }
	
	
	// Getter/Setter
	public bool isEnemyWeapon {
		get { return _isEnemyWeapon; }
		set {
			_isEnemyWeapon = value;
			// Only true changes the layer; setting false later leaves it on layer 10.
			if (_isEnemyWeapon) {
				this.gameObject.layer = 10;
			}		// Enemy Weapon
		}
	}


	protected override void Update () {
		base.Update();
		
		if (_ROOT.instance.isPaused) return;
		
		if (independant) {
			transform.position += GroundSlide.instance.velocity;
		}
		
		// Once the timer has run out, the trigger stays off until reset() re-enables it.
		if (explodingDuration <= 0) {
			this.collider.enabled = false;
			return;
		}

        if (this.isExploding) {
			if (this.explodingDuration > 0) this.explodingDuration -= Time.deltaTime;
			
			// TYPHON weapons stretch the volume to a fixed 2.5 × 1.5 × 7 box instead of scaling it
			// by radius.
			if (wc != null && wc.ownerBU.unitType == "TYPHON") {
				transform.localScale = new Vector3(this.oriScale.x * 2.5f, this.oriScale.y * 1.5f, this.oriScale.z * 7);
			} else {
				transform.localScale = this.oriScale * this.radius;
			}
		}
	}
	
	
	public void reset() {
        this.isExploding = false;
		this.explodingDuration = 0.3f;
		this.collider.enabled = true;
		
		// Clearing leftover particles lets a reused explosion start fresh.
		if (goParticleExplosion != null) goParticleExplosion.particleSystem.Clear();
	}
    
	
    public void explode(bool isNoParticle = false) {
		this.reset();
        this.isExploding = true;
		
		// Particle Effects
		if (particleExplosionPrefab != null && !disableParticles && !isNoParticle) {
			if (goParticleExplosion == null) {
				goParticleExplosion = (GameObject) Object.Instantiate(particleExplosionPrefab);
				goParticleExplosion.transform.parent = transform;
				goParticleExplosion.transform.position = transform.position;
				Utils.multiplyParticleSize(goParticleExplosion, radius*particleScaleFactor);
				
				if (wc != null && wc.ownerBU.gameObject.GetComponent<PlayerControl>() != null) {
					// The colour index is weaponLevel / 5 rounded down, so level 12 picks entry 2.
					Utils.tintParticleColor(goParticleExplosion, DataControl.dataParticles["heroes"][1]["color"][Mathf.FloorToInt(wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel/5f)]);
				}
			}
			goParticleExplosion.particleSystem.Play(true);
		}
		
		if (independant) {
			Destroy(this.gameObject, 1.0f);
		}
    }

	
	void OnTriggerEnter(Collider col) {
		BaseUnit bu = (BaseUnit) col.gameObject.GetComponent("BaseUnit");
		if (bu != null) {
			bu.takeDamage(
				this.damage, 
				this.wc, 
				this.wc != null ? this.wc.knockbackDistance : 0, 
				this.wc != null ? this.wc.knockbackChance : 0,
				"DAMAGE_EXPL"
			);
			
			// Vehicles take the damage but are never disarmed; the silent buff is shown for the
			// same duration.
			if (this.disarmDuration > 0 && !bu.isVehicle) {
				// debuff silent effect
				bu.disarmDuration = this.disarmDuration;
				GUIBuffs.instance.addBuff("silent", this.disarmDuration);
			}
		}
	}

}
