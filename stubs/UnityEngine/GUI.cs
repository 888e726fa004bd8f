// Stands in for UnityEngine.GUI (immediate-mode buttons drawn in OnGUI): a button returns true when
// the host pressed it (Engine.PressGuiButton) in this frame; the engine records the texts drawn each
// frame and drops the presses no button took.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			Engine.drawnGuiButtons.Add(text);
			return Engine.pressedGuiButtons.Remove(text);
		}
	}
}
