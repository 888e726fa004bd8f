// The prefabs the hero screen instantiates (class buttons, ring items, stat pips, shop cells,
// quest rows) and the hero models, which the game scene uses too: what their asset files would
// hold that the code looks up.
using UnityEngine;

public static partial class Assets
{
	// A class button: dropped on the team slots, with the lock icon GUIButtonClass shows.
	static GameObject Prefab_pfGUIHeroClassButton()
	{
		GameObject go = Engine.NewPrefab("pfGUIHeroClassButton");
		go.AddComponent<BoxCollider>();
		Build.Sprite(go, "Background", "ClassButton");
		Build.Sprite(go, "IconLock", "IconLock");
		go.AddComponent<MG_UIImageButton>();
		go.AddComponent<GUIButtonClass>();
		go.AddComponent<MG_DragDropItem>();
		return go;
	}

	// A ring item of the circle menu: the button, its label and glow sit under "ItemContainer".
	static GameObject Prefab_pfGUICircleMenuItem5()
	{
		GameObject go = Engine.NewPrefab("pfGUICircleMenuItem5");
		MG_UIImageButton button = Build.Button(go, "ItemContainer");
		Build.Sprite(button.gameObject, "Glow", "Glow");
		go.AddComponent<GUICircleMenuItem>();
		return go;
	}

	static GameObject Prefab_pfGUIHeroStatLevelItem()
	{
		GameObject go = Engine.NewPrefab("pfGUIHeroStatLevelItem");
		go.AddComponent<UISprite>().spriteName = "LevelItem";
		return go;
	}

	static GameObject Prefab_pfGUIShopItem()
	{
		GameObject go = Engine.NewPrefab("pfGUIShopItem");
		go.AddComponent<BoxCollider>();
		Build.Sprite(go, "Background", "ShopItem");
		Build.Sprite(go, "Icon");
		Build.Sprite(go, "Focus");
		Build.Label(go, "Label");
		go.AddComponent<MG_UIImageButton>();
		go.AddComponent<GUIShopItem>();
		return go;
	}

	static GameObject Prefab_pfGUIMissionListItem()
	{
		GameObject go = Engine.NewPrefab("pfGUIMissionListItem");
		Build.Sprite(go, "Icon");
		foreach (string name in new[] { "Title", "Reward", "Level", "Desc" }) Build.Label(go, name);
		Build.Obj("Prog", go).AddComponent<UISlider>();
		go.AddComponent<GUIMissionListItem>();
		return go;
	}

	// The six hero models (ASSAULT, VANGUARD, ENGINEER, MEDIC, SOLDIER, SNIPER): an Animator under
	// "Model", and the skateboard and bone paths PlayerControl finds by name.
	static readonly string[][] heroModelPaths =
	{
		new[] { "Model/group3/pasted__pasted__pasted__polySurface1697", "Model/group4/Root/joint24" },
		new[] { "Model/group9/pasted__polySurface1736", "Model/Char1/root_joint/body_1_joint" },
		new[] { "Model/group2/pasted__polySurface1745", "Model/group3/root/upBody_1" },
		new[] { "Model/group3/root/upBody_1" },
		new[] { "Model/group2/pasted__polySurface1742", "Model/group3/root/upBody_1/jnt_rotate" },
		new[] { "Model/group/pasted__polySurface1726", "Model/group1/Root/joint24" }
	};

	static GameObject[] Prefab_pfHeroModels()
	{
		GameObject[] models = new GameObject[heroModelPaths.Length];
		for (int i = 0; i < models.Length; i++)
		{
			models[i] = Model("pfHeroModel" + i, heroModelPaths[i]);
			models[i].transform.Find("Model").gameObject.AddComponent<Animator>();
		}
		return models;
	}
}
