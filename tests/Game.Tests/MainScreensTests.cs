// The jobs of the menu screens (main, achievement, endgame), each from its real start through the host.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts main as a fresh launch would and then drives the screens through Host commands.
/// </summary>
public class MainScreensTests
{
	// A new run of the game: the statics are as a new process has them, and the host starts main.
	static void Begin()
	{
		// Statics outlive each test in the one shared process, so the settings flags and the login
		// state are set back by hand before main starts.
		NewProcess();
		Facebook.instance = new Facebook();
		FacebookAndroid.shownDialogs.Clear();
		DataControl.isFacebookLoggedIn = false;
		DataControl.currentScreen = 0;
		Play.Begin("main");
		// The short wait lets the main scene's startup run before the first command.
		Host.Wait(0.1f);
	}

	// What a new process starts with: the settings' defaults.
	static void NewProcess()
	{
		// The chained assignment sets all four setting flags to true.
		EventControl.isBGMon = EventControl.isSFXon = EventControl.isVIBon = EventControl.isHDon = true;
	}


	[Fact]
	public void StartButtonSavesAndOpensHero()
	{
		Begin();
		Host.Run("click ButtonStart");
		// The click alone does not change the scene; the hero screen loads only during the
		// 0.6-second wait, and by then the save file exists.
		Assert.Equal("main", Application.loadedLevelName);
		Host.Wait(0.6f);
		Assert.Equal("hero", Application.loadedLevelName);
		Assert.True(File.Exists(Application.persistentDataPath + "/sd"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeOnMainQuits()
	{
		Begin();
		Host.Run("key escape");
		Assert.True(Engine.QuitRequested);
	}

	// The Facebook stand-in with these friends (FACEBOOK_FRIENDS), then the login button.
	static void LogInWithFriends(string friends)
	{
		// The variable is read while the instance is built and is then cleared, so any later
		// construction sees no friends; an entry is a name with an optional score after a colon.
		System.Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", friends);
		Facebook.instance = new Facebook();
		System.Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		Host.Run("click FriendList/ButtonLogin");
	}

	[Fact]
	public void LoginListsScoresToFilterPageAndInvite()
	{
		Begin();
		LogInWithFriends("Alice:300,Bob:900,Carol:100,Dave:500,Eve:50,Zed,Yan");
		Assert.Equal("FACEBOOK LOGIN", Text("PopUpMessage/Title"));
		Assert.Equal(DataControl.dataLanguage["misc"]["facebookLoginDesc"].str, Text("PopUpMessage/Body"));
		// The buttons sit 145 below the top of the 355-high background; their scale is kept.
		Assert.Equal(new Vector3(0f, 210f, 0f), Host.Find("PopUpMessage/ButtonAnchor").transform.localPosition);
		Assert.Equal(Vector3.one, Host.Find("PopUpMessage/ButtonAnchor").transform.localScale);
		Host.Run("click PopUpMessage/ButtonNo");
		Host.Wait(0.1f);
		// Declining the popup still completes the login, with publish permission granted.
		Assert.Contains("publish_actions", FacebookAndroid.getSessionPermissions());
		// Scores are ranked highest first, so 900, 500, 300 and 100 fill the first page of four,
		// and 50 is moved to page two.
		Assert.Contains("label LabelName: 1. Bob\nlabel LabelScore: 900\n", Host.Show());
		Assert.Contains("4. Carol", Host.Show());
		Assert.DoesNotContain("Eve", Host.Show());

		Host.Run("click ButtonNext");
		Assert.Contains("5. Eve", Host.Show());
		Assert.DoesNotContain("Bob", Host.Show());
		Host.Run("click ButtonBack");
		Assert.Contains("1. Bob", Host.Show());

		// A filtered entry keeps its overall rank, so the 500 entry still reads 2.; its matches
		// fit on one page, so ButtonNext changes nothing.
		Host.Run("type InputFilter a");
		Assert.Contains("2. Dave", Host.Show());
		Assert.DoesNotContain("Bob", Host.Show());
		Host.Run("click ButtonNext");
		Assert.Contains("2. Dave", Host.Show());
		Host.Run("type InputFilter xyz");
		Assert.DoesNotContain("LabelName", Host.Show());
		// Typing with no text clears the filter and brings back the full ranking.
		Host.Run("type InputFilter");
		Assert.Contains("1. Bob", Host.Show());

		// In invite mode only the entries without a score are listed, and the send button appears
		// only once some are selected.
		Host.Run("click ButtonInvite");
		Assert.Equal("BACK", Text("ButtonInvite/Label"));
		Assert.Contains("1. Zed", Host.Show());
		Assert.Null(Host.Find("ButtonSendInvite"));
		Host.Run("click ItemContainer/pfFriendListItem(Clone)[0]");
		Host.Run("click ItemContainer/pfFriendListItem(Clone)[1]");
		Assert.Contains("label LabelScore: SELECTED", Host.Show());
		Host.Run("click ButtonSendInvite");
		// The request goes to the two selected entries, which are the sixth and seventh friends
		// given.
		Assert.Contains("dialog apprequests to f6,f7\n", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnEmptyInviteListThenTheScoresAgain()
	{
		Begin();
		LogInWithFriends("Alice:300,Bob:900");
		Host.Run("click PopUpMessage/ButtonNo");
		Host.Wait(0.1f);
		Host.Run("click ButtonInvite");
		// With every friend scored, the invite list is empty, and a second press returns to the
		// ranking.
		Assert.DoesNotContain("LabelName", Host.Show());
		Host.Run("click ButtonInvite");
		Assert.Contains("label LabelName: 1. Bob\nlabel LabelScore: 900\n", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuickSettingsAreSavedAndReadBack()
	{
		Begin();
		Assert.Contains("sprite Background: ButtonSettingBGM\n", Host.Show());
		foreach (string setting in new[] { "BGM", "SFX", "Vibration", "HD" })
			Host.Run("click QuickSettings/ButtonSetting" + setting);
		Host.Wait(0.2f);
		// After the toggle, every button carries the 0.5 grey tint, which is Color.gray.
		Assert.Contains("sprite Background: ButtonSettingBGM RGBA(0.500, 0.500, 0.500, 1.000)\n", Host.Show());
		Assert.Equal(0f, BGMControl.instance.getVolume());
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		// Spaces are removed so that the check does not depend on how the save file is formatted.
		Assert.Contains("\"settings\":[false,false,false,false]", File.ReadAllText(Application.persistentDataPath + "/sd").Replace(" ", ""));

		// The next start: a new process, the same save.
		Engine.Reset();
		NewProcess();
		// Host.Start is used instead of Play.Begin so the same save folder stays in place, and
		// because NewProcess set all flags back to true, the grey buttons and Fastest quality can
		// only come from the file.
		Host.Start("main");
		Host.Wait(0.1f);
		foreach (string setting in new[] { "BGM", "SFX", "Vibration", "HD" })
			Assert.Equal(Color.gray, Host.Find("QuickSettings/ButtonSetting" + setting + "/Background").GetComponent<UISprite>().color);
		Assert.Equal(0f, BGMControl.instance.getVolume());
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Host.Run("click QuickSettings/ButtonSettingBGM");
		Assert.Equal(1f, BGMControl.instance.getVolume());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AchievementsShowLockedAndUnlockedWithTooltip()
	{
		Begin();
		// Only entry 1 is unlocked before the screen loads, so its icon is shown and the other
		// eight of the nine are locked.
		DataControl.dataPlayer["achievements"].list[1] = new JSONObject(true);
		Host.Run("load achievement");
		Host.Wait(1.5f);
		string shown = Host.Show();
		Assert.Contains("sprite Icon: Achievement_02", shown);
		Assert.Equal(9, shown.Split("sprite Icon: ").Length - 1);
		Assert.Equal(8, shown.Split("sprite Icon: Achievement_lock").Length - 1);
		// Clone [2] shows the tooltip of achievement entry 2.
		Host.Run("click Panel/pfGUIAchievementItem(Clone)[2]");
		Assert.Equal(DataControl.dataAchievement[2]["name"].str, Text("Tooltip/Title"));
		Assert.Equal(DataControl.dataAchievement[2]["desc"].str, Text("Tooltip/Desc"));
		Host.Run("key escape");
		Host.Wait(1.1f);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	static void EndRun(float distance, params float[] quests)
	{
		// The result is set before endgame loads, with gold always 75 and one quest value per
		// extra argument; the four-second wait lets the screen fill in.
		GUIEndGame.gameResult = new GameResult { distanceTraveled = distance, goldCollected = 75, questResult = new List<float>(quests) };
		Host.Run("load endgame");
		Host.Wait(4f);
	}

	[Fact]
	public void EndGameShowsResultsAndLeaves()
	{
		Begin();
		// 1234.4 shows as 1234m, the quests 120 and 0 read "120" and INCOMPLETED, and the slot
		// with no value reads NOT AVAILABLE.
		EndRun(1234.4f, 120, 0);
		string shown = Host.Show();
		Assert.Contains("label Value: 1234m", shown);
		Assert.Contains("label Value: 75G", shown);
		Assert.Contains("label Value: 120\n", shown);
		Assert.Contains("label Value: INCOMPLETED", shown);
		Assert.Contains("label Value: NOT AVAILABLE", shown);
		Assert.Contains("label Record: Record: 0m", shown);
		Assert.Equal(DataControl.dataPlayer["gold"].n.ToString(), Text("Gold/Label"));

		Host.Run("key escape");
		Host.Wait(1.1f);
		Assert.Equal("main", Application.loadedLevelName);
		EndRun(10);
		Host.Run("click ButtonHome");
		Host.Wait(1.1f);
		Assert.Equal("main", Application.loadedLevelName);
		EndRun(10);
		Host.Run("click ButtonRetry");
		Host.Wait(1.1f);
		Assert.Equal("hero", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ScoreButtonLogsInPostsOnceThenReportsLowScore()
	{
		Begin();
		EndRun(500);
		// A session that has lapsed: the request fails, and the button can be pressed again.
		DataControl.isFacebookLoggedIn = true;
		Host.Run("click ButtonScore");
		Assert.Contains("FAILED", Text("ButtonScore/Label"));
		Assert.False(DataControl.isFacebookConnecting);
		DataControl.isFacebookLoggedIn = false;
		Host.Run("click ButtonScore");
		Assert.Contains("SCORE POSTED", Text("ButtonScore/Label"));
		// A second press after posting leaves the label at SCORE POSTED.
		Host.Run("click ButtonScore");
		Assert.Contains("SCORE POSTED", Text("ButtonScore/Label"));

		Host.Run("click ButtonHome");
		Host.Wait(1.1f);
		Assert.Contains("label LabelName: 1. Player\nlabel LabelScore: 500\n", Host.Show());
		EndRun(400);
		// 400 is below the 500 already posted, so the button reports a low score.
		Assert.Contains("LOW SCORE", Text("ButtonScore/Label"));
		Assert.Empty(Engine.Errors);
	}
}
