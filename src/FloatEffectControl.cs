using UnityEngine;

public class FloatEffectControl : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused) return;
		// Rises 1 unit per second while also scrolling with the ground.
		transform.position = new Vector3(
			transform.position.x,
			transform.position.y + Time.deltaTime,
			transform.position.z
		) + GroundSlide.instance.velocity;
	}
}
