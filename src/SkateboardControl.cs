/*
 * Drives a skateboard that stays hidden under its original parent until release throws it loose
 * with gravity and a random tilt. It then slides with the ground until it passes _ROOT.originZ,
 * and reset puts it back. Start must run before release or reset, because it records the scale,
 * world rotation and parent that they restore.
 */
using UnityEngine;

public class SkateboardControl : MonoBehaviour {

	[HideInInspector]public Quaternion oriRotation;
	[HideInInspector]public Transform oriParent;
	[HideInInspector]public Vector3 oriScale;
	[HideInInspector]public PlayerControl owner;
	[HideInInspector]public bool isReleased=false;
	// Use this for initialization
	void Start () {
		oriScale = transform.localScale;
		oriRotation = transform.rotation;
		oriParent = transform.parent;
		renderer.enabled = false;
		rigidbody.useGravity = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance != null && _ROOT.instance.isPaused) return;
		if (isReleased){
			transform.position += GroundSlide.instance.velocity;
			if (transform.position.z < _ROOT.originZ){
				reset(true);
			}

		}
	}

	public void release(){
		// Starting with reset(true) returns the board to its recorded pose first and keeps the
		// owner's model hidden.
		reset(true);
		if (owner != null && owner.skateboardModel != null) owner.skateboardModel.renderer.enabled = false;
		transform.parent = _ROOT.instance.transform;
		renderer.enabled = true;
		gameObject.rigidbody.useGravity = true;
		collider.enabled = true;
		// Integer Random.Range excludes its max, so the x tilt is -30 to 9 degrees and the z tilt
		// -60 to 59 degrees around the recorded rotation; the impulse below is likewise 3 or 4.
		gameObject.transform.rotation = Quaternion.Euler(
			oriRotation.eulerAngles.x+Random.Range(-30,10), 
			oriRotation.eulerAngles.y, 
			oriRotation.eulerAngles.z+Random.Range(-60,60));
		gameObject.rigidbody.AddForce(transform.up*(float)Random.Range(3,5), ForceMode.Impulse);
		isReleased = true;
	}

	public void reset(bool hideBoard = false){
		if (owner != null && owner.skateboardModel != null && !hideBoard) owner.skateboardModel.renderer.enabled = true;
		collider.enabled = false;
		transform.parent = oriParent;
		transform.localScale = oriScale;
		transform.localPosition = Vector3.zero;
		rigidbody.useGravity = false;
		transform.rotation = oriRotation;
		renderer.enabled = false;
		isReleased=false;
	}
}
