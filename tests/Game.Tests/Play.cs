// Test start: a clean engine, a fresh save folder, then the host loads the scene or hosts the
// component named by arg. The tests do not run in parallel: the engine is one static world.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static void Begin(string arg)
	{
		Engine.Reset();
		string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
		Host.Start(arg);
	}

	// The main scene, the player's data as given (a test may change it first), then the hero
	// screen once its ring intro is over.
	public static void OpenHero(Action<JSONObject> setup = null)
	{
		Begin("main");
		if (setup != null) setup(DataControl.dataPlayer);
		Host.Run("load hero");
		Host.Run("wait 2.5");
	}

	// The player's data as last saved.
	public static JSONObject Saved()
	{
		return new JSONObject(File.ReadAllText(Application.persistentDataPath + "/sd"));
	}

	// The text of the label at path (Host.Find).
	public static string Text(string path)
	{
		return Host.Find(path).GetComponent<UILabel>().text;
	}
}
