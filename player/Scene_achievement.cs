// The scene achievement: the grid of achievements (GUIAchievement builds it under "Panel") with
// its tooltip, the back button, the background and the loading fade.
using UnityEngine;

public static partial class Scenes
{
	static void Scene_achievement()
	{
		Build.Scan();
		Build.Sprite(null, "MainBackground", "MainBackground");
		Build.Panel(null, "Loading").alpha = 0f;
		Build.Obj("Panel");
		GameObject tooltip = Build.Obj("Tooltip");
		Build.Sprite(tooltip, "Background");
		Build.Label(tooltip, "Title");
		Build.Label(tooltip, "Desc");
		tooltip.AddComponent<TooltipControl>();
		Build.Button(null, "ButtonBack", "BACK");
		Build.Obj("GUIAchievement").AddComponent<GUIAchievement>();
	}
}
