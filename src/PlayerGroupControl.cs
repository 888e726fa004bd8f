using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Moves the hero group toward a shared movement pointer, keeps up to three heroes in fixed slots,
/// counts down item, vehicle and shield timers each frame, and decides when the run ends. Awake
/// publishes the component through the static instance field, and several methods here reach it
/// through that field.
/// </summary>
public class PlayerGroupControl : MonoBehaviour
{

	public float invulDur ;
	
	/// <summary>
	/// Three fixed slots: index 0 is the leader, 1 sits on the left and 2 on the right. Empty slots
	/// stay null, so the loops over this list check for null and usually for isDead.
	/// </summary>
	public List<PlayerControl> chars ;
	
	/// <summary>
	/// Reset to 0 in Start. Being static, it is shared by every instance.
	/// </summary>
	public static int score;
	public int comboLevel = 1;
	public bool isDead = false;
	public Camera navCam;
	
	public float maxSpeed;
	
	public static PlayerGroupControl instance;
	
	public GameObject particleHeal;
	
	public float healthMultTeam = 1.0f;
	public float attackSpeedTeam = 1.0f;
	public float damageMultTeam = 1.0f;
	public float vehicleLifeTimeMult = 1.0f;
	public float medkitHealMult = 1.0f;
	
	public float reviveDuration = -1.0f;

	public SkillControl skc;
	
	public List<PlayerControl> dyingHeroes;
	
	/// <summary>
	/// Backing field for itemROFmult. Its getter hides this value and returns 1 while any vehicle
	/// is live.
	/// </summary>
	float _itemROFmult = 1.0f;
	public float itemROFdur ;
	public float itemRhinoDur ;
	public float itemFinalRunDur ;
	public bool itemFinalRunUsed ;
	public float itemMagnetDur;
	
	public float vehicleActivationCooldown;
	
	public UISprite spriteBlackOut;
	
	public JSONObject charsProps;
	
	public GameObject goShield;
	public GameObject lootZone;
	/// <summary>
	/// Backing field for goldPickRangeMult. The setter scales lc from goldPickRangeOri, which Start
	/// captures, so the setter depends on Start having run.
	/// </summary>
	protected float _goldPickRangeMult = 1f;
	public float goldDropMult = 1f;
	public LootControl lc;
	public Vector3 goldPickRangeOri;
	public float heroHSpace = 0.8f;
	
	public float totalExp;
	public AudioSource audioDieVehicle;
	
	//GUI skill
	UILabel btnSkillLabel;
	public UISprite progSkillBG;
	public UILabel progSkillLabel;
	
	//ignore pain
	public float ignorePainRate = 0.0f;
	public float ignorePainDuration = 0.0f;
	/// <summary>
	/// Counted down once per frame while the shield object is active. disableShield sets it back to
	/// 0.
	/// </summary>
	public int shieldDamageFrames = 0;
	
	/// <summary>
	/// Makes setHealthMultTeam refill the living heroes on its first call only.
	/// </summary>
	private bool isHealthMultTeamSetOnce = false;
	public float disX;
	public float disZ;
	/// <summary>
	/// Update counts this down from 2 to 1 to 0, and on the third call it sees 0. It then drops it
	/// to -1 and runs the roundsPlayed quest check once. This happens before the pause check, so
	/// paused frames count too.
	/// </summary>
	int queuedCheckRoundPlayed = 2;
	
	public TweenAlpha progSkillTwnAlpha;
	public TweenAlpha progSkillLabelTwnAlpha;
	
	public float frameTravelDistance;
	/// <summary>
	/// SmoothDamp keeps its running speed in velocity and velocityPointer. They must live across
	/// frames, or the smoothing restarts every frame.
	/// </summary>
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocityPointer = Vector3.zero;
	public float movementSmoothTime = 0.1f;
	public float senRate = 1f;
	bool isNewRecordShown = false;
	bool isFlashingSkill = false;
	public GameObject vehicleExplosion;
	
	/// <summary>
	/// Set to 1 when the last hero dies. Update skips one frame on it before it shows the end
	/// screen.
	/// </summary>
	int delayEndGame = 0;
	
	bool isJetZoomedOri = false;
	
	public bool isOnRhino = false;
	
	public GameObject goSkipVehicle;
	/// <summary>
	/// A skip ends when the traveled distance reaches skipTargetDistance. During the last
	/// skipDecenDistance units before that, the jet descends and the ground speed eases back down.
	/// A value of -1 means no skip is running.
	/// </summary>
	float skipDecenDistance = 50f;
	public float skipTargetDistance = -1f;
	public float skipSpeedMult = 1f;
	
	bool isJetFlyingAway = false;
	
	public bool isJoystickDown;
	
	public static int metterCount;

