// The GUI prefabs several scenes use, and the resources the managers load on their first use
// (Sound2D, SocialManager): what their asset files would hold that the code looks up.
using UnityEngine;

public static partial class Assets
{
	// A prefab holding a button: a collider, the sprite "Background" as its target and a "Label".
	static GameObject PrefabButton(string name)
	{
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<BoxCollider>();
		Build.Sprite(go, "Background", name);
		Build.Label(go, "Label");
		go.AddComponent<MG_UIImageButton>();
		return go;
	}

	static Object Resource_Sound2D()
	{
		GameObject go = Engine.NewPrefab("Sound2D");
		go.AddComponent<Sound2D>();
		return go;
	}

	static Object Resource_SocialManager()
	{
		GameObject go = Engine.NewPrefab("SocialManager");
		go.AddComponent<SocialManager>();
		return go;
	}

	// The dialog: its title and body labels are wired in the inspector (GUIPopUpMessage never finds them).
	static GameObject Prefab_pfGUIPopUpMessage()
	{
		GameObject go = Engine.NewPrefab("pfGUIPopUpMessage");
		go.AddComponent<UIPanel>();
		Build.Sprite(go, "Background");
		Build.Obj("ButtonAnchor", go);
		Build.Button(go, "ButtonYes");
		Build.Button(go, "ButtonNo");
		Build.Obj("RadioButtonGroup", go).AddComponent<GUIRadioButtonGroup>();
		GUIPopUpMessage popUp = go.AddComponent<GUIPopUpMessage>();
		popUp.title = Build.Label(go, "Title");
		popUp.body = Build.Label(go, "Body");
		return go;
	}

	static GameObject Prefab_pfGUIRadioButton()
	{
		return PrefabButton("pfGUIRadioButton");
	}

	static GameObject Prefab_pfGUIQuickSettings()
	{
		GameObject go = Engine.NewPrefab("pfGUIQuickSettings");
		foreach (string setting in new[] { "BGM", "SFX", "Vibration", "HD" }) Build.Button(go, "ButtonSetting" + setting);
		go.AddComponent<GUIQuickSettings>();
		return go;
	}
}
