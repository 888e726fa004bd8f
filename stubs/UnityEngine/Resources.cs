// Stands in for UnityEngine.Resources and TextAsset: data files from the output's Resources/
// folder, else what the host registered (Engine.ResourceFallback).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			foreach (string extension in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
			}
			return Engine.ResourceFallback == null ? null : Engine.ResourceFallback(path);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}
}
