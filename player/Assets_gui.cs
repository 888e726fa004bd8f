// The GUI prefabs several scenes use, and the resources the managers load on their first use
// (Sound2D, SocialManager): what their asset files would hold that the code looks up.
using UnityEngine;

public static partial class Assets
{
	// A prefab holding a button: a collider, the sprite "Background" as its target and a "Label".
	static GameObject PrefabButton(string name)
	{
		return Build.ButtonOn(Engine.NewPrefab(name)).gameObject;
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

	// A row of the friend list: its name, score, picture and the mark of a friend picked to invite.
	static GameObject Prefab_pfFriendListItem()
	{
		GameObject go = Engine.NewPrefab("pfFriendListItem");
		go.AddComponent<BoxCollider>();
		Build.Sprite(go, "Separator");
		Build.Label(go, "LabelName");
		Build.Label(go, "LabelScore");
		Build.Obj("Icon", go).AddComponent<UITexture>();
		Build.Sprite(go, "Select", "Select");
		go.AddComponent<MG_UIImageButton>();
		go.AddComponent<GUIFriendListItem>();
		return go;
	}

	// A cell of the achievement grid: its icon is the button's target, above a background and a focus frame.
	static GameObject Prefab_pfGUIAchievementItem()
	{
		GameObject go = Engine.NewPrefab("pfGUIAchievementItem");
		go.AddComponent<BoxCollider>();
		Build.Sprite(go, "Background");
		Build.Sprite(go, "Focus", "Focus");
		UISprite icon = Build.Sprite(go, "Icon");
		go.AddComponent<MG_UIImageButton>().target = icon;
		go.AddComponent<AchievementItem>();
		return go;
	}
}
