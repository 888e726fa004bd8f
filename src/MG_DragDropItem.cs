using UnityEngine;

/// <summary>
/// Lets a button be dragged while enabled. While held, its collider is off, so the release lands
/// on whatever is under it (which gets OnDrop with this object); on release the item goes back
/// to where it was and its collider comes back as it was.
/// </summary>
public class MG_DragDropItem : MonoBehaviour {
	private bool isDragging = false;
	private Vector3 oriPos;
	private bool oriColliderEnabled;

	void OnPress(bool isPressed)
	{
		if(isPressed && !isDragging){
			isDragging = true;
			oriPos = transform.localPosition;
			oriColliderEnabled = collider.enabled;
			collider.enabled = false;
		}else if(!isPressed && isDragging){
			isDragging = false;
			transform.localPosition = oriPos;
			collider.enabled = oriColliderEnabled;
		}
	}

	// An item switched off in the middle of a drag goes back at once.
	void OnDisable()
	{
		OnPress(false);
	}

	void OnDrag(Vector2 delta)
	{
		if(isDragging)
			transform.localPosition = new Vector3(transform.localPosition.x + delta.x, transform.localPosition.y + delta.y, transform.localPosition.z);
	}
}
