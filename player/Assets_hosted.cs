// The prefabs that only a component hosted alone uses (see Hosted.cs).
using UnityEngine;

public static partial class Assets
{
	// A hero card's skill button (GUIHeroHeroButton makes four): the button's sprite, its skill
	// icon and the panel LevelContainer with the four level pips.
	static GameObject Prefab_pfGUIHeroSkillButton()
	{
		GameObject go = Engine.NewPrefab("pfGUIHeroSkillButton");
		Build.Sprite(go, "Background");
		Build.Sprite(go, "SkillIcon");
		GameObject levels = Build.Panel(go, "LevelContainer").gameObject;
		for (int i = 1; i <= 4; i++) Build.Sprite(levels, "SkillLevelValue" + i);
		go.AddComponent<MG_UIImageButton>();
		go.AddComponent<GUIHeroSkillButton>();
		return go;
	}
}
