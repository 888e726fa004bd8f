// The scene main: the title menu (GUIMain) with the start button, the quick settings, the friend
// list with its Facebook login, the popup, the preloader and the background scan.
using UnityEngine;

public static partial class Scenes
{
	static void Scene_main()
	{
		Build.Scan();
		GameObject top = Build.Obj("TopContainer");
		Build.Sprite(top, "SpriteLogo", "Logo");
		GameObject bottom = Build.Panel(null, "BottomContainer").gameObject;
		MG_UIImageButton start = Build.Button(bottom, "ButtonStart", "TAP TO START");
		Build.Sprite(start.gameObject, "Border", "Border");
		start.gameObject.AddComponent<GUIButtonStart>();
		GameObject quickSettings = (GameObject)Object.Instantiate(Assets.Prefab("pfGUIQuickSettings"));
		// Instantiate names the copy with a "(Clone)" suffix, so it is renamed to be found as
		// QuickSettings.
		quickSettings.name = "QuickSettings";
		quickSettings.transform.parent = bottom.transform;

		GameObject friends = Build.Obj("FriendList");
		Build.Panel(friends, "ItemContainer");
		GameObject filter = Build.Obj("InputFilter", friends);
		filter.AddComponent<BoxCollider>();
		filter.AddComponent<UIInput>();
		Build.Button(friends, "ButtonNext", "NEXT");
		Build.Button(friends, "ButtonBack", "BACK");
		Build.Button(friends, "ButtonLogin", "LOGIN");
		Build.Button(friends, "ButtonInvite", "INVITE FRIEND");
		Build.Button(friends, "ButtonSendInvite", "SEND");
		friends.AddComponent<UIPanel>();
		friends.AddComponent<GUIFriendList>();

		GameObject preloader = Build.Obj("NetPreloader");
		Build.Sprite(preloader, "Icon", "Preloader");
		preloader.AddComponent<GUINetPreloader>();
		Build.Panel(null, "Loading").alpha = 0f;
		GameObject popUp = (GameObject)Object.Instantiate(Assets.Prefab("pfGUIPopUpMessage"));
		popUp.name = "PopUpMessage";
		// GUIMain is made last, so every object above exists when its Awake runs.
		Build.Obj("GUIMain").AddComponent<GUIMain>();
	}
}
