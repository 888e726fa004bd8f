// Stands in for NGUI's UIInput: a text field. UICamera.Submit sends its OnSubmit message.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}
