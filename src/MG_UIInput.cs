using UnityEngine;

/// <summary>
/// NGUI's input field under the project's name; its submit reaches UIEventListener.onSubmit.
/// </summary>
public class MG_UIInput : UIInput {
}
