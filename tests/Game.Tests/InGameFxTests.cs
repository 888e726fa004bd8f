// The run's special events, drops, vehicles, revive, final run and quests, and the components the
// host adds to a running ingame. Each run starts on the hero screen with ButtonDone; where the map
// would take long to reach an event, the test calls the EventItem method the map event calls.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InGameFxTests : System.IDisposable
{
	// The test menu's weapon switch is a static the next run would keep.
	public void Dispose()
	{
		_ROOT.isWeaponsEnabled = true;
	}

	// A run from the hero screen: the save as the test sets it, then the input typed there.
	static void StartRun(System.Action<JSONObject> save = null, params string[] onHero)
	{
		Play.OpenHero(save);
		foreach (string line in onHero) Host.Run(line);
		Host.Run("click ButtonDone");
		Host.Wait(2f);
		Assert.Equal("ingame", Application.loadedLevelName);
		Host.Wait(0.5f);
	}

	static PlayerGroupControl Squad { get { return PlayerGroupControl.instance; } }

	static PlayerControl Leader { get { return PlayerGroupControl.instance.chars[0]; } }

	// The map's special event of that kind (0 meteor, 1 rock, 2 laser turret, 3 missile).
	static EventItem SpecialEvent(int kind)
	{
		return EventControl.instance.eventItems.Find(e => e.eventType == 2 && e.unitType == kind);
	}

	static List<T> Live<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (GameObject go in Engine.AllObjects())
			if (go.activeInHierarchy && go.GetComponent<T>() != null) found.Add(go.GetComponent<T>());
		return found;
	}

	[Fact]
	public void MeteorMarksItsSpotFallsAndBurnsTheHeroUnderIt()
	{
		StartRun();
		float health = Leader.health;
		Vector3 at = Leader.transform.position;
		// The meteor drifts with the ground (4 a second) for the 1.5 s of its fall.
		SpecialEvent(0).spawnSpecial(1, 1, at.x, at.z + 6f);
		Host.Wait(0.5f);
		SpecialMeteor meteor = Live<SpecialMeteor>()[0];
		Assert.NotNull(meteor.bombardTarget);
		Assert.True(meteor.transform.position.y > 0f);
		Host.Wait(1.2f);
		Assert.True(meteor.transform.position.y <= 0f);
		Assert.True(meteor.bombardTarget == null);
		Assert.NotNull(meteor.transform.Find("SpecialMeteorHole(Clone)"));
		Assert.True(Leader.health < health - 29f);
		Assert.Equal(1f, Leader.burnDuration, 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RockRollsIntoTheSquadAndKillsTheHeroItHits()
	{
		StartRun();
		Vector3 at = Leader.transform.position;
		SpecialEvent(1).spawnSpecialRock(at.x, at.z + 1.2f, 1);
		SpecialRock rock = Live<SpecialRock>()[0];
		Assert.Equal("SpecialRock", rock.unitType);
		Assert.Contains("special SpecialRock at", Host.Show());
		Host.Wait(0.5f);
		Assert.True(Leader.isDead);
		Assert.Contains("label ButtonHeroLeader: 0/" + Mathf.Round(Leader.maxHealth), Host.Show());
		Assert.Empty(Engine.Errors);
	}

	// On either edge the turret faces inward, its beam across the lane.
	[Theory]
	[InlineData(-4f, 90f)]
	[InlineData(4f, 270f)]
	public void LaserTurretBeamKillsTheHeroItSweeps(float edge, float facing)
	{
		StartRun();
		// The turret stands at the spawn line; the test brings that line just ahead of the squad.
		float spawnDistance = EventControl.spawnDistance;
		EventControl.spawnDistance = Leader.transform.position.z + 2f;
		try { SpecialEvent(2).spawnSpecial(1, 1, edge, 0f); }
		finally { EventControl.spawnDistance = spawnDistance; }
		SpecialLaserTurret turret = Live<SpecialLaserTurret>()[0];
		Assert.Equal(facing, turret.transform.eulerAngles.y, 1);
		Host.Wait(1f);
		Assert.True(Leader.isDead);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MissileWarnsTracksTheSquadThenKillsOneHero()
	{
		StartRun();
		SpecialEvent(3).spawnSpecial(1, 1, 100f, 0f);
		SpecialMissile missile = Live<SpecialMissile>()[0];
		Host.Wait(1f);
		Assert.True(missile.GetComponent<LineRenderer>().enabled);
		Assert.Equal(80f, missile.transform.position.z, 1);
		Host.Wait(6.5f);
		int dead = 0;
		foreach (PlayerControl hero in Squad.chars)
			if (hero != null && hero.isDead) dead++;
		Assert.Equal(1, dead);
		Assert.Empty(Engine.Errors);
	}

	// The squad's weapons off, through the debug menu (pause, its first button, "Weapons"), and
	// the shots already flying gone.
	static void WeaponsOff()
	{
		Host.Run("key escape");
		Host.Run("gui TEST MENU: Off");
		Host.Run("gui Weapons: On");
		Host.Run("key escape");
		Assert.False(_ROOT.isWeaponsEnabled);
		Host.Wait(1.5f);
	}

	// Mongrels from the map's first enemy event, brought to a spawn line just ahead of the squad.
	static List<EnemyControl> SpawnMongrels(int count, float ahead = 4f)
	{
		List<EnemyControl> before = Live<EnemyControl>();
		float spawnDistance = EventControl.spawnDistance;
		EventControl.spawnDistance = Leader.transform.position.z + ahead;
		try { EventControl.instance.eventItems.Find(e => e.eventType == 0 && e.unitType == 0).spawnEnemy(count, count, Leader.transform.position.x); }
		finally { EventControl.spawnDistance = spawnDistance; }
		return Live<EnemyControl>().FindAll(e => !before.Contains(e));
	}

	// A mongrel that carries the drop (its rate for that kind set to 1, the others' to 0, before its
	// first frame, when the drops are rolled) is killed; the drop slides into the loot zone and is
	// applied.
	[Theory]
	[InlineData("DROP_SHEAL", "dropHeal")]
	[InlineData("DROP_LHEAL", "dropHealBig")]
	[InlineData("DROP_BOMB", "dropBomb")]
	[InlineData("DROP_MAGNET", "dropMagnet")]
	[InlineData("DROP_RAPID", "dropRapid")]
	[InlineData("DROP_REVIVE", "dropRevive")]
	[InlineData("DROP_RHINO", "dropRhino")]
	public void KilledEnemyLeavesADropThatTheLootZonePicksUp(string dropType, string rate)
	{
		StartRun();
		WeaponsOff();
		PlayerControl member = Squad.chars[2];
		float health = Leader.maxHealth / 2f;
		Leader.health = health;
		if (dropType == "DROP_REVIVE")
		{
			member.takeDamage(member.maxHealth);
			Host.Wait(4.5f);
			Assert.True(member.isDead);
		}
		EnemyControl carrier = SpawnMongrels(1)[0];
		foreach (string kind in new[] { "dropHeal", "dropVehicle", "dropBomb", "dropHealBig", "dropMagnet", "dropRapid", "dropRevive", "dropRhino" })
			typeof(BaseUnit).GetField(kind).SetValue(carrier, kind == rate ? 1f : 0f);
		Host.Wait(0.1f);
		carrier.takeDamage(carrier.maxHealth, Leader.wc);
		// The one the bomb blows up, still far ahead when the drop is picked up.
		EnemyControl next = dropType == "DROP_BOMB" ? SpawnMongrels(1, 20f)[0] : null;
		Host.Wait(0.1f);
		DropControl drop = Live<DropControl>().Find(d => d.dropType == dropType);
		Assert.NotNull(drop);
		Host.Wait(2.5f);
		Assert.True(drop == null);
		float fullRhino = (float)DataControl.dataDrops["DROP_RHINO"][0].n;
		switch (dropType)
		{
			case "DROP_SHEAL": Assert.Equal(health + Leader.maxHealth * 0.2f, Leader.health, 1); break;
			case "DROP_LHEAL": Assert.Equal(Leader.maxHealth, Leader.health, 1); break;
			case "DROP_BOMB": Assert.True(next.isDead); break;
			case "DROP_MAGNET": Assert.InRange(Squad.itemMagnetDur, 8f, 10f); break;
			case "DROP_RAPID": Assert.InRange(Squad.itemROFdur, 8f, 10f); Assert.Equal(1.5f, Squad.itemROFmult); break;
			case "DROP_REVIVE": Assert.False(member.isDead); break;
			case "DROP_RHINO":
				Assert.InRange(Squad.itemRhinoDur, fullRhino - 2f, fullRhino);
				Assert.Equal("RHINO", VehicleControl.instance.unitType);
				Assert.True(Leader.isHiden);
				break;
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void VehicleDropCarriesTheSquadForItsLifetimeThenLetsItOut()
	{
		StartRun();
		EnemyControl carrier = SpawnMongrels(1)[0];
		carrier.dropVehicle = 1f;
		Host.Wait(3f);
		Assert.True(carrier.isDead);
		VehicleControl vehicle = VehicleControl.instance;
		Assert.NotNull(vehicle);
		Assert.Contains(vehicle.unitType, new[] { "TYPHON", "DRAKE", "TITAN" });
		Assert.Same(Squad.transform, vehicle.transform.parent);
		Assert.True(Leader.isHiden);
		Assert.True(vehicle.health < vehicle.maxHealth);
		Host.Wait(20f * Squad.vehicleLifeTimeMult);
		Assert.True(vehicle == null);
		Assert.False(VehicleControl.isLive);
		Assert.False(Leader.isHiden);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RhinoFromTheDebugMenuRunsDoubleSpeedForItsTimeThenEnds()
	{
		StartRun();
		Host.Run("key escape");
		Host.Run("gui TEST MENU: Off");
		Host.Run("gui Spawn Rhino");
		Host.Run("key escape");
		Host.Wait(0.2f);
		Assert.True(Squad.isOnRhino);
		Assert.Equal("RHINO", VehicleControl.instance.unitType);
		Assert.Equal(2f, GroundSlide.instance.speedMult);
		Assert.Contains("sprite Icon: rhino", Host.Show());
		Assert.True(Leader.isHiden);
		Host.Wait((float)DataControl.dataDrops["DROP_RHINO"][0].n);
		Assert.False(Squad.isOnRhino);
		Assert.True(VehicleControl.instance == null);
		Assert.Equal(1f, GroundSlide.instance.speedMult);
		Assert.False(Leader.isHiden);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReviveButtonBringsBackAFallenHero()
	{
		StartRun(player => player["inventory"].list[2] = new JSONObject(1));
		PlayerControl member = Squad.chars[1];
		member.takeDamage(member.maxHealth);
		Host.Wait(0.2f);
		string shown = Host.Show();
		Assert.Contains("sprite TextIcon: HUD_ReviveText", shown);
		Assert.Contains("label Label: 1 TIME LEFT", shown);
		// The slow-motion zoom on the fallen hero ends, then eases out over a second.
		Host.Run("click ButtonRevive");
		Host.Wait(1.5f);
		Assert.False(member.isDead);
		Assert.False(member.isHiden);
		Assert.Equal(member.maxHealth, member.health);
		Assert.Equal(0, DataControl.dataPlayer["inventory"][2].n);
		Assert.Null(Host.Find("ButtonRevive"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FinalRunCarriesTheLastHeroOnARhinoThenEndsTheRun()
	{
		StartRun(player => player["inventory"].list[3] = new JSONObject(1), "drop ButtonMember1 ButtonRotate", "drop ButtonMember2 ButtonRotate");
		Assert.Equal(1, Squad.getActualCharsCount());
		Leader.takeDamage(Leader.maxHealth);
		Host.Wait(0.2f);
		Assert.Contains("sprite TextIcon: HUD_FinalRunText", Host.Show());
		Host.Run("click ButtonRevive");
		Host.Wait(1.5f);
		Assert.Equal(0, DataControl.dataPlayer["inventory"][3].n);
		Assert.True(Squad.isOnRhino);
		Assert.False(Squad.isDead);
		Host.Wait(5f);
		Assert.Equal("ingame", Application.loadedLevelName);
		// The screen blacks out over the second half of the run.
		Assert.InRange(Squad.spriteBlackOut.alpha, 0.25f, 0.5f);
		Host.Wait(3.5f);
		Assert.Equal("endgame", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	// Quest 30 ("Fallen": lose a hero in one run) is met when the rock kills the lone hero: it
	// pays its reward, shows the notice and is counted in the run's result.
	[Fact]
	public void QuestMetInTheRunPaysShowsTheNoticeAndCountsInTheResult()
	{
		StartRun(player => player.SetField("currentQuest", new JSONObject("[30,15,65]")), "drop ButtonMember1 ButtonRotate", "drop ButtonMember2 ButtonRotate");
		float gold = (float)DataControl.dataPlayer["gold"].n;
		Vector3 at = Leader.transform.position;
		SpecialEvent(1).spawnSpecialRock(at.x, at.z + 1.2f, 1);
		Host.Wait(0.5f);
		string shown = Host.Show();
		Assert.Contains("label Title: Fallen", shown);
		Assert.Contains("label Level: 1", shown);
		Assert.Equal(gold + 100f, (float)DataControl.dataPlayer["gold"].n);
		Host.Wait(6f);
		Assert.Equal("endgame", Application.loadedLevelName);
		Host.Wait(2f);
		Assert.Equal("100", Host.Find("Quest0/Value").GetComponent<UILabel>().text);
		Assert.Equal("INCOMPLETED", Host.Find("Quest1/Value").GetComponent<UILabel>().text);
		JSONObject saved = Play.Saved();
		Assert.Equal(1, saved["questLevel"][30].n);
		Assert.Equal(new[] { 15f, 65f }, new[] { (float)saved["currentQuest"][0].n, (float)saved["currentQuest"][1].n });
		Assert.Empty(Engine.Errors);
	}

	// Three quests met in one run: "Regular" by the third round played, then "Fallen" and "Veteran"
	// (the fifth hero lost) together when a hero falls as Regular's notice fades. Each notice shows
	// its full time, one after the other; at the end all three leave their slots, and the hero
	// screen fills them again.
	[Fact]
	public void QuestsMetTogetherInTheRunAllLeaveTheirSlots()
	{
		StartRun(player =>
		{
			player.SetField("currentQuest", new JSONObject("[30,31,2]"));
			player.SetField("dieTimes", new JSONObject(4));
			player.SetField("roundsPlayed", new JSONObject(2));
		});
		TooltipControl notice = QuestControl.instance.tooltip;
		for (int frame = 0; frame < 150 && !(Host.Show().Contains("label Title: Regular") && notice.hideTimer == -1); frame++) Host.Wait(Host.FrameTime);
		SpecialEvent(1).spawnSpecialRock(Leader.transform.position.x, Leader.transform.position.z + 1.2f, 1);
		for (int frame = 0; frame < 600 && !Host.Show().Contains("label Title: Veteran"); frame++) Host.Wait(Host.FrameTime);
		Host.Wait(1f);
		Assert.Contains("label Title: Veteran", Host.Show());
		Host.Run("click ButtonMenu");
		Host.Run("click InGameMenu/pfGUIMenuOption(Clone)[2]");
		Host.Run("click pfGUIPopUpMessage(Clone)/ButtonYes");
		Host.Wait(2f);
		Assert.Equal("endgame", Application.loadedLevelName);
		Assert.Empty(Play.Saved()["currentQuest"].list);
		Host.Run("click ButtonRetry");
		Host.Wait(1.5f);
		Assert.Equal("hero", Application.loadedLevelName);
		Assert.Equal(3, Play.Saved()["currentQuest"].list.Count);
		Assert.Empty(Engine.Errors);
	}

	// The components nothing in the code attaches, added by the host to a running ingame (Host.Start
	// starts a run from the hero screen, then adds the object that the component's code looks up).
	static T AddedToARun<T>() where T : Component
	{
		Play.Begin(typeof(T).Name);
		Assert.Equal("ingame", Application.loadedLevelName);
		return Host.Find(typeof(T).Name).GetComponent<T>();
	}

	// A mongrel walked through the object (a unit box) at z, until just past it.
	static EnemyControl WalkThrough(float z)
	{
		EnemyControl mongrel = SpawnMongrels(1, 8f)[0];
		for (int frame = 0; frame < 90 && mongrel.collider.bounds.max.z > z - 0.5f; frame++) Host.Wait(Host.FrameTime);
		Assert.True(mongrel.collider.bounds.max.z <= z - 0.5f);
		return mongrel;
	}

	[Fact]
	public void RockTriggerCrossedByTheSquadDropsARockAhead()
	{
		SpecialRockTrigger trigger = AddedToARun<SpecialRockTrigger>();
		Host.Wait(0.1f);
		Assert.NotNull(trigger.rock);
		Assert.False(trigger.triggerLaser.enabled);
		Assert.False(trigger.collider.enabled);
		Assert.Equal(trigger.transform.position.x, trigger.rock.transform.position.x, 2);
		Assert.InRange(trigger.rock.transform.position.z, EventControl.spawnDistance - 11f, EventControl.spawnDistance - 10f);
		// Nothing hands the trigger its unitProps, so the rock comes without its data.
		Assert.Equal("", trigger.rock.unitType);
		Host.Wait(1f);
		Assert.Equal(1, Live<SpecialRock>().Count);
		// Left behind the camera, it is destroyed.
		trigger.transform.position = new Vector3(0f, 0f, -5f);
		Host.Wait(0.1f);
		Assert.True(trigger == null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeathRayBeamsAtOnceThenFadesAndGoes()
	{
		SpecialDeathRay ray = AddedToARun<SpecialDeathRay>();
		Host.Wait(0.1f);
		Assert.True(ray.laser.activeSelf);
		Assert.True(ray.laser.collider.enabled);
		Assert.Equal(0f, ray.renderer.material.color.a);
		Host.Wait(3f);
		Assert.False(ray.laser.collider.enabled);
		Host.Wait(1.1f);
		Assert.Null(Host.Find("SpecialDeathRay"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DamageSourceHitsAnEnemyWalkingIntoItWithItsWeaponsDamage()
	{
		DamageSource source = AddedToARun<DamageSource>();
		WeaponsOff();
		EnemyControl mongrel = WalkThrough(source.transform.position.z);
		Assert.Same(mongrel, source.buTarget);
		Assert.Equal(mongrel.maxHealth - source.wc.damage, mongrel.health, 2);
		Assert.Empty(Engine.Errors);
	}

	// The host hands the flame gun the leader's weapon, as the weapon owning it would; its flame
	// burns what stays in it.
	[Fact]
	public void FlameBurnsWhatStaysInIt()
	{
		FlameGunControl gun = AddedToARun<FlameGunControl>();
		WeaponsOff();
		EnemyControl burnt = WalkThrough(gun.transform.position.z);
		Assert.InRange(burnt.health, 0.01f, burnt.maxHealth - 0.01f);
		Assert.Empty(Engine.Errors);
	}
}
