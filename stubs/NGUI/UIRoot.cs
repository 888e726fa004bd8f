// Stands in for NGUI's UIRoot: the top of the 2D interface, which scales the screen to a fixed
// virtual height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;

	public int activeHeight { get { return manualHeight; } }
}
