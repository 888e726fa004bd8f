using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: progress survives a new run, heroes grow with their levels, the combo
// steps at its thresholds, and the shop credits what is bought.
public class DataControlTests
{
	static string FreshRun()
	{
		Engine.Reset();
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		DataControl.fetchAll(false);
		return Path.Combine(Application.persistentDataPath, "sd");
	}

	[Fact]
	public void GoldAddedAndSavedSurvivesTheNextRun()
	{
		string save = FreshRun();
		Assert.False(File.Exists(save));
		float gold = DataControl.dataPlayer["gold"].n;

		DataControl.addGold(500, true);
		Assert.True(File.Exists(save));

		DataControl.dataPlayer = null;
		DataControl.fetchAll(false);
		Assert.Equal(gold + 500, DataControl.dataPlayer["gold"].n);
		DataControl.loadPlayerDataOffline();
		Assert.Equal(gold + 500, DataControl.dataPlayer["gold"].n);
	}

	[Fact]
	public void OldSaveGetsMissingKeysFromTheDefault()
	{
		string save = FreshRun();
		File.WriteAllText(save, "{\"gold\":7,\"heroes\":{\"ASSAULT\":{\"weapon\":3}}}");

		DataControl.loadPlayerDataOffline();

		Assert.Equal(7, DataControl.dataPlayer["gold"].n);
		Assert.Equal(3, DataControl.dataPlayer["heroes"][0]["weapon"].n);
		Assert.NotNull(DataControl.dataPlayer["heroes"][0]["skills"]);
		Assert.Equal(DataControl.dataShop.list.Count, DataControl.dataPlayer["inventory"].list.Count);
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
		int second = (int)DataControl.dataCombo[1]["kills"].n;

		Assert.Equal(1, DataControl.getComboLevel(0));
		Assert.Equal(1, DataControl.getComboLevel(second - 1));
		Assert.Equal(2, DataControl.getComboLevel(second));
		int last = DataControl.dataCombo.list.Count;
		Assert.Equal(last, DataControl.getComboLevel(100000));

		// The HUD reads dataCombo[rate] as the next threshold and [rate-1] as the current one.
		Assert.Equal(1, DataControl.getComboRate(DataControl.getComboLevel(second - 1)));
		Assert.Equal(2, DataControl.getComboRate(DataControl.getComboLevel(second)));
		Assert.Equal(last, DataControl.getComboRate(last));
	}

	[Fact]
	public void HeroPackUnlocksItsHeroes()
	{
		FreshRun();
		int pack = DataControl.dataShop.keys.IndexOf("HEROPACK1");
		int heroID = (int)DataControl.dataShop[pack]["unlockHeroes"][0].n;
		Assert.False(DataControl.dataPlayer["heroes"][heroID]["unlocked"].b);

		DataControl.addShopItem(pack);

		Assert.True(DataControl.dataPlayer["heroes"][heroID]["unlocked"].b);
		Assert.Equal(1, DataControl.dataPlayer["inventory"][pack].n);
	}

	[Fact]
	public void ItemIsAddedToTheInventory()
	{
		FreshRun();
		int heli = DataControl.dataShop.keys.IndexOf("HELI");
		float gold = DataControl.dataPlayer["gold"].n;

		DataControl.addShopItem(heli);
		DataControl.addShopItem(heli);

		Assert.Equal(2, DataControl.dataPlayer["inventory"][heli].n);
		Assert.Equal(gold, DataControl.dataPlayer["gold"].n);
	}
}
