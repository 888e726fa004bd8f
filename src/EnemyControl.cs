/*
 * Drives each enemy unit on top of BaseUnit. Activating a unit registers it in EventControl's
 * aliveEnemies, and deactivating it removes it. After deactivation, non-special units are handed
 * to the per-type enemy pool. loadModel builds each type's model, sounds, collider tweaks and boss
 * health bar. Each frame, Update clamps the unit to the lane, applies boss, terminator and raider
 * steering, then moves the unit with the ground plus its own forward speed; a dead unit instead
 * handles its death once and only slides with the ground. Contact damage and counter damage are
 * dealt in OnTriggerEnter.
 */
using UnityEngine;
using System.Collections;

public class EnemyControl : BaseUnit {
	
	public const string ENEMY_MONGREL = "Mongrel";
	public const string ENEMY_DEFILER = "Defiler";
	public const string ENEMY_HELLION = "Hellion";
	public const string ENEMY_RAIDER = "Raider";
	public const string ENEMY_TERMINATOR = "Terminator";
	public const string ENEMY_MONGREL_2 = "Mongrel_2";
	public const string ENEMY_DEFILER_2 = "Defiler_2";
	public const string ENEMY_HELLION_2 = "Hellion_2";
	public const string ENEMY_RAIDER_2 = "Raider_2";
	public const string ENEMY_TERMINATOR_2 = "Terminator_2";
	public const string ENEMY_MONGREL_3 = "Mongrel_3";
	public const string ENEMY_DEFILER_3 = "Defiler_3";
	public const string ENEMY_HELLION_3 = "Hellion_3";
	public const string ENEMY_RAIDER_3 = "Raider_3";
	public const string ENEMY_TERMINATOR_3 = "Terminator_3";
	
	public const string ENEMY_BOSS = "Boss";
	public const string ENEMY_BOSS_2 = "Boss_2";
	public const string ENEMY_BOSS_3 = "Boss_3";
	
	/// <summary>
	/// Groups all eighteen type constants by family, each base name followed by its _2 and _3
	/// tiers.
	/// </summary>
	public static string[] enemies	= new string[] { 
		ENEMY_MONGREL,ENEMY_MONGREL_2,ENEMY_MONGREL_3,
		ENEMY_DEFILER,ENEMY_DEFILER_2,ENEMY_DEFILER_3,
		ENEMY_HELLION,ENEMY_HELLION_2,ENEMY_HELLION_3,
		ENEMY_RAIDER,ENEMY_RAIDER_2,ENEMY_RAIDER_3,
		ENEMY_TERMINATOR,ENEMY_TERMINATOR_2,ENEMY_TERMINATOR_3,
		ENEMY_BOSS, ENEMY_BOSS_2, ENEMY_BOSS_3	
	};
	
	public Animation anim;

	/// <summary>
	/// Runs base cleanup first, then adds non-special units to the list for their unitTypeID in
	/// EventControl's enemyPool, so special units are never pooled here.
	/// </summary>
	public override void afterDeactivation () {
		
		base.afterDeactivation();
		
		if(!isSpecial)
			EventControl.instance.enemyPool[unitTypeID].Add(this);
	}
	
	/// <summary>
	/// Gives each reactivated unit a fresh random animation delay between 0 and 1 seconds, which
	/// Update counts down before playing the clip, so units started together begin animating at
	/// different times.
	/// </summary>
	public override void afterActivation () {
		base.afterActivation();
		if(anim!=null)
			startAnimTime = UnityEngine.Random.value;
	}
	
	/// <summary>
	/// This method has no yield of its own, so the removal from aliveEnemies happens as soon as it
	/// is called, before any delay in the coroutine returned by base.deactivate; target searches
	/// over aliveEnemies stop seeing the unit at once.
	/// </summary>
	public override IEnumerator deactivate (float delay, bool isDestroy) {
		
		EventControl.instance.aliveEnemies.Remove(this);
		return base.deactivate(delay,isDestroy);
	}
	
	/// <summary>
	/// Clears the death-handled flag so a pooled unit can run its death logic again, and registers
	/// it in aliveEnemies before base activation runs.
	/// </summary>
	public override void activate () {
		
		isEnemyDeathHandled = false;
		
		EventControl.instance.aliveEnemies.Add(this);
		
		base.activate();
	}
	
	/// <summary>
	/// Guards Update's death branch so the boss flag and the hellion explosion fire only once per
	/// life; activate resets it.
	/// </summary>
	private bool isEnemyDeathHandled = false;
	
