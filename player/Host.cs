// The host example: plays the engine's part for a scene or a component hosted alone, running
// frames at a fixed step and turning typed commands into input. Tests call the same methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 30f;

	// What a hosted component's object also holds, as its scene file would give it.
	static readonly Dictionary<string, Type[]> Companions = new Dictionary<string, Type[]>
	{
		{ "WackyColor", new[] { typeof(MeshRenderer) } }
	};

	// Each printer gives the lines `show` prints for what is on screen.
	public static readonly List<Func<IEnumerable<string>>> Printers = new List<Func<IEnumerable<string>>> { GuiTexts, MaterialColours };

	// Loads the scene named by arg, or hosts the component of that type alone on a new object.
	public static string Start(string arg)
	{
		Engine.SceneBuilder = Scenes.Load;
		Engine.SceneNames = Scenes.Names;
		Type type = typeof(Engine).Assembly.GetType(arg);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) return Run("load " + arg);
		GameObject go = new GameObject(arg);
		Type[] companions;
		if (Companions.TryGetValue(arg, out companions))
			foreach (Type companion in companions) go.AddComponent(companion);
		go.AddComponent(type);
		return "";
	}

	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "": return "";
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
			case "key": Engine.PressKey(arg); Engine.Step(FrameTime); return "";
			case "load": Application.LoadLevel(arg); Engine.Step(FrameTime); return "";
			case "show": return Show();
			default: return "unknown command: " + line + "\n";
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Engine.QuitRequested; i--) Engine.Step(FrameTime);
	}

	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (Func<IEnumerable<string>> printer in Printers)
			foreach (string shown in printer()) text.Append(shown).Append('\n');
		return text.ToString();
	}

	static IEnumerable<string> GuiTexts()
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			GUIText label = go.GetComponent<GUIText>();
			if (go.activeInHierarchy && label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				yield return "text " + go.name + ": " + label.text;
		}
	}

	static IEnumerable<string> MaterialColours()
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			Renderer renderer = go.renderer;
			if (go.activeInHierarchy && renderer != null && renderer.enabled)
				yield return "colour " + go.name + ": " + renderer.material.color;
		}
	}
}
