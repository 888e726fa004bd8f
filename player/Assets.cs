// What Resources.Load finds besides the data files: the prefabs the engine would load from its
// asset files, built by the host. A path P is built by the method Resource_P ('/' read as '_'),
// the Prefabs catalogue's field F by the method Prefab_F; each lives in the file of the scene that
// first needs it. A sound path with no clip gives a blank clip.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Assets
{
	static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();

	public static Object Load(string path)
	{
		Object found;
		if (built.TryGetValue(path, out found) && found != null) return found;
		MethodInfo maker = Maker("Resource_" + path.Replace('/', '_'));
		if (maker != null) found = (Object)maker.Invoke(null, null);
		else if (path.StartsWith("Sounds/")) found = new AudioClip { name = path };
		else if (path.StartsWith("Particles/Prefabs/HeroBullet/")) found = HeroBullet(path);
		else return null;
		return built[path] = found;
	}

	// The prefab the Prefabs catalogue holds in its field name, built once.
	public static GameObject Prefab(string name)
	{
		Object found;
		if (built.TryGetValue(name, out found) && found != null) return (GameObject)found;
		MethodInfo maker = Maker("Prefab_" + name);
		return maker == null ? null : (GameObject)(built[name] = (GameObject)maker.Invoke(null, null));
	}

	// The catalogue: each field that has a maker (a prefab, or an array of them).
	static Object Resource_Prefabs()
	{
		GameObject go = Engine.NewPrefab("Prefabs");
		Prefabs prefabs = go.AddComponent<Prefabs>();
		MethodInfo maker;
		foreach (FieldInfo field in typeof(Prefabs).GetFields())
			if (field.FieldType == typeof(GameObject)) field.SetValue(prefabs, Prefab(field.Name));
			else if (field.FieldType == typeof(GameObject[]) && (maker = Maker("Prefab_" + field.Name)) != null)
				field.SetValue(prefabs, maker.Invoke(null, null));
		return go;
	}

	static MethodInfo Maker(string name)
	{
		return typeof(Assets).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
