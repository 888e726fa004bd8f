// The hero screen's jobs, each from the scene main and `load hero`: pick the squad, upgrade,
// shop with gold and with billing, unlock a hero, see quests, start the run, quests paid in the
// menus, and the way back.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HeroTests
{
	const string PopUp = "pfGUIPopUpMessage(Clone)/";
	const string ClassButton = "ButtonClassContainer/pfGUIHeroClassButton(Clone)";
	const string ShopItem = "WingRight/ItemList/pfGUIShopItem(Clone)";

	// The main scene, the player's data as given (a test may change it first), then the hero
	// screen once its ring intro is over.
	static void OpenHero(Action<JSONObject> setup = null)
	{
		Play.Begin("main");
		DataControl.fetchAll();
		if (setup != null) setup(DataControl.dataPlayer);
		Host.Run("load hero");
		Host.Run("wait 2.5");
	}

	static JSONObject Saved()
	{
		return new JSONObject(File.ReadAllText(Application.persistentDataPath + "/sd"));
	}

	static string Text(string path)
	{
		return Host.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void DoneWithALeaderStartsTheRun()
	{
		OpenHero();
		Host.Run("click ButtonDone");
		Host.Run("wait 1.5");
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1, 2 }, GUIHero.instance.teamSlots);
		Assert.Null(GUIHero.selectedStartGameItems);
		Assert.Equal(new[] { 0, 15, 65 }, QuestControl.activeQuests);
		Assert.Empty(Engine.Errors);
	}
}