	public bool	isTakeDamageBackOnMelee = true;
	/// <summary>
	/// Seconds left before the first anim.Play(). Once the clip has played, Update sets this to -1,
	/// and -1 means no further countdown.
	/// </summary>
	public float startAnimTime = 1.0f;
	
	/// <summary>
	/// Lane x that the boss is currently sliding toward; Update draws a new one whenever the boss
	/// gets within 0.5 of it.
	/// </summary>
	private float bossMoveToX = 0;
	/// <summary>
	/// Z below which terminators and raiders turn toward the player instead of heading straight
	/// down the lane.
	/// </summary>
	private float keepFormDistance = 30f;
	

	public Transform hipBone;
	public Transform lowerBone;
	public ExplosionControl hellionExplosion;
	
	/// <summary>
	/// Non-special enemies are turned 180 degrees about Y, so transform.forward, which Update uses
	/// for movement, points along negative z.
	/// </summary>
	protected override void Start() {
		
		base.Start();
		
		destroyOverCamDelay = 1.0f;
		
		isEnemy = true;
		
		if(!isSpecial)
			transform.rotation = Quaternion.Euler(0,180,0);
		
		// All defiler tiers share one weapon type, as do all boss tiers; other types keep whatever
		// weapon type they already had.
		switch(unitType) {
			case ENEMY_DEFILER:
			case ENEMY_DEFILER_2:
			case ENEMY_DEFILER_3:
			wc.weaponType = ENEMY_DEFILER;
			break;
			case ENEMY_BOSS:
			case ENEMY_BOSS_2:
			case ENEMY_BOSS_3:
			wc.weaponType = ENEMY_BOSS;
			break;
		}
		
		
	}
	
	protected override void loadModel () {
		
		base.loadModel();
		
		if(unitType!=null) {
			
			gameObject.name = unitType+" "+poolID;
			
			if(!isSpecial) {
				
				// Strips the tier suffixes so all tiers of a family share one sound entry, e.g.
				// "Raider_3" becomes "Raider".
				string dataSoundUnitName =  unitType.Replace("_2","").Replace("_3","");
				
				audioDie = Utils.assignSound(gameObject,out clipsDie,DataControl.dataSounds["creeps"][dataSoundUnitName]["die"]);
				audioAttack = Utils.assignSound(gameObject,out clipsAttack,DataControl.dataSounds["creeps"][dataSoundUnitName]["attack"]);
			}
			
		 	// Instantiates the prefab for the exact tier; a unitType outside this list leaves
		 	// goModel untouched. Icon offsets are added to, not assigned.
		 	switch (unitType) {
				
				case ENEMY_MONGREL:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfMongrel);
					iconOffsetY += -0.5f;
				break;
				case ENEMY_MONGREL_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfMongrel_2);
					iconOffsetY += -0.5f;
				break;
				case ENEMY_MONGREL_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfMongrel_3);
					iconOffsetY += -0.5f;
				break;
				
