// Stands in for UnityEngine.Input: keys and the mouse as the host sets them (Engine.PressKey,
// Engine.SetMouse); a pressed key is down for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<string> pending = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		internal static bool button;
		static bool wasButton, buttonDown, buttonUp;

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; }

		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }

		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }


		public static bool GetMouseButtonDown(int index) { return index == 0 && buttonDown; }

		public static bool GetMouseButtonUp(int index) { return index == 0 && buttonUp; }

		internal static void BeginFrame()
		{
			down = pending;
			pending = new HashSet<string>();
			buttonDown = button && !wasButton;
			buttonUp = !button && wasButton;
			wasButton = button;
		}

		internal static void Reset()
		{
			pending.Clear();
			down.Clear();
			button = wasButton = buttonDown = buttonUp = false;
			mousePosition = Vector3.zero;
		}
	}
}
