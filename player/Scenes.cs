// The scenes the engine would load from its scene files: Scenes.Load (Engine.SceneBuilder) runs the
// method Scene_<name>, each in its own file player/Scene_<name>.cs; a scene without one is empty.
using System.Reflection;

public static partial class Scenes
{
	// The build order, for Application.LoadLevel(int) and loadedLevel.
	public static readonly string[] Names = { "main", "hero", "ingame", "endgame", "achievement" };

	public static void Load(string name)
	{
		MethodInfo scene = typeof(Scenes).GetMethod("Scene_" + name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		if (scene != null) scene.Invoke(null, null);
	}
}
