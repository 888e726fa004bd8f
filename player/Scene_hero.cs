// The scene "hero": the squad screen (GUIHero) with its shop and quest wings, the circle menu, the
// stat items and team slots, the quest tracker and the popup parent; built bottom-up, so every
// object GUIHero and its helpers find by name exists and is active when their Awake runs.
using UnityEngine;

public static partial class Scenes
{
	static void Scene_hero()
	{
		GameObject root = Build.Obj("UI Root (2D)");
		root.AddComponent<UIRoot>();
		Camera cam3d = Build.Obj("Camera3D").AddComponent<Camera>();
		cam3d.fieldOfView = 40;

		GameObject bg = Build.Obj("BGContainer", root);
		Build.Sprite(bg, "MainBackground", "MainBackground");
		Build.Sprite(bg, "MainBackgroundZoom", "MainBackgroundZoom").alpha = 0;
		Build.Scan(bg);

		GameObject panel3D = Build.Panel(root, "Panel3D").gameObject;
		Build.Obj("ModelContainer", Build.Obj("Model", panel3D));
		Build.Sprite(panel3D, "HeroGlow", "HeroGlow");
		Build.Obj("ParticleSpawn", panel3D).AddComponent<ParticleSystem>();
		GameObject rotate = Build.Obj("ButtonRotate", panel3D);
		rotate.AddComponent<BoxCollider>();
		rotate.AddComponent<GUIHeroButtonRotate>();

		GameObject topMost = Build.Panel(root, "TopMostContainer").gameObject;
		Build.Label(topMost, "GoldLabel", "0");
		Build.Button(topMost, "ButtonGoBack", "BACK");
		Build.Button(topMost, "ButtonRestore", "RESTORE");

		GameObject top = Build.Panel(root, "TopContainer").gameObject;
		Build.Label(top, "LabelLeft");
		Build.Sprite(top, "StatPointer", "StatPointer");
		// Builds HeroStatItem0 to HeroStatItem4, with icon sprites Stat0 to Stat4. Only items 0
		// and 1 get a DescValue label.
		for (int i = 0; i < 5; i++)
		{
			GameObject stat = Build.Obj("HeroStatItem" + i, top);
			stat.AddComponent<BoxCollider>();
			Build.Label(stat, "LevelValue");
			if (i < 2) Build.Label(stat, "DescValue");
			Build.Sprite(stat, "Icon", "Stat" + i);
			Build.Sprite(stat, "IconGlow", "IconGlow");
			Build.Obj("LevelList", stat);
			stat.AddComponent<GUIHeroStatItem>();
		}

		GameObject bottom = Build.Panel(root, "BottomContainer").gameObject;
		Build.Obj("ButtonClassContainer", bottom);
		foreach (string name in new[] { "ButtonLeader", "ButtonMember1", "ButtonMember2" })
		{
			GameObject slot = Build.Button(bottom, name).gameObject;
			Build.Sprite(slot, "Icon");
			Build.Sprite(Build.Obj("ClassIcon", slot), "Background");
			slot.AddComponent<MG_DragDropItem>();
			slot.AddComponent<GUIHeroSlotButton>();
		}
		Build.Button(bottom, "ButtonDone", "DONE");
		Build.Label(bottom, "LabelTips", "Drag a hero to a slot").gameObject.AddComponent<BoxCollider>();
		GameObject hint = Build.Obj("DragDropHint", bottom);
		Build.Sprite(hint, "DragHint", "DragHint").gameObject.AddComponent<BoxCollider>();
		Build.Sprite(hint, "DragHintH", "DragHintH").gameObject.AddComponent<BoxCollider>();
		hint.AddComponent<GUIDragHint>();
		Build.Obj("Anchor_Bottom", root).AddComponent<UIAnchor>();

		Build.Button(root, "ButtonRight", "SHOP").gameObject.AddComponent<GUIButtonDrag>();
		Build.Button(root, "ButtonLeft", "QUEST").gameObject.AddComponent<GUIButtonDrag>();

		Build.QuestWing(root);

		GameObject wingRight = Build.Panel(root, "WingRight").gameObject;
		wingRight.AddComponent<BoxCollider>();
		Build.Obj("ItemList", wingRight);
		GameObject current = Build.Obj("CurrentItem", wingRight);
		Build.Sprite(current, "Icon");
		foreach (string name in new[] { "Title", "Desc", "Cost" }) Build.Label(current, name);
		Build.Button(current, "ButtonPurchase", "PURCHASE");
		// Added only after ItemList and CurrentItem exist, so GUIShop's Awake can find them by
		// name.
		wingRight.AddComponent<GUIShop>();

		GameObject circle = Build.Obj("CircleMenu", root);
		Build.Panel(circle, "Menu");
		GameObject center = Build.Panel(circle, "Center").gameObject;
		Build.Sprite(Build.Obj("Border", center), "Sprite", "Border");
		Build.Sprite(center, "Background", "CircleCenter");
		foreach (string name in new[] { "LabelTitle", "LabelLevel", "LabelDesc", "LabelPrice" }) Build.Label(center, name);
		GameObject inner = Build.Obj("MenuInner", center);
		Build.Button(inner, "ButtonYes");
		Build.Button(inner, "ButtonNo");
		// Unity runs Awake inside AddComponent on an active object, so GUICircleMenu's Awake runs
		// before cam3d is assigned; only later messages see it.
		circle.AddComponent<GUICircleMenu>().cam3d = cam3d;

		Build.QuestNotification(root);

		GameObject preloader = Build.Obj("NetPreloader", root);
		Build.Sprite(preloader, "Icon", "Preloader");
		preloader.AddComponent<GUINetPreloader>();
		Build.Panel(root, "Loading");
		Build.Obj("Blockage", root).AddComponent<BoxCollider>();
		UIPanel popUpParent = Build.Panel(root, "PanelPopUp");

		// QuestControl sits outside the UI root and is made before GUIHero, so it exists when
		// GUIHero wakes.
		Build.Obj("QuestControl").AddComponent<QuestControl>();
		GameObject manager = Build.Obj("GUIHero", root);
		// Kept inactive while GUIHero is added, so its Awake waits for SetActive(true) and already
		// sees panel set. On an active object Unity runs Awake inside AddComponent, before the
		// assignment.
		manager.SetActive(false);
		manager.AddComponent<GUIHero>().panel = popUpParent;
		manager.SetActive(true);
	}
}
