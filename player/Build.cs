// Building blocks for what the engine would load from scene and prefab files: named objects with
// the components the scripts look up. A child is parented before its components are added, so a
// prefab's parts stay outside the scene until Instantiate copies them.
using UnityEngine;

public static class Build
{
	// A new object under parent, or a scene root when parent is null.
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
	{
		UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UIPanel Panel(GameObject parent, string name)
	{
		return Obj(name, parent).AddComponent<UIPanel>();
	}

	// A clickable image button: a collider, the sprite "Background" as its target and a "Label".
	public static MG_UIImageButton Button(GameObject parent, string name, string text = "")
	{
		return ButtonOn(Obj(name, parent), text);
	}

	// The same parts on an object that exists (a prefab's root).
	public static MG_UIImageButton ButtonOn(GameObject go, string text = "")
	{
		go.AddComponent<BoxCollider>();
		Sprite(go, "Background", go.name);
		Label(go, "Label", text);
		return go.AddComponent<MG_UIImageButton>();
	}

	// The quest notice (TooltipControl) that QuestControl shows when a quest is met.
	public static TooltipControl QuestNotification(GameObject parent)
	{
		GameObject go = Panel(parent, "QuestNotification").gameObject;
		foreach (string name in new[] { "Title", "Desc", "Level" }) Label(go, name);
		Sprite(go, "Background", "TooltipBG");
		Sprite(go, "LevelBG", "LevelBG");
		return go.AddComponent<TooltipControl>();
	}

	// The wing that lists the current quests (GUIQuest), dragged open and shut.
	public static GUIQuest QuestWing(GameObject parent)
	{
		GameObject go = Panel(parent, "WingLeft").gameObject;
		go.AddComponent<BoxCollider>();
		Obj("MissionList", go);
		return go.AddComponent<GUIQuest>();
	}

	// The moving scan line over the background strokes that the menu screens fade out on leaving.
	public static BGScan Scan(GameObject parent = null)
	{
		GameObject go = Obj("BGScan", parent);
		Sprite(go, "Scan", "Scan");
		Sprite(go, "Strokes", "Strokes");
		return go.AddComponent<BGScan>();
	}
}
