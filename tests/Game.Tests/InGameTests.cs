// The run's jobs, each from the hero screen's ButtonDone: move the squad, fight, the leader's skill,
// the pause menu, the debug menu, the FPS counter and the end of the run.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts a run through StartRun, drives it only through Host commands and then checks
/// engine statics and the shown text; every test ends by asserting that Engine.Errors stayed empty.
/// </summary>
public class InGameTests
{
	/// <summary>
	/// Path of the pause-menu option clones; a test appends an index to pick one, and [2] is the
	/// option that opens the end-game prompt.
	/// </summary>
	const string Menu = "InGameMenu/pfGUIMenuOption(Clone)";
	/// <summary>
	/// Ends in a slash so that a button name can be appended directly, as PopUp + "ButtonNo".
	/// </summary>
	const string PopUp = "pfGUIPopUpMessage(Clone)/";

	// The main scene, the player's team (leader first, -1 empty), the hero screen, then ButtonDone.
	static void StartRun(string team = "0,1,2")
	{
		// The team string becomes JSON array text, so the default gives [0,1,2] and "3,-1,-1"
		// gives leader 3 with two empty slots; OpenHero applies it after main loads and before the
		// hero screen does.
		OpenHero(player => player.SetField("team", new JSONObject("[" + team + "]")));
		Host.Run("click ButtonDone");
		Host.Run("wait 1.5");
		Assert.Equal("ingame", Application.loadedLevelName);
	}


	/// <summary>
	/// Keeps only the leading run of digits and dots of a label's text, so "120 HP" would give 120;
	/// a text that starts with any other character, or a run such as "1.2.3", makes float.Parse
	/// throw.
	/// </summary>
	static float Number(string path)
	{
		return float.Parse(new string(Text(path).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()));
	}

	// Waits (at most the given seconds) until the condition holds.
	static bool WaitFor(Func<bool> condition, float seconds)
	{
		// The condition is polled before each half-second wait, so a limit of 30 means at most 60
		// waits; the last call catches a condition that turned true during the final wait.
		for (float t = 0; t < seconds && !condition(); t += 0.5f) Host.Run("wait 0.5");
		return condition();
	}

	/// <summary>
	/// Both properties read the live transform on every access, so an assert made after a wait sees
	/// the new position.
	/// </summary>
	static Vector3 Pointer { get { return _ROOT.movementPointer.transform.position; } }
	static Vector3 Squad { get { return PlayerGroupControl.instance.transform.position; } }