	// Use this for initialization
	void Awake ()
	{	
		instance = this;
		// Pre-filled with three nulls so addChar can assign chars[1] or chars[2] directly, even
		// while an earlier slot is still empty.
		chars = new List<PlayerControl>() {null, null, null};
		particleHeal = transform.Find("Heal").gameObject;
		
		
		// Starts the run's distance at zero. Update adds each frame's travel to it.
		DataControl.currentTraveledDistance = 0f;

		skc = gameObject.GetComponent<SkillControl>();
		
		lootZone = transform.Find("LootZone").gameObject;
		
		dyingHeroes = new List<PlayerControl>();
		
		
		// The HUD references are fetched only when a HUD exists. Update reaches them only behind
		// GUIHUD.instance checks.
		if(GUIHUD.instance != null)
		{
			spriteBlackOut = GameObject.Find("SpriteBlackOut").GetComponent<UISprite>();
			progSkillBG = GUIHUD.instance.progSkill.transform.Find("Background").GetComponent<UISprite>();
			progSkillTwnAlpha = progSkillBG.GetComponent<TweenAlpha>();			
			progSkillLabel = GUIHUD.instance.progSkill.transform.Find("Label").GetComponent<UILabel>();
			progSkillLabelTwnAlpha = progSkillLabel.GetComponent<TweenAlpha>();
			
		}
		
		
	}
	
	/// <summary>
	/// Counts the non-null slots. Dead heroes still count, because this checks only for null.
	/// </summary>
	public int getActualCharsCount()
	{
		int charsCount = 0;
		
		for(int h = 0; h < chars.Count; h++)
		{
			if(chars[h] != null)
			{
				charsCount++;
			}
		}
		return charsCount;
	}
	
	/// <summary>
	/// Always stores the multiplier. Only the first call also sets every living hero's health to
	/// its maxHealth; later calls just store the value.
	/// </summary>
	public void setHealthMultTeam(float val)
	{
		healthMultTeam = val;
		
		if(!isHealthMultTeamSetOnce)
		{
			isHealthMultTeamSetOnce = true;
			
			for(int b = 0; b < chars.Count; b++)
			{
				if(chars[b] != null && !chars[b].isDead)
				{
					chars[b].health = chars[b].maxHealth;
				}
			}
			
			
		}
	}
	
	public float itemROFmult
	{
		get{
			if(VehicleControl.isLive)
				return 1f;
			return _itemROFmult;
		}
		set{_itemROFmult = value;}
	}
	
	/// <summary>
	/// The die sound plays only while SFX are on. Its AudioSource is added once and then reused.
	/// Any explosion still alive is destroyed first, so at most one exists. Its particles are
	/// scaled by vehicleScale times 5 (a scale of 1.5 gives 7.5), and it is removed after 2
	/// seconds.
	/// </summary>
	public void playAnimVehicleExplosion(float vehicleScale, AudioClip audioDieClip)
	{
		if(EventControl.isSFXon)
		{
			if(audioDieVehicle == null)
			{
				audioDieVehicle = gameObject.AddComponent<AudioSource>();
				audioDieVehicle.minDistance = 50;
				audioDieVehicle.bypassEffects = true;				
				audioDieVehicle.priority = 255;
			}
			
			audioDieVehicle.clip = audioDieClip;
			audioDieVehicle.Play();
			
		}
		
		
		if(vehicleExplosion != null)
			UnityEngine.Object.Destroy(vehicleExplosion);
		vehicleExplosion = UnityEngine.Object.Instantiate(Prefabs.instance.pfParticle_Mongrel_dead, transform.position, transform.rotation) as GameObject;
		Utils.multiplyParticleSize(vehicleExplosion, vehicleScale * 5.0f);
		vehicleExplosion.transform.parent = GroundSlide.instance.enemyContainer.transform;
		UnityEngine.Object.Destroy(vehicleExplosion, 2.0f);
	}
	
	public float goldPickRangeMult{
		get{
			return _goldPickRangeMult;
		}
		// Rescales the loot trigger each time, always from the size captured in Start. Repeated
		// sets therefore don't compound: 2 and then 1.5 ends at 1.5 times the original.
		set{
			_goldPickRangeMult = value;
			lc.transform.localScale = goldPickRangeOri * _goldPickRangeMult;
		}
	}
	
	public JSONObject getHero(string heroName){
		
		return DataControl.dataHeroes[heroName];
	}
	
