/*
 * Checks two data rules the game relies on, starting each test from a reset engine, a fresh save
 * folder and freshly loaded data. Hero damage, rate of fire and health grow by their per-level
 * multipliers raised to the weapon or armor level set. The special weapon level follows the weapon
 * level up to its cap. Combo level and rate step up as kills reach each threshold in dataCombo.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules the jobs rest on that no job's test pins down: heroes grow with their levels, and the
// combo steps at its thresholds.
public class DataControlTests
{
	static void FreshRun()
	{
		Engine.Reset();
		// A new folder for each run keeps any earlier test's save from being read.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		DataControl.fetchAll(false);
	}

	[Fact]
	public void HeroStatsGrowWithWeaponAndArmorLevels()
	{
		FreshRun();
		JSONObject hero = DataControl.dataPlayer["heroes"][0];
		DataBaseUnit basic = DataControl.calcHeroData(0);
		Assert.Equal(1, basic.specialWeaponLevel);

		hero.SetField("weapon", new JSONObject(5f));
		hero.SetField("armor", new JSONObject(2f));
		DataBaseUnit upgraded = DataControl.calcHeroData(0);

		JSONObject mod = DataControl.dataLeveling["levelMod"][0];
		// Weapon 5 gives basic damage times damageIncr to the fifth power; with a damageIncr of
		// 1.1 that is about 1.61 times.
		Assert.Equal(basic.damage * Mathf.Pow(mod["damageIncr"].n, 5), upgraded.damage, 3);
		Assert.Equal(basic.rof * Mathf.Pow(mod["rofIncr"].n, 5), upgraded.rof, 3);
		Assert.Equal(basic.health * Mathf.Pow(mod["healthIncr"].n, 2), upgraded.health, 3);
		Assert.True(upgraded.damage > basic.damage && upgraded.health > basic.health);
		Assert.Equal(2, upgraded.specialWeaponLevel);

		hero.SetField("weapon", new JSONObject(mod["maxLevel"].n));
		Assert.Equal(DataControl.specialWeaponMaxLevel, DataControl.calcHeroData(0).specialWeaponLevel);
	}

	[Fact]
	public void ComboLevelAndRateStepAtTheKillThresholds()
	{
		FreshRun();
		// Entry 1 holds the kills needed for level 2, since levels count from 1.
		int second = (int)DataControl.dataCombo[1]["kills"].n;

		Assert.Equal(1, DataControl.getComboLevel(0));
		Assert.Equal(1, DataControl.getComboLevel(second - 1));
		Assert.Equal(2, DataControl.getComboLevel(second));
		int last = DataControl.dataCombo.list.Count;
		// Kills far past every threshold still give the level equal to the entry count, with no
		// level beyond it.
		Assert.Equal(last, DataControl.getComboLevel(100000));

		// The HUD reads dataCombo[rate] as the next threshold and [rate-1] as the current one.
		Assert.Equal(1, DataControl.getComboRate(DataControl.getComboLevel(second - 1)));
		Assert.Equal(2, DataControl.getComboRate(DataControl.getComboLevel(second)));
		Assert.Equal(last, DataControl.getComboRate(last));
	}
}
