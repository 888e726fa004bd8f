// The components of 002 that no scene or prefab of the code holds, each hosted alone with the parts
// its own code looks up. A property that only another script sets is set here as that script would.
using System.Linq;
using UnityEngine;
using Xunit;

public class HostedTests
{
	[Fact]
	public void HeroButtonSelectedTurnsItsLabelGreenAndItsColliderOff()
	{
		// Play.Begin hosts the named component alone; the wait lets it run before the checks.
		Play.Begin("GUIHeroButton");
		Host.Run("wait 0.1");
		GUIHeroButton button = Host.Find("GUIHeroButton").GetComponent<GUIHeroButton>();
		// isSelected is set directly, as another script would; each change shows at once, green
		// label and collider off, then white and on.
		button.isSelected = true;
		Assert.Contains("colour Label: RGBA(0.000, 1.000, 0.000, 1.000)\ncollider GUIHeroButton: off\n", Host.Show());
		button.isSelected = false;
		Assert.Contains("colour Label: RGBA(1.000, 1.000, 1.000, 1.000)\ncollider GUIHeroButton: on\n", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InGameHeroButtonShowsAsManyWeaponPipsAsItsLevel()
	{
		Play.Begin("GUIInGameButtonHero");
		Host.Run("wait 0.1");
		// At level 0 no pip is shown.
		Assert.Equal("", Pips());
		GUIInGameButtonHero button = Host.Find("GUIInGameButtonHero").GetComponent<GUIInGameButtonHero>();
		foreach (int level in new[] { 2, 4, 1, 0 })
		{
			// The levels go up and down (2, 4, 1, 0), so pips both appear and go;
			// "1234".Substring(0, level) gives the expected digits, such as "12" for level 2.
			button.weapLevel = level;
			Host.Run("wait 0.1");
			Assert.Equal("1234".Substring(0, level), Pips());
		}
		Assert.Empty(Engine.Errors);
	}

	static string Pips()
	{
		// A pip line reads like "sprite WeapLevel3: ..."; "sprite WeapLevel" is 16 characters, so
		// index 16 is the pip's digit. The WeapLevelBG lines are left out.
		return string.Concat(Host.Show().Split('\n').Where(line => line.StartsWith("sprite WeapLevel") && !line.StartsWith("sprite WeapLevelBG")).Select(line => line[16]));
	}

	[Fact]
	public void HeroCardMakesFourSkillButtonsWhoseLevelRingsTurnAndPopIn()
	{
		Play.Begin("GUIHeroHeroButton");
		Host.Run("wait 1");
		string shown = Host.Show();
		// The four buttons sit 118 apart from x 125, all cyan, with their rings at 350 after one
		// second.
		foreach (int x in new[] { 125, 243, 361, 479 })
			Assert.Contains("skill button at (" + x + ".0, -8.0, 0.0): RGBA(0.000, 0.840, 1.000, 1.000), ring turned 350 scale 1.0 alpha 1.00\n", shown);

		GUIHeroSkillButton skill = Host.Find("GUIHeroHeroButton").GetComponent<GUIHeroHeroButton>().buttonSkills[0];
		// At level 2 of four, the first two pips glow at full alpha and the other two are plain at
		// 0.4.
		skill.skillLevel = 2;
		Assert.Equal(new[] { "Team_SkillButtonLevelGlow", "Team_SkillButtonLevelGlow", "Team_SkillButtonLevel", "Team_SkillButtonLevel" }, skill.skillLevels.Select(pip => pip.spriteName));
		Assert.Equal(new[] { 1f, 1f, 0.4f, 0.4f }, skill.skillLevels.Select(pip => pip.alpha));

		skill.playAnimShow();
		Host.Run("wait 0.1");
		// At 0.1 s into the pop-in, the level ring is still enlarged and faint: scale between 1.5
		// and 4.5, alpha between 0.1 and 0.3.
		Assert.InRange(skill.levelContainer.transform.localScale.x, 1.5f, 4.5f);
		Assert.InRange(skill.levelContainer.alpha, 0.1f, 0.3f);
		Host.Run("wait 0.6");
		shown = Host.Show();
		// The ring spun from 720 degrees a second down to 10; the others kept turning at 10.
		Assert.Contains("skill button at (125.0, -8.0, 0.0): RGBA(0.000, 0.840, 1.000, 1.000), ring turned 142 scale 1.0 alpha 1.00\n", shown);
		// 350 at 1 s and 343 at 1.7 s fit a ring turning back 10 degrees a second, read modulo
		// 360.
		Assert.Contains("skill button at (243.0, -8.0, 0.0): RGBA(0.000, 0.840, 1.000, 1.000), ring turned 343 scale 1.0 alpha 1.00\n", shown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EndGameHeroButtonBlinksItsLevelUpLabelOnlyWhileItHasText()
	{
		Play.Begin("GUIEndGameHeroButton");
		Host.Run("wait 1");
		// With no text the label stays at full alpha.
		Assert.Contains("colour LabelLevelUp: RGBA(1.000, 1.000, 1.000, 1.000)", Host.Show());

		UILabel label = Host.Find("GUIEndGameHeroButton/LabelLevelUp").GetComponent<UILabel>();
		label.text = "LEVEL UP";
		Host.Run("wait 0.5");
		Assert.Contains("label LabelLevelUp: LEVEL UP", Host.Show());
		// With text the alpha moves at 1 per second, down and then up again: 0.5 at 0.5 s, 0 at 1
		// s, 0.7 at 1.7 s.
		Assert.InRange(label.alpha, 0.45f, 0.55f);
		Host.Run("wait 0.5");
		Assert.InRange(label.alpha, -0.05f, 0.05f);
		Host.Run("wait 0.7");
		Assert.InRange(label.alpha, 0.65f, 0.75f);

		// Clearing the text stops the blink where it is, at 0.7.
		label.text = "";
		Host.Run("wait 0.5");
		Assert.InRange(label.alpha, 0.65f, 0.75f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BlinkFadesItsWidgetInAndOutAndTheSkyTurns()
	{
		Play.Begin("GUIEffectBlink");
		// At each half second the widget's alpha reads 0.5, 1, 0.5, 0, 0.5: a rise and fall at 1
		// per second.
		foreach (string alpha in new[] { "0.500", "1.000", "0.500", "0.000", "0.500" })
		{
			Host.Run("wait 0.5");
			Assert.Contains("colour GUIEffectBlink: RGBA(1.000, 1.000, 1.000, " + alpha + ")", Host.Show());
		}
		Assert.Empty(Engine.Errors);

		// The sky turns 30 degrees a second about the y axis.
		Play.Begin("RotateSky");
		Host.Run("wait 1");
		Assert.Contains("rotation RotateSky: (0.0, 30.0, 0.0)", Host.Show());
		Host.Run("wait 1");
		Assert.Contains("rotation RotateSky: (0.0, 60.0, 0.0)", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ViewportCameraDrawsOnlyBetweenItsCorners()
	{
		Play.Begin("UIViewport");
		Host.Run("wait 0.1");
		Assert.Contains("viewport UIViewport: (x:0.25, y:0.25, width:0.50, height:0.50) size 0.50", Host.Show());
		// The bottom-right corner moved to the screen's corner: the area follows.
		GameObject.Find("BottomRight").transform.position = new Vector3(7.5f, -5f, 0f);
		Host.Run("wait 0.1");
		// Only BottomRight moved, so x stays 0.25 and the top stays at 0.75. The bottom drops from
		// 0.25 to 0 and the right edge moves from 0.75 to 1, so width and height both become 0.75.
		Assert.Contains("viewport UIViewport: (x:0.25, y:0.00, width:0.75, height:0.75) size 0.75", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TiledSpriteIsASlicedSpriteDrawnTiled()
	{
		Play.Begin("UITiledSprite");
		Host.Run("wait 0.1");
		Assert.Contains("type UITiledSprite: Tiled", Host.Show());
		// GetComponent<UISprite> finds the component and it is a UISlicedSprite, so the tiled
		// sprite is reached through both of these types.
		Assert.IsAssignableFrom<UISlicedSprite>(Host.Find("UITiledSprite").GetComponent<UISprite>());
		Assert.Empty(Engine.Errors);
	}
}
