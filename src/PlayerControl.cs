/*
 * Runs one hero in the player's squad. Start loads stats from hero data by heroID, and loadModel
 * builds the model and sounds for the hero's type. While alive, Update keeps the hero in formation
 * inside the lane and applies the passive skills once per life; useSkill fires the active skill
 * when mana is full. On death Update runs a one-time sequence: it clears the team bonuses, queues
 * the engineer EMP and shows a revive or final-run button on the next frame. After that the body
 * sinks and drifts with the ground until hidden, and revive resets the flags so this whole cycle
 * can repeat.
 */
using UnityEngine;

public class PlayerControl : BaseUnit {
    
    /// <summary>
    /// Passed to DataControl.calcHeroData in Start, so it must be set before Start runs.
    /// </summary>
    public int heroID = -1;

    /// <summary>
    /// Found among the model's children in loadModel and may be null; it is reset on revive and
    /// released on death.
    /// </summary>
    public SkateboardControl sbc;
    public GameObject skateboardModel;

    public bool isLeader;
    /// <summary>
    /// Local position under PlayerGroupControl's transform; Update snaps to it unless the lane
    /// clamp applies.
    /// </summary>
    public Vector3 formPos;
    public int formIndex;
    /// <summary>
    /// Makes usePassiveSkills apply its values once per life; revive clears it.
    /// </summary>
    public bool isUsedPassiveSkills;
    /// <summary>
    /// Set only by the ENGINEER passive; skillEMP does nothing while it is zero.
    /// </summary>
    public float empDamage;
    public ParticleSystem particleEMP;
    /// <summary>
    /// Tracks whether the berserk buff icon is shown, so it is added or removed only when the state
    /// flips.
    /// </summary>
    public bool isOnBerserk;

    /// <summary>
    /// Slots 0 and 2 feed the passive skills and slot 1 feeds the active skill; a level n reads
    /// upMod entry n-1.
    /// </summary>
    public float[] skillLevel = new float[4];
    /// <summary>
    /// A value of 1 means no bonus; only the ASSAULT passive changes it.
    /// </summary>
    public float berserkDamagePercent = 1;

    /// <summary>
    /// Bonus applies only below 30% health (strict). Example: _damage 10, maxHealth 100,
    /// berserkDamagePercent 1.5 gives 15 at health 29 but 10 at health 30.
    /// </summary>
    public override float damage { 
        get { 
            float v = _damage; 
            if (health < (maxHealth * .30f)) {
                v *= berserkDamagePercent; // berserk
            }
            return v; 
        } 
        set { 
            _damage = value; 
        } 
    }

    public GameObject contentModel;
    bool isPlayerDeathHandled = false;

    public GameObject particleSpawn;

    /// <summary>
    /// Set during death handling; Update calls skillEMP once the camera has no zoom target.
    /// </summary>
    public bool isQueuedForEMP;

    protected override void Awake() {
        base.Awake();

        // Throws if the hero has no child named ParticleSpawn; playAnimSpawn plays it.
        particleSpawn = transform.Find("ParticleSpawn").gameObject;

        isHero = true;
    }

    protected override void Start () {
        base.Start ();

        isDestroyedOverCam = false;

        // Lets the skill component share this unit's weapon controller.
        skc.wc = wc;

        dataBaseUnit = DataControl.calcHeroData(heroID);
        weapLevel = dataBaseUnit.specialWeaponLevel;
        maxHealth = dataBaseUnit.health;
        // Heroes start at full health; damage goes through the setter, so _damage holds the
        // unmodified base.
        health = maxHealth;
        damage = dataBaseUnit.damage;
        attackSpeed = dataBaseUnit.rof;
    }

    protected override void onHealthChange() {
        base.onHealthChange();

        // Uses the same 30% threshold as the damage getter, but also needs a bonus above 1, so
        // heroes without the passive never show the buff.
        if (health < (maxHealth * .30f) && berserkDamagePercent > 1f) {
            if (!isOnBerserk) {
                GUIBuffs.instance.addBuff("berserk", -1);
            }
            isOnBerserk = true;
        } else {
            if (isOnBerserk) {
                GUIBuffs.instance.removeBuff(null, "berserk");
            }
            isOnBerserk = false;
        }
    }

