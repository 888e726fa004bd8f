/*
 * Lets a target be dragged horizontally from oriPos in the direction given by the sign of maxX; on
 * release it runs the callback if the target went past oriPos.x + maxX, or else tweens it back to
 * oriPos over 0.5 s. With maxX at 0 the target never moves.
 */
using UnityEngine;

using Holoville.HOTween;

public class GUIButtonDrag : MonoBehaviour
{
		public delegate void Callback ();

		public Transform dragTarget;
		public Vector3 oriPos;
		public float maxX;
		public Callback callback;

		private bool isDragging = false;

		void Awake ()
		{
	
		}

		// Use this for initialization
		void Start ()
		{
				if (this.dragTarget == null) {
						this.dragTarget = this.transform;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		// hook ke NGUI
		void OnDrag (Vector2 delta)
		{
				if (this.maxX < 0) {
						if (this.dragTarget.localPosition.x + delta.x < this.oriPos.x) {
								// Stops a running return tween so it does not pull against the
								// drag.
								HOTween.Kill (this.dragTarget);
								this.dragTarget.localPosition = new Vector3 (this.dragTarget.localPosition.x + delta.x, this.dragTarget.localPosition.y, this.dragTarget.localPosition.z);
						}
				} else if (this.maxX > 0) {
						if (this.dragTarget.localPosition.x + delta.x > this.oriPos.x) {
								HOTween.Kill (this.dragTarget);
								this.dragTarget.localPosition = new Vector3 (this.dragTarget.localPosition.x + delta.x, this.dragTarget.localPosition.y, this.dragTarget.localPosition.z);
						}
				}
				if (!this.isDragging) {
						this.isDragging = true;
				}
		}

		void OnPress (bool isPressed)
		{
				if (!isPressed) {
						this.isDragging = false;
						if (this.maxX < 0) {
								// With oriPos.x 0 and maxX -100, releasing at -120 runs the
								// callback and leaves the target there; releasing at -80 slides it
								// back.
								if (this.dragTarget.localPosition.x < this.oriPos.x + this.maxX && this.callback != null) {
										this.callback ();
										return;
								}
						}
						if (this.maxX > 0) {
								if (this.dragTarget.localPosition.x > this.oriPos.x + this.maxX && this.callback != null) {
										this.callback ();
										return;
								}
						}

						HOTween.To (this.dragTarget, 0.5f, "localPosition", this.oriPos);
				}
		}
}
