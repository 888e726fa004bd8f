/*
 * A coroutine picks a random opaque goal color every changeDelay seconds, and each frame Update
 * blends the renderer's material color toward it with Colorx.Slerp.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WackyColor : MonoBehaviour {
	public float changeDelay; public float changeSpeed;
	private Color goalColor;
	public WackyColor() {
			changeDelay = 1.0f;
			changeSpeed = 3.0f;
	}

	public virtual IEnumerator Start() {
			for(;;){
				goalColor = new Color(Random.value, Random.value, Random.value, 1);
				yield return new WaitForSeconds(changeDelay);
			}
	}

	public virtual void Update() {
		// At 60 frames per second with the default speed of 3, the blend factor is 0.05.
		renderer.material.color = Colorx.Slerp(renderer.material.color, goalColor, changeSpeed * Time.deltaTime);
	}

	public virtual void Main() {
	}
}
