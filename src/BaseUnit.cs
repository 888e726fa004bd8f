/*
 * Holds the shared state and per-frame life cycle of a combat unit, which may be a hero, a vehicle
 * or an enemy. Stats arrive through the unitProps setter, which copies JSON fields; its unitType
 * key then loads and scales the model. takeDamage and the health setter form one path: health at
 * or below zero sets isDead, and the next Update runs a once-only death block that counts enemy
 * kills, spawns drops and starts deactivate. Pooled units come back through activate, which resets
 * the flags Update depends on. Subclasses hook in through the virtual loadModel, onHealthChange,
 * afterDamage, afterActivation and afterDeactivation methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// _damage and _maxHealth hold base values, and the damage and maxHealth getters apply the team
/// multipliers on every read, so a change to a multiplier takes effect at once without rewriting
/// stats.
/// </summary>
public class BaseUnit : MonoBehaviour {
	public bool isDefaultDeath = true;
	
	public int poolID=0;
	public int typeID=-1;
	/// <summary>
	/// -1 means the unit has no time limit. Otherwise this is the full lifetime in seconds, which
	/// activate restores and Update uses to drain health at a steady rate.
	/// </summary>
	public float maxLifeTime=-1f;
	/// <summary>
	/// Remaining lifetime. Update counts it down and kills the unit once it has been set and passes
	/// zero.
	/// </summary>
	float lifeTime=-1f;
	
	public GameObject particleImpact;
	public Transform heroUpperBodyBone;
	public Quaternion oriHeroUpperBodyRotation;
	
	public float iconOffsetX=0f;
	public float iconOffsetZ=-0.5f;
	public float iconOffsetY=1.5f;
	public float unitScale=1f;
	public float destroyOverCamDelay=0;
	
	public int matChangeCount=5;
	
	public bool isDestroyedOverCam=true;
	public bool isBoss=false;
	
	public int weapLevel=1;
	public DataBaseUnit dataBaseUnit;
	public float _maxHealth=100;
	
	public int unitTypeID=-1;
	
	public float vampireRate=0f;
	public bool isVehicle=false;
	
	public float maxMana=100;
	
	public Transform blobShadow;
	
	public float healthRegenPerSecond=0;
	
	public bool isActivated=true;
	
	public Vector3 oriBlobShadowScale;
	
	public bool isWeaponEnabled=true;
	
	public int slotID=0;
	public SkillControl skc;
	
	public bool isChasingPlayer=false;
	
	public bool isHero=false;
	public AudioSource audioAttack, audioAttack2, audioAttack3, audioDie, audioMove, audioReady, audioSkill;
	public AudioClip[] clipsAttack, clipsAttack2, clipsAttack3, clipsDie, clipsMove, clipsReady, clipsSkill;
	public bool isAudioDieMuted=false;
	
	/// <summary>
	/// Static, so one switch makes every unit ignore takeDamage.
	/// </summary>
	public static bool isAllInvulnerable=false;
	public bool isInvulnerable=false;
	public UISlider healthBar;
	/// <summary>
	/// While above zero, takeDamage returns 0. Update lowers it by the frame time.
	/// </summary>
	public float invulDur=0;
	
	
	/// <summary>
	/// Picks a clip uniformly from the array and plays it, but only while sound effects are on.
	/// Random.Range's upper bound is exclusive, so the clip array must not be empty.
	/// </summary>
	public void playRandomAudio(AudioSource src, AudioClip[] clips){
		if (!EventControl.isSFXon)
			return;
		src.clip = clips[Random.Range(0, clips.Length)];
		src.Play();
	}
	
	float _disarmDuration=0;
	public float disarmDuration{
		get{
			return _disarmDuration;
		}
		set{
			if (value>_disarmDuration){
				
			}
			_disarmDuration = value;
		}
	}
	
	bool _isHiden=false;
	/// <summary>
	/// Hiding also disables the collider, so hidden units stop receiving physics contacts.
	/// </summary>
	public bool isHiden{
		get{
			return _isHiden;
		}set{
			_isHiden = value;
			collider.enabled = !_isHiden;
		}
	}
	
	public bool isEnemy=false;
	public bool isDummy=false;
	public bool isSpecial=false;
	public bool isTargetExcluded=false;
	public float exp=0;
	
	public float burnDuration=0;
	public float burnDamage=0;
	public GameObject goBurnFire;
	
	public Color oriMatColor;
	
	public float causeKnockbackDistance=0;
	public float causeKnockbackChance=0;
	
	/// <summary>
	/// Guards the death block in Update so kill counting, drops and effects happen once per death.
	/// activate clears it for pooled reuse.
	/// </summary>
	public bool deathHandled=false;
	
	/// <summary>
	/// Fraction of each weapon hit sent back to the weapon's owner as a plain takeDamage call. The
	/// reflected amount uses dmg after any sniper crit but before pain reduction and the boss cap.
	/// </summary>
	public float reflectDamage=0;
	
	
	
	/// <summary>
	/// Non-enemy units get PlayerGroupControl's team damage multiplier applied on read. For
	/// example, a base of 10 with damageMultTeam 1.2 reads as 12. Update's weapon check reads this
	/// multiplied value.
	/// </summary>
	public virtual float damage{
		get{
			float value = _damage;
			if (!isEnemy)
				value *= PlayerGroupControl.instance.damageMultTeam;
			return value;
		}set{
			_damage = value;
		}
	}

	public GameObject goModel;
	public float moveSpeed=0f;
	public float attackSpeed=0f;
	public float bulletSpeed=0f;
	public float pieceSpeed=0f;
	
	protected float _damage=0f;
	
	public float dropGoldChance=0f;
	public float dropGold=0f;
	public float dropHeal=0f;
	public float dropVehicle=0;
	public float dropBomb=0;
	public float dropHealBig=0;
	public float dropMagnet=0;
	public float dropRapid=0;
	public float dropRevive=0;
	public float dropRhino=0;
	
	/// <summary>
	/// Rolled drop counts set by calcDrops when the unit first updates, then spent by the death
	/// block.
	/// </summary>
	public float _dropHeal, _dropVehicle, _dropBomb, _dropHealBig, _dropMagnet, _dropRapid, _dropRevive, _dropRhino;
	
	public GameObject goWeapon;
	public WeaponControl _wc;
	/// <summary>
	/// Assigning a weapon also records this GameObject as its owner; other code reads that owner to
	/// reflect damage back to the attacker.
	/// </summary>
	public WeaponControl wc{
		get{
			return _wc;
		}set{
			_wc = value;
			if (_wc!=null)
				_wc.weaponOwner = gameObject;
		}
	}

	public BoxCollider bcol;
	
	protected string _unitType="";
	public GameObject floatText;
	
	/// <summary>
	/// Heroes get PlayerGroupControl's healthMultTeam, while enemies and vehicles keep the raw
	/// value. For example, 100 with a multiplier of 1.5 reads as 150.
	/// </summary>
	public float maxHealth{
		get{
			float value = _maxHealth;
			
			if (!isEnemy && !isVehicle)
				value *= PlayerGroupControl.instance.healthMultTeam;
			
			return value;
		}set{
			_maxHealth = value;
		}
	}
	
	public float mana=0;
	
	public float manaRegen=0;
	
	public float _health=0;
	/// <summary>
	/// The getter re-clamps _health in case maxHealth dropped since the last write. The setter
	/// clamps to maxHealth, updates the health bar ratio, and derives isDead: zero or below pins
	/// health at 0 and marks the unit dead, and any positive value revives it. Every write,
	/// including regen and damage, triggers onHealthChange.
	/// </summary>
	public float health{
		get{
			if (_health>maxHealth)
				_health = maxHealth;
			return _health;
		}set{
			if (value>maxHealth)
				value = maxHealth;
			
			_health = value;
			if (healthBar!=null)
				healthBar.sliderValue = _health/maxHealth;
			if (_health<=0){
				_health=0;
				isDead = true;
			}else{
				isDead = false;
			}
			onHealthChange();
		}
	}
	
	protected virtual void onHealthChange(){
	}
	
	public bool _isDead = false;
	public bool isDead{
		get{
			return _isDead;
		}set{
			_isDead = value;
		}
	}
	
	JSONObject _unitProps;
	/// <summary>
	/// Applies each recognised key in the JSON's own order and ignores unknown keys. Order matters:
	/// unitType scales the model and collider by the current unitScale, so unitScale must come
	/// before unitType to take effect.
	/// </summary>
	public JSONObject unitProps{
		get{
			return _unitProps;
		}set{
			_unitProps = value;
			
			if (_unitProps!=null){
				
				for (int i=0; i<_unitProps.keys.Count; i++){
					
					switch (_unitProps.keys[i].ToString()){
					case "exp":
						exp = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "health":
						// maxHealth is written first so the following health write is clamped
						// against the new maximum.
						maxHealth = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						health = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "manaRegen":
						manaRegen = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "moveSpeed":
						moveSpeed = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "attackSpeed":
						attackSpeed = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "bulletSpeed":
						bulletSpeed = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "pieceSpeed":
						pieceSpeed = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "damage":
						damage = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "dropGoldChance":
						dropGoldChance = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropGold":
						dropGold = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "dropHeal":
						dropHeal = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropVehicle":
						dropVehicle = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropBomb":
						dropBomb= _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropHealBig":
						dropHealBig = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropMagnet":
						dropMagnet = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropRapid":
						dropRapid = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropRevive":
						dropRevive = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "dropRhino":
						dropRhino = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "weapLevel":
						weapLevel = (int)_unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "unitScale":
						unitScale = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					// Vehicle lifetimes are stretched by the team multiplier before being stored
					// as the maximum too. For example, 20 with vehicleLifeTimeMult 1.5 gives 30
					// seconds.
					case "lifeTime":
						lifeTime = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						if (isVehicle)
							lifeTime *= PlayerGroupControl.instance.vehicleLifeTimeMult;
						maxLifeTime = lifeTime;
						break;
						
					case "knockbackDistance":
						causeKnockbackDistance = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
						
					case "knockbackChance":
						causeKnockbackChance = _unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "typeID":
						typeID = (int)_unitProps.GetField(_unitProps.keys[i].ToString()).n;
						break;
					case "unitType":
						unitType = _unitProps.GetField(_unitProps.keys[i].ToString()).str;
						break;
					}
				}
				
			}
		}
	}
	
	
	/// <summary>
	/// Setting the type reloads the model, then multiplies the model and box collider by unitScale.
	/// Because it multiplies the current size, each further assignment compounds the scale.
	/// </summary>
	public string unitType{
		get{
			return _unitType;
		}
		set{
			_unitType = value;
			loadModel();
			if (goModel)
				goModel.transform.localScale *= unitScale;
			if (bcol!=null){
				bcol.size *= unitScale;
				
				// TITAN units keep only 60% of the scaled collider depth along z.
				if (_unitType=="TITAN")
					bcol.size = new Vector3(bcol.size.x, bcol.size.y, bcol.size.z*0.6f);
			}
		}
	}
	

	public bool isItemCarrier=false;
	public Color healthTint;
	
	public bool isDieEffectValid=false;
	public bool isUnitInitialized=false;
	
	
	/// <summary>
	/// Creates the impact particle once and parents it to the unit, then re-enables the blob
	/// shadow. Subclasses extend this to build their models.
	/// </summary>
	protected virtual void loadModel(){
		if (particleImpact==null){
			particleImpact = (GameObject)Instantiate(Prefabs.instance.pfParticle_Impact);
			particleImpact.transform.position = transform.position;
			particleImpact.transform.parent = transform;
		}
		
		if (blobShadow!=null)
			Utils.setActive(blobShadow.gameObject, true);
	}
	
	protected virtual void loadModel_die(){
	}
	
	/// <summary>
	/// Reuses a single child text object across calls and restarts its float animation at the icon
	/// offset above the unit.
	/// </summary>
	public void showFloatText(string str){
		if (floatText==null){
			floatText = (GameObject)Instantiate(Prefabs.instance.pfTextExp);
			floatText.transform.parent = transform;
		}
		floatText.GetComponent<TextMesh>().text = str;
		floatText.transform.position = new Vector3(
			transform.position.x+iconOffsetX, 
			transform.position.y+iconOffsetY, 
			transform.position.z+iconOffsetZ
		);
		floatText.GetComponent<FloatTextControl>().startFloating();
	}
	
	/// <summary>
	/// Spawns a new particle at the icon offset, scaled with the unit and destroyed after pLifeTime
	/// seconds.
	/// </summary>
	public void showEffectParticle(GameObject particlePrefab, float pLifeTime=1){
		GameObject go = (GameObject)Instantiate(particlePrefab);
		go.AddComponent<FloatEffectControl>();
		go.transform.position = new Vector3(
			transform.position.x+iconOffsetX, 
			transform.position.y+iconOffsetY, 
			transform.position.z+iconOffsetZ
		);
		go.transform.localScale *= unitScale;
		Destroy(go, pLifeTime);
	}
	
	/// <summary>
	/// The last unit whose weapon hit this one while it still had health; the death block uses it
	/// to credit kills by vehicles.
	/// </summary>
	BaseUnit lastHitter;
	
	/// <summary>
	/// Returns the damage actually applied after crit, reduction and boss cap, or 0 when the hit is
	/// ignored. A paused game, exclusion, any invulnerability, death, or an enemy still beyond hit
	/// range all cancel the hit before any side effect.
	/// </summary>
	public float takeDamage(float dmg=0, WeaponControl wc=null, float knockbackDistance=0, float knockbackChance=0, string damageType="DAMAGE_PURE"){
		
		if (_ROOT.instance.isPaused || isTargetExcluded || isInvulnerable || isAllInvulnerable || isDead)
			return 0f;
		
		if (isEnemy) { //targeting player
			// Enemies farther along z than originZ plus playerHitDistance cannot be hurt yet.
			if (transform.position.z>_ROOT.originZ+WeaponControl.playerHitDistance)
				return 0f;
		}
		
		if (invulDur>0)
			return 0f;
		
		if (!isEnemy){
			if (PlayerGroupControl.instance.invulDur>0)
				return 0f;
		}
		
		if (wc!=null) {
			if (wc.weaponType =="SNIPER" && wc.sniperCritChance>Random.value){
				dmg*=wc.sniperCritDamage;
				showEffectParticle(Prefabs.instance.pfParticle_Critical, 1f);
			}
			
			if (reflectDamage>0){
				BaseUnit bu = wc.weaponOwner.GetComponent<BaseUnit>();
				if (bu!=null){
					bu.takeDamage(dmg*reflectDamage);
				}
			}
		}
		
		if (!isEnemy){
			if (PlayerGroupControl.instance.ignorePainRate>0){
				// For example, ignorePainRate 0.25 turns a 40 damage hit into 30, and
				// shieldDamageFrames is set to 10.
				dmg *= 1-PlayerGroupControl.instance.ignorePainRate;
				PlayerGroupControl.instance.shieldDamageFrames = 10;
			}
		}
		
		if (isEnemy){
			if (GUIEndGame.gameResult!=null)
				GUIEndGame.gameResult.damageDone+=dmg;
			// Life steal goes to the attacking weapon's owner when it hits an enemy. For example,
			// 50 damage with vampireRate 0.1 heals the owner by 5.
			if (wc!=null && wc.ownerBU.vampireRate>0 && !wc.ownerBU.isDead){
				wc.ownerBU.health += dmg*wc.ownerBU.vampireRate;
			}
		}
		
		if (health>0){
			if (wc!=null && wc.ownerBU!=null)
				lastHitter = wc.ownerBU;
		}

		
		// A boss loses at most one fiftieth of its maximum health per hit. For example, maxHealth
		// 5000 caps each hit at 100.
		if (isBoss && dmg>maxHealth/50f)
			dmg = maxHealth/50f;
		
		// The impact burst plays only for non-lethal ranged hits.
		if (particleImpact!=null && damageType=="DAMAGE_RANGE" && dmg<health && !EventControl.isNoGeneralImpactParticle)
			particleImpact.particleSystem.Play(true);
		health-=dmg;
		if (dmg>0 && !isEnemy)
			QuestControl.instance.invincibleStartDistance = -1;

		if (!isEnemy && VehicleControl.instance==null && GUIHUD.instance!=null){
			PlayerControl pc = gameObject.GetComponent<PlayerControl>();
			if (pc!=null){
				GUIHUD.instance.heroHits[pc.slotID].Reset();
				GUIHUD.instance.heroHits[pc.slotID].enabled = true;
			}
		}
		
		// Only ordinary enemies are pushed, and only further along z. The distance shrinks with
		// size: 2 units at unitScale 10 becomes 2 / (1 + 1) = 1.
		if (knockbackDistance>0 && !isSpecial && !isBoss && Random.value<=knockbackChance && isEnemy){
			knockbackDistance/=1f+unitScale/10;
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+knockbackDistance);
		}
		
		afterDamage();
		
		return dmg;
	}
	
	public virtual void afterDamage(){
		
	}
	
	public GameObject defaultExplosion;
	
	/// <summary>
	/// Looks up the collider, health bar, weapon and shadow from named children unless the unit is
	/// a dummy. The weapon setter runs here, so the weapon owner is linked before the first Update.
	/// </summary>
	protected virtual void Awake(){
		if (!isDummy){
			isDead = false;
			
			bcol = transform.collider as BoxCollider;
			if (healthBar==null && transform.Find("HealthBar")!=null){
				healthBar = transform.Find("HealthBar").GetComponentInChildren<UISlider>();
			}
			if (goWeapon==null && transform.Find("Weapon")!=null){
				goWeapon = transform.Find("Weapon").gameObject;
			}
			if (goWeapon!=null && wc==null){
				wc = goWeapon.GetComponent("WeaponControl") as WeaponControl;
			}
			
			blobShadow = transform.Find("BlobShadow");
			// When shadows are turned off, the shadow object is destroyed and the field nulled, so
			// later shadow toggles skip it.
			if (blobShadow!=null && EventControl.isNoShadow){
				Destroy(blobShadow.gameObject);
				blobShadow=null;
			}
			if (blobShadow!=null)
				oriBlobShadowScale = blobShadow.localScale;
		}
	}
	
	/// <summary>
	/// Rolls every drop type once and returns whether anything will drop. Vehicle and rhino rates
	/// are zeroed first if a vehicle is already dropped, live or cooling down, and rhino is also
	/// zeroed while a boss is alive.
	/// </summary>
	public bool calcDrops(){
		bool res = false;
		
		_dropVehicle = dropVehicle;
		_dropRhino = dropRhino;
		
		if (DropControl.vehicleDropCount>=1 || VehicleControl.isLive || PlayerGroupControl.instance.vehicleActivationCooldown>0){
			_dropVehicle = 0;
			_dropRhino = 0;
		}
		if (EventControl.isBossAlive)
			_dropRhino = 0;
		
		if (dropHeal>0)
			_dropHeal = calcDrop(dropHeal);
		if (_dropVehicle>0)
			_dropVehicle = calcDrop(dropVehicle);
		if (dropBomb>0)
			_dropBomb = calcDrop(dropBomb);
		if (dropHealBig>0)
			_dropHealBig = calcDrop(dropHealBig);
		if (dropMagnet>0)
			_dropMagnet = calcDrop(dropMagnet);
		if (dropRapid>0)
			_dropRapid = calcDrop(dropRapid);
		if (dropRevive>0)
			_dropRevive = calcDrop(dropRevive);
		if (_dropRhino>0)
			_dropRhino = calcDrop(dropRhino);
		
		if (_dropHeal>0 || _dropVehicle>0 || _dropBomb>0 || _dropHealBig>0 || _dropMagnet>0 || _dropRapid>0 || _dropRevive>0 || _dropRhino>0)
			res = true;
		
		return res;
	}
	
	/// <summary>
	/// Scales gold by the team, shop and combo multipliers before adding it to the player's saved
	/// gold and the round result. The lifetime goldCollected total only grows while quest 10 is
	/// being checked.
	/// </summary>
	public void dropItemGold(float goldValue){
		
		int comboLevel=1;
		if (GUIHUD.instance!=null)
			comboLevel=DataControl.getComboLevel(GUIHUD.instance.comboCount);
		goldValue *= PlayerGroupControl.instance.goldDropMult*ShopItemControl.instance.itemGoldMult*DataControl.getComboRate(comboLevel);
		showFloatText("$"+(int)goldValue);
		DataControl.dataPlayer.SetField("gold", new JSONObject(DataControl.dataPlayer.GetField("gold").n+goldValue));
		GUIEndGame.gameResult.goldCollected+=goldValue;
		if (QuestControl.instance.isValidToCheck(10)){
			DataControl.dataPlayer.SetField("goldCollected", new JSONObject(DataControl.dataPlayer.GetField("goldCollected").n+goldValue));
		}
		Sound2D.instance.play(DataControl.dataSounds["misc"]["goldDrop"].str, false, false);
	}
	
	/// <summary>
	/// Random.value lies in 0 to 1, so a rate of 1 or more always succeeds and the rate doubles as
	/// a count. For example, 0.3 yields 1 item 30% of the time, and 2.5 always yields 3.
	/// </summary>
	public int calcDrop(float dropRate){
		if (Random.value<dropRate){
			return Mathf.CeilToInt(dropRate);
		}
		return 0;
	}
	
	/// <summary>
	/// Re-checks the vehicle and boss limits at death time, since they may have changed since
	/// calcDrops ran. Each item is parented to the enemy container.
	/// </summary>
	void dropItem(string dropType, int quantity){
		if (dropType=="DROP_VEHICLE" || dropType=="DROP_RHINO"){
			if (VehicleControl.isLive
			    || PlayerGroupControl.instance.vehicleActivationCooldown>0 || DropControl.vehicleDropCount>=1)
				return;
		}
		
		if (EventControl.isBossAlive && dropType=="DROP_RHINO")
			return;
		
		for (int i=0; i<quantity; i++){
			GameObject go = (GameObject)Instantiate(Prefabs.instance.pfDropRef, gameObject.transform.position, Quaternion.Euler(0,0,0));
			DropControl dc = go.GetComponent("DropControl") as DropControl;
			dc.dropType = dropType;
			go.transform.parent = GroundSlide.instance.enemyContainer.transform;
		}
	}
	
	
	/// <summary>
	/// The health bar is scaled here, after unitProps and unitType have had a chance to set
	/// unitScale.
	/// </summary>
	protected virtual void Start(){
		if (healthBar!=null){
			healthBar.transform.localScale *= unitScale;
		}		
	}
	
	public virtual void afterResetHitColor(){}
	
	/// <summary>
	/// Cyan at 60% or more of maximum health, orange below 60%, and red below 30%.
	/// </summary>
	public void updateHealthTint(){
		healthTint = Color.cyan;
		
		if (health<maxHealth*0.3f)
			healthTint = new Color(1f, 0.1f, 0);
		else if (health<maxHealth*0.6f)
			healthTint = new Color(1f, 0.66f, 0);
	}
	
	/// <summary>
	/// Does nothing while paused. Otherwise it runs countdowns, one-time setup, despawning behind
	/// the camera, the lifetime drain, and then either the once-only death handling or the living
	/// unit's regen, burn and weapon gating.
	/// </summary>
	protected virtual void Update(){
		
		if (_ROOT.instance.isPaused)
			return;
		
		if (invulDur>0)
			invulDur-=Time.deltaTime;
		
		if (!isDummy){
			// First frame after Awake or activate: starts the looping move sound, rolls enemy
			// drops and plays the ready sound for non-heroes.
			if (!isUnitInitialized){
				isUnitInitialized=true;
				
				if (audioMove!=null) {
					audioMove.loop=true;
					audioMove.Play();
				}
				
				if (isEnemy)
					isItemCarrier=calcDrops();
				
				if (audioReady!=null && !isHero){
					playRandomAudio(audioReady, clipsReady);
				}
			}
			
			if (disarmDuration>0)
				disarmDuration-=Time.deltaTime;
			
			Vector3 ppos = transform.position;
			
			// Enemies that pass behind originZ are removed without dying, so none of the kill
			// handling below runs for them.
			if (ppos.z<_ROOT.originZ && isDestroyedOverCam && isEnemy){
				StartCoroutine(deactivate(destroyOverCamDelay, isSpecial));
				return;
			}
			
			if (healthBar!=null){
				updateHealthTint();
				healthBar.transform.Find("Foreground").GetComponent<UISprite>().color = healthTint;
			}
			
			// Drains maxHealth evenly over maxLifeTime. For example, 200 health over 10 seconds
			// loses 20 per second. Once lifeTime drops past zero but is still above the -1 "unset"
			// value, the unit is killed outright.
			if (lifeTime>0){
				lifeTime-=Time.deltaTime;
				health -= maxHealth*(Time.deltaTime/maxLifeTime);
			}else if (lifeTime>-1 && health>0){
				health=0;
			}
			
			if (isDead){
				if (deathHandled)
					return;
				deathHandled=true;
				if (audioMove!=null)
					audioMove.Stop();
				
				if (blobShadow!=null)
					Utils.setActive(blobShadow.gameObject, false);
				
				if (audioDie!=null && !isAudioDieMuted && !isEnemy && EventControl.isSFXon){
					playRandomAudio(audioDie, clipsDie);
				}
				
				if (isEnemy){
					if (GUIHUD.instance!=null)
						GUIHUD.instance.addCombo();
					PlayerGroupControl.instance.totalExp+=exp;
					
					if (!isSpecial){
						// typeID indexes the per-type kill arrays, offset by 15 and 21 for the
						// quest ids, so enemies counted here need a valid non-negative typeID.
						if (QuestControl.instance.isValidToCheck(15+typeID)){
							QuestControl.instance.inRoundEnemiesDestroyed[typeID]++;
						}
						if (QuestControl.instance.isValidToCheck(21+typeID)){
							DataControl.dataPlayer["enemiesDestroyed"].list[typeID] = 
								new JSONObject(DataControl.dataPlayer["enemiesDestroyed"][typeID].n+1);
						}
					}
					
					if (lastHitter!=null && lastHitter.isVehicle && QuestControl.instance.isValidToCheck(27+lastHitter.typeID)){
						DataControl.dataPlayer["killsByVehicle"].list[lastHitter.typeID] = new JSONObject(DataControl.dataPlayer["killsByVehicle"][lastHitter.typeID].n+1); 
					}
					
					if (unitType=="SpecialLaserTurret"){
						if (QuestControl.instance.isValidToCheck(57)){
							QuestControl.instance.inRoundTurretsDestroyed++;
						}
						if (QuestControl.instance.isValidToCheck(67)){
							DataControl.dataPlayer.SetField("turretsDestroyed", new JSONObject(DataControl.dataPlayer["turretsDestroyed"].n+1));
						}
					}
					if (unitType=="SpecialRock"){
						if (QuestControl.instance.isValidToCheck(61)){
							QuestControl.instance.inRoundRocksDestroyed++;
						}
						if (QuestControl.instance.isValidToCheck(62)){
							DataControl.dataPlayer.SetField("rocksDestroyed", new JSONObject(DataControl.dataPlayer["rocksDestroyed"].n+1));
						}
					}
					
					
					if (QuestControl.instance.isValidToCheck(66)){
						DataControl.dataPlayer.SetField("enemyKills", new JSONObject(DataControl.dataPlayer.GetField("enemyKills").n+1));
					}
					
					if (GUIEndGame.gameResult!=null)
						GUIEndGame.gameResult.enemiesDefeated++;
				}
				
				if (burnDuration>0)
					burnDuration=0;
				if (goBurnFire!=null){
					goBurnFire.particleEmitter.emit=false;
				}

				// Asks DieEffectControl whether this death may show its explosion and sound.
				isDieEffectValid = DieEffectControl.instance.validateDieEffects(this);
				
				
				if (isDieEffectValid && !EventControl.isNoDyingParticle){
					if (isDefaultDeath){
						if (defaultExplosion==null){
							defaultExplosion = (GameObject)Instantiate(Prefabs.instance.pfParticle_Mongrel_dead, transform.position, transform.rotation);
							defaultExplosion.transform.parent = transform;
							Utils.multiplyParticleSize(defaultExplosion, unitScale);
						}
						defaultExplosion.particleSystem.Play(true);
					}
					
					if (audioDie!=null && !isAudioDieMuted && EventControl.isSFXon){
						playRandomAudio(audioDie, clipsDie);
					}
				}
				
				// Collider and weapon are turned off before drops spawn, so a dead unit no longer
				// takes hits or fires.
				gameObject.collider.enabled=false;
				isWeaponEnabled=false;
				
				if (dropGold>0 && Random.value <= dropGoldChance){
					dropItemGold(dropGold);
				}
				
				if (_dropHeal>0)
					dropItem("DROP_SHEAL", (int)_dropHeal);
				if (_dropVehicle>0)
					dropItem("DROP_VEHICLE", (int)_dropVehicle);
				if (_dropBomb>0)
					dropItem("DROP_BOMB", (int)_dropBomb);
				if (_dropHealBig>0)
					dropItem("DROP_LHEAL", (int)_dropHealBig);
				if (_dropMagnet>0)
					dropItem("DROP_MAGNET", (int)_dropMagnet);
				if (_dropRapid>0)
					dropItem("DROP_RAPID", (int)_dropRapid);
				if (_dropRevive>0)
					dropItem("DROP_REVIVE", (int)_dropRevive);
				if (_dropRhino>0)
					dropItem("DROP_RHINO", (int)_dropRhino);
				
				loadModel_die();
				
				// Pooled enemies hide after 1.01 seconds, leaving time for the explosion; special
				// enemies are destroyed instead.
				if (goModel!=null && isEnemy){
					StartCoroutine(deactivate(1.01f, isSpecial));
				}
				
				return;
			}else{
				// Mana regen overshoot is clamped to maxMana. Health needs no clamp here because
				// the health setter already clamps.
				if (healthRegenPerSecond>0 && health<maxHealth)
					health += healthRegenPerSecond*Time.deltaTime;
				if (manaRegen!=0 && mana<maxMana){
					mana += manaRegen*Time.deltaTime;
					if (mana>maxMana)
						mana = maxMana;
				}
				
				if (isHiden)
					burnDuration=0;
				
				// Burning deals burnDamage per second through takeDamage and shows fire only while
				// both values are positive. Hiding clears the remaining burn time.
				if (!isAllInvulnerable){
					if (burnDamage>0 && burnDuration>0){
						takeDamage(burnDamage*Time.deltaTime);
						burnDuration-=Time.deltaTime;
						
						if (goBurnFire==null && !EventControl.isNoBurnfire){
							goBurnFire = (GameObject)Instantiate(Prefabs.instance.pfBurnFire);
							goBurnFire.transform.position = transform.position;
							goBurnFire.transform.parent = transform;
						}
						if (goBurnFire!=null){
							goBurnFire.particleEmitter.emit=true;
						}
						
					}else{
						if (goBurnFire!=null){
							goBurnFire.particleEmitter.emit=false;
						}
					}
				}
				
				// The weapon fires only when the unit is visible and not disarmed, and attack
				// speed, damage and bullet speed are all positive.
				if (isHiden || 
				    disarmDuration>0 || attackSpeed<=0 || damage<=0 || bulletSpeed<=0)
					isWeaponEnabled=false;
				else
					isWeaponEnabled=true;
			}
		}
	}
	
	/// <summary>
	/// Restores a pooled unit to full health and lifetime and clears the death flags. It also
	/// resets isUnitInitialized, so the next Update re-rolls drops and replays the start sounds. It
	/// does nothing if the unit is already active.
	/// </summary>
	public virtual void activate(){
		if (isActivated)
			return;
		
		isUnitInitialized=false;
		health = maxHealth;
		lifeTime = maxLifeTime;
		isDead=false;
		deathHandled=false;
		collider.enabled=true;
		isWeaponEnabled=true;
		
		if (audioMove!=null){
			playRandomAudio(audioMove, clipsMove);
		}
		
		if (blobShadow!=null)
			Utils.setActive(blobShadow.gameObject, true);
		
		Utils.setActive(goModel, true);
		
		isActivated=true;
		afterActivation();
	}
	
	public virtual void afterActivation(){}
	
	/// <summary>
	/// With isDestroy, the model goes at once and the GameObject after delay. Otherwise the model
	/// hides now, and after delay the whole object is disabled, the explosion stopped and
	/// afterDeactivation called. isActivated is cleared first so activate can run again.
	/// </summary>
	public virtual IEnumerator deactivate(float delay = 1.01f, bool isDestroy=false){
		isActivated=false;
		
		if (isDestroy){
			if (goModel!=null && delay>0)
				Destroy(goModel);
			Destroy(gameObject, delay);
		}else{
			if (audioMove!=null){
				audioMove.Stop();
			}
			
			Utils.setActive(goModel, false);
			
			yield return new WaitForSeconds(delay);
			Utils.setActive(gameObject, false);
			
			if (defaultExplosion!=null){
				defaultExplosion.particleSystem.Stop(true);
			}
			
			afterDeactivation();
		}
	}
	
	public virtual void afterDeactivation(){}
	
	/// <summary>
	/// Shrinks the unit almost to nothing rather than disabling it, so its scripts keep running,
	/// and disables the collider. The hero in slot 0 also loses the active skill effect.
	/// </summary>
	public void hideSelf(){
		if (!isEnemy && !isVehicle)
			if (slotID==0){
				PlayerGroupControl.instance.removeActiveSkillEffect();
			}
		
		transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
		isHiden=true;
	}
	
	/// <summary>
	/// Dead units stay hidden unless forceThroughDeath is true. The scale is reset to exactly 1,
	/// not to any earlier scale.
	/// </summary>
	public void showSelf(bool forceThroughDeath=false){
		if (isDead && !forceThroughDeath)
			return;
		
		transform.localScale = new Vector3(1f, 1f, 1f);
		isHiden=false;
		isWeaponEnabled=true;
		
		if (wc!=null){
			wc.enabled=true;
		}
	}
	
	/// <summary>
	/// Removes the unit from the list of units whose death effects are playing whenever it is
	/// disabled, including after pooled deactivation.
	/// </summary>
	protected virtual void OnDisable(){
		DieEffectControl.instance.playingDieUnits.Remove(this);
	}

}
