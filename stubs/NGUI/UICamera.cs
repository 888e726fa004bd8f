// Stands in for the part of NGUI's UICamera that sends input messages to the touched object.
// The host calls it for each gesture. An object that is touched (pressed, clicked, dropped on,
// submitted) must be active with an enabled collider, as NGUI's raycast needs; the object
// already pressed gets its drags and its release while it is active, whatever its collider.
// Each method says whether the message was sent.
using UnityEngine;

public static class UICamera
{
	static bool IsTouchable(GameObject go)
	{
		if (!NGUITools.GetActive(go)) return false;
		Collider col = go.GetComponent<Collider>();
		return col != null && col.enabled;
	}

	static bool Notify(GameObject go, bool touched, string message, object arg = null)
	{
		if (touched ? !IsTouchable(go) : !NGUITools.GetActive(go)) return false;
		Engine.SendMessage(go, message, arg);
		return true;
	}

	public static bool Press(GameObject go, bool isPressed)
	{
		return Notify(go, isPressed, "OnPress", isPressed);
	}

	public static bool Click(GameObject go)
	{
		return Notify(go, true, "OnClick");
	}

	public static bool DoubleClick(GameObject go)
	{
		return Notify(go, true, "OnDoubleClick");
	}

	public static bool Drag(GameObject go, Vector2 delta)
	{
		return Notify(go, false, "OnDrag", delta);
	}

	// The dragged object is released over target: it gets OnPress(false), then target gets
	// OnDrop(dragged).
	public static bool Drop(GameObject dragged, GameObject target)
	{
		Notify(dragged, false, "OnPress", false);
		return Notify(target, true, "OnDrop", dragged);
	}

	// The text of go's input field is submitted.
	public static bool Submit(GameObject go)
	{
		return Notify(go, true, "OnSubmit");
	}
}