    protected override void loadModel() {
        base.loadModel();

        // Each sound source is created only if missing, so reloading the model keeps existing
        // sources.
        if (audioDie == null) audioDie = Utils.assignSound(gameObject, out clipsDie, DataControl.dataSounds["heroes"][unitType]["die"]);
        if (audioReady == null) audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["heroes"][unitType]["ready"]);
        if (audioAttack == null) audioAttack = Utils.assignSound(gameObject, out clipsAttack, DataControl.dataSounds["heroes"][unitType]["attack"]);
        if (audioSkill == null) audioSkill = Utils.assignSound(gameObject, out clipsSkill, DataControl.dataSounds["heroes"][unitType]["skill"]);

        // Removes the previous model so a reload does not stack copies.
        if (goModel != null) Destroy(goModel);

        // Prefab indices 0 to 5 follow the type order. MEDIC has no skateboard model, and SOLDIER
        // also stores its upper-body bone and that bone's rest rotation.
        switch (unitType) {
        case "ASSAULT":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[0]);
            skateboardModel = goModel.transform.Find("Model/group3/pasted__pasted__pasted__polySurface1697").gameObject;
            break;
        case "VANGUARD":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[1]);
            skateboardModel = goModel.transform.Find("Model/group9/pasted__polySurface1736").gameObject;
            break;
        case "ENGINEER":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[2]);
            skateboardModel = goModel.transform.Find("Model/group2/pasted__polySurface1745").gameObject;
            break;
        case "MEDIC":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[3]);
            break;
        case "SOLDIER":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[4]);
            skateboardModel = goModel.transform.Find("Model/group2/pasted__polySurface1742").gameObject;
            heroUpperBodyBone = goModel.transform.Find("Model/group3/root/upBody_1/jnt_rotate");
            oriHeroUpperBodyRotation = heroUpperBodyBone.localRotation;
            break;
        case "SNIPER":
            goModel = (GameObject)Instantiate(Prefabs.instance.pfHeroModels[5]);
            skateboardModel = goModel.transform.Find("Model/group/pasted__polySurface1726").gameObject;
            break;
        }

        goModel.transform.parent = gameObject.transform;
        goModel.transform.localScale = new Vector3(0.006f, 0.006f, 0.006f);
        goModel.transform.localPosition = new Vector3(0, 0, 0);
        // Scales the model down and turns it 180 degrees about Y under this unit.
        goModel.transform.localRotation = Quaternion.Euler(0, 180f, 0);

        Animator _anim = goModel.GetComponentInChildren<Animator>();
        // Layer 1 is at full weight while alive; loadModel_die sets it to 0 and playAnimSpawn
        // restores it.
        _anim.SetLayerWeight(1, 1);

        if (blobShadow != null) {
            blobShadow.localScale = oriBlobShadowScale * unitScale;
        }

        sbc = goModel.GetComponentInChildren<SkateboardControl>();
        if (sbc != null) {
            sbc.owner = this;
        }
    }

    protected override void loadModel_die() {
        base.loadModel_die();

        Animator _anim = goModel.GetComponentInChildren<Animator>();
        // Random.Range with ints excludes the max, so "Irr" is 1 to 5; the death animation plays
        // at double speed.
        _anim.SetInteger("Irr", UnityEngine.Random.Range(1,6));
        _anim.SetBool("die", true);
        _anim.SetLayerWeight(1, 0);
        _anim.speed = 2;

        // Each type zooms the slow-motion camera on a different bone path of its model.
        switch (unitType) {
        case "ASSAULT":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/group4/Root/joint24", 0.1f);
            break;
        case "VANGUARD":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/Char1/root_joint/body_1_joint", 0.1f);
            break;
        case "ENGINEER":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/group3/root/upBody_1", 0.1f);
            break;
        case "MEDIC":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/group3/root/upBody_1", 0.1f);
            break;
        case "SOLDIER":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/group3/root/upBody_1", 0.1f);
            break;
        case "SNIPER":
            CameraControl.instance.zoomSlowMotionTo(goModel, "Model/group1/Root/joint24", 0.1f);
            break;
        }


    }

    public override void afterDamage() {
        if (isDead) return;
    }

    public override void afterResetHitColor() {
        if (isDead) return;
    }

    /// <summary>
    /// Returns false once already applied. Otherwise reads
    /// dataSkills[type][slot]["upMod"][level-1].n, where type runs ASSAULT 0 to SNIPER 5. Slot 0
    /// changes this hero and slot 2 changes PlayerGroupControl team values. Example: ASSAULT with
    /// skillLevel[0] = 2 sets berserkDamagePercent from upMod[1].
    /// </summary>
    public bool usePassiveSkills() {
        if (isUsedPassiveSkills) return false;

        switch (unitType) {
        case "ASSAULT":
            if (skillLevel[0] > 0) berserkDamagePercent = DataControl.dataSkills[0][0]["upMod"][(int)(skillLevel[0])-1].n;
            if (skillLevel[2] > 0) PlayerGroupControl.instance.damageMultTeam = DataControl.dataSkills[0][2]["upMod"][(int)(skillLevel[2])-1].n;
            break;
        case "VANGUARD":
            if (skillLevel[0] > 0) healthRegenPerSecond = DataControl.dataSkills[1][0]["upMod"][(int)(skillLevel[0])-1].n;
            if (skillLevel[2] > 0) PlayerGroupControl.instance.attackSpeedTeam = DataControl.dataSkills[1][2]["upMod"][(int)(skillLevel[2])-1].n;
            break;
        case "ENGINEER":
            // Takes the damage value current at the moment the passives are applied.
            if (skillLevel[0] > 0) empDamage = damage * DataControl.dataSkills[2][0]["upMod"][(int)(skillLevel[0])-1].n;
            if (skillLevel[2] > 0) PlayerGroupControl.instance.vehicleLifeTimeMult = DataControl.dataSkills[2][2]["upMod"][(int)(skillLevel[2])-1].n;
            break;
        case "MEDIC":
            if (skillLevel[0] > 0) vampireRate = DataControl.dataSkills[3][0]["upMod"][(int)(skillLevel[0])-1].n;
            if (skillLevel[2] > 0) PlayerGroupControl.instance.medkitHealMult = DataControl.dataSkills[3][2]["upMod"][(int)(skillLevel[2])-1].n;
            break;
        case "SOLDIER":
            // The upMod factor scales this hero type's base knockbackDistance.
            if (skillLevel[0] > 0) causeKnockbackDistance = DataControl.dataSkills[4][0]["upMod"][(int)(skillLevel[0])-1].n * DataControl.dataHeroes[unitType]["knockbackDistance"].n;
            if (skillLevel[2] > 0) {
                PlayerGroupControl.instance.setHealthMultTeam(DataControl.dataSkills[4][2]["upMod"][(int)(skillLevel[2])-1].n);
                // Refills this hero after the team health multiplier is set.
                health = maxHealth;
            }
            break;
        case "SNIPER":
            if (skillLevel[0] > 0) {
                // Crit damage is fixed at 3; only the chance comes from skill data.
                wc.sniperCritDamage = 3;
                wc.sniperCritChance = DataControl.dataSkills[5][0]["upMod"][(int)(skillLevel[0])-1].n;
            }
            if (skillLevel[2] > 0) {
                // One upMod value drives both the gold drop multiplier and the pick-range
                // multiplier.
                PlayerGroupControl.instance.goldDropMult = DataControl.dataSkills[5][2]["upMod"][(int)(skillLevel[2])-1].n;
                PlayerGroupControl.instance.goldPickRangeMult = DataControl.dataSkills[5][2]["upMod"][(int)(skillLevel[2])-1].n;
            }
            break;
        }

        isUsedPassiveSkills = true;

        return true;
    }

    /// <summary>
    /// Needs the hero alive, not hidden and mana exactly at maxMana, and spends all of it. Returns
    /// true even when unitType matches no case.
    /// </summary>
    public bool useSkill() {
        if (isDead || isHiden) return false;
        if (mana != maxMana) return false;
        mana = 0;

        // Updates quest tracking for skill use before the skill fires.
        QuestControl.instance.noskillStartDistance = -1;
        QuestControl.instance.skillActivationTimes ++;

        if (audioSkill != null) {
            playRandomAudio(audioSkill, clipsSkill);
        }

        switch (unitType) {
        case "ASSAULT":
            // Fires at double damage; the upMod value, cast to int, is passed with it.
            skc.piercingAmmo(damage * 2f, (int)DataControl.dataSkills[0][1]["upMod"][(int)(skillLevel[1])-1].n, wc);
            break;
        case "VANGUARD":
            skc.skillIgnorePain(DataControl.dataSkills[1][1]["upMod"][(int)(skillLevel[1])-1].n, 3);
            break;
        case "ENGINEER":
            skc.skillAirStrike(damage * DataControl.dataSkills[2][1]["upMod"][(int)(skillLevel[1])-1].n, 20);
            break;
        case "MEDIC":
            skc.skillHealMedic(DataControl.dataSkills[3][1]["upMod"][(int)(skillLevel[1])-1].n);
            break;
        case "SOLDIER":
            // Missiles start 3 units above the hero.
            skc.skillMissileCloestEnemies(damage * 3f, wc.bulletSpeed, (int)DataControl.dataSkills[4][1]["upMod"][(int)(skillLevel[1])-1].n, true, 
                new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z));
            break;
        case "SNIPER":
            // Example: damage 20 and upMod 2 pass 40 as the first damage and 10 (a quarter) as the
            // second.
            skc.skillSuperLaser(damage * DataControl.dataSkills[5][1]["upMod"][(int)(skillLevel[1])-1].n, 3, damage * DataControl.dataSkills[5][1]["upMod"][(int)(skillLevel[1])-1].n / 4f, 2);
            break;
        }

        return true;
    }

    /// <summary>
    /// Called from the death handling in Update. Only the team multipliers go back to 1; this
    /// hero's own passive values stay as they are.
    /// </summary>
    public void removePassiveOnDead() {
        switch (unitType) {
        case "ASSAULT":
            PlayerGroupControl.instance.damageMultTeam = 1f;
            break;
        case "VANGUARD":
            PlayerGroupControl.instance.attackSpeedTeam = 1f;
            break;
        case "ENGINEER":
            PlayerGroupControl.instance.vehicleLifeTimeMult = 1f;
            break;
        case "MEDIC":
            PlayerGroupControl.instance.medkitHealMult = 1f;
            break;
        case "SOLDIER":
            PlayerGroupControl.instance.setHealthMultTeam(1f);
            break;
        case "SNIPER":
            PlayerGroupControl.instance.goldPickRangeMult = 1f;
            PlayerGroupControl.instance.goldDropMult = 1f;
            break;
        }
    }

    /// <summary>
    /// Used by revive. Shows the hero only when no VehicleControl instance exists, then rejoins the
    /// group at formPos. It also restores the animator and shadow, whitens the HUD button and plays
    /// the spawn particles.
    /// </summary>
    public void playAnimSpawn() {
        if (audioReady != null) {
            playRandomAudio(audioReady, clipsReady);
        }
        if (VehicleControl.instance == null) showSelf(true);
        transform.parent = PlayerGroupControl.instance.transform;
        transform.localPosition = formPos;

        Animator _anim = goModel.GetComponentInChildren<Animator>();
        if (_anim != null) {
            _anim.SetBool("die", false);
            _anim.SetLayerWeight(1, 1);
            _anim.speed = 1;

            if (blobShadow != null) NGUITools.SetActive(blobShadow.gameObject, true);
        }

        if (GUIHUD.instance != null) GUIHUD.instance.heroButtons[slotID].color = Color.white;

        particleSpawn.particleSystem.Play(true);
    }

    public void skillEMP() {
        // Clearing the flag first means Update calls this once per death.
        isQueuedForEMP = false;

        if (unitType == "ENGINEER" && empDamage > 0) {
            skc.skillBombAll(empDamage);

            // The EMP particle is created on first use, parented to this unit and reused
            // afterwards.
            if (particleEMP == null) {
                GameObject go = (GameObject)Instantiate(Prefabs.instance.pfParticle_Engineer_emp);
                particleEMP = go.particleSystem;
                particleEMP.transform.parent = transform;
                particleEMP.transform.position = transform.position;
            }

            particleEMP.Play(true);
        }
    }

    public void revive() {
        // Does nothing for a living hero.
        if (!isDead) return;

        Sound2D.instance.play(DataControl.dataSounds["shop"]["REVIVE"].str,false,false);

        invulDur = 2f;
        health = maxHealth;
        isDead = false;
        // Clearing these flags lets Update's death handling and usePassiveSkills run again.
        isPlayerDeathHandled = false;
        deathHandled = false;
        isUsedPassiveSkills = false;
        if (sbc != null) sbc.reset(false);

        playAnimSpawn();
    }

    float reviveDuration = -1;

    /// <summary>
    /// Set during death handling and acted on in the next Update.
    /// </summary>
    bool isShowItemButtonNextFrame = false;

    protected override void Update () {
        // Returning before base.Update freezes the whole unit while paused.
        if (_ROOT.instance.isPaused) 
            return;
        
        base.Update ();

        if ((GUIHUD.instance != null) && !isDead)
            GUIHUD.instance.heroButtons[slotID].color = healthTint;

        if (isQueuedForEMP && CameraControl.instance.zoomTarget == null)
            skillEMP();

        if (isShowItemButtonNextFrame) {
            isShowItemButtonNextFrame = false;

            if (GUIHUD.instance != null) {
                // Offers a revive while any hero is alive, otherwise the final run.
                if (PlayerGroupControl.instance.getAliveHeroes().Count > 0) {
                    GUIHUD.instance.showButtonRevive();
                }
                else {
                    GUIHUD.instance.showButtonFinalRun();
                }
            }
        }

        if (isDead) {
            // Hides the body once it passes behind _ROOT.originZ.
            if (transform.position.z < _ROOT.originZ && !isHiden)
                hideSelf();

            // Runs once per death, guarded by isPlayerDeathHandled, which revive resets.
            if (!isPlayerDeathHandled) { // Handling...
                isPlayerDeathHandled = true;

                // Each counter changes only when QuestControl allows checks for that id.
                if (QuestControl.instance.isValidToCheck(30)) {
                    QuestControl.instance.inRoundDieTimes ++;
                }
                if (QuestControl.instance.isValidToCheck(31)) {
                    // Stores the incremented persistent dieTimes back as a new JSONObject.
                    DataControl.dataPlayer.SetField("dieTimes", new JSONObject(DataControl.dataPlayer["dieTimes"].n + 1));
                }

                if (isOnBerserk) {
                    GUIBuffs.instance.removeBuff(null, "berserk");
                }

                isQueuedForEMP = true;

                removePassiveOnDead();
                // Only the leader removes the group's active skill effect.
                if (isLeader) PlayerGroupControl.instance.removeActiveSkillEffect();

                // Moving under the root stops the body from following the group.
                transform.parent = _ROOT.instance.transform;

                if (GUIHUD.instance != null) GUIHUD.instance.heroButtons[slotID].color = new Color(0.3f, 0.3f, 0.3f);

                // Gives the group 3 seconds of invulnerability after a hero dies.
                PlayerGroupControl.instance.invulDur = 3f;

                PlayerGroupControl.instance.dyingHeroes.Add(this);

                isShowItemButtonNextFrame = true;

                if (sbc != null) sbc.release();
            }

            // Sinks 1 unit per second until y reaches -0.5, while moving by the ground's velocity
            // each frame.
            if (transform.position.y > -0.5f)
                transform.position += (-Vector3.up) * Time.deltaTime * 1f;

            transform.position += GroundSlide.instance.velocity;

            if (isDead) return;
        }

        if (isHiden) return;

        // Clamps world x to the lane edge when the formation slot lies outside it. Example:
        // laneWidth 6, group x 2 and formPos.x 1.5 give 3.5 > 3, so x becomes 3.
        if (PlayerGroupControl.instance.transform.position.x + formPos.x < (-GroundSlide.instance.laneWidth/2)) {
            Vector3 v = transform.position;
            v.x = (-GroundSlide.instance.laneWidth/2);
            transform.position = v;
        } else 
        if (PlayerGroupControl.instance.transform.position.x + formPos.x > (GroundSlide.instance.laneWidth/2)) {
            Vector3 v = transform.position;
            v.x = (GroundSlide.instance.laneWidth/2);
            transform.position = v;
        } else {
            transform.localPosition = formPos;
        }

        if (wc != null && unitType != null) { // for aiming the weapon
            // Keeps the weapon type matched to the hero type every frame.
            wc.weaponType = unitType;
        }

        // Called every frame, but it returns at once after the first success in each life.
        usePassiveSkills();
    }
}
