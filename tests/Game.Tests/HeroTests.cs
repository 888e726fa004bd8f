// The hero screen's jobs, each from the scene main (ButtonStart, or `load hero`): pick the squad,
// upgrade, shop with gold and with billing, unlock a hero, see quests, start the run, quests paid
// in the menus, and the way back.
using System;
using UnityEngine;
using Xunit;
using static Play;

public class HeroTests
{
	/// <summary>
	/// Path of the popup's clone; the tests append a child such as ButtonYes, ButtonNo or
	/// RadioButtonGroup.
	/// </summary>
	const string PopUp = "pfGUIPopUpMessage(Clone)/";
	/// <summary>
	/// The tests add an index in brackets that matches the hero index: dropping [0] into
	/// ButtonMember2 shows Face_ASSAULT there and puts 0 in that slot.
	/// </summary>
	const string ClassButton = "ButtonClassContainer/pfGUIHeroClassButton(Clone)";
	/// <summary>
	/// The bracketed index matches the inventory index: buying [4] raises inventory[4] and the
	/// Label under [4].
	/// </summary>
	const string ShopItem = "WingRight/ItemList/pfGUIShopItem(Clone)";


	[Fact]
	public void PickTheSquad()
	{
		// OpenHero, like Text and Saved, comes through the static import of Play.
		OpenHero();
		Host.Run("click " + ClassButton + "[1]");
		Host.Run("wait 0.5");
		string shown = Host.Show();
		Assert.Contains("label LabelLeft: Vanguard", shown);
		// The trailing newline ends the match, so "16" cannot be met by the "160" line.
		Assert.Contains("label DescValue: 16\n", shown);
		Assert.Contains("label DescValue: 160\n", shown);

		// The slots are leader, member 1 and member 2. Hero 0 dropped on member 2 empties the
		// leader, {-1,1,0}. Member 1 onto the empty leader moves it, {1,-1,0}. Member 2 onto the
		// filled leader swaps them, {0,-1,1}. A drop onto ButtonRotate clears its source,
		// {0,-1,-1}.
		Host.Run("drop " + ClassButton + "[0] ButtonMember2");
		Assert.Equal(new[] { -1, 1, 0 }, GUIHero.instance.teamSlots);
		Assert.Equal("Face_EmptyLeader", Host.Find("ButtonLeader/Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("Face_ASSAULT", Host.Find("ButtonMember2/Icon").GetComponent<UISprite>().spriteName);
		Host.Run("drop ButtonMember1 ButtonLeader");
		Assert.Equal(new[] { 1, -1, 0 }, GUIHero.instance.teamSlots);
		Host.Run("drop ButtonMember2 ButtonLeader");
		Assert.Equal(new[] { 0, -1, 1 }, GUIHero.instance.teamSlots);
		Host.Run("drop ButtonMember2 ButtonRotate");
		Assert.Equal(new[] { 0, -1, -1 }, GUIHero.instance.teamSlots);

		// The hint hides on a click and comes back after a click on an empty slot; member 1 is -1
		// at this point.
		Host.Run("click DragDropHint/DragHint");
		Assert.DoesNotContain("sprite DragHint:", Host.Show());
		Host.Run("click ButtonMember1");
		Host.Run("wait 0.5");
		Assert.Contains("sprite DragHint:", Host.Show());

		// Hero 4 is locked, so the drop opens the unlock prompt and the slots stay unchanged; a
		// plain click on locked hero 3 prompts as well.
		Host.Run("drop " + ClassButton + "[4] ButtonMember1");
		Assert.Contains("label Title: UNLOCK SOLDIER", Host.Show());
		Assert.Equal(new[] { 0, -1, -1 }, GUIHero.instance.teamSlots);
		Host.Run("click " + PopUp + "ButtonNo");
		Host.Run("click " + ClassButton + "[3]");
		Assert.Contains("label Title: UNLOCK MEDIC", Host.Show());
		Host.Run("click " + PopUp + "ButtonNo");

		// Done writes the slots into the player data as a JSON array.
		Host.Run("click ButtonDone");
		Host.Run("wait 1.5");
		Assert.Equal("[0,-1,-1]", DataControl.dataPlayer["team"].ToString());
		// Each test ends by requiring that no error was recorded during the run.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UpgradeWeaponArmorOrSkill()
	{
		// 150 gold pays for the 100-gold weapon upgrade and leaves 50, too little for armor;
		// skills[1] at 5 is shown as [MAX].
		OpenHero(player =>
		{
			player.SetField("gold", new JSONObject(150));
			player["heroes"][0]["skills"].list[1] = new JSONObject(5);
		});
		Host.Run("click CircleMenu/Menu/pfGUICircleMenuItem5(Clone)[0]/ItemContainer");
		Host.Run("wait 0.5");
		Assert.Contains("label LabelLevel: [BASIC]", Host.Show());
		Assert.Contains("label LabelPrice: 100 GOLD", Host.Show());
		Host.Run("click CircleMenu/Center/MenuInner/ButtonYes");
		Assert.Contains("label Title: UPGRADE", Host.Show());
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 1");
		// 150 - 100 = 50, on the label and in the save, and the weapon is now level 1.
		Assert.Equal("50", Text("GoldLabel"));
		Assert.Equal("1", Text("HeroStatItem0/LevelValue"));
		Assert.Equal(1, Saved()["heroes"][0]["weapon"].n);
		Assert.Equal(50, Saved()["gold"].n);

		// With 50 gold the armor upgrade is refused: the saved armor level stays 0 and the live
		// gold stays 50.
		Host.Run("click HeroStatItem1");
		Host.Run("click CircleMenu/Center/MenuInner/ButtonYes");
		Host.Run("click " + PopUp + "ButtonYes");
		Assert.Contains("label Title: INSUFFICIENT FUNDS", Host.Show());
		Host.Run("click " + PopUp + "ButtonNo");
		Assert.Equal(0, Saved()["heroes"][0]["armor"].n);
		Assert.Equal(50, DataControl.dataPlayer["gold"].n);

		// This stat is the skill the setup raised to 5, so it reads [MAX] and has no buy button.
		Host.Run("click HeroStatItem3");
		Assert.Contains("label LabelLevel: [MAX]", Host.Show());
		Assert.Null(Host.Find("CircleMenu/Center/MenuInner/ButtonYes"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyAShopItemWithGold()
	{
		// Dragging ButtonRight to the left opens the shop wing; 500 gold covers one 400-gold Combo
		// Time but not a second.
		OpenHero(player => player.SetField("gold", new JSONObject(500)));
		Host.Run("drag ButtonRight -50 0");
		Host.Run("wait 1");
		Host.Run("click " + ShopItem + "[4]");
		Assert.Contains("label Title: Combo Time", Host.Show());
		Assert.Contains("label Cost: [00D7FF]400 G[-]", Host.Show());
		Host.Run("click WingRight/CurrentItem/ButtonPurchase");
		Assert.Contains("label Title: PURCHASE: Combo Time", Host.Show());
		// Declining changes neither the gold nor the inventory.
		Host.Run("click " + PopUp + "ButtonNo");
		Assert.Equal(500, DataControl.dataPlayer["gold"].n);
		Assert.Equal(0, DataControl.dataPlayer["inventory"][4].n);

		// The item bought is the one the popup priced, whatever is clicked behind it.
		Host.Run("click WingRight/CurrentItem/ButtonPurchase");
		Host.Run("click " + ShopItem + "[0]");
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 1");
		// 500 - 400 = 100; item 4's count reads 1 and item 0 stays at 0.
		Assert.Equal("100", Text("GoldLabel"));
		Assert.Equal("1", Text(ShopItem + "[4]/Label"));
		Assert.Equal(1, Saved()["inventory"][4].n);
		Assert.Equal(0, Saved()["inventory"][0].n);
		Assert.Equal(100, Saved()["gold"].n);

		// 100 gold is short of 400, so this purchase is refused and the count stays at 1.
		Host.Run("click " + ShopItem + "[4]");
		Host.Run("click WingRight/CurrentItem/ButtonPurchase");
		Host.Run("click " + PopUp + "ButtonYes");
		Assert.Contains("label Title: INSUFFICIENT FUNDS", Host.Show());
		Assert.Equal(1, Saved()["inventory"][4].n);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RealMoneyGoesToBilling()
	{
		OpenHero();
		// Item 10 is priced in dollars, so it goes to billing: no preloader stays up and the gold
		// stays 3000.
		Host.Run("click ButtonRight");
		Host.Run("wait 1");
		Host.Run("click " + ShopItem + "[10]");
		Assert.Contains("label Cost: [00D7FF]0.99 USD[-]", Host.Show());
		Host.Run("click WingRight/CurrentItem/ButtonPurchase");
		Assert.DoesNotContain("sprite Icon: Preloader", Host.Show());
		Assert.Equal(3000, DataControl.dataPlayer["gold"].n);
		// Restoring transactions also leaves the inventory and the gold unchanged.
		Host.Run("click ButtonRestore");
		Assert.Contains("label Title: RESTORE TRANSACTIONS", Host.Show());
		Host.Run("click " + PopUp + "ButtonYes");
		Assert.DoesNotContain("sprite Icon: Preloader", Host.Show());
		Assert.Equal(0, DataControl.dataPlayer["inventory"][10].n);
		Assert.Equal(3000, DataControl.dataPlayer["gold"].n);

		Host.Run("click " + ShopItem + "[6]");
		// With IABAndroid.answersPaid set, buying item 6 goes through: hero 3 is unlocked, hero 4
		// is not. The flag is static, so finally clears it before later tests.
		IABAndroid.answersPaid = true;
		try { Host.Run("click WingRight/CurrentItem/ButtonPurchase"); }
		finally { IABAndroid.answersPaid = false; }
		Assert.DoesNotContain("sprite Icon: Preloader", Host.Show());
		Assert.True(Saved()["heroes"][3]["unlocked"].b);
		Assert.False(Saved()["heroes"][4]["unlocked"].b);
		// Buying the owned item again is refused with LIMIT REACHED.
		Host.Run("click WingRight/CurrentItem/ButtonPurchase");
		Assert.Contains("label Title: LIMIT REACHED", Host.Show());
		Assert.Contains("label Body: You already own that item.", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnlockAHeroOpensTheShopOnTheHeroPack()
	{
		OpenHero();
		// Hero 5 is locked. No on the prompt keeps the hero screen; Yes opens the shop on the All
		// Heroes pack and hides the hero labels.
		Host.Run("click " + ClassButton + "[5]");
		Host.Run("click " + PopUp + "ButtonNo");
		Host.Run("wait 1");
		Assert.Contains("label LabelLeft: Sniper", Host.Show());
		Host.Run("click " + ClassButton + "[5]");
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 1");
		Assert.Contains("label Title: All Heroes", Host.Show());
		Assert.DoesNotContain("label LabelLeft:", Host.Show());
		IABAndroid.answersPaid = true;
		try { Host.Run("click WingRight/CurrentItem/ButtonPurchase"); }
		finally { IABAndroid.answersPaid = false; }
		// Escape closes the shop, and hero 5, now unlocked, replaces hero 1 in the default
		// {0,1,2}.
		Host.Run("key escape");
		Host.Run("wait 1");
		Host.Run("drop " + ClassButton + "[5] ButtonMember1");
		Assert.Equal(new[] { 0, 5, 2 }, GUIHero.instance.teamSlots);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SeeTheQuests()
	{
		// Quest 0's best progress of 320 out of its 500 m shows in the description.
		OpenHero(player => player["questProg"].list[0] = new JSONObject(320));
		// Dragging ButtonLeft to the right opens the quest wing and hides the hero labels.
		Host.Run("drag ButtonLeft 50 0");
		Host.Run("wait 1");
		string shown = Host.Show();
		Assert.Contains("label Title: RUNNER", shown);
		Assert.Contains("label Desc: [FFFFFF]Travel [00D7FF]500[-] m in one run.[-]\nBest progress [00D7FF]320[-].", shown);
		Assert.Contains("label Reward: Reward [FFC800]100[-] gold", shown);
		Assert.Contains("label Title: MONGREL HUNT", shown);
		Assert.Contains("label Title: EXTERMINATOR", shown);
		Assert.DoesNotContain("label LabelLeft:", shown);
		// A 100-unit drag back leaves the wing open; a 250-unit drag closes it and the hero labels
		// return.
		Host.Run("drag WingLeft -100 0");
		Host.Run("wait 1");
		Assert.Contains("label Title: RUNNER", Host.Show());
		Host.Run("drag WingLeft -250 0");
		Host.Run("wait 1");
		Assert.DoesNotContain("label Title: RUNNER", Host.Show());
		Assert.Contains("label LabelLeft: Assault", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartTheRunWithStartItems()
	{
		// This inventory owns items 0, 1 and 4; item 4 is Combo Time.
		OpenHero(player => player.SetField("inventory", new JSONObject("[1,1,0,0,1,0,0,0,0,0,0,0,0,0]")));
		// With no leader, Done neither leaves the hero screen nor offers items.
		Host.Run("drop ButtonLeader ButtonRotate");
		Host.Run("click ButtonDone");
		Host.Run("wait 1.5");
		Assert.Equal("hero", Application.loadedLevelName);
		Assert.DoesNotContain("label Title: USE ITEM", Host.Show());

		// Member 1 becomes leader, {1,-1,2}, and Done now offers the owned items; No keeps the
		// hero screen.
		Host.Run("drop ButtonMember1 ButtonLeader");
		Host.Run("click ButtonDone");
		Assert.Contains("label Title: USE ITEM", Host.Show());
		Host.Run("click " + PopUp + "ButtonNo");
		Host.Run("wait 1.5");
		Assert.Equal("hero", Application.loadedLevelName);

		Host.Run("click ButtonDone");
		// The radio buttons list the owned items in order, so [2] is item 4; after these three
		// clicks items 1 and 4 are chosen.
		string radio = PopUp + "RadioButtonGroup/pfGUIRadioButton(Clone)";
		Assert.Equal("Combo Time", Text(radio + "[2]/Label"));
		Host.Run("click " + radio + "[0]");
		Host.Run("click " + radio + "[1]");
		Host.Run("click " + radio + "[2]");
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 1.5");
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal(new[] { 1, -1, 2 }, GUIHero.instance.teamSlots);
		Assert.Equal(new[] { 1, 4 }, GUIHero.selectedStartGameItems);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuestsCompletedInTheMenusPayAndAreReplaced()
	{
		OpenHero(player =>
		{
			// 6000 gold pays 4800 for raising skills[2] from 4 to 5. Quests 63 and 33 are met by
			// it and pay 200 and 1000 between them, for 2400 in the end.
			player.SetField("gold", new JSONObject(6000));
			player.SetField("currentQuest", new JSONObject("[63,33,65]"));
			JSONObject assault = player["heroes"][0];
			assault.SetField("weapon", new JSONObject(20));
			assault.SetField("armor", new JSONObject(20));
			assault.SetField("skills", new JSONObject("[5,5,4]"));
		});
		Host.Run("click HeroStatItem4");
		Host.Run("click CircleMenu/Center/MenuInner/ButtonYes");
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 0.5");
		Assert.Contains("label Title: Spender", Host.Show());
		JSONObject saved = Saved();
		Assert.Equal(6000 - 4800 + 200 + 1000, saved["gold"].n);
		// Both met quests go to level 1 and leave currentQuest, which refills to three; quest 63's
		// progress is reset, and 65 stays active.
		Assert.Equal(1, saved["questLevel"][63].n);
		Assert.Equal(1, saved["questLevel"][33].n);
		Assert.Equal(0, saved["questProg"][63].n);
		Assert.Equal(3, saved["currentQuest"].list.Count);
		Assert.DoesNotContain("63", saved["currentQuest"].ToString());
		Assert.DoesNotContain("33", saved["currentQuest"].ToString());
		Assert.Contains(65, QuestControl.activeQuests);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeAndGoBack()
	{
		OpenHero();
		// Escape closes the shop and brings the hero labels back.
		Host.Run("click ButtonRight");
		Host.Run("wait 1");
		Host.Run("key escape");
		Host.Run("wait 1");
		Assert.Contains("label LabelLeft: Assault", Host.Show());
		Assert.DoesNotContain("sprite Icon: Shop_HELI", Host.Show());
		// The first ButtonGoBack only closes the quest wing without quitting; the second leaves
		// for main.
		Host.Run("click ButtonLeft");
		Host.Run("wait 1");
		Host.Run("click ButtonGoBack");
		Host.Run("wait 1");
		Assert.Contains("label LabelLeft: Assault", Host.Show());
		Assert.False(Engine.QuitRequested);
		Host.Run("click ButtonGoBack");
		Host.Run("wait 1.5");
		Assert.Equal("main", Application.loadedLevelName);

		// On the bare hero screen, escape requests quit rather than going back.
		Host.Run("load hero");
		Host.Run("wait 2.5");
		Host.Run("key escape");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DoneWithALeaderStartsTheRun()
	{
		// The full path from the main menu with the default save gives squad {0,1,2}, no start
		// items, and quests 0, 15 and 65 active.
		Play.Begin("main");
		Host.Run("click ButtonStart");
		Host.Run("wait 2");
		Assert.Equal("hero", Application.loadedLevelName);
		Host.Run("wait 2.5");
		Host.Run("click ButtonDone");
		Host.Run("wait 1.5");
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1, 2 }, GUIHero.instance.teamSlots);
		Assert.Null(GUIHero.selectedStartGameItems);
		Assert.Equal(new[] { 0, 15, 65 }, QuestControl.activeQuests);
		Assert.Empty(Engine.Errors);
	}
}
