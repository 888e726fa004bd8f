// The scene "ingame", the run itself: the HUD (GUIHUD on "GUIManager") and its widgets, the debug
// menu, the FPS text, _ROOT with its containers and the camera, the squad (PlayerGroupControl with
// SkillControl), the events, quests, shop items and the ground. Built bottom-up, in the Awake order
// the code relies on: the HUD before the squad and the quests, the squad before the enemy pools
// (a pooled enemy reads the team's health multiplier), _ROOT before EventControl; and the Start
// order: the squad and the ground (GroundSlide.instance) before the shop items. The squad is
// dragged through navCam, a camera looking down on a plane of its own ("TouchPlane").
using UnityEngine;

public static partial class Scenes
{
	static void Scene_ingame()
	{
		// The physics settings: the heroes' shots touch only enemies, the enemies' shots only heroes.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(Assets.LayerHeroShot, layer, layer != Assets.LayerEnemy);
			Physics.IgnoreLayerCollision(Assets.LayerEnemyShot, layer, layer != Assets.LayerHero);
		}

		GameObject root = Build.Obj("UI Root (2D)");
		root.AddComponent<UIRoot>();

		GameObject topLeft = Build.Obj("Anchor_TopLeft", root);
		Build.Button(topLeft, "ButtonHeroes");
		foreach (string name in new[] { "ButtonHeroLeader", "ButtonHeroMember1", "ButtonHeroMember2" })
			Build.Label(topLeft, name);
		for (int i = 1; i <= 3; i++)
			Tween(Build.Sprite(topLeft, "SpriteHeroHit" + i, "HeroHit").gameObject, 1f, 0f, UITweener.Style.Once);

		GameObject topRight = Build.Panel(root, "Anchor_TopRight").gameObject;
		Build.Label(topRight, "LabelDistance", "0m");
		Build.Label(topRight, "GoldLabel", "0");
		Build.Button(topRight, "ButtonMenu");
		GameObject buffs = Build.Obj("Buffs", topRight);
		buffs.AddComponent<GUIBuffs>();

		GameObject bottom = Build.Panel(root, "Anchor_Bottom").gameObject;
		GameObject progSkill = Build.Obj("ProgSkill", bottom);
		Tween(Build.Sprite(progSkill, "Background", "SkillBar").gameObject, 40f / 255f, 1f, UITweener.Style.PingPong);
		Tween(Build.Label(progSkill, "Label").gameObject, 0f, 1f, UITweener.Style.PingPong);
		Build.Sprite(progSkill, "Icon");
		progSkill.AddComponent<UISlider>();
		Build.Button(bottom, "ButtonSkill");

		GameObject center = Build.Panel(root, "PanelCenter").gameObject;
		Build.Sprite(center, "SpriteZoom", "Zoom").alpha = 0f;
		Build.Sprite(center, "SpriteBlackOut", "BlackOut").alpha = 0f;
		GameObject revive = Build.Button(center, "ButtonRevive").gameObject;
		Build.Sprite(revive, "TextIcon");
		GameObject combo = Build.Obj("Combo", center);
		GameObject labels = Build.Obj("LabelContainer", combo);
		Build.Label(labels, "Label", "x1");
		Build.Label(labels, "LabelKills");
		Build.Obj("LevelProg", combo).AddComponent<UISlider>();
		Build.Panel(combo, "TimerMask");
		combo.AddComponent<GUICombo>();
		GameObject tips = Build.Obj("TipContainer", center);
		tips.AddComponent<TweenScale>().enabled = false;
		Tween(Build.Label(tips, "LabelTips").gameObject, 0f, 1f, UITweener.Style.Once);
		Build.Obj("InGameMenu", center);

		Build.QuestNotification(root);
		Build.QuestWing(root).isInGame = true;

		GameObject fps = Build.Obj("TextFPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<FPSCounter>();

		Build.Obj("GUIManager").AddComponent<GUIHUD>();
		Build.Obj("TestIngame").AddComponent<TestIngame>();

		GameObject rootGo = Build.Obj("_ROOT");
		Build.Obj("EnemyContainer", rootGo);
		Build.Obj("BulletContainer", rootGo);
		GameObject cameraContainer = Build.Obj("CameraContainer", rootGo);
		GameObject mainCamera = Build.Obj("Main Camera", cameraContainer);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0f, 12.5f, -3.5f);
		mainCamera.transform.localRotation = Quaternion.Euler(40f, 0f, 0f);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraControl>();
		mainCamera.AddComponent<CameraShake>();
		Build.Obj("PlayerContainer", rootGo);
		Build.Obj("MovementPointer", rootGo);
		Build.Obj("Landscape", rootGo);
		rootGo.AddComponent<_ROOT>();

		GameObject navCam = Build.Obj("NavCamera");
		navCam.transform.position = new Vector3(0f, 60f, 0f);
		navCam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera nav = navCam.AddComponent<Camera>();
		nav.orthographic = true;
		GameObject touchPlane = Build.Obj("TouchPlane");
		touchPlane.transform.position = new Vector3(0f, 50f, 0f);
		touchPlane.AddComponent<BoxCollider>().size = new Vector3(1000f, 0.1f, 1000f);

		GameObject squad = Build.Obj("PlayerGroupControl");
		Build.Obj("Heal", squad).AddComponent<ParticleSystem>();
		GameObject loot = Build.Obj("LootZone", squad);
		loot.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 3f);
		GameObject shield = Build.Obj("Shield", squad);
		squad.AddComponent<BoxCollider>();
		squad.AddComponent<SkillControl>();
		PlayerGroupControl group = squad.AddComponent<PlayerGroupControl>();
		group.navCam = nav;
		group.goShield = shield;
		group.lc = loot.AddComponent<LootControl>();

		Build.Obj("EventControl").AddComponent<EventControl>();
		Build.Obj("GroundSlide").AddComponent<GroundSlide>().enemyContainer = rootGo.transform.Find("EnemyContainer").gameObject;
		Build.Obj("QuestControl").AddComponent<QuestControl>();
		Build.Obj("ShopItemControl").AddComponent<ShopItemControl>();
	}

	// A fade the code switches on when it is needed.
	static void Tween(GameObject go, float from, float to, UITweener.Style style)
	{
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		tween.from = from;
		tween.to = to;
		tween.style = style;
		tween.enabled = false;
	}
}
