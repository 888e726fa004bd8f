using UnityEngine;

/// <summary>
/// NGUI's slider under the project's name.
/// </summary>
public class MG_UISlider : UISlider {
}
