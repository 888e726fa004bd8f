using UnityEngine;

namespace AnimationOrTween
{
	// Direction for playback: -1 = reverse, 0 = toggle, 1 = forward
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	// Condition that prevents execution
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }

	// Condition that triggers the disable action
	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction: -1 reverse, 1 forward.
		/// </summary>
		DisableAfterReverse = -1,	// Disables the object after it finishes playing in reverse
		DoNotDisable = 0,			// Do not disable the object when finished
		DisableAfterForward = 1,	// Disables the object after it finishes playing forward
	}
	// Type of action that will trigger the event notification
	public enum Trigger
	{
		/// <summary>
		/// Values are implicit 0 to 13 in order; Unity stores enums as numbers, so inserting or
		/// reordering changes saved choices.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
