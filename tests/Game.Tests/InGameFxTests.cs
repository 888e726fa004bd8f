// The run's special events, drops, vehicles, revive, final run and quests, and the components the
// host adds to a running ingame. Each run starts on the hero screen with ButtonDone; where the map
// would take long to reach an event, the test calls the EventItem method the map event calls.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InGameFxTests
{
	// A run from the hero screen, the squad as the save has it unless the test changes it first.
	static void StartRun(System.Action onHero = null)
	{
		Play.Begin("main");
		Host.Run("click ButtonStart");
		Host.Wait(1f);
		Assert.Equal("hero", Application.loadedLevelName);
		if (onHero != null) onHero();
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
		Assert.Null(meteor.bombardTarget);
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
		Host.Wait(0.5f);
		Assert.True(Leader.isDead);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LaserTurretBeamKillsTheHeroItSweeps()
	{
		StartRun();
		// The turret stands at the spawn line; the test brings that line just ahead of the squad.
		float spawnDistance = EventControl.spawnDistance;
		EventControl.spawnDistance = Leader.transform.position.z + 2f;
		try { SpecialEvent(2).spawnSpecial(1, 1, -4f, 0f); }
		finally { EventControl.spawnDistance = spawnDistance; }
		SpecialLaserTurret turret = Live<SpecialLaserTurret>()[0];
		Assert.Equal(90f, turret.transform.eulerAngles.y, 1);
		Host.Wait(1f);
		Assert.Equal(turret.damage, turret.laser.damagePerSecond);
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
}