	[Fact]
	public void DraggingMovesTheSquadWithinTheLane()
	{
		StartRun();
		Assert.Equal(0f, Squad.x, 2);
		// Two touches with no release between them form a 100-pixel drag to the right, and the
		// squad follows the pointer over one second.
		Host.Run("touch 480 320");
		Host.Run("touch 580 320");
		Host.Run("wait 1");
		Assert.InRange(Pointer.x, 3f, 4f);
		Assert.InRange(Squad.x, 3f, 4f);
		// Released here so that the next touch starts a new drag from the current spot.
		Host.Run("release");
		// Far to the left, past the lane's edge: the pointer and the squad stop at -laneWidth/2.
		Host.Run("touch 480 320");
		Host.Run("touch 0 320");
		Host.Run("wait 1.5");
		Assert.Equal(-4f, Pointer.x, 3);
		Assert.Contains("squad at (-4.0, 0.0, 4.0)\n", Host.Show());
		// Each hero is checked on its own, with 0.01 of slack past the clamped edge.
		foreach (PlayerControl hero in PlayerGroupControl.instance.chars) Assert.InRange(hero.transform.position.x, -4.01f, 4f);
		// Dragged off the touch area: the squad stays where it was.
		Host.Run("touch 480 40000");
		Host.Run("wait 1");
		Assert.Contains("squad at (-4.0, 0.0, 4.0)\n", Host.Show());
		Host.Run("release");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSquadKillsEnemiesForGoldComboAndQuests()
	{
		StartRun();
		// The 3000 gold is the player's starting amount before anything has been killed.
		Assert.Equal(3000f, Number("GoldLabel"));
		Assert.True(WaitFor(() => Text("Combo/LabelContainer/LabelKills") != "", 30f));
		Assert.EndsWith(" K.O", Text("Combo/LabelContainer/LabelKills"));
		// The pattern allows a negative x only, and y is always 0.0.
		Assert.Matches(@"enemy Mongrel at \(-?\d+\.\d, 0\.0, \d+\.\d\) health \d+\n", Host.Show());
		Assert.Equal("x1", Text("Combo/LabelContainer/Label"));
		Assert.True(WaitFor(() => Number("GoldLabel") > 3000f, 30f));
		// The enemies shoot back: their bullets fly, the heroes lose health.
		Assert.True(WaitFor(() => Engine.AllObjects().Any(go => go.activeInHierarchy && go.name.StartsWith("Bullet_Defiler")), 30f));
		// Any hero label that drops below its number, or a live vehicle, counts as the enemies
		// having done damage.
		Assert.True(WaitFor(() => Number("ButtonHeroLeader") < 120f || Number("ButtonHeroMember1") < 160f || Number("ButtonHeroMember2") < 110f
			|| VehicleControl.isLive, 30f));
		Assert.True(Number("LabelDistance") >= 40f);
		Assert.True(DataControl.dataPlayer["questProg"][65].n >= 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABossHoldsTheOtherEnemiesBack()
	{
		StartRun();
		// Escape opens the pause menu, TEST MENU exposes the debug buttons, the press on
		// "Invincible: Off" turns it on as the debug test shows, and the second escape closes the
		// menu before the wait of up to 120 seconds.
		Host.Run("key escape");
		Host.Run("gui TEST MENU: Off");
		Host.Run("gui Invincible: Off");
		Host.Run("key escape");
		Assert.True(WaitFor(() => EventControl.isBossAlive, 120f));
		Assert.Matches(@"enemy Boss(_\d)? at \(.*\) health \d+\n", Host.Show());
		// Enemy names are recorded before the wait so that new arrivals can be told apart
		// afterwards; a new enemy that shares an old name is skipped by this check.
		string[] before = EventControl.instance.aliveEnemies.Select(enemy => enemy.name).ToArray();
		Host.Run("wait 15");
		Assert.True(EventControl.isBossAlive);
		// Only Mongrels (and the specials, which are no enemy events) may still come while the boss lives.
		Assert.All(EventControl.instance.aliveEnemies.Where(enemy => !before.Contains(enemy.name) && !enemy.isSpecial), enemy => Assert.StartsWith("Mongrel", enemy.name));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// One case per leader index, each paired with the name prefix of an active object its skill
	/// leaves behind; null skips that check.
	/// </summary>
	[Theory]
	[InlineData(0, "Bullet_ASSAULT_PIERCING")]
	[InlineData(1, "Shield")]
	[InlineData(2, "pfEngineerSkill(Clone)")]
	[InlineData(3, null)]
	[InlineData(4, "pfMissile(Clone)")]
	[InlineData(5, "pfLaserBig(Clone)")]
	public void DoubleClickingAFullSkillBarUsesTheLeadersSkill(int hero, string effect)
	{
		// Only the leader is on the team, so chars[0] is the hero whose mana is read.
		StartRun(hero + ",-1,-1");
		float mana = PlayerGroupControl.instance.chars[0].mana;
		// A double click while the bar is not full adds mana instead of using the skill.
		Host.Run("dclick ButtonSkill");
		Assert.True(PlayerGroupControl.instance.chars[0].mana > mana);
		Assert.True(WaitFor(() => Host.Run("show").Contains("label Label: SKILL READY"), 11f));
		// A single click on a full bar leaves the mana at 100; only the double click below spends
		// it.
		Host.Run("click ButtonSkill");
		Assert.Equal(100f, PlayerGroupControl.instance.chars[0].mana);
		Host.Run("dclick ButtonSkill");
		Host.Run("wait 1");
		Assert.True(PlayerGroupControl.instance.chars[0].mana < 15f);
		Assert.DoesNotContain("SKILL READY", Host.Run("show"));
		if (effect != null) Assert.Contains(Engine.AllObjects(), go => go.activeInHierarchy && go.name.StartsWith(effect));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePauseMenuStopsTheRunAndNoResumes()
	{
		StartRun();
		Host.Run("click ButtonMenu");
		string shown = Host.Run("show");
		// Each option is checked as a label line of the show output.
		foreach (string option in new[] { "RESUME", "MISSIONS", "END GAME", "QUIT", "SENSITIVITY" }) Assert.Contains("label Label: " + option, shown);
		Assert.Contains("sprite Background: ButtonSettingHD", shown);
		// Opening the menu sets timeScale to 0, which is why the distance label stays the same
		// across the one-second wait.
		Assert.Equal(0f, Time.timeScale);
		float distance = Number("LabelDistance");
		Host.Run("wait 1");
		Assert.Equal(distance, Number("LabelDistance"));
		Assert.Contains("slider pfGUISensivityBar(Clone): 0.50\n", shown);
		// A 30-unit drag moves the slider from 0.50 to 0.80, and the new value is written into the
		// player's "sensivity" field.
		Host.Run("drag InGameMenu/pfGUISensivityBar(Clone) 30 0");
		Assert.Contains("slider pfGUISensivityBar(Clone): 0.80\n", Host.Run("show"));
		Assert.Equal(0.8f, (float)DataControl.dataPlayer["sensivity"].n, 3);

		// The HD button in the menu opens a CANNOT CHANGE popup that replaces the menu, and
		// answering No restores timeScale 1.
		Host.Run("click InGameMenu/pfGUIQuickSettings(Clone)/ButtonSettingHD");
		shown = Host.Run("show");
		Assert.Contains("label Title: CANNOT CHANGE", shown);
		Assert.DoesNotContain("label Label: RESUME", shown);
		Host.Run("click " + PopUp + "ButtonNo");
		Assert.Equal(1f, Time.timeScale);

		Host.Run("key escape");
		Host.Run("click " + Menu + "[2]");
		Assert.Contains("label Body: Are you sure want to end game?", Host.Run("show"));
		// Declining the end-game prompt keeps the run going, and the distance keeps growing past
		// the value recorded while paused.
		Host.Run("click " + PopUp + "ButtonNo");
		Host.Run("wait 1");
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Number("LabelDistance") > distance);
		Assert.DoesNotContain("label Label: RESUME", Host.Run("show"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDebugMenuTogglesWhatItNames()
	{
		StartRun();
		Assert.DoesNotContain("button TEST MENU: Off", Host.Run("show"));
		// A press no button takes in its frame is dropped, and goes off later neither.
		Assert.Equal("no button Add gold\n", Host.Run("gui Add gold"));
		Host.Run("click ButtonMenu");
		Assert.Contains("button TEST MENU: Off", Host.Run("show"));
		Host.Run("gui TEST MENU: Off");
		Assert.Contains("button Invincible: Off", Host.Run("show"));
		Host.Run("gui Invincible: Off");
		// The press happens while the debug menu is open, and its effect appears in the gold label
		// once the menu is closed.
		Host.Run("gui Add gold");
		string shown = Host.Run("show");
		Assert.Contains("button Invincible: On", shown);
		Assert.True(PlayerGroupControl.instance.chars.All(hero => hero.isInvulnerable));
		// Option [0] closes the menu, and the debug buttons disappear with it.
		Host.Run("click " + Menu + "[0]");
		Assert.Equal(102999f, Number("GoldLabel"));
		Assert.DoesNotContain("button Invincible: On", Host.Run("show"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShowFpsAndKeyZeroShowTheFrameRate()
	{
		StartRun();
		// Before Show FPS is switched on, key 0 shows no counter.
		Host.Run("key 0");
		Host.Run("wait 1.5");
		Assert.DoesNotContain("text TextFPS", Host.Run("show"));
		Host.Run("key escape");
		Host.Run("gui TEST MENU: Off");
		Host.Run("gui Show FPS: Off");
		Host.Run("key escape");
		Host.Run("wait 1.5");
		// Switching Show FPS on alone is not enough; the counter appears only after the next key
		// 0.
		Assert.DoesNotContain("text TextFPS", Host.Run("show"));
		Host.Run("key 0");
		Host.Run("wait 1.5");
		Assert.Contains("text TextFPS: FPS:30", Host.Run("show"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EndingTheRunLoadsTheResultsOfThisRun()
	{
		StartRun();
		// Waits until this run has collected gold, then records the player's total before ending.
		Assert.True(WaitFor(() => GUIEndGame.gameResult.goldCollected > 0, 30f));
		float gold = (float)DataControl.dataPlayer["gold"].n;
		Host.Run("key escape");
		Host.Run("click " + Menu + "[2]");
		// The distance is read while the prompt is open and time is stopped, so it matches the
		// value passed to the results.
		float distance = DataControl.currentTraveledDistance;
		Host.Run("click " + PopUp + "ButtonYes");
		Host.Run("wait 2");
		Assert.Equal("endgame", Application.loadedLevelName);
		Assert.Equal(distance, GUIEndGame.gameResult.distanceTraveled);
		Assert.True(GUIEndGame.gameResult.goldCollected > 0);
		Assert.Equal(3, GUIEndGame.gameResult.questResult.Count);
		JSONObject saved = Saved();
		// The saved gold is compared to one decimal place with the total taken before ending.
		Assert.Equal(gold, (float)saved["gold"].n, 1);
		string shown = Host.Run("show");
		// Both labels show the rounded value followed by its unit.
		Assert.Contains("label Value: " + Mathf.Round(distance) + "m", shown);
		Assert.Contains("label Value: " + Mathf.Round(GUIEndGame.gameResult.goldCollected) + "G", shown);
		Assert.Empty(Engine.Errors);
	}
}
