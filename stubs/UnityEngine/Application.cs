// Stands in for UnityEngine.Application: scene loads (deferred to the frame's end, run by the
// engine loop), quitting, and the data and save folders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void LoadLevel(int index) { LoadLevel(Engine.SceneNames[index]); }

		public static void Quit() { Engine.QuitRequested = true; }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		// The folder named by PERSISTENT_DATA_PATH, else "save" beside the program; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}
