using UnityEngine;

public class RotateSky : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree about world up every frame, so the speed follows the frame rate.
		transform.Rotate(Vector3.up);
	}
}
