// Stands in for NGUI's UIAnchor: it pins its object to a side of the screen. The project only
// looks it up, and nothing here has a screen layout, so it holds nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