				case ENEMY_DEFILER:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfDefiler);
				break;
				case ENEMY_DEFILER_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfDefiler_2);
				break;
				case ENEMY_DEFILER_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfDefiler_3);
				break;
				
				case ENEMY_HELLION:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfHellion);
					isDefaultDeath = false;
				break;
				case ENEMY_HELLION_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfHellion_2);
					isDefaultDeath = false;
				break;
				case ENEMY_HELLION_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfHellion_3);
					isDefaultDeath = false;
				break;
				
				case ENEMY_RAIDER:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfRaider);
				break;	
				case ENEMY_RAIDER_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfRaider_2);
				break;
				case ENEMY_RAIDER_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfRaider_3);
				break;
				
				case ENEMY_TERMINATOR:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfTerminator);
					iconOffsetZ += -0.8f;
				 	break;
				case ENEMY_TERMINATOR_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfTerminator_2);
					iconOffsetZ += -0.8f;
				 	break;
				 case ENEMY_TERMINATOR_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfTerminator_3);
					iconOffsetZ += -0.8f;
				 	break;
				
				 case ENEMY_BOSS:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfBoss);
				break;
				case ENEMY_BOSS_2:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfBoss_2);
				break;
				case ENEMY_BOSS_3:
					goModel = (GameObject)Instantiate(Prefabs.instance.pfBoss_3);
				break;
			
			}
			
			// This second pass applies per-family tweaks. Mongrels get double collider depth, and
			// terminators get a collider shrunk to 72% width and 90% depth. Bosses get a ready
			// sound, bone references, an extra icon offset and their own health bar.
			switch(unitType) {
			
				case ENEMY_MONGREL:
				case ENEMY_MONGREL_2:
				case ENEMY_MONGREL_3:
					bcol.size = new Vector3(bcol.size.x,bcol.size.y,bcol.size.z*2);
				break;
				
				case ENEMY_BOSS:
				case ENEMY_BOSS_2:
				case ENEMY_BOSS_3:
					
					// Every boss tier reads the ready sound from the ENEMY_BOSS entry.
					audioReady = Utils.assignSound(gameObject,out clipsReady,DataControl.dataSounds["creeps"][ENEMY_BOSS]["ready"]);
					
					iconOffsetZ += -3.6f;
					
					isBoss = true;
			
					// Bones are looked up by path inside the boss model; Transform.Find returns
					// null if the model's hierarchy has no such path.
					hipBone = goModel.transform.Find("Model/root/jnt_body");
					lowerBone = goModel.transform.Find("Model/root/jnt_body/jnt_engine");
					
					// The health bar is parented to the unit and placed 0.45 below its origin at
					// unit scale. It is turned 180 degrees about Y while keeping its prefab's X
					// and Z rotation.
					GameObject goHealthbar = (GameObject)Instantiate(Prefabs.instance.pfHealthBar);
					healthBar = goHealthbar.GetComponent<UISlider>();
					healthBar.transform.parent = transform;
					healthBar.transform.localPosition = new Vector3(0,-0.45f,0);
					healthBar.transform.localScale = new Vector3(1,1,1);
					healthBar.transform.localRotation = Quaternion.Euler(healthBar.transform.localRotation.eulerAngles.x,180,healthBar.transform.localRotation.eulerAngles.z);
					
				break;
				
				case ENEMY_TERMINATOR:
				case ENEMY_TERMINATOR_2:
				case ENEMY_TERMINATOR_3:
					bcol.size = new Vector3(bcol.size.x*0.72f,bcol.size.y,bcol.size.z*0.9f);
				break;
			}
			
			if(goModel!=null) {
				// Drops the model 0.5 below the unit and parents it there, so the model follows
				// every move Update applies to the unit.
				goModel.transform.position = new Vector3(transform.position.x,transform.position.y-0.5f,transform.position.z);
				goModel.transform.parent = transform;
			}
			
			if(blobShadow!=null)
				blobShadow.localScale = oriBlobShadowScale*unitScale;
			
			if(particleImpact!=null)
				particleImpact.particleSystem.startSize *= unitScale;
			
			// Searched only after the model is parented, so the Animation found can come from the
			// model.
			anim = gameObject.GetComponentInChildren<Animation>();
			
			if(anim!=null)
			startAnimTime = UnityEngine.Random.value;
		}
	
	}
	

	protected override void Update() {
		
		// Returning before base.Update freezes the unit entirely while paused, including its base
		// behaviour.
		if(_ROOT.instance.isPaused)
			return;
		
		base.Update ();
		
		// Dead units skip all steering. Their death effects run on the first dead frame only;
		// after that the body just rides the ground velocity.
		if(isDead) {
			if(!isEnemyDeathHandled) {
				isEnemyDeathHandled = true;
				
				if(isBoss)
					EventControl.isBossAlive = false;
				
				if(unitType==ENEMY_HELLION || unitType==ENEMY_HELLION_2 || unitType==ENEMY_HELLION_3) {
					
					// The explosion is built once and kept in the field, so a pooled hellion that
					// dies again reuses it. It deals 5 damage in radius 10, is marked as an enemy
					// weapon and has a disarm duration of 3.
					if(hellionExplosion==null) {
						GameObject goExpl = (GameObject)Instantiate(Prefabs.instance.pfExplosionHellion);
						hellionExplosion = goExpl.GetComponent<ExplosionControl>();
						hellionExplosion.transform.position = transform.position;
						hellionExplosion.transform.parent = transform;
						hellionExplosion.particleExplosionPrefab = Prefabs.instance.pfParticle_Defiler_dead;
						hellionExplosion.particleScaleFactor = 0.4f;
						hellionExplosion.wc = wc;
						hellionExplosion.damage = 5;
						hellionExplosion.radius = 10;
						hellionExplosion.isEnemyWeapon = true;
						hellionExplosion.disarmDuration = 3;
					}
					hellionExplosion.explode(EventControl.isNoDyingParticle);
				}
			}

			transform.position += GroundSlide.instance.velocity;
			
			return;
		}
		
		bool isStopped = false;
		
		// Counts the random start delay down; e.g. a delay of 0.3 plays the clip after about 0.3
		// s. Setting it to -1 makes the play branch run only once.
		if(startAnimTime>0) {
			startAnimTime-=Time.deltaTime;
		} else if(startAnimTime>-1 && anim!=null) {
			startAnimTime = -1;
			anim.Play();
			
		}
		
		// Clamps x to the lane; with laneWidth 10 the unit stays within -5 to 5.
		if(transform.position.x > GroundSlide.instance.laneWidth/2) {
			Vector3 presetPos = transform.position;
			presetPos.x = GroundSlide.instance.laneWidth/2;
			transform.position = presetPos;
		}
		
		if(transform.position.x < -GroundSlide.instance.laneWidth/2) {
			Vector3 presetPos = transform.position;
			presetPos.x = -GroundSlide.instance.laneWidth/2;
			transform.position = presetPos;
		}
		
		if(unitType==ENEMY_BOSS || unitType==ENEMY_BOSS_2 || unitType==ENEMY_BOSS_3) {
			// FIRST
			// Turn towards player
			Utils.smoothRotateToPoint(goModel,PlayerGroupControl.instance.transform.position,moveSpeed*2,-1);
			wc.transform.rotation = goModel.transform.rotation;
			
			
			// SECOND
			// Move sideways towards a random lane position
			if(bossMoveToX - transform.position.x>0.5f || bossMoveToX - transform.position.x<-0.5f) {
				transform.position = transform.position + new Vector3((bossMoveToX - transform.position.x)*Time.deltaTime*moveSpeed,0,0);
			} else {
				bossMoveToX = (UnityEngine.Random.value*GroundSlide.instance.laneWidth)-(GroundSlide.instance.laneWidth/2);
			}
			
			// THIRD
			// Stop Boss before it comes too close to player
			if(transform.position.z<GroundSlide.instance.groundLength*1.2f+2) {
				isStopped = true;
				return;
			}
		}
		
		if(unitType==ENEMY_TERMINATOR || unitType==ENEMY_TERMINATOR_2 || unitType==ENEMY_TERMINATOR_3) {
			
			// Terminators more than 1 ahead of the player in z and below keepFormDistance slowly
			// turn toward the player; all others turn to face straight down negative z at rate 3.
			if(transform.position.z>PlayerGroupControl.instance.transform.position.z+1) {
				if(transform.position.z<keepFormDistance) {
					Utils.smoothRotateToPoint(gameObject,PlayerGroupControl.instance.transform.position,1,-1);
					isChasingPlayer = true;
				} else {
					Utils.smoothRotateToPoint(gameObject,new Vector3(transform.position.x,transform.position.y,transform.position.z-100),3,-1);
					isChasingPlayer = false;
				}
			} else {
				Utils.smoothRotateToPoint(gameObject,new Vector3(transform.position.x,transform.position.y,transform.position.z-100),3,-1);
				isChasingPlayer = false;
			}
			
			// Within 5 of the player and more than 2 ahead in z, an attack clip is picked by side:
			// x at or above the player's x plays attack, otherwise attack2, and a running attack
			// is never interrupted. In every other case the move clip plays, unless a move or
			// attack clip is already running.
			if(anim!=null && !isDead && isActivated) {
				if(Vector3.Distance(transform.position, PlayerGroupControl.instance.transform.position) < 5){
					if(transform.position.z > PlayerGroupControl.instance.transform.position.z + 2){
						if(unitType == ENEMY_TERMINATOR){
							if(transform.position.x >= PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR1_attack") && !anim.IsPlaying("TMR1_attack2")){
								anim.Play("TMR1_attack");
							} else if(transform.position.x < PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR1_attack") && !anim.IsPlaying("TMR1_attack2")){
								anim.Play("TMR1_attack2");
							}
						}
						
						if(unitType == ENEMY_TERMINATOR_2){
							if(!anim.IsPlaying("TMR2_attack")){
								if(transform.position.x >= PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR2_attack") && !anim.IsPlaying("TMR2_attack2")){
									anim.Play("TMR2_attack");
								} else if(transform.position.x < PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR2_attack") && !anim.IsPlaying("TMR2_attack2")){
									anim.Play("TMR2_attack2");
								}
							}
						}
						
						if(unitType == ENEMY_TERMINATOR_3){
							if(!anim.IsPlaying("TMR3_attack")){
								if(transform.position.x >= PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR3_attack") && !anim.IsPlaying("TMR3_attack2")){
									anim.Play("TMR3_attack");
								} else if(transform.position.x < PlayerGroupControl.instance.transform.position.x && !anim.IsPlaying("TMR3_attack") && !anim.IsPlaying("TMR3_attack2")){
									anim.Play("TMR3_attack2");
								}
							}
						}
					} else {
						if(unitType == ENEMY_TERMINATOR){
							if(!anim.IsPlaying("TMR1_move") && !anim.IsPlaying("TMR1_attack") && !anim.IsPlaying("TMR1_attack2")){
								anim.Play("TMR1_move");
							} 
						}
						
						if(unitType == ENEMY_TERMINATOR_2 && !anim.IsPlaying("TMR2_move") && !anim.IsPlaying("TMR2_attack") && !anim.IsPlaying("TMR2_attack2")){
							anim.Play("TMR2_move");
						}
				
						if(unitType == ENEMY_TERMINATOR_3 && !anim.IsPlaying("TMR3_move") && !anim.IsPlaying("TMR3_attack") && !anim.IsPlaying("TMR3_attack2")){
							anim.Play("TMR3_move");
						}
					}
				} else {
					if(unitType == ENEMY_TERMINATOR){
						if(!anim.IsPlaying("TMR1_move") && !anim.IsPlaying("TMR1_attack") && !anim.IsPlaying("TMR1_attack2")){
							anim.Play("TMR1_move");
						} 
					}
					
					if(unitType == ENEMY_TERMINATOR_2 && !anim.IsPlaying("TMR2_move") && !anim.IsPlaying("TMR2_attack") && !anim.IsPlaying("TMR2_attack2")){
						anim.Play("TMR2_move");
					}
			
					if(unitType == ENEMY_TERMINATOR_3 && !anim.IsPlaying("TMR3_move") && !anim.IsPlaying("TMR3_attack") && !anim.IsPlaying("TMR3_attack2")){
						anim.Play("TMR3_move");
					}
				}
			}
		}
		
		// RAIDER
		if(unitType==ENEMY_RAIDER || unitType==ENEMY_RAIDER_2 || unitType==ENEMY_RAIDER_3) {
		
			// Same steering as terminators but turning faster: rate 4 toward the player, rate 8
			// back down the lane.
			if(transform.position.z>PlayerGroupControl.instance.transform.position.z+1) {
				if(transform.position.z<keepFormDistance) {
					Utils.smoothRotateToPoint(gameObject,PlayerGroupControl.instance.transform.position,4,-1);
					isChasingPlayer = true;
				} else {
					Utils.smoothRotateToPoint(gameObject,new Vector3(transform.position.x,transform.position.y,transform.position.z-100),8,-1);
					isChasingPlayer = false;
				}
			} else {
				Utils.smoothRotateToPoint(gameObject,new Vector3(transform.position.x,transform.position.y,transform.position.z-100),8,-1);
				isChasingPlayer = false;
			}
			
		}
		
		
		// Unless creep hovering is set globally, the unit moves with the ground velocity plus
		// moveSpeed per second along its facing.
		if(!isStopped && !EventControl.isAllCreepHovering){
			transform.position = transform.position+GroundSlide.instance.velocity+transform.forward*Time.deltaTime*moveSpeed;
		}
			
	}
	
	private void OnTriggerEnter (Collider col) {
			
		// Only colliders on layer 11 that carry a BaseUnit are hit, and special enemies deal no
		// contact damage.
		if(col.gameObject.layer==11) {
			
			BaseUnit bu = col.gameObject.GetComponent("BaseUnit") as BaseUnit;
			
			if(bu!=null && !isSpecial) {
				// When isTakeDamageBackOnMelee is set, the value returned by takeDamage is dealt
				// back to this unit as pure damage.
				float counterDamage = bu.takeDamage(damage,wc,0,0,"DAMAGE_MELEE");
				
				if(isTakeDamageBackOnMelee)
					takeDamage(counterDamage,null,0,0,"DAMAGE_PURE");
				
				if(audioAttack!=null)
					playRandomAudio(audioAttack,clipsAttack);
			}
			
		}
	}
}