	void Start ()
	{
		// The stored sensitivity times 3 becomes the factor that maps touch hit points to the
		// container position in Update.
		senRate = DataControl.dataPlayer["sensivity"].n * 3f;
		
		Utils.setActive(goShield, false);		
		metterCount = 0;
		Input.multiTouchEnabled = false;			
		score = 0;
		// Captured before any multiplier is applied, so goldPickRangeMult always scales from the
		// unmodified size.
		goldPickRangeOri = lc.transform.localScale;			
		
		for(int h = 0; h < GUIHero.instance.teamSlots.Count; h++)
		{
			
			// A negative team slot value means the slot is empty. A non-negative value indexes
			// HERO_TYPES, and the hero goes into the same slot h, so an empty slot h leaves
			// chars[h] null.
			if(GUIHero.instance.teamSlots[h] >= 0)
				addChar(getHero(WeaponControl.HERO_TYPES[GUIHero.instance.teamSlots[h]]), h);
		}
		
		// Assumes slot 0 was filled above. The leader's mana and state drive the skill bar in
		// Update.
		chars[0].isLeader = true;
		
		//skill icon
		if(GUIHUD.instance != null)
		{
			UISprite icon = GUIHUD.instance.progSkill.transform.Find("Icon").GetComponent<UISprite>();
			// The icon is chosen by the leader's heroID. Hero 1 is nudged to x = -1, and every
			// other hero is centred at 0.
			icon.spriteName = DataControl.classIcons[chars[0].heroID];
			icon.MakePixelPerfect();
			icon.transform.localScale *= 0.8f;
			if(chars[0].heroID == 1)
			{
				icon.transform.localPosition = new Vector3(-1.0f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else{
				icon.transform.localPosition = new Vector3(0.0f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		
		// Starts the pointer on the group, so the first SmoothDamp in Update has no distance to
		// cover.
		_ROOT.movementPointer.transform.position = transform.position;
	}
	
	public void showHeroStats()
	{
		for(int b = 0; b < chars.Count; b++)
		{
			if(chars[b] != null && GUIHUD.instance != null)
			{
				// Shows rounded health for each slot's HUD button. For example, 57.6 of 100 is
				// shown as "58/100".
				GUIHUD.instance.heroButtons[b].text = Mathf.Round(chars[b].health).ToString() + "/" + Mathf.Round(chars[b].maxHealth);
			}
		}
	}
	
	/// <summary>
	/// The order of steps matters. Touch input and the container run even while paused. The pause
	/// check, camera zoom, end-game delay and death each return early and skip everything after
	/// them: movement, item timers, distance, skill UI, pointer clamping and formation.
	/// </summary>
	void Update ()
	{
		showHeroStats();
		
		if(queuedCheckRoundPlayed > 0)
		{
			queuedCheckRoundPlayed--;
		}else if(queuedCheckRoundPlayed == 0)
		{
			queuedCheckRoundPlayed--;
		
		if(QuestControl.instance.isValidToCheck(2))
			{
				DataControl.dataPlayer.SetField("roundsPlayed", new JSONObject(DataControl.dataPlayer.GetField("roundsPlayed").n + 1));
			}
		}
		
		Ray ray = navCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		// A press starts dragging only when the ray from navCam through the touch hits a collider.
		bool isHit = Physics.Raycast(ray, out raycastHit);
		if(isHit && Input.GetMouseButtonDown(0))
		{
			isJoystickDown = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// On release the pointer is moved back under the root object, so it stops following
			// the container.
			_ROOT.movementPointer.transform.parent = _ROOT.instance.transform;
			isJoystickDown = false;
		}
		
		// This runs before the pause check, so the container follows the finger even while paused.
		// It follows only a frame whose cast hits; off the touch area it stays where it was.
		if(isJoystickDown && isHit)
		{
			_ROOT.playerContainer.transform.position = new Vector3(raycastHit.point.x * senRate * 1.5f, _ROOT.playerContainer.transform.position.y, raycastHit.point.z * senRate * 3.5f);	
		}
		
		if(_ROOT.instance.isPaused)
			return;
		
		
		if(invulDur > 0){
			invulDur -= Time.deltaTime;
		}
		
		List<PlayerControl> aliveHeroes = getAliveHeroes();
		
		// Records the distance at which the team first drops to one living hero. Any frame with a
		// different count resets it to -1.
		if(aliveHeroes.Count == 1)
		{
			if(QuestControl.instance.soloStartDistance < 0)
				QuestControl.instance.soloStartDistance = DataControl.currentTraveledDistance;
		}else{
			QuestControl.instance.soloStartDistance = -1;
		}
		
		// While the rhino runs from a used final run, the group is kept alive even if every hero
		// is dead.
		if(itemRhinoDur > 0f && itemFinalRunUsed)
		{
			isDead = false;	
		}
		else if(aliveHeroes == null || aliveHeroes.Count == 0){
			if(!isDead)
			{
				// Set only on the change from alive to dead, so delayEndGame is armed once per
				// death.
				isDead = true;
				delayEndGame = 1;
			}
		}else{
			isDead = false;
		}
		
		if(CameraControl.instance.zoomTarget != null)
		{
			// While the camera is zooming on a target, this frame skips the cooldowns, movement,
			// timers and distance.
			_ROOT.movementPointer.transform.parent = _ROOT.instance.transform;
			return;
		}
		
		if(vehicleActivationCooldown > 0)
		{
			vehicleActivationCooldown -= Time.deltaTime;
		}
		
		if(delayEndGame > 0)
		{ 
			delayEndGame--;
			return;
		}	
		
		if(isDead)
		{
			
			// isEndGameShown guards this, so the end screen is shown once. A new longest distance
			// is written before savePlayerData, so the save includes it.
			if(GUIHUD.instance != null && !GUIHUD.instance.isEndGameShown){
				GUIEndGame.gameResult.distanceTraveled = DataControl.currentTraveledDistance;
				if(DataControl.dataPlayer["longestTraveledDistance"].n < DataControl.currentTraveledDistance)
				{
					DataControl.dataPlayer.SetField("longestTraveledDistance", new JSONObject(DataControl.currentTraveledDistance));
				}
				GUIEndGame.gameResult.expGained = totalExp;
				DataControl.savePlayerData(false);
				GUIHUD.instance.showEndGame();
			}
			return;
		}	
		
		//show tip if player reach record
		if(DataControl.dataPlayer["longestTraveledDistance"].n < DataControl.currentTraveledDistance && !isNewRecordShown){
			isNewRecordShown = true;
			if(GUIHUD.instance != null)
			{
				GUIHUD.instance.showTip("NEW RECORD!", 5f);	
			}
		}
		
		QuestControl.instance.aliveTime += Time.deltaTime;
		
		
		
		if(isJetFlyingAway && goSkipVehicle != null)
		{
			// The departing jet moves forward at 20 units per second and pitches 30 degrees per
			// second. It is destroyed once it climbs above y = 12.
			goSkipVehicle.transform.position += goSkipVehicle.transform.forward * Time.deltaTime * 20f;
			goSkipVehicle.transform.rotation = Quaternion.Euler(goSkipVehicle.transform.rotation.eulerAngles.x - 30f * Time.deltaTime, goSkipVehicle.transform.rotation.eulerAngles.y, goSkipVehicle.transform.rotation.eulerAngles.z);
			
			if(goSkipVehicle.transform.position.y > 12f)
			{
				UnityEngine.Object.Destroy(goSkipVehicle);
				isJetFlyingAway = false;
			}
		}
		
		// While a skip is running, this branch replaces normal movement and the pointer is left
		// alone.
		if(skipTargetDistance > 0){
			if(DataControl.currentTraveledDistance >= skipTargetDistance)
			{
				stopSkipVehicle();
			}else if(DataControl.currentTraveledDistance >= skipTargetDistance - skipDecenDistance)
			{
				if(!isJetZoomedOri)
				{
					// Runs once. It stops the endless wobble tween and levels the jet over 1
					// second.
					isJetZoomedOri = true;
					HOTween.Kill(goSkipVehicle.transform);
					HOTween.To(goSkipVehicle.transform, 1f, "localRotation", Quaternion.Euler(0,0,0));	
				}
				
				goSkipVehicle.transform.position = new Vector3(goSkipVehicle.transform.position.x, goSkipVehicle.transform.position.y - Time.deltaTime * 2f, goSkipVehicle.transform.position.z);
				// The speed eases linearly from skipSpeedMult down to 1. With skipSpeedMult 10 and
				// skipDecenDistance 50, a remaining distance of 50 gives 10, 25 gives 5.5, and 0
				// gives 1.
				GroundSlide.instance.speedMult = (skipTargetDistance - DataControl.currentTraveledDistance) / skipDecenDistance * (skipSpeedMult - 1f) + 1f;				
			}
		}
		else
		{
			// While touching, the pointer is made a child of the container, so it moves with the
			// container that follows the finger.
			if(isJoystickDown && _ROOT.movementPointer.transform.parent != _ROOT.playerContainer.transform)
			{
				_ROOT.movementPointer.transform.parent = _ROOT.playerContainer.transform;
			}
			
			if(VehicleControl.isLive == false)
			{
				// On foot, the top speed is the mean moveSpeed of the living heroes: speeds of 4
				// and 6 give 5. A vehicle uses its own speed and a smoothing time three times
				// longer.
				maxSpeed = 0f;
				for(int m = 0; m < aliveHeroes.Count; m++)
				{
					maxSpeed += aliveHeroes[m].moveSpeed;
				}
				maxSpeed /= aliveHeroes.Count;
				movementSmoothTime = 0.1f;
			}else if(VehicleControl.instance != null)
			{
				maxSpeed = VehicleControl.instance.moveSpeed;
				movementSmoothTime = 0.3f;
			}
			
			if(!EventControl.isNoHeroAnimBlend){
			//animation turn blendtree
			disX = (_ROOT.movementPointer.transform.position.x - transform.position.x) / (GroundSlide.instance.laneWidth / 2f);
			if(disX > 0.5f)disX = 0.5f;
			if(disX < -0.5f)disX = -0.5f;
			
			disZ = (transform.position.z - _ROOT.movementPointer.transform.position.z) / (GroundSlide.instance.laneWidth / 2f);
			if(disZ > 0.5f)disZ = 0.5f;
			if(disZ < -0.5f)disZ = -0.5f;
			
			for(int l = 0; l < aliveHeroes.Count; l++)
			{
				Animator anim = aliveHeroes[l].goModel.GetComponentInChildren<Animator>();
				if(anim != null)
				{
					anim.SetFloat("TurnH", disX);
					// disZ is measured from group to pointer, so its sign is flipped for TurnV.
					anim.SetFloat("TurnV", -disZ);
					
				}
			}
			}
			// The group chases the pointer, capped at maxSpeed.
			transform.position = Vector3.SmoothDamp(transform.position, _ROOT.movementPointer.transform.position, ref velocity, movementSmoothTime, maxSpeed);
			
			if(!isJoystickDown)
			{
				// When not touching, the pointer is pulled back toward the group with half the
				// smoothing time and twice the speed, so it stays close by.
				_ROOT.movementPointer.transform.position = Vector3.SmoothDamp(_ROOT.movementPointer.transform.position, transform.position, ref velocityPointer, movementSmoothTime/2, maxSpeed*2);
			}
		}
		#region Item effects
		if(itemMagnetDur > 0)
		{
			itemMagnetDur -= Time.deltaTime;
		}
		
		// The first DROP_RHINO value is used as the full duration. The blackout alpha is (half −
		// remaining) / half: with a full duration of 10, a remaining time of 5 gives 0, 2.5 gives
		// 0.5 and 0 gives 1.
		float fullItemRhinoDur = DataControl.dataDrops["DROP_RHINO"][0].n;
		if(itemFinalRunDur > 0)
		{
			itemFinalRunDur -= Time.deltaTime;
			spriteBlackOut.alpha = (fullItemRhinoDur / 2f - itemFinalRunDur) / (fullItemRhinoDur / 2f);
		}
		
		if(itemRhinoDur > 0)
		{
			itemRhinoDur -= Time.deltaTime;
			// Enables the rhino once while the timer is positive. useRhino(false) is called every
			// frame otherwise, but it returns at once when already off.
			if(!isOnRhino)
			{
				useRhino(true);
			}
		}else{
			useRhino(false);
		}
		
		if(itemROFdur > 0)
		{
			itemROFdur -= Time.deltaTime;
		}else{
			// When the rate-of-fire timer runs out, the multiplier goes back to 1.
			if(itemROFmult != 1.0f)
			{
				itemROFmult = 1.0f;
			}
		}
		#endregion
		
		DataControl.dataPlayer.SetField("traveledTime", new JSONObject(DataControl.dataPlayer.GetField("traveledTime").n + Time.deltaTime)); 
		
		// This frame's distance is ground speed × frame time × speedMult. For example, 10 × 0.02 ×
		// 1 = 0.2.
		frameTravelDistance = GroundSlide.instance.moveSpeed * Time.deltaTime * GroundSlide.instance.speedMult;
		DataControl.currentTraveledDistance += frameTravelDistance;
		DataControl.dataPlayer.SetField("traveledDistance", new JSONObject(DataControl.dataPlayer.GetField("traveledDistance").n + frameTravelDistance));
		
		if(VehicleControl.instance != null && VehicleControl.instance.unitType == "RHINO")
			addHealth(VehicleControl.instance.rhinoRegen * Time.deltaTime);
		
		if(goShield.activeInHierarchy && shieldDamageFrames > 0)
		{
			shieldDamageFrames--;
		}
		
		if(ignorePainDuration > 0)
		{	
			Utils.setActive(goShield, true);
			ignorePainDuration -= Time.deltaTime;			
			// When the duration crosses zero, disableShield clears the rate, the frames and the
			// shield object together.
			if(ignorePainDuration <= 0)
			{
				disableShield();
			}
		}
		
		if(chars != null && getActualCharsCount() > 0 && GUIHUD.instance != null)
		{
			GUIHUD.instance.progSkill.sliderValue = chars[0].mana / 100.0f;
			
			// The skill counts as ready only when the leader has at least 100 mana, is visible, is
			// alive and no vehicle is live. isFlashingSkill makes the ready setup run once on each
			// change to ready.
			if(chars[0].mana < 100 || chars[0].isHiden || chars[0].isDead || VehicleControl.isLive)
			{
				progSkillLabel.text = string.Empty;
				progSkillTwnAlpha.enabled = false;
				progSkillLabelTwnAlpha.enabled = false;
				progSkillBG.color = Color.white;
				progSkillBG.alpha = 40f / 255f;
				isFlashingSkill = false;
				
				if(GUIHUD.instance.currentTip == "Double tap to activate skill")
				{
					GUIHUD.instance.hideTip();
				}
			}else if(!isFlashingSkill)
			{
				isFlashingSkill = true;
				HOTween.Kill(progSkillBG);
				progSkillBG.color = DataControl.colorMember;
				progSkillTwnAlpha.Reset();
				progSkillTwnAlpha.enabled = true;
				progSkillLabel.text = "SKILL READY";
				progSkillLabelTwnAlpha.Reset();
				progSkillLabelTwnAlpha.enabled = true;
				
				if(!GUIHUD.instance.isSkillUsedOnce)
				{
					GUIHUD.instance.showTip("Double tap to activate skill", 5f);
				}

			}			
		}
		
		//UPDATE GUI
		if(GUIHUD.instance != null)
		{
			//gold
			GUIHUD.instance.goldLabel.text = Mathf.Round(DataControl.dataPlayer.GetField("gold").n).ToString();
		}
		// The pointer is kept within ±half the lane width in x and between 4 and backBoundary in
		// z. With a ground length of 20, backBoundary is 20 × 1.2 + 2 = 26; a live vehicle limits
		// it to 7.
		float topBoundary = 4f;
		Vector3 clampedPointerPos = _ROOT.movementPointer.transform.position;
        if (_ROOT.movementPointer.transform.position.x > GroundSlide.instance.laneWidth / 2)         
        {
			clampedPointerPos.x = GroundSlide.instance.laneWidth / 2 ;
        }
        if (_ROOT.movementPointer.transform.position.x < -GroundSlide.instance.laneWidth / 2)         
        {
            clampedPointerPos.x = -GroundSlide.instance.laneWidth / 2 ;
        }
		
		float backBoundary = GroundSlide.instance.groundLength * 1.2f + 2f;
		if(VehicleControl.isLive){
			backBoundary = 7f;
		}
        if (_ROOT.movementPointer.transform.position.z > backBoundary) 
        {
			clampedPointerPos.z = backBoundary;
        }
		
		if (_ROOT.movementPointer.transform.position.z < topBoundary) 
        {
			clampedPointerPos.z = topBoundary;
        }		
		_ROOT.movementPointer.transform.position = clampedPointerPos;
		
		if(aliveHeroes.Count == 1)
		{
				// A lone survivor is placed on the group origin, and its formPos is updated to
				// match.
				aliveHeroes[0].transform.position = transform.position;
				aliveHeroes[0].formPos = aliveHeroes[0].transform.localPosition;
		}

		
		// With two or more heroes alive, slots 1 and 2 get fixed offsets of ∓heroHSpace and -0.5.
		// Slot 0's formPos is not touched here.
		if (aliveHeroes.Count >= 2) 
		{
				if (chars[1] != null && !chars[1].isDead)
				{
				chars[1].formPos.x = -heroHSpace;
				chars[1].formPos.z = -0.5f;	
				}
			
				if (chars[2] != null && !chars[2].isDead)
				{
				chars[2].formPos.x = heroHSpace;
				chars[2].formPos.z = -0.5f;	
				}
		}
	}
	
	public void disableShield()
	{
		ignorePainDuration = 0.0f;
		ignorePainRate = 0.0f;
		shieldDamageFrames = 0;
		Utils.setActive(goShield, false);
	}
	
	/// <summary>
	/// Does nothing when the state is unchanged. Enabling spawns an invulnerable RHINO vehicle with
	/// no health bar, hides the heroes (their colliders stay on), and takes the speed and respawn
	/// multipliers from DROP_RHINO entries 1 and 2. Disabling zeroes the vehicle's health and sets
	/// both multipliers back to 1.
	/// </summary>
	public void useRhino(bool rEnabled)
	{
		if(isOnRhino == rEnabled)
			return;
		
		if(rEnabled)
		{
			if(!isOnRhino)
			{
				GameObject goVehicle = UnityEngine.Object.Instantiate(Prefabs.instance.pfVehicle, new Vector3(0f, -0.1f, 5f), PlayerGroupControl.instance.transform.rotation) as GameObject;
				VehicleControl vc = goVehicle.GetComponent<VehicleControl>();
				UnityEngine.Object.Destroy(vc.healthBar.gameObject);
				vc.unitProps = DataControl.dataVehicles["RHINO"];
				vc.isInvulnerable = true;
				PlayerGroupControl.instance.hideHeroes();
				GroundSlide.instance.speedMult = DataControl.dataDrops["DROP_RHINO"][1].n;
				EventControl.instance.respawnRate = DataControl.dataDrops["DROP_RHINO"][2].n;
			}
		}
		else if(isOnRhino)
		{
			VehicleControl.instance.health = 0f;
			GroundSlide.instance.speedMult = 1f;
			EventControl.instance.respawnRate = 1f;				
		}
		
		isOnRhino = rEnabled;
		
	}
	
	/// <summary>
	/// Hides the heroes, turns off the group and loot colliders, and replaces any earlier jet. The
	/// end point is the distance traveled so far plus skipDistance: 1200 traveled plus 300 gives
	/// 1500. The intro moves the jet in over 1 second with an overshoot and rolls it for three
	/// 0.3-second yoyo loops. At 0.9 seconds it rolls to 185 degrees, and onCompleteJetIntro then
	/// starts the wobble.
	/// </summary>
	public void useSkipVehicle(float skipDistance, GameObject skipModel, float speedMult=10)
	{
		hideHeroes(true);
		
		VehicleControl.isLive = true;	
		
		if(goSkipVehicle != null)
		{
			UnityEngine.Object.Destroy(goSkipVehicle);
		}
		
		goSkipVehicle = UnityEngine.Object.Instantiate(skipModel) as GameObject;
		goSkipVehicle.transform.localPosition = new Vector3(4f, 9f, -5f);
		
		skipSpeedMult = speedMult;
		GroundSlide.instance.speedMult = speedMult;
		
		skipTargetDistance = skipDistance + DataControl.currentTraveledDistance;
		EventControl.isSkipping = true;
		
		
		Sequence mySequence = new Sequence();	
		
		mySequence.Insert(0f, HOTween.To(goSkipVehicle.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0f, 4f, 5f)).Ease(EaseType.EaseOutBack)));
		mySequence.Insert(0f, HOTween.To(goSkipVehicle.transform, 0.3f, new TweenParms().Prop("localRotation", Quaternion.Euler(goSkipVehicle.transform.localRotation.eulerAngles.x, goSkipVehicle.transform.localRotation.eulerAngles.y, goSkipVehicle.transform.localRotation.eulerAngles.z+180f), true).Loops(3, LoopType.YoyoInverse).Ease(EaseType.Linear)));
		mySequence.Insert(0.9f, HOTween.To(goSkipVehicle.transform, 1f, new TweenParms().Prop("localRotation", Quaternion.Euler(goSkipVehicle.transform.localRotation.eulerAngles.x, goSkipVehicle.transform.localRotation.eulerAngles.y, 185f), true).OnComplete(onCompleteJetIntro)));
		
		mySequence.Play();

		
		
	}
	
	public void onCompleteJetIntro()
	{
		// Replaces the intro tweens with an endless yoyo that sways between 5 and -5 degrees of
		// roll, every 2 seconds.
		HOTween.Kill(goSkipVehicle.transform);
		goSkipVehicle.transform.localRotation = Quaternion.Euler(0, 0, 5f);
		HOTween.To(goSkipVehicle.transform, 2f, new TweenParms().Prop("localRotation", Quaternion.Euler(goSkipVehicle.transform.localRotation.eulerAngles.x, goSkipVehicle.transform.localRotation.eulerAngles.y, -5f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));
	}
	
	public void stopSkipVehicle()
	{
		// Setting the target back to -1 returns Update to normal movement. The jet is not
		// destroyed here; isJetFlyingAway lets Update fly it off.
		skipTargetDistance = -1f;
		VehicleControl.isLive = false;
		EventControl.isSkipping = false;
		showHeroes();
		isJetFlyingAway = true;
	}
	
	/// <summary>
	/// Builds a new list on each call, with living heroes in slot order.
	/// </summary>
	public List<PlayerControl> getAliveHeroes(){
		List<PlayerControl> list = new List<PlayerControl>();
		if(chars == null)
			return null;
		
		for(int i = 0 ; i < chars.Count; i++)
		{
			if(chars[i] != null && !chars[i].isDead)
			{
				list.Add(chars[i]);
			}
		}
		
		return list;
	}

	
	/// <summary>
	/// percent is a fraction of max health: 0.25 on a hero with 200 max health adds 50. The heal
	/// particle plays only when no vehicle is live.
	/// </summary>
	public void addHealthPercent(float percent){
		if(!VehicleControl.isLive)
			particleHeal.particleSystem.Play();
		
		foreach(PlayerControl player in chars){
			if(player != null && !player.isDead)
			{
				player.health += player.maxHealth * percent;	
			}
		}
	}
	
	public void addHealth(float hp){
		
		foreach(PlayerControl player in chars){
			  
			if(player != null && !player.isDead)
			{
				player.health += hp;	
			}
		}
	}
	
	public void addChar(JSONObject charData, int memberPosition = -1) {
		
		if(chars == null)
			chars = new List<PlayerControl>() {null, null, null};
		
		
		
		if(memberPosition < 0)
		{
			// With no slot given, the hero goes into the count of filled slots: with slots 0 and 1
			// filled, it goes into slot 2.
			memberPosition = getActualCharsCount();
		}
		
		float addPosZ = 0;
		float addPosX = 0;	
		if(memberPosition == 1)
		{
			addPosZ -= 0.5f;
			addPosX = -heroHSpace;
		}	
		
		if(memberPosition == 2)
		{
			addPosZ -= 0.5f;
			addPosX = heroHSpace;
		}	
		
		GameObject goUnit = UnityEngine.Object.Instantiate(Prefabs.instance.pfPlayer, new Vector3(addPosX, 0.0f, 2.0f + addPosZ), transform.rotation) as GameObject;
		goUnit.transform.parent = transform;							
		PlayerControl player = goUnit.GetComponent("PlayerControl") as PlayerControl;
		player.unitProps = charData;
		// Copies the saved skill levels of this hero type, looked up by its unitType.
		for(int i = 0; i < DataControl.dataPlayer.GetField("heroes")[charData.GetField("unitType").str].GetField("skills").list.Count; i++) 
		{
			player.skillLevel[i] = DataControl.dataPlayer.GetField("heroes")[charData.GetField("unitType").str].GetField("skills")[i].n;
		}
		
		
		player.formIndex = memberPosition;
		player.formPos = player.transform.localPosition;
		
		player.slotID = memberPosition;
		// heroID is the position of the unitType among the hero data keys. Start uses it to pick
		// the skill icon.
		player.heroID = DataControl.dataHeroes.keys.IndexOf(player.unitType);		
		
		// Overwrites whatever was in the slot.
		chars[memberPosition] = player;

	}
	
	public void setChars(JSONObject charsData){
		charsProps = charsData;
		for(int i = 0; i < charsProps.keys.Count; i++)
		{
			// Each entry goes into the next free slot, through addChar's default position.
			addChar(charsProps[i]);
		}
		
		chars[0].isLeader = true;
	}
	
	public void hideHeroes(bool includeEverything = false){
		
		foreach(PlayerControl player in chars){
			if(player != null && !player.isDead)
			{
				player.hideSelf();
			}
		}
		
		// Only a true argument turns off the group and loot colliders; useSkipVehicle passes it.
		// showHeroes always turns them back on.
		if(includeEverything)
		{
			collider.enabled = false;
			lootZone.collider.enabled = false;
		}
	}
	
	public void showHeroes(){
		
		foreach(PlayerControl player in chars){
			if(player != null && !player.isDead)
			{
				player.playAnimSpawn();
			}
		}
		collider.enabled = true;
		lootZone.collider.enabled = true;
	}
	
	public void removeActiveSkillEffect()
	{
		// Clears the leader's active skill effects: piercing, the shield, a bomb run, and the
		// laser countdown.
		chars[0].wc.assaultPiercingCount = 0;
		
		disableShield();
		
		if(JetDropBomb.instance != null)
			JetDropBomb.instance.isDisrupted = true;
	
		chars[0].skc.bigLaserCountdown = 0;
		
	}
	
	public void spawnRhino()
	{
		// Only starts the timer and the buff icon. The next Update sees itemRhinoDur and creates
		// the vehicle through useRhino.
		if(!VehicleControl.isLive && vehicleActivationCooldown <= 0 && !EventControl.isBossAlive)
		{
			itemRhinoDur = DataControl.dataDrops["DROP_RHINO"][0].n;
			GUIBuffs.instance.addBuff("rhino", itemRhinoDur);	
		}		
	}
	
	public void spawnVehicle()
	{		
		// Blocked while a vehicle is live or the cooldown is still running.
		if(!VehicleControl.isLive && instance.vehicleActivationCooldown <= 0)
		{
			
		// A weighted pick: each vehicle takes a range of dropRate width. Rates of 0.3 and 0.7
		// split the roll at 0.3. If the rates sum to less than the roll, nothing spawns and isLive
		// stays false.
		float randomRate = UnityEngine.Random.value;
		float lowRate = 0;
		float highRate = 0;
		for(int j = 0; j < DataControl.dataVehicles.keys.Count; j++)
		{
			highRate = lowRate + DataControl.dataVehicles[j].GetField("dropRate").n;
			if(lowRate <= randomRate && highRate >= randomRate)
			{
				VehicleControl.isLive = true;
				GameObject goVehicle = UnityEngine.Object.Instantiate(Prefabs.instance.pfVehicle, instance.transform.position, instance.transform.rotation) as GameObject;
				VehicleControl vc = goVehicle.GetComponent("VehicleControl") as VehicleControl;
				vc.unitProps = DataControl.dataVehicles[j];
				instance.hideHeroes();
				
				// Plays spawn particles on every living hero, hidden or not, and on the new
				// vehicle. The break stops at the first matching vehicle, so at most one spawns.
				for(int i = 0; i < instance.chars.Count; i++)
				{
					if(instance.chars[i] != null && !instance.chars[i].isDead)
						instance.chars[i].particleSpawn.particleSystem.Play();
				}
				vc.particleSpawn.particleSystem.Play();
				break;
			}	
			lowRate = highRate;
		}
		}
	}
	
}
