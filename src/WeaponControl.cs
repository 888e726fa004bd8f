/*
 * Runs a unit's automatic attack each frame. It copies combat stats from the owning BaseUnit and
 * counts down a cooldown. When the cooldown runs out, it fires according to weaponType: it either
 * takes pooled bullets from EventControl and configures their BulletControl, spawns a zap or
 * missile through EngineerZap or SkillControl, or deals instant damage for the sniper. The
 * target-seeking types call getClosestEnemy or getRandomEnemy, which turn this transform toward
 * the enemy they return, so the aim set there feeds the shot that follows. After a shot, the owner
 * plays the attack sound chosen by weaponIndex.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponControl : MonoBehaviour
{
	/// <summary>
	/// Weapon type identifiers, matched against weaponType in Update's switch. The assault branch
	/// itself switches weaponType to TYPE_ASSAULT_PIERCING while assaultPiercingCount is positive.
	/// </summary>
	public const string TYPE_ASSAULT = "ASSAULT";
	public const string TYPE_VANGUARD = "VANGUARD";
	public const string TYPE_ENGINEER = "ENGINEER";
	public const string TYPE_MEDIC = "MEDIC";
	public const string TYPE_SOLDIER = "SOLDIER";
	public const string TYPE_SNIPER = "SNIPER";
	public const string TYPE_ASSAULT_PIERCING = "ASSAULT_PIERCING";
	
	/// <summary>
	/// Damage category strings; the sniper branch passes DAMAGE_RANGE to BaseUnit.takeDamage.
	/// </summary>
	public const string DAMAGE_MELEE = "DAMAGE_MELEE";
	public const string DAMAGE_RANGE = "DAMAGE_RANGE";
	public const string DAMAGE_PURE = "DAMAGE_PURE";
	public const string DAMAGE_EXPL = "DAMAGE_EXPL";
	
	public const string TYPE_AUTOCANNON = "AUTOCANNON";
	public const string TYPE_CRUISEMISSILE = "CRUISEMISSILE";
	public const string TYPE_TITANMISSILE = "TITANMISSILE";
	
	/// <summary>
	/// Selects the firing branch in Update. It must exactly match one of the constants or one of
	/// the literal names "Defiler", "Boss", "DRAKE", "TITAN" or "TYPHON"; any other value fires
	/// nothing, but it still resets nothing, and the sound step runs every frame.
	/// </summary>
	public string weaponType = TYPE_ASSAULT;
	/// <summary>
	/// Degrees of yaw between neighbouring bullets in an assault fan.
	/// </summary>
	public float assaultBulletAngleGap = 2.5f;
	public float sniperCritDamage = 3;

	public static string[] HERO_TYPES = new string[]{TYPE_ASSAULT,
										TYPE_VANGUARD,
										TYPE_ENGINEER,
										TYPE_MEDIC,
										TYPE_SOLDIER,
										TYPE_SNIPER};
	/// <summary>
	/// Order matters here: the index of weaponType in this list is the pool index passed to
	/// EventControl.getAvailableBullets. Reordering or inserting entries changes which pool each
	/// weapon draws from. Types that fire without pooled bullets (engineer, soldier, sniper, titan
	/// missile) are absent.
	/// </summary>
	public static List<string> bulletTypes = new List<string>(){
															TYPE_ASSAULT,
															TYPE_VANGUARD,
															TYPE_MEDIC,
															TYPE_ASSAULT_PIERCING,
															"Defiler",
															"Boss",
															TYPE_AUTOCANNON,
															TYPE_CRUISEMISSILE,
															"DRAKE",
															"TITAN",
															"TYPHON"};

	/// <summary>
	/// Chooses which of the owner's three attack sound sources plays after a shot (0, 1 or 2); any
	/// other value plays nothing.
	/// </summary>
	public int weaponIndex;
	/// <summary>
	/// Number of piercing volleys still to fire; each assault volley fired while this is positive
	/// consumes one.
	/// </summary>
	public int assaultPiercingCount = 0;

	/// <summary>
	/// Base seconds between shots, before dividing by the attack-speed multipliers.
	/// </summary>
	public float cooldown = 1f;
	/// <summary>
	/// Seconds left until the next shot attempt. Update subtracts Time.deltaTime from it and
	/// attempts a shot on the first frame it is no longer positive.
	/// </summary>
	public float remainingCooldown = 0f;
	public bool isEnemyWeapon = false;
	public int weapLevel = 1;
	/// <summary>
	/// Divisor on cooldown; overwritten every frame from ownerBU.attackSpeed when
	/// isAutoUpdateOnOwner is set. At zero the float division gives an infinite cooldown.
	/// </summary>
	public float attackSpeedMult = 1;
	/// <summary>
	/// Depth limit shared by every weapon: getClosestEnemy ignores enemies whose z exceeds
	/// _ROOT.originZ plus this value.
	/// </summary>
	public static float playerHitDistance = 55; 
	
	/// <summary>
	/// Set by the Boss, Vanguard, Typhon, cruise missile, Titan and Titan missile branches just
	/// before firing; the bullets they spawn receive this component as wc.
	/// </summary>
	public GameObject particleExplosionPrefab;
	public float bulletExplodeChance = 0;
	
	public float bulletHspace = 0.3f; // horizontal distance between bullets.	
	public float sniperCritChance;
	
	/// <summary>
	/// Passed to BaseUnit.takeDamage by the sniper; refreshed each frame from the owner's
	/// causeKnockback values when auto-updating.
	/// </summary>
	public float knockbackDistance;
	public float knockbackChance;
	
	public GameObject bullet;
	private GameObject _weaponOwner;
	
	/// <summary>
	/// When true, Update copies the enemy flag, attack speed, damage, speeds, level and knockback
	/// from ownerBU every frame, replacing any values assigned directly.
	/// </summary>
	public bool isAutoUpdateOnOwner = true;
	
	public float damage = 0;
	public float bulletSpeed = 0;
	public float pieceSpeed = 0;
	
	public float critChance = 0;
	public float critDamagePercent = 0;
	
	public float slowPercentMedic = 0;
	
	/// <summary>
	/// Helper object that the autocannon creates on first use and moves each shot to a predicted
	/// point ahead of its target.
	/// </summary>
	public GameObject leadTarget;
	
	/// <summary>
	/// Setting the owner also caches its BaseUnit in ownerBU; assigning null leaves ownerBU as it
	/// was.
	/// </summary>
	public GameObject weaponOwner{
		get{ return _weaponOwner; }
		set{_weaponOwner = value;
			if (_weaponOwner == null) return;
			ownerBU = weaponOwner.GetComponent<BaseUnit>();
		}
 	}

	/// <summary>
	/// Update only syncs stats and checks the enable flags while this is set. The sound step after
	/// every shot, along with the sniper and titan missile branches, read it directly.
	/// </summary>
	public BaseUnit ownerBU;

	public GameObject target = null;
	/// <summary>
	/// The sniper's most recent victim; while it is non-null, Update re-aims the trail at the
	/// impact point every frame.
	/// </summary>
	public GameObject oldTarget;
	public GameObject dummyTarget;
	
	/// <summary>
	/// Layer mask containing only layer 9 (1 &lt;&lt; 9), used by the raycasts in getClosestEnemy
	/// and updateSniperImpact.
	/// </summary>
	LayerMask lmEnemies = 1 << 9;
	
	/// <summary>
	/// Sniper trail particle object. It is loaded from Resources on the first sniper hit and reused
	/// after that.
	/// </summary>
	public GameObject goSniperBulletTrail;
	private float sniperBulletTrailSize0;
	/// <summary>
	/// The trail renderer's lengthScale as loaded. Multiplying it by the current muzzle-to-impact
	/// distance stretches the trail across that gap.
	/// </summary>
	private float oriSniperBulletLengthscale;
	
	/// <summary>
	/// Set on the first Update that passes the enable checks, so the first-person placement runs
	/// only once.
	/// </summary>
	public bool isWeaponInitialized;
	
	/// <summary>
	/// Delays the first shot by a full cooldown instead of firing at once. It reads isEnemyWeapon
	/// before Update syncs it from the owner, and for player weapons it needs
	/// PlayerGroupControl.instance to already exist.
	/// </summary>
	void Start()
	{	
		remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
	}
	
	void Awake()
	{		
	}
	
	/// <summary>
	/// Flipped before every titan missile launch, so launches alternate between 1.2 units left and
	/// 1.2 units right of the weapon.
	/// </summary>
	private bool isOnLeftTitanMissile = true;
	
	/// <summary>
	/// Impact effect created on the first sniper hit, then reparented to each new target.
	/// </summary>
	private GameObject sniperImpact;
	
	protected virtual void Update()
	{
		// UPDATE VARIABLES
		if(ownerBU != null)
		{
			// Returning here, before the countdown, freezes the cooldown while the owner's or the
			// global weapons flag is off.
			if(!ownerBU.isWeaponEnabled || !_ROOT.isWeaponsEnabled){
				return;
			}
			
			if(isAutoUpdateOnOwner)
			{
				isEnemyWeapon = ownerBU.isEnemy;
				
				attackSpeedMult = ownerBU.attackSpeed;			
				damage = ownerBU.damage;
				bulletSpeed = ownerBU.bulletSpeed;
				pieceSpeed = ownerBU.pieceSpeed;
				
				weapLevel = ownerBU.weapLevel;
				
				knockbackDistance = ownerBU.causeKnockbackDistance;
				knockbackChance = ownerBU.causeKnockbackChance;
			}
		}
		
		//1st-Person Weapon Position
		if(!isWeaponInitialized)
		{
			// The flag is set before the switch, so types with no placement case (medic and the
			// enemy types) are also marked initialized.
			isWeaponInitialized = true;
			
			
			// Only player weapons are moved to a fixed first-person offset relative to their
			// parent; enemy weapons keep their own position.
			if(isEnemyWeapon == false)
			{
				switch (weaponType) {
				case TYPE_ASSAULT:
				case TYPE_ASSAULT_PIERCING:
				{
					transform.localPosition = new Vector3(0.073f, 1.59f, 0.8f);
					break;
				}
				case TYPE_SOLDIER:
				{
					transform.localPosition = new Vector3(0.157f, 1.846f, 0.78f);
					break;
				}
				case TYPE_VANGUARD:
				{
					transform.localPosition = new Vector3(0.19f, 1.79f, 1);
					break;
				}
				case TYPE_ENGINEER:
				{
					transform.localPosition = new Vector3(0.18f, 1.64f, 0.8f);
					break;
				}
				case TYPE_SNIPER:
				{
					transform.localPosition = new Vector3(0.13f, 1.717f, 1.35f);
					break;
				}
				}
			}
		}
		
		// Pause or player death also freeze the trail and the cooldown. These checks sit after
		// initialization, so placement still happens while paused.
		if(_ROOT.instance.isPaused) return;
		if(PlayerGroupControl.instance.isDead) return;
		
		// SNIPER
		if(weaponType == TYPE_SNIPER && goSniperBulletTrail != null)
		{
			if(oldTarget)
			{
				goSniperBulletTrail.transform.position = sniperImpact.transform.position;
				goSniperBulletTrail.transform.LookAt(transform.position);
				// LookAt aims the trail's forward axis at the muzzle; turning it 180 degrees about
				// up makes it face away from the muzzle instead.
				goSniperBulletTrail.transform.Rotate(Vector3.up, 180f);
			}
			
			if(goSniperBulletTrail.GetComponent<ParticleSystemRenderer>() != null)
				goSniperBulletTrail.GetComponent<ParticleSystemRenderer>().lengthScale = Vector3.Distance(goSniperBulletTrail.transform.position, transform.position) * oriSniperBulletLengthscale;
			
			for(int i = 0; i < goSniperBulletTrail.transform.GetChildCount(); i++)
			{
				
				goSniperBulletTrail.transform.GetChild(i).GetComponent<ParticleSystemRenderer>().lengthScale = Vector3.Distance(goSniperBulletTrail.transform.position, transform.position) * oriSniperBulletLengthscale;
			}
		}
		
		// COOLDOWN
		if(remainingCooldown > 0)
		{
			// A shot happens on a later frame, once this is no longer positive. Any overshoot
			// below zero is discarded when a branch assigns a fresh cooldown.
			remainingCooldown -= Time.deltaTime;
		}
		else
		{			
			// isShotFired records whether a shot fired and gates the attack sound. Target-seeking weapons
			// clear it when they find no target.
			bool isShotFired = true;
			GameObject b_go = null;
			
			switch(weaponType)
			{
			// DEFILER
			case "Defiler":
			{
				// Takes one bullet from the pool at the "Defiler" index of bulletTypes.
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),1);
				b_go = newB[0];
				Utils.setActive(b_go, true);
				b_go.transform.position = transform.position;
				b_go.transform.rotation = transform.rotation;
				BulletControl bc = b_go.GetComponent<BulletControl>();
				bc.activate();
				bc.wc = this;
				bc.isEnemyWeapon = isEnemyWeapon;
				
				bc.bulletVelocity = bulletSpeed;
				bc.damage = damage;
				
				// Unlike the other branches, the Defiler cooldown ignores the team and item rate
				// multipliers, even for player weapons.
				remainingCooldown = cooldown / attackSpeedMult;
				break;
			}
			// ASSAULT
			case TYPE_ASSAULT:
			case TYPE_ASSAULT_PIERCING:
			{
				// For example, with assaultPiercingCount 2 the next two volleys are piercing;
				// after that, weaponType reverts to plain assault.
				if(assaultPiercingCount > 0)
				{
					weaponType = TYPE_ASSAULT_PIERCING;
					assaultPiercingCount -= 1;
				}
				else
				{
					weaponType = TYPE_ASSAULT;
				}
				// A plain volley has weapLevel bullets; a piercing volley always has 5.
				int numOfBullets = weaponType == TYPE_ASSAULT? weapLevel : 5;
				List<GameObject> newBs = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType), numOfBullets);
				for(int i = 0; i < numOfBullets; i++)
				{
					float angleOffset = 0f;
					
					// Centres the fan on the aim using offset = i*gap - gap*(n-1)/2. With a gap of
					// 2.5 and n = 3, the yaws are -2.5, 0 and +2.5 degrees; n = 1 gives 0.
					angleOffset = i * assaultBulletAngleGap - assaultBulletAngleGap * (numOfBullets-1)/2f;
					
					b_go = newBs[i];
					Utils.setActive(b_go, true);
					b_go.transform.position = transform.position;
					b_go.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,
						transform.rotation.eulerAngles.y + angleOffset, transform.rotation.eulerAngles.z);
					
					BulletControl bc = b_go.GetComponent<BulletControl>();
					bc.activate();
					bc.wc = this;
					bc.isEnemyWeapon = isEnemyWeapon;
					
					bc.bulletVelocity = bulletSpeed;
					if(weaponType == TYPE_ASSAULT_PIERCING)
					{
						// The fly effect is instantiated only once per pooled bullet and stays
						// attached for later reuse.
						if(bc.particleFly == null)
						{
							bc.particleFly = (GameObject)Instantiate(Prefabs.instance.pfParticle_Assault_skill);
						}
						// Piercing bullets may hit more than once and deal double damage.
						bc.isHitOnlyOnce = false;
						bc.damage = damage * 2f;
					}
					else
					{						
						bc.isHitOnlyOnce = true;
						bc.damage = damage;
					}
				}
				
				// Player example: cooldown 1, attackSpeedMult 1.25, itemROFmult 1.2 and
				// attackSpeedTeam 1 give 1/(1.25*1.2*1) ≈ 0.667 s. An enemy with the same
				// attackSpeedMult waits 1/1.25 = 0.8 s.
				remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				
				break;
			}
			// VANGUARD
			case TYPE_VANGUARD: //Vanguard
			case "Boss": //DefilerBoss
			case "TYPHON": //Typhon
			{
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),1);
				
				// Boss bullets use their own impact effect; Vanguard and Typhon share the Vanguard
				// one.
				if(weaponType == "Boss")
					particleExplosionPrefab = Prefabs.instance.pfParticle_Boss_bullet_imp;
				else
					particleExplosionPrefab = Prefabs.instance.pfParticle_Vanguard_bullet_imp;
				
				b_go = newB[0];
				Utils.setActive(b_go, true);
				
				BulletControl bc = b_go.GetComponent<BulletControl>();
				bc.activate();
				
				b_go.transform.position = transform.position;
				b_go.transform.rotation = transform.rotation;
				
				bc.wc = this;
				bc.isEnemyWeapon = isEnemyWeapon;
				
				bc.bulletVelocity = bulletSpeed;
				bc.damage = damage;
				// The radius grows linearly as 1 + 1.04*(weapLevel-1): level 1 gives 1 and level 3
				// gives 3.08.
				bc.explosionRadius = (1f + 1.04f * (weapLevel-1));
								
				remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				
				break;
			}
			// ENGINEER
			case TYPE_ENGINEER: //Engineer
			{
				// Passes 25 to EngineerZap.getClosestTarget. When a target comes back, a zap links
				// this object to it with zapCount equal to weapLevel. With none, the cooldown
				// stays expired, so the search repeats every frame and no sound plays.
				GameObject tempTargetE = EngineerZap.getClosestTarget(this.gameObject, 25);
				
				if(tempTargetE != null)
				{
					GameObject tempZapE = (GameObject)Instantiate(Prefabs.instance.pfParticle_Engineer_bullet);
					EngineerZap ez = tempZapE.GetComponent<EngineerZap>();
					ez.target1 = this.gameObject;
					ez.target2 = tempTargetE;
					ez.wc = this;
					
					ez.zapCount = weapLevel;
					
					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}
				else
				{
					isShotFired = false;
				}
					
				break;
			}			
			// MEDIC
			case TYPE_MEDIC: //Medic
			{
				// Applies a random yaw between -5 and 5 degrees to this transform; both medic
				// bullets then copy the resulting rotation.
				transform.rotation = 
						Quaternion.Euler(transform.rotation.x, 
						UnityEngine.Random.Range(-5f, 5f),
						transform.rotation.z);
				
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),2);
				
				for(int i = 0; i< 2; i++)
				{
					GameObject bulletGO = newB[i];
					bulletGO.transform.rotation = transform.rotation;
					
					switch(i)
					{
					case 0:
						// Bullets 0 and 1 sit 0.5 units to the left and right of the weapon.
						bulletGO.transform.position = transform.position - 0.5f*transform.right;
						break;
					case 1:
						bulletGO.transform.position = transform.position + 0.5f*transform.right;
						break;
					}
					
					if(bulletGO)
					{
						BulletControl bc = bulletGO.GetComponent<BulletControl>();		
						Utils.setActive(bulletGO, true);	
						bc.activate();
						bc.wc = this;
						bc.isEnemyWeapon = isEnemyWeapon;
						
						bc.bulletVelocity = bulletSpeed;
						bc.damage = damage;
					}
					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}					
				break;
			}
			// SOLDIER
			case TYPE_SOLDIER: //Soldier   Side-seeking Missile
			{
				// Fires through the owner's SkillControl, which weaponOwner must carry. Damage and
				// the fifth argument scale by 25% per level above 1: at weapLevel 3, that is
				// damage*1.5 and bulletSpeed*1.5*200. The launch uses a fixed -60 degree pitch
				// from the weapon's position.
				target = getClosestEnemy();
				
				if(target)
				{
					SkillControl skc = weaponOwner.GetComponent(typeof(SkillControl)) as SkillControl;
					skc.wc = this;
					skc.launchMissile(target,
					                     damage * (1f + 0.25f * (weapLevel - 1)),
					                     bulletSpeed,
					                     false,
					                     bulletSpeed * (1f + 0.25f * (weapLevel - 1))* 200f,
					                     Quaternion.Euler(-60f, 0f, 0f),
					                     transform.position);
					
					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}
				else
				{
					isShotFired = false;
				}
				break;
			}
			// SNIPER
			case TYPE_SNIPER: //Sniper
			{
				target = getClosestEnemy();
				
				if(target)
				{
					BaseUnit bu = target.GetComponent<BaseUnit>();
					if(bu)
					{
						// The hit is instant, dealing damage*(1+0.5*(weapLevel-1)), so level 3
						// deals double. If the target has no BaseUnit, nothing is dealt and the
						// cooldown is not reset.
						bu.takeDamage(damage * (1f + 0.5f * (weapLevel-1)),
						                 this,
						                 knockbackDistance,
						                 knockbackChance,
						                 DAMAGE_RANGE);
						
						//the trail
						if(goSniperBulletTrail == null)
						{
							// The prefab suffix is the player's weapon level plus one, padded to
							// two digits: level 0 gives "01" and level 9 gives "10". Owners
							// without PlayerControl keep "01".
							string weapLvname = "01";
							if(ownerBU.gameObject.GetComponent<PlayerControl>() != null)
							{
								int weapLv = ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel + 1;
								weapLvname = weapLv.ToString();
							}
							if(weapLvname.Length < 2) weapLvname = "0" + weapLvname;
					
							goSniperBulletTrail = (GameObject)Instantiate((GameObject)Resources.Load("Particles/Prefabs/HeroBullet/Sniper/Sniper_bullet_" + weapLvname));
							goSniperBulletTrail.transform.parent = _ROOT.bulletContainer.transform;
							// Recorded only once, when the trail is created, and used as the
							// length per unit of distance.
							oriSniperBulletLengthscale = goSniperBulletTrail.GetComponent<ParticleSystemRenderer>().lengthScale;
						}

						oldTarget = target;
						if(sniperImpact == null) 
						{
							sniperImpact = (GameObject)Instantiate(Prefabs.instance.pfParticle_Sniper_bullet_imp);
							//for players sniper hitFX
							if(ownerBU.gameObject.GetComponent<PlayerControl>()!= null)
							{	
								// Player snipers tint the impact with colour entry
								// floor(weaponLevel/5): levels 0–4 use entry 0 and levels 5–9 use
								// entry 1.
								Utils.tintParticleColor(sniperImpact, DataControl.dataParticles["heroes"][5]["color"][Mathf.FloorToInt((float)ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel/5f)]);
							}
						}
						// Stopping, reparenting and then playing restarts the effect on the new
						// target; both the stop and the play are skipped when
						// EventControl.isNoImpactParticle is set.
						if(!EventControl.isNoImpactParticle) sniperImpact.particleSystem.Stop(true);
						sniperImpact.transform.parent = oldTarget.transform;
						if(!EventControl.isNoImpactParticle) sniperImpact.particleSystem.Play(true);
	
						// getClosestEnemy has just turned this weapon toward the target, so the
						// forward ray cast here is aimed at it.
						updateSniperImpact(oldTarget);
	
						goSniperBulletTrail.transform.position = sniperImpact.transform.position;
						goSniperBulletTrail.transform.LookAt(transform.position);
						goSniperBulletTrail.transform.Rotate(Vector3.up, 180f);
						
						if(goSniperBulletTrail.GetComponent<ParticleSystemRenderer>() != null)
							goSniperBulletTrail.GetComponent<ParticleSystemRenderer>().lengthScale = Vector3.Distance(goSniperBulletTrail.transform.position, transform.position) * oriSniperBulletLengthscale;
						
						for(int i = 0; i < goSniperBulletTrail.transform.GetChildCount(); i++)
						{
							goSniperBulletTrail.transform.GetChild(i).GetComponent<ParticleSystemRenderer>().lengthScale = Vector3.Distance(goSniperBulletTrail.transform.position, transform.position) * oriSniperBulletLengthscale;
						}
						goSniperBulletTrail.particleSystem.Play(true);
						
						remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
					}
				}
				else
				{
					isShotFired = false;
				}
				break;
			}
			// AUTO-CANNON
			case TYPE_AUTOCANNON: //Autocannon
			{
				target = getClosestEnemy();
				
				if(target)
				{
					BaseUnit bu = target.GetComponent<BaseUnit>();
					
					if(leadTarget == null) 
					{
						leadTarget = new GameObject();
						leadTarget.name = "LeadTarget_" + weaponType;
					}
					// Leads the target along z by moveSpeed * distance/80. For example, moveSpeed
					// 4 at distance 40 puts the aim point 2 units lower in z than the target.
					leadTarget.transform.position = new Vector3(target.transform.position.x,
					                                                             target.transform.position.y,
					                                                             target.transform.position.z 
					                                                            - bu.moveSpeed * 
					                                                            (Vector3.Distance(transform.position, target.transform.position)/80f));
					// Re-aims only when the lead point is still ahead of the weapon in z and the
					// target is not chasing the player; otherwise the LookAt from getClosestEnemy
					// stands.
					if(leadTarget.transform.position.z > transform.position.z)
					{
						if(!bu.isChasingPlayer)
							transform.LookAt(leadTarget.transform.position);
					}
					
					List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),1);
					b_go = newB[0];
					Utils.setActive(b_go, true);
					b_go.transform.position = transform.position;
					b_go.transform.rotation = transform.rotation;
					// After copying the weapon pose, the bullet is shifted 0.43 along its own up
					// axis and 3 along its own forward axis.
					b_go.transform.localPosition += b_go.transform.up * 0.43f  + b_go.transform.forward * 3f;
					
					if(b_go)
					{
						BulletControl bc = b_go.GetComponent<BulletControl>();
						bc.activate();
						bc.wc = this;
						bc.isEnemyWeapon = isEnemyWeapon;
						
						bc.bulletVelocity = bulletSpeed;
						bc.damage = damage;
					}

					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}
				else
				{
					isShotFired = false;
				}
				
				break;
			}
			// DRAKE
			case "DRAKE": //Handlock Missile
			{
				
				// Three bullets share this weapon's rotation, placed 0.8 units left, at the centre
				// and 0.8 units right.
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),3);
				for(int i = 0; i< 3; i++)
				{
					GameObject bulletGO = newB[i];
					Utils.setActive(bulletGO, true);
					bulletGO.transform.rotation = transform.rotation;
					
					switch(i)
					{
					case 0:
						bulletGO.transform.position = transform.position - 0.8f*transform.right;
						break;
					case 1:
						bulletGO.transform.position = transform.position;
						break;
					case 2:
						bulletGO.transform.position = transform.position + 0.8f*transform.right;
						break;
					}
					
					if(bulletGO)
					{
						BulletControl bc = bulletGO.GetComponent<BulletControl>();
						bc.activate();
						bc.wc = this;
						bc.isEnemyWeapon = isEnemyWeapon;
						
						bc.bulletVelocity = bulletSpeed;
						bc.damage = damage;
					}
				}
				
				remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));

				break;
			}
			// CRUISE MISSILE
			case TYPE_CRUISEMISSILE: //Cruise Missile
			{
				// Two gravity-affected bullets: bulletID 0 sits 0.5 units left with a 45 degree
				// roll, and bulletID 1 sits 0.5 units right with -45. The radius uses the same
				// formula as the Vanguard branch.
				particleExplosionPrefab = Prefabs.instance.pfParticle_Vanguard_bullet_imp;
				
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),2);
				for (int i = 0; i< 2; i++)
				{
					GameObject bulletGO = newB[i];
					Utils.setActive(bulletGO, true);
					
					BulletControl bc = bulletGO.GetComponent<BulletControl>();
					bc.activate();
					
					bc.bulletID = i;
					bc.wc = this;
					bc.isEnemyWeapon = isEnemyWeapon;
					
					bc.bulletVelocity = bulletSpeed;
					bc.damage = damage;
					bc.explosionRadius = (1f + 1.04f * (weapLevel-1));
					
					bulletGO.rigidbody.useGravity = true;
					
					switch(i)
					{
					case 0:
						bulletGO.transform.position = transform.position - 0.5f*transform.right;
						bulletGO.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,45f);
						break;
					case 1:
						bulletGO.transform.position = transform.position + 0.5f*transform.right;
						bulletGO.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,-45f);
						break;
					}

					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}
				
				break;
			}
			// TITAN CANNON
			case "TITAN": //Titan Lightning Cannon
			{
				particleExplosionPrefab = Prefabs.instance.pfParticle_Vanguard_bullet_imp;
				
				// Five bullets at a third of the damage each, so all five hitting total 5/3 of
				// damage. The right offset -(i-2) runs +2, +1, 0, -1, -2 and the forward offset 0,
				// 1, 2, 1, 0, forming a V whose tip is 2 units ahead.
				List<GameObject> newB = EventControl.instance.getAvailableBullets(bulletTypes.IndexOf(weaponType),5);
				for (int i = 0; i< 5; i++)
				{
					GameObject bulletGO = newB[i];
					Utils.setActive(bulletGO, true);
					bulletGO.transform.rotation = transform.rotation;
					
					if(bulletGO)
					{
						BulletControl bc = bulletGO.GetComponent<BulletControl>();
						bc.activate();
						bc.wc = this;
						bc.isEnemyWeapon = isEnemyWeapon;
						
						bc.bulletVelocity = bulletSpeed;
						bc.damage = damage/3f;
						
						switch(i)
						{
						case 0:
							bulletGO.transform.position = transform.position + 0 * transform.forward - (i-2) * transform.right;
							break;
						case 1:
							bulletGO.transform.position = transform.position + 1 * transform.forward - (i-2) * transform.right;
							break;
						case 2:
							bulletGO.transform.position = transform.position + 2 * transform.forward - (i-2) * transform.right;
							break;
						case 3:
							bulletGO.transform.position = transform.position + 1 * transform.forward - (i-2) * transform.right;
							break;
						case 4:
							bulletGO.transform.position = transform.position + 0 * transform.forward - (i-2) * transform.right;
							break;
						}

					}
				}

				remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				
				break;
			}
			// TITAN MISSILE
			case TYPE_TITANMISSILE: //Titan missile
			{
				// Picks a random enemy rather than the closest. It adds a SkillControl to the
				// owner if none is cached, and uses the same 25%-per-level scaling as the soldier.
				target = getRandomEnemy();
				
				if(target)
				{
					isOnLeftTitanMissile = !isOnLeftTitanMissile;
					// The alternating 1.2 offset is along world x, not along this weapon's right
					// axis.
					Vector3 launchPos = new Vector3((isOnLeftTitanMissile? -1.2f : 1.2f) + transform.position.x,transform.position.y,transform.position.z);
					particleExplosionPrefab = Prefabs.instance.pfParticle_Vanguard_bullet_imp;
					if(ownerBU.skc == null) ownerBU.skc = ownerBU.gameObject.AddComponent<SkillControl>();
					ownerBU.skc.launchMissile(target,
					                         damage * (1f + 0.25f * (weapLevel - 1)),
					                         bulletSpeed,
					                         false,
					                         bulletSpeed * (1f + 0.25f * (weapLevel - 1)) * 200f,
					                         
					                         Quaternion.Euler(-60f, 0f, 0f),
					                         launchPos,
					                         this);
					
					remainingCooldown = cooldown / (attackSpeedMult * (isEnemyWeapon? 1f : PlayerGroupControl.instance.itemROFmult * PlayerGroupControl.instance.attackSpeedTeam));
				}
				else
				{
					isShotFired = false;
				}
				break;
			}	
		}
			
			// sound modification on player weapons
			if(isShotFired)
			{
				// Reached only when isShotFired is still true; the source must be assigned on the
				// owner for its random clip to play.
				switch (weaponIndex)
				{
				case 0:
				{
					if(ownerBU.audioAttack != null)
					{
						ownerBU.playRandomAudio(ownerBU.audioAttack, ownerBU.clipsAttack);
					}
					break;
				}
				case 1:
				{
					if(ownerBU.audioAttack2 != null)
					{
						ownerBU.playRandomAudio(ownerBU.audioAttack2, ownerBU.clipsAttack2);
					}
					break;
				}
				case 2:
				{
					if(ownerBU.audioAttack3 != null)
					{
						ownerBU.playRandomAudio(ownerBU.audioAttack3, ownerBU.clipsAttack3);
					}
					break;
				}
				}
			}
		}
	}
	
	/// <summary>
	/// Casts from this weapon along its forward axis for up to 100 units on layer 9 and moves the
	/// impact effect to the hit point. On a miss, the effect stays where it was; the line is only
	/// drawn for debugging.
	/// </summary>
	void updateSniperImpact(GameObject sniperTarget)
	{
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.forward, out hit, 100f, lmEnemies))
		{
			sniperImpact.transform.position = hit.point;
			Debug.DrawLine(transform.position, hit.point);
		}
	}

	/// <summary>
	/// Draws one uniformly random entry of aliveEnemies; Random.Range with ints excludes the
	/// maximum, so the index is valid. An excluded or dead pick returns null without retrying, so
	/// the caller tries again on a later frame.
	/// </summary>
	public GameObject getRandomEnemy()
	{
		if(EventControl.instance.aliveEnemies.Count <= 0)
		{
			return null;
		}
		
		GameObject randomEnemy = null;
		
		BaseUnit bu = EventControl.instance.aliveEnemies[UnityEngine.Random.Range(0,EventControl.instance.aliveEnemies.Count)];
		
		if(bu != null && 
		   !bu.isTargetExcluded &&
		   !bu.isDead)
			randomEnemy = bu.gameObject;
		
		if(randomEnemy != null)
		{
			transform.LookAt(randomEnemy.transform.position);
		}
		
		return randomEnemy;
	}
	
	/// <summary>
	/// Works in two stages. Player weapons with frontFirst first cast a ray along world +z from the
	/// player group. A valid enemy it hits wins regardless of distance. Otherwise, the method scans
	/// aliveEnemies for the nearest one passing the same filters. Whichever enemy is chosen, the
	/// weapon is turned toward it.
	/// </summary>
	public GameObject getClosestEnemy(bool frontFirst = true, bool noBack = true, float nearOffset = 2)
	{
		GameObject closestEnemy = null;

		RaycastHit hit;
		if(frontFirst && !isEnemyWeapon && Physics.Raycast(PlayerGroupControl.instance.transform.position, Vector3.forward, out hit, 100f, lmEnemies))
		{
			
			Debug.DrawLine(PlayerGroupControl.instance.transform.position, hit.point);
			
			GameObject hitGO = hit.transform.gameObject;
			
			BaseUnit bu = hitGO.GetComponent<BaseUnit>();
			
			if(bu != null && 
			   !bu.isTargetExcluded &&
			   bu.isEnemy && 
			   !bu.isDead)
			{
				 // Example: with originZ 0 and playerHitDistance 55, only enemies at z ≤ 55
				 // qualify.
				 if(hitGO.transform.position.z <= _ROOT.originZ + playerHitDistance)
				 {
					if(!noBack || hitGO.transform.position.z > transform.position.z + nearOffset)
					{
						closestEnemy = hitGO;
					
						if(closestEnemy != null)
						{
							transform.LookAt(closestEnemy.transform.position);
						}
						
						return closestEnemy;
					}
				}
			}
		}

		foreach(BaseUnit bus in EventControl.instance.aliveEnemies)
		{
			GameObject busGO = bus.gameObject;
			
			if(bus != null &&
			   !bus.isTargetExcluded &&
			   bus.isEnemy && 
			   !bus.isDead)
			{
				if(busGO.transform.position.z <= _ROOT.originZ + playerHitDistance)
				{
					// With noBack, a weapon at z 10 and nearOffset 2 only accepts enemies at z
					// above 12.
					if(noBack)
					{
						if(!(busGO.transform.position.z > transform.position.z + nearOffset))
						{
							continue;
						}
					}
					
					// Only a strictly closer enemy replaces the current pick, so ties keep the one
					// found earlier in the list.
					if(closestEnemy == null)
					{
						closestEnemy = busGO;
					}
					else if( Vector3.Distance(closestEnemy.transform.position, transform.position) > Vector3.Distance(busGO.transform.position, transform.position))
					{
						closestEnemy = busGO; 
					}
				}
			}
		}
		
		// Turning the weapon here is what aims the shot that the caller fires.
		if(closestEnemy != null)
		{
			transform.LookAt(closestEnemy.transform.position);
		}
		
		return closestEnemy;
	}
}
