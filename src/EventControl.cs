/*
 * Sets up the level's shared runtime state and object pools, then turns each map entry into an
 * EventItem. Awake clears static flags left from a previous run and creates one enemy pool per
 * entry in DataControl.dataEnemies and one bullet pool per bullet type, each seeded with 10
 * inactive objects. It also derives the performance flags and the quality level from isHDon. Start
 * then builds one EventItem child under the "Events" object for each entry of DataControl.dataMap,
 * and assigning its eventData makes the item parse itself. Pools hand out objects from the front
 * of each list and grow only when a request asks for more than is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake; EventItem reaches the pools, eventItems and respawnRate through it.
	/// </summary>
	public static EventControl instance;
	
	public static bool isHDon = true;
	
	public static bool isBGMon = true;
	public static bool isSFXon = true;
	public static bool isVIBon = true;
	
	/// <summary>
	/// Set by EventItem when a boss enemy spawns; while true, enemy events for unit types other
	/// than 0, 1 and 2 are held back.
	/// </summary>
	public static bool isBossAlive = false;
	
	public static string[] eventTypes = {"Spawn Enemy", "Change Speed", "Spawn Special"};
	public static string[] formations = {"Straight", "V", "Slash"}; 
	/// <summary>
	/// Enemies spawn at this Z plus offsets, and rocks spawn 10 units nearer.
	/// </summary>
	public static float spawnDistance = 80;							// spawning Z position
	
	public List<EventItem> eventItems;
	public GameObject eventContainer;
	
	
	// Object Pooling vars
	public GameObject objectPoolContainer;
	/// <summary>
	/// Indexed by unit type, which is the DataControl.dataEnemies index; each inner list holds
	/// inactive enemies ready to hand out.
	/// </summary>
	public List<List<EnemyControl>> enemyPool;
	public List<EnemyControl> aliveEnemies;
	/// <summary>
	/// Indexed by bullet type, matching the order of WeaponControl.bulletTypes.
	/// </summary>
	public List<List<GameObject>> bulletPool;
	public GameObject goPoolManager;
	/// <summary>
	/// These counters run across all types, so each pooled object gets a distinct poolID within
	/// this instance.
	/// </summary>
	private int bulletPoolID = 0;
	private int unitPoolID = 0;
	
	// PERF OPT Flags
	public static bool isNoImpactParticle = true;
	public static bool isNoGeneralImpactParticle = false;
	public static bool isNoDyingParticle = false;
	public static bool isNoProjectileParticle = false;
	public static bool isNoShadow = false;			// disable shadow if true
	public static bool isNoBurnfire = false;
	public static bool isNoHDBullet = false;
	public static bool isNoHeroAnimBlend = false;
	
	public static bool isSkipping = false;			// flag used for resetting event on restart
	
	public static bool isAllCreepHovering = false;		// Cheat, all creeps are playing spawn hover anim
	
	/// <summary>
	/// EventItem divides repeat delays by this, except for unit types 15 to 17: with 2, a delay of
	/// 10 becomes 5.
	/// </summary>
	public float respawnRate = 1f;					// how many times faster does stuff spawn

	void Awake() {
		instance = this;
		
		ParticleControl.nParticles_Mongrel = 0;
		ParticleControl.nParticles_Defiler = 0;
		
		eventContainer = new GameObject();
		eventContainer.name = "Events";
		
		// These statics outlive scene reloads, so they are reset here before any EventItem starts
		// checking them.
		EventControl.isSkipping = false;
		VehicleControl.isLive = false;
		EventControl.isBossAlive = false;
		DropControl.vehicleDropCount = 0;
		
		// Object Pooling Manager
		objectPoolContainer = new GameObject();
		objectPoolContainer.name = "ObjectPoolContainer";
		// Objects to pool - ENEMIES
		enemyPool = new List<List<EnemyControl>>();
		for (int i=0; i<DataControl.dataEnemies.list.Count; i++) {
			List<EnemyControl> anUnitPool = new List<EnemyControl>();
			enemyPool.Add(anUnitPool);
			addEnemiesToPool(i, 10);
		}
		aliveEnemies = new List<EnemyControl>();
		
		
		// Objects to pool - BULLETS
		bulletPool = new List<List<GameObject>>();
		for (int i=0; i<WeaponControl.bulletTypes.Count; i++) {
			List<GameObject> aBulletPool = new List<GameObject>();
			bulletPool.Add(aBulletPool);
			addBulletsToPool(i, 10);
		}
		
		// TEMP Mobile Performance Optimization
		EventControl.isNoGeneralImpactParticle = !EventControl.isHDon;
		EventControl.isNoDyingParticle = !EventControl.isHDon;
		EventControl.isNoShadow = !EventControl.isHDon;
		EventControl.isNoBurnfire = !EventControl.isHDon;
		EventControl.isNoHDBullet = !EventControl.isHDon;
		EventControl.isNoHeroAnimBlend = !EventControl.isHDon;
		
        // Update QualitySettings
        if (EventControl.isHDon && QualitySettings.currentLevel != QualityLevel.Fast) {
			QualitySettings.currentLevel = QualityLevel.Fast;
		}
        if (!EventControl.isHDon && QualitySettings.currentLevel != QualityLevel.Fastest) {
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}
	}
	
	// Pool Bullets
	public List<GameObject> addBulletsToPool(int bulletType, int quantity = 1) {
		// Each new bullet is stored in the pool and also returned, so the returned objects are
		// still in the pool list.
		List<GameObject> toReturn = new List<GameObject>();
		for (int i=0; i<quantity; i++) {
			GameObject newBullet = (GameObject) Object.Instantiate(Prefabs.instance.pfBullet);
			newBullet.transform.parent = _ROOT.bulletContainer.transform;
			BulletControl bc = newBullet.GetComponent<BulletControl>();
			bc.poolID = this.bulletPoolID;
			bc.gameObject.name = "Bullet_" + WeaponControl.bulletTypes[bulletType] + " " + this.bulletPoolID;
			bc.bulletTypeID = bulletType;
			bulletPool[bulletType].Add(newBullet);
			toReturn.Add(newBullet);
			// Bullets are created inactive, so the pool only holds ones waiting to be used.
			newBullet.SetActive(false);
			this.bulletPoolID++;
		}
		return toReturn;
	}
	
	public List<GameObject> getAvailableBullets(int bulletType, int quantity = 1) {
		// Tops the pool up to exactly the requested count: with 3 stored and 5 asked, 2 are made,
		// all 5 are taken and the pool is left empty.
		if (bulletPool[bulletType].Count < quantity) {
			addBulletsToPool(bulletType, quantity - bulletPool[bulletType].Count);
		}
		List<GameObject> toReturn = new List<GameObject>();
		toReturn.AddRange(bulletPool[bulletType].GetRange(0, quantity));
		// Bullets that are handed out leave the pool list. A negative quantity makes GetRange
		// throw ArgumentOutOfRangeException.
		bulletPool[bulletType].RemoveRange(0, quantity);
		return toReturn;
	}
	
	
	// Pool Enemies
	public List<EnemyControl> addEnemiesToPool(int unitType, int quantity = 1) {
		List<EnemyControl> toReturn = new List<EnemyControl>();
		
		for (int i=0; i<quantity; i++) {
			GameObject newEnemy = (GameObject) Object.Instantiate(Prefabs.instance.pfEnemy);
			newEnemy.transform.parent = _ROOT.enemyContainer.transform;
			EnemyControl ec = newEnemy.GetComponent<EnemyControl>();
			ec.poolID = this.unitPoolID;
			// Each enemy takes its properties from the data entry for its type, set once when it
			// is pooled.
			ec.unitProps = DataControl.dataEnemies[unitType];
			ec.unitTypeID = unitType;
			enemyPool[unitType].Add(ec);
			toReturn.Add(ec);
			// Deactivated through NGUITools, and spawnEnemy reactivates it the same way.
			NGUITools.SetActive(newEnemy, false);
			this.unitPoolID++;
		}

		return toReturn;
		
	}
	
	/// <summary>
	/// Uses the same grow-then-take rule as getAvailableBullets, over the pool of one unit type.
	/// </summary>
	public List<EnemyControl> getAvailableEnemies(int unitType, int quantity = 1) {
		if (enemyPool[unitType].Count < quantity) {
			addEnemiesToPool(unitType, quantity - enemyPool[unitType].Count);
		}
		List<EnemyControl> toReturn = new List<EnemyControl>();
		toReturn.AddRange(enemyPool[unitType].GetRange(0, quantity));
		enemyPool[unitType].RemoveRange(0, quantity);
		return toReturn;
	}
	
	
	void Start () {
		eventItems = new List<EventItem>();
		
        foreach(JSONObject anEvent in DataControl.dataMap.list) {
			EventItem thisEvent = new GameObject().AddComponent<EventItem>();
			this.eventItems.Add(thisEvent);
			thisEvent.transform.parent = this.eventContainer.transform;
			// eventType must be 0 to 2 because it indexes eventTypes; only spawn-enemy events (0)
			// add the enemy type name, which is looked up in DataControl.dataEnemies.
			thisEvent.gameObject.name = anEvent["eventID"].n + " " + eventTypes[(int)anEvent["eventType"].n] + " " +
										(anEvent["eventType"].n == 0 ? DataControl.dataEnemies[(int)anEvent["unitType"].n]["unitType"].str : "");
			// Setting eventData runs processEvent, so the item's fields and first startDistance
			// are ready before its first Update.
			thisEvent.eventData = anEvent;
		}
	}
	
	void Update () {
	}
}
