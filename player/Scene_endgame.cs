// The scene endgame: the results of the run (GUIEndGame) in the list under EndGameGUI, the gold
// counter, the buttons Retry, Home and Score, the backgrounds and the loading fade.
using UnityEngine;

public static partial class Scenes
{
	static void Scene_endgame()
	{
		Build.Scan();
		Build.Sprite(null, "MainBackground", "MainBackground");
		Build.Sprite(null, "MainBackgroundZoom", "MainBackgroundZoom");
		Build.Panel(null, "Loading").alpha = 0f;
		GameObject gui = Build.Panel(null, "EndGameGUI").gameObject;
		Build.Label(gui, "EndGameTitle", "RESULTS");
		GameObject list = Build.Obj("EndGameList", gui);
		EndGameItem(list, "Distance", "DISTANCE", true);
		EndGameItem(list, "GoldCollected", "GOLD COLLECTED", true);
		EndGameItem(list, "Quest0", "MISSION 1", false);
		EndGameItem(list, "Quest1", "MISSION 2", false);
		EndGameItem(list, "Quest2", "MISSION 3", false);
		EndGameItem(list, "ResultScore", "SCORE", true);
		GameObject gold = Build.Obj("Gold", gui);
		Build.Label(gold, "Label");
		Build.Sprite(gold, "Icon", "Gold");
		gold.AddComponent<UIPanel>();
		Build.Button(gui, "ButtonRetry", "RETRY");
		Build.Button(gui, "ButtonHome", "HOME");
		Build.Button(gui, "ButtonScore", "POST SCORE");
		Build.Obj("GUIEndGame").AddComponent<GUIEndGame>();
	}

	static void EndGameItem(GameObject parent, string name, string title, bool hasRecord)
	{
		GameObject go = Build.Obj(name, parent);
		Build.Label(go, "Title", title);
		Build.Label(go, "Value");
		if (hasRecord) Build.Label(go, "Record");
		go.AddComponent<UIPanel>();
		go.AddComponent<GUIEndGameItem>();
	}
}
