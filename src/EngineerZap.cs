/*
 * Renders and applies one hop of a chaining zap. On Start it damages target2, spawns an impact
 * effect there, and schedules both the effect and itself for destruction after lifeTime. Update
 * stretches a beam particle back to target1. After jumpCooldown, it searches once for the nearest
 * unzapped enemy within 10 of target2. If one is found, it spawns the next hop with one fewer
 * zapCount, scaled damage and the same zappedTargets list. getClosestTarget and validateTarget
 * search EventControl's alive enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EngineerZap : MonoBehaviour {

	float lifeTime			= 1.0f;
	float jumpCooldown		= 0.1f;
	/// <summary>
	/// Each hop deals this fraction of the previous hop's damage, e.g. 20, then 15, then 11.25.
	/// </summary>
	float jumpDamageMult	= 0.75f;
	
	public GameObject target1;
	public GameObject target2;
	public GameObject particleFly;
	
	public WeaponControl wc;
	
	public GameObject zapImpact;
	private float engineerZapSize0;
	
	public int zapCount;
	private bool searchedNextTarget = false;
	
	/// <summary>
	/// Shared by reference across all hops of a chain, so every hop excludes the targets already
	/// hit.
	/// </summary>
	public List<GameObject> zappedTargets;
	
	public float damage;
	public float previousZapDamage;
	
	static LayerMask lmEnemies = 1 << 9;
	
	private bool isInitialized = false;
	private float oriLengthscale;
	
	private void Start () {
	
		if(zappedTargets==null)
			zappedTargets = new List<GameObject>();
		
		zappedTargets.Add(target2);
		
		// A previousZapDamage of zero or less marks the first hop, which uses the weapon's own
		// damage.
		if(previousZapDamage<=0) {
			damage = wc.damage;
		} else {
			damage = previousZapDamage * jumpDamageMult;
		}
		
		target2.GetComponent<BaseUnit>().takeDamage(damage, wc, wc.knockbackDistance, wc.knockbackChance,"DAMAGE_RANGE");
		
		zapImpact = (GameObject)Instantiate(Prefabs.instance.pfParticle_Engineer_bullet_imp);
		
		// Player-owned zaps take their tint from index weaponLevel/5 rounded down; e.g. level 7
		// uses index 1.
		if(wc.ownerBU.gameObject.GetComponent<PlayerControl>()!=null)
			Utils.tintParticleColor(zapImpact,DataControl.dataParticles["heroes"][2]["color"][Mathf.FloorToInt(wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel/5.0f)]);
		
		zapImpact.transform.parent 		= target2.transform;
		zapImpact.transform.position 	= target2.transform.position;
		
		// The zap follows the impact, which follows target2, and both are destroyed after lifeTime
		// whether or not the chain continues.
		transform.parent = zapImpact.transform;
		transform.position = zapImpact.transform.position;
		
		Destroy(zapImpact,	lifeTime);
		Destroy(gameObject,	lifeTime);
	}
	
	private void Update () {

		// Initialization waits until wc is set. The resource suffix is weaponLevel+1 padded to two
		// digits, so level 4 loads _05, and owners without a PlayerControl load _01.
		if(!isInitialized) {
			if(wc!=null) {
				isInitialized = true;
				
				string strZapLevel = "01";
				
				if(particleFly==null) {
					
					if(wc.ownerBU.gameObject.GetComponent<PlayerControl>()!=null)
						strZapLevel = (wc.ownerBU.gameObject.GetComponent<PlayerControl>().dataBaseUnit.weaponLevel+1).ToString();
					
					if(strZapLevel.Length < 2)
						strZapLevel = "0" + strZapLevel;
					
					particleFly = (GameObject)Instantiate(
						(GameObject) Resources.Load("Particles/Prefabs/HeroBullet/Engineer/Engineer_bullet_"+strZapLevel)
					);
					
					oriLengthscale = particleFly.GetComponent<ParticleSystemRenderer>().lengthScale;
					
				}
			}
			
			if(particleFly!=null) {
				particleFly.transform.parent = transform;
				particleFly.transform.position = transform.position;
				particleFly.transform.rotation = transform.rotation;
			}
		}
		
		if(target1==null || target2==null) {
			return;
		}
		
		// Faces target1, then turns 180 degrees to face away from it; the beam's length scale is
		// then stretched by the distance to target1.
		transform.LookAt(target1.transform.position);
		transform.Rotate(Vector3.up,180);
		
		particleFly.GetComponent<ParticleSystemRenderer>().lengthScale = Vector3.Distance(transform.position,target1.transform.position)*oriLengthscale;
		
		// Once jumpCooldown runs out, the search happens only once per hop; if it finds nothing,
		// zapCount is set to 0.
		if(zapCount>0 && !searchedNextTarget) {
			
			if(jumpCooldown<=0) {
				searchedNextTarget = true;
				
				GameObject goNextTarget = getClosestTarget(target2,10,zappedTargets);
				
				if(goNextTarget!=null) {
					GameObject goZap = (GameObject) Instantiate(Prefabs.instance.pfParticle_Engineer_bullet);
					EngineerZap ez = goZap.GetComponent<EngineerZap>();
					ez.target1 = target2;
					ez.target2 = goNextTarget;
					ez.wc = wc;
					ez.zapCount = zapCount-1;
					ez.previousZapDamage = damage;
					ez.zappedTargets = zappedTargets;
				} else {
					zapCount=0;
				}
				
			} else {
				jumpCooldown -= Time.deltaTime;
			}
	
		}
	}
	
	/// <summary>
	/// With frontFirst, a forward raycast from the player group against layer 9 only seeds the
	/// result; the loop still replaces it with any closer valid enemy. Candidates must be live,
	/// non-excluded enemies no farther in z than originZ+playerHitDistance, within searchDistance
	/// of fromTarget and not in zappedTargs. noBack also drops any candidate that is not ahead of
	/// fromTarget in z.
	/// </summary>
	public static GameObject getClosestTarget(GameObject fromTarget,float searchDistance=100,List<GameObject> zappedTargs = null,bool noBack = false,bool frontFirst = false) {
		
		GameObject goClosest = null;
		GameObject goHit;
		BaseUnit bu;
		
		if(frontFirst) {
			RaycastHit hit;
			
			if(Physics.Raycast(PlayerGroupControl.instance.transform.position,Vector3.forward,out hit,100,lmEnemies)) {
				Debug.DrawLine(PlayerGroupControl.instance.transform.position,hit.point);
				
				goHit = hit.transform.gameObject;
				bu = goHit.GetComponent<BaseUnit>();
					
				if(bu!=null && !bu.isTargetExcluded && bu.isEnemy && !bu.isDead && goHit != fromTarget && validateTarget(goHit,zappedTargs)) {
					if(Vector3.Distance(bu.transform.position,fromTarget.transform.position)<=searchDistance)
						goClosest = goHit;
				}
			}
		}
		
		for(int i=0;i<EventControl.instance.aliveEnemies.Count;i++) {
			goHit = EventControl.instance.aliveEnemies[i].gameObject;
			bu = goHit.GetComponent<BaseUnit>();
			
			if(bu!=null && !bu.isTargetExcluded && bu.isEnemy && !bu.isDead) {
				if(goHit.transform.position.z <= _ROOT.originZ+WeaponControl.playerHitDistance) {
					if(bu.gameObject != fromTarget && Vector3.Distance(bu.transform.position,fromTarget.transform.position)<=searchDistance) {
						if( validateTarget(bu.gameObject,zappedTargs) ) {
							
							if(noBack && noBack && goHit.transform.position.z<=fromTarget.transform.position.z) {
								continue;
							}
							
							if(goClosest == null) {
								goClosest = goHit;
							} else {
								if(Vector3.Distance(goClosest.transform.position,fromTarget.transform.position)>Vector3.Distance(goHit.transform.position,fromTarget.transform.position)) {
									goClosest = goHit;
								}
							}
						}
					}
				}
			}
		}
		
		return goClosest;
	}
	
	/// <summary>
	/// Scans the list by reference; a null list accepts every target.
	/// </summary>
	public static bool validateTarget(GameObject target, List<GameObject> zappedTargs) {
			
		if(zappedTargs!=null) {
			for(int i=0;i<zappedTargs.Count;i++) {
				if(zappedTargs[i]==target)
					return false;
			}
		}
		
		return true;
		
	}
	
}
