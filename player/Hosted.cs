// A component that no scene of the code holds (its scene or prefab file is missing), hosted alone:
// a new object named after it, carrying the children and components its own code looks up, built
// before it is added (its Awake looks them up), and nothing else. `show` also prints the state
// its job changes that labels and sprites do not show.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Hosted
{
	// The parts each component's code looks up. A builder that sets the component's inspector
	// fields adds the component itself.
	static readonly Dictionary<string, Action<GameObject>> Parts = new Dictionary<string, Action<GameObject>>
	{
		{ "WackyColor", go => go.AddComponent<MeshRenderer>() },
		{ "GUIHeroButton", go => { go.AddComponent<BoxCollider>(); Build.Label(go, "Label"); } },
		{ "GUIInGameButtonHero", go =>
			{
				foreach (string name in new[] { "Background", "HeroIcon", "ReviveIcon", "WeapLevelBG", "WeapLevel1", "WeapLevel2", "WeapLevel3", "WeapLevel4" })
					Build.Sprite(go, name);
				Build.Obj("ProgHP", go).AddComponent<MG_UISlider>();
				Build.Label(go, "LabelName");
				Build.Label(go, "LabelHP");
			} },
		{ "GUIHeroHeroButton", go =>
			{
				foreach (string name in new[] { "BackgroundTint", "BackgroundText", "Icon" }) Build.Sprite(go, name);
				foreach (string name in new[] { "LabelName", "LabelPosition", "LabelLevel" }) Build.Label(go, name);
				Build.Obj("ProgLevel", go).AddComponent<UISlider>();
				go.AddComponent<MG_UIImageButton>();
			} },
		{ "GUIEndGameHeroButton", go => Build.Label(go, "LabelLevelUp") },
		{ "GUIEffectBlink", go => go.AddComponent<UISprite>() },
		{ "UIViewport", go =>
			{
				// Camera.main, the camera the corners are seen by: NGUI's orthographic one.
				GameObject main = Build.Obj("Main Camera");
				main.tag = "MainCamera";
				main.AddComponent<Camera>().orthographic = true;
				UIViewport viewport = go.AddComponent<UIViewport>();
				viewport.topLeft = Build.Obj("TopLeft").transform;
				viewport.topLeft.position = new Vector3(-3.75f, 2.5f, 0f);
				viewport.bottomRight = Build.Obj("BottomRight").transform;
				viewport.bottomRight.position = new Vector3(3.75f, -2.5f, 0f);
			} }
	};

	// What `show` prints of each hosted component's state.
	static readonly Dictionary<string, Func<GameObject, string[]>> States = new Dictionary<string, Func<GameObject, string[]>>
	{
		{ "GUIHeroButton", go => new[] { Colour(go.transform.Find("Label")), "collider " + go.name + ": " + (go.collider.enabled ? "on" : "off") } },
		{ "GUIEndGameHeroButton", go => new[] { Colour(go.transform.Find("LabelLevelUp")) } },
		{ "GUIEffectBlink", go => new[] { Colour(go.transform) } },
		{ "RotateSky", go => new[] { "rotation " + go.name + ": " + go.transform.eulerAngles } },
		{ "UIViewport", go => new[] { "viewport " + go.name + ": " + go.camera.rect + " size " + go.camera.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture) } },
		{ "UITiledSprite", go => new[] { "type " + go.name + ": " + go.GetComponent<UISprite>().type } },
		{ "GUIHeroHeroButton", go =>
			{
				List<string> lines = new List<string>();
				foreach (GUIHeroSkillButton skill in go.GetComponentsInChildren<GUIHeroSkillButton>())
				{
					Transform ring = skill.levelContainer.transform;
					lines.Add("skill button at " + skill.transform.localPosition + ": " + skill.imageButton.target.color + ", ring turned "
						+ ring.localRotation.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + " scale " + ring.localScale.x.ToString("0.0", CultureInfo.InvariantCulture) + " alpha " + skill.levelContainer.alpha.ToString("0.00", CultureInfo.InvariantCulture));
				}
				return lines.ToArray();
			} }
	};

	static GameObject hosted;

	public static void Add(Type type)
	{
		GameObject go = new GameObject(type.Name);
		Action<GameObject> parts;
		if (Parts.TryGetValue(type.Name, out parts) || Assets.InRun.TryGetValue(type.Name, out parts)) parts(go);
		if (go.GetComponent(type) == null) go.AddComponent(type);
		hosted = go;
	}

	public static IEnumerable<string> State()
	{
		Func<GameObject, string[]> state;
		if (hosted == null || !hosted.activeInHierarchy || !States.TryGetValue(hosted.name, out state)) return new string[0];
		return state(hosted);
	}

	static string Colour(Transform widget)
	{
		return "colour " + widget.name + ": " + widget.GetComponent<UIWidget>().color;
	}
}
