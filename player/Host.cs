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

	// Each printer gives the lines `show` prints for what is on screen.
	public static readonly List<Func<IEnumerable<string>>> Printers = new List<Func<IEnumerable<string>>> { GuiTexts, MaterialColours, Widgets, GuiButtons, Dialogs, Hosted.State, Assets.FieldUnits };

	// Loads the scene named by arg, or hosts the component of that type alone on a new object.
	public static string Start(string arg)
	{
		Engine.SceneBuilder = Scenes.Load;
		Engine.ResourceFallback = Assets.Load;
		Engine.SceneNames = Scenes.Names;
		Type type = typeof(Engine).Assembly.GetType(arg);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) return Run("load " + arg);
		// One met only in a run (Assets.InRun) joins a run started from the hero screen.
		if (Assets.InRun.ContainsKey(arg))
			foreach (string line in new[] { "load main", "load hero", "wait 2.5", "click ButtonDone", "wait 2.5" }) Run(line);
		Hosted.Add(type);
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
			case "gui":
				Engine.PressGuiButton(arg);
				Engine.Step(FrameTime);
				return Engine.GuiButtons.Contains(arg) ? "" : "no button " + arg + "\n";
			case "touch": Engine.SetMouse(Point(arg), true); Engine.Step(FrameTime); return "";
			case "release": Engine.SetMouse(Input.mousePosition, false); Engine.Step(FrameTime); return "";
		}
		string[] args = arg.Split(' ');
		GameObject go = Find(args[0]);
		if (go == null) return "no object " + args[0] + "\n";
		switch (words[0])
		{
			case "click": UICamera.Press(go, true); UICamera.Press(go, false); UICamera.Click(go); break;
			case "dclick": UICamera.Press(go, true); UICamera.Press(go, false); UICamera.DoubleClick(go); break;
			case "drag":
				Vector3 delta = Point(args[1] + " " + args[2]);
				UICamera.Press(go, true);
				UICamera.Drag(go, new Vector2(delta.x, delta.y));
				UICamera.Press(go, false);
				break;
			case "drop":
				GameObject target = Find(args[1]);
				if (target == null) return "no object " + args[1] + "\n";
				UICamera.Press(go, true);
				UICamera.Drag(go, Vector2.zero);
				UICamera.Drop(go, target);
				break;
			case "type":
				go.GetComponent<UIInput>().text = arg.Substring(args[0].Length).Trim();
				UICamera.Submit(go);
				break;
			default: return "unknown command: " + line + "\n";
		}
		Engine.Step(FrameTime);
		return "";
	}

	static Vector3 Point(string xy)
	{
		string[] v = xy.Split(' ');
		return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), 0f);
	}

	// An active object by path: NAME, NAME/CHILD/..., where a part NAME[i] takes the i-th of that name.
	public static GameObject Find(string path)
	{
		GameObject at = null;
		foreach (string part in path.Split('/'))
		{
			string name = part;
			int index = 0;
			int bracket = part.IndexOf('[');
			if (bracket > 0)
			{
				name = part.Substring(0, bracket);
				index = int.Parse(part.Substring(bracket + 1).TrimEnd(']'));
			}
			List<GameObject> next = new List<GameObject>();
			if (at == null)
			{
				foreach (GameObject go in Engine.AllObjects())
					if (go.name == name && go.activeInHierarchy) next.Add(go);
			}
			else
				foreach (Transform child in at.transform)
					if (child.name == name && child.gameObject.activeInHierarchy) next.Add(child.gameObject);
			if (index >= next.Count) return null;
			at = next[index];
		}
		return at;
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

	// The OnGUI buttons drawn in the last frame (the debug menu).
	static IEnumerable<string> GuiButtons()
	{
		foreach (string text in Engine.GuiButtons) yield return "button " + text;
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

	// Each visible label's text and sprite's name, with its colour when it is tinted (active, and not
	// faded out by its panels), and each active slider's value.
	static IEnumerable<string> Widgets()
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null && slider.enabled) yield return "slider " + go.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture);
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget == null || !widget.enabled || widget.finalAlpha <= 0f) continue;
			Color c = widget.color;
			if (widget is UILabel && ((UILabel)widget).text != "") yield return "label " + go.name + ": " + ((UILabel)widget).text;
			else if (widget is UISprite) yield return "sprite " + go.name + ": " + ((UISprite)widget).spriteName + (c.r < 1f || c.g < 1f || c.b < 1f ? " " + c : "");
		}
	}

	// The Facebook dialogs shown, with the ids each is sent to.
	static IEnumerable<string> Dialogs()
	{
		foreach (KeyValuePair<string, Dictionary<string, string>> dialog in FacebookAndroid.shownDialogs)
			yield return "dialog " + dialog.Key + " to " + dialog.Value["to"];
	}
}
