/*
 * A player-driven vehicle unit built on BaseUnit, in one of four types: RHINO, TYPHON, DRAKE or
 * TITAN. Awake puts the inherited weapon at index 0 of wcs. loadModel then loads the sounds,
 * spawns the model, and for three types adds a second weapon at index 1 and fits it to the model.
 * Start attaches the vehicle to the player group, publishes it through the static instance and
 * isLive, and reads the saved travel distance for its type. Each unpaused frame, Update writes the
 * distance progress back for quests, turns the turret bone or tilts the body, and tears the
 * vehicle down a few frames after death.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

public class VehicleControl : BaseUnit
{
	// =================================================
	// VARIABLES
	// =================================================

	// Vehicle Type
	public const string VEHICLE_RHINO = "RHINO";
	public const string VEHICLE_TYPHON = "TYPHON";
	public const string VEHICLE_DRAKE = "DRAKE";
	public const string VEHICLE_TITAN = "TITAN";
	
	/// <summary>
	/// Index 0 is the inherited wc. Each addWeapon call appends, and weaponIndex stores the slot.
	/// </summary>
	public List<WeaponControl> wcs;
	
	public GameObject particleSpawn;
	
	public Transform weaponBone;
	public Transform hipBone;

	/// <summary>
	/// Both stay -1 until Start. startDistance is the global traveled distance at spawn, and
	/// savedStartDistance is the total stored for this type.
	/// </summary>
	public float startDistance = -1;
	public float savedStartDistance = -1;

	public float rhinoRegen = 3;

	/// <summary>
	/// Set in Start and cleared together with isLive when the vehicle is destroyed.
	/// </summary>
	public static VehicleControl instance;

	public Transform machineGunBone;

	public static bool isLive = false;

	// =================================================
	// LIFECYCLE
	// =================================================

	protected override void Awake ()
	{	
		base.Awake ();

		isVehicle = true;

		wcs = new List<WeaponControl>();
		// Must run after base.Awake, which is called first, so index 0 holds the unit's own weapon
		// before any weapon is added.
		wcs.Add(wc);
		
		// The prefab must have a child named "ParticleSpawn"; otherwise .gameObject throws.
		particleSpawn = transform.Find("ParticleSpawn").gameObject;
	}

	// =================================================
	// KEY FUNCTIONS
	// =================================================

	public WeaponControl addWeapon(string weaponType, float dmg = 10f, float rof = 1f, 
	                               float bulletSpeed = 50f, int wLvl = 1)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Prefabs.instance.pfWeapon);
		WeaponControl wc = go.GetComponent<WeaponControl>();
		
		wc.transform.parent = transform;
		wc.transform.position = transform.position;
		
		wc.weaponType = weaponType;
		wc.weaponOwner = gameObject;
		
		wc.isAutoUpdateOnOwner = false;
		
		wc.damage = dmg;
		wc.attackSpeedMult = rof;
		
		wc.bulletSpeed = bulletSpeed;
		
		wc.weapLevel = wLvl;
		
		// Read before Add, so the value equals the new weapon's position in wcs.
		wc.weaponIndex = wcs.Count;
		wcs.Add(wc);
		
		return wc;	
	}


	protected override void loadModel()
	{
		base.loadModel();

		// Each sound is assigned only while unset, so a repeated call adds no extra AudioSource
		// components.
		if (audioDie == null) {
			audioDie = Utils.assignSound(gameObject, out clipsDie, DataControl.dataSounds["vehicles"][unitType]["die"]);
		}
		if (audioReady == null) {
			audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["vehicles"][unitType]["ready"]);
		}
		if (audioAttack == null) {
			audioAttack = Utils.assignSound(gameObject, out clipsAttack, DataControl.dataSounds["vehicles"][unitType]["attack"]);
		}
		if (audioMove == null) {
			audioMove = Utils.assignSound(gameObject, out clipsMove, DataControl.dataSounds["vehicles"][unitType]["move"]);
		}

		switch(unitType)
		{
		case VEHICLE_RHINO:
			goModel = (GameObject)GameObject.Instantiate(Prefabs.instance.pfRhino);
			break;

		case VEHICLE_TYPHON:
			goModel = (GameObject)GameObject.Instantiate(Prefabs.instance.pfTyphon);
			hipBone = goModel.transform.Find("Model/TPT_root/jnt_up/jnt_rotate").transform;
			machineGunBone = goModel.transform.Find("Model/TPT_root/jnt_up/jnt_rotate_02/MachineGun1").transform;

			// The autocannon hits for a quarter of the unit's damage, fires at 8 times its attack
			// speed and shoots bullets at 1.5 times its speed.
			addWeapon("AUTOCANNON", damage/4, attackSpeed * 8.0f, bulletSpeed * 1.5f, 1);

			if (audioAttack2 == null) {
				audioAttack2 = Utils.assignSound(gameObject, out clipsAttack2, DataControl.dataSounds["vehicles"][unitType]["attack2"]);
			}

			wcs[0].transform.localPosition = new Vector3(wcs[0].transform.localPosition.x, 0.72f, 5.5f);
			healthBar.transform.localScale *= 1.4f;

			// The weapon is inserted between the machine-gun bone and the bone's former parent.
			// The bone then follows the weapon, gets its position, and is tilted 5 degrees on x.
			wcs[1].transform.parent = machineGunBone.parent;
			machineGunBone.parent = wcs[1].transform;
			wcs[1].transform.position = wcs[1].transform.parent.transform.position;
			wcs[1].transform.rotation = wcs[1].transform.parent.transform.rotation;
			machineGunBone.position = machineGunBone.parent.position;
			machineGunBone.rotation = Quaternion.Euler(machineGunBone.parent.rotation.eulerAngles.x - 5f, machineGunBone.parent.rotation.eulerAngles.y, 
			                                           machineGunBone.parent.rotation.eulerAngles.z);
			break;
			
		case VEHICLE_DRAKE:
			goModel = (GameObject)GameObject.Instantiate(Prefabs.instance.pfDrake);
			hipBone = goModel.transform.Find("Model/root/jnt_rotate").transform;
			
			addWeapon("CRUISEMISSILE", damage, attackSpeed * 0.7f, bulletSpeed * 0.7f, 3);
			
			if (audioAttack2 == null) {
				audioAttack2 = Utils.assignSound(gameObject, out clipsAttack2, DataControl.dataSounds["vehicles"][unitType]["attack2"]);
			}

			// Takes x and z from the main weapon and only raises the missile launcher to a height
			// of 1.5.
			wcs[1].transform.localPosition = new Vector3(wcs[0].transform.localPosition.x, 1.5f, wcs[0].transform.localPosition.z);
			break;
			
		case VEHICLE_TITAN:
			goModel = (GameObject)GameObject.Instantiate(Prefabs.instance.pfTitan);
			hipBone = goModel.transform.Find("Model/TiM_Ctrl_Main/root/jnt_rotate").transform;

			wcs[0].transform.localPosition = new Vector3(wcs[0].transform.localPosition.x, 0.5f, 1.5f);
			// Bullet speed comes from the SOLDIER hero data instead of this unit, scaled by 1.2.
			addWeapon("TITANMISSILE", damage, attackSpeed * 2f, DataControl.dataHeroes["SOLDIER"]["bulletSpeed"].n * 1.2f, 5);
			
			if (audioAttack2 == null) {
				audioAttack2 = Utils.assignSound(gameObject, out clipsAttack2, DataControl.dataSounds["vehicles"][unitType]["attack2"]);
			}

			wcs[1].bulletExplodeChance = 1.0f;
			wcs[1].transform.localPosition = new Vector3(wcs[1].transform.localPosition.x, 4, -0.7f);
			break;
		}
		
		if (goModel) {
			// The model sits 0.5 below the unit's origin and moves with it once parented.
			goModel.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
			goModel.transform.parent = transform;
		}

		if (blobShadow != null) {
			// Keeps the shadow's size proportional to unitScale.
			blobShadow.localScale = oriBlobShadowScale * unitScale;
		}
	}
	
	// =================================================
	// LIFECYCLE
	// =================================================
	
	protected override void Start ()
	{
		base.Start();
		
		isLive = true;
		instance = this;
		invulDur = 1.5f;
		// The death clip is instead passed to PlayerGroupControl in Update.
		isAudioDieMuted = true;

		startDistance = DataControl.currentTraveledDistance;

		// The vehicle is snapped to the group before the group is moved to z 5. As a child, the
		// vehicle moves along with the group.
		transform.parent = PlayerGroupControl.instance.transform;
		transform.position = PlayerGroupControl.instance.transform.position;
		PlayerGroupControl.instance.transform.position = new Vector3(PlayerGroupControl.instance.transform.position.x, PlayerGroupControl.instance.transform.position.y, 5.0f);
		
		switch(unitType)
		{
		case VEHICLE_TYPHON:
			wc.weaponType = VEHICLE_TYPHON;
			// The vehicleDistance slots are 0 for TYPHON, 1 for DRAKE, 2 for TITAN and 3 for
			// RHINO. Update writes only slots 0 to 2.
			savedStartDistance = DataControl.dataPlayer["vehicleDistance"][0].n;
			// The turret types rest at the hip bone's spawn rotation. RHINO instead keeps the
			// body's rotation, because it tilts its whole body.
			oriRotation = hipBone.rotation;
			break;
			
		case VEHICLE_DRAKE:
			wc.weaponType = VEHICLE_DRAKE;
			savedStartDistance = DataControl.dataPlayer["vehicleDistance"][1].n;
			oriRotation = hipBone.rotation;
			break;
			
		case VEHICLE_TITAN:
			wc.weaponType = VEHICLE_TITAN;
			savedStartDistance = DataControl.dataPlayer["vehicleDistance"][2].n;
			oriRotation = hipBone.rotation;
			break;
			
		case VEHICLE_RHINO:
			savedStartDistance = DataControl.dataPlayer["vehicleDistance"][3].n;
			rhinoRegen = 3f;
			oriRotation = transform.rotation;
			rhinoRotLeft = Quaternion.Euler(oriRotation.eulerAngles.x, oriRotation.eulerAngles.y, oriRotation.eulerAngles.z - 30);
			rhinoRotRight = Quaternion.Euler(oriRotation.eulerAngles.x, oriRotation.eulerAngles.y, oriRotation.eulerAngles.z + 30);
			CameraControl.instance.isFollowingRhino = true;
			break;
		}
	}
	
	protected override void Update ()
	{
		// Returning before base.Update freezes the unit's own logic along with the vehicle logic
		// while paused.
		if (_ROOT.instance.isPaused) {
			return;
		}

		base.Update ();

		// vehicleDeathHandled makes the explosion, cooldown and RHINO bomb run once, however long
		// isDead stays true.
		if (isDead && !vehicleDeathHandled) {
			vehicleDeathHandled = true;

			PlayerGroupControl.instance.vehicleActivationCooldown = 1f;

			destroyFrames = 2;
			PlayerGroupControl.instance.invulDur += 1;
			PlayerGroupControl.instance.playAnimVehicleExplosion(unitScale, audioDie.clip);

			if (unitType == VEHICLE_RHINO) {
				PlayerGroupControl.instance.skc.skillBombAll(0f);
			}
		}
		// destroyFrames is -1 when idle. Death sets it to 2 and decrements it in the same frame to
		// 1; the next frame makes it 0, and the frame after that runs the teardown.
		if (destroyFrames > 0) {
			destroyFrames --;
		} else if (destroyFrames > -1) {
			isLive = false;
			instance = null;

			PlayerGroupControl.instance.showHeroes();
			
			Destroy(gameObject);
		}
		
		switch(unitType)
		{
		case VEHICLE_TYPHON:
			if (QuestControl.instance.isValidToCheck(12)) {
				// Stored total plus distance covered since spawn. With saved 100, spawn at 500 and
				// current 650, it writes 250.
				DataControl.dataPlayer["vehicleDistance"].list[0] = new JSONObject(savedStartDistance + (DataControl.currentTraveledDistance - startDistance));
			}

			if (PlayerGroupControl.instance.isJoystickDown) {
				// While steering, the turret turns toward the pointer within a 60-degree front
				// arc. Otherwise it eases back to its resting rotation.
				Utils.smoothRotateToPoint(hipBone.gameObject, _ROOT.movementPointer.transform.position, 5f, 60f);
			} else {
				Utils.smoothRotateToRotation(hipBone.gameObject, oriRotation, 10f);
			}
			break;
			
		case VEHICLE_DRAKE:
			if (QuestControl.instance.isValidToCheck(13)) {
				DataControl.dataPlayer["vehicleDistance"].list[1] = new JSONObject(savedStartDistance + (DataControl.currentTraveledDistance - startDistance));
			}

			if (PlayerGroupControl.instance.isJoystickDown) {
				Utils.smoothRotateToPoint(hipBone.gameObject, _ROOT.movementPointer.transform.position, 5f, 60f);
			} else {
				Utils.smoothRotateToRotation(hipBone.gameObject, oriRotation, 10f);
			}
			break;
			
		case VEHICLE_TITAN:
			if (QuestControl.instance.isValidToCheck(14)) {
				DataControl.dataPlayer["vehicleDistance"].list[2] = new JSONObject(savedStartDistance + (DataControl.currentTraveledDistance - startDistance));
			}
			
			if (PlayerGroupControl.instance.isJoystickDown) {
				Utils.smoothRotateToPoint(hipBone.gameObject, _ROOT.movementPointer.transform.position, 5f, 60f);
			} else {
				Utils.smoothRotateToRotation(hipBone.gameObject, oriRotation, 10f);
			}
			break;
			
		case VEHICLE_RHINO:
			if (PlayerGroupControl.instance.isJoystickDown) {
				// The body banks by disX*28 degrees on z, so a disX of 0.5 tilts it 14 degrees.
				Utils.smoothRotateToRotation(gameObject, Quaternion.Euler(oriRotation.eulerAngles.x, 
				                                                          oriRotation.eulerAngles.y, 
				                                                          oriRotation.eulerAngles.z - PlayerGroupControl.instance.disX * 2 * 14f), 2f);
			} else {
				Utils.smoothRotateToRotation(gameObject, oriRotation, 4f);
			}
			break;
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (unitType == VEHICLE_RHINO) {
			BaseUnit bu;
			if ((bu = col.GetComponent<BaseUnit>()) != null && bu.isEnemy) {
				// Deals the enemy's full maxHealth as "DAMAGE_PURE", credited to the main weapon.
				bu.takeDamage(bu.maxHealth, wc, 0f, 0f, "DAMAGE_PURE");
			}
		}
	}

	protected override void OnDisable() {
		base.OnDisable();
		// Runs for every type; the flag is set only for RHINO.
		CameraControl.instance.isFollowingRhino = false;
	}

	// =================================================
	// VARIABLES (PRIVATE)
	// =================================================
	
	private Quaternion rhinoRotLeft, rhinoRotRight, oriRotation;
	private bool vehicleDeathHandled;

	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// -1 means no teardown is scheduled. See Update for the countdown.
	/// </summary>
	private int destroyFrames = -1;
}
