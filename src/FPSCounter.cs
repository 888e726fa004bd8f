/*
 * Shows a frame rate on the attached GUIText, toggled by the 0 key, averaging frames over each
 * window longer than one second and then resetting both counters.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour {
	public bool show;
	public int frameCount; public float fpsTimeCount;

	public FPSCounter() {
	}

	public virtual void Update() {
				if(Input.GetKeyDown("0")) show = !show;

				if(show){
					if(Time.timeScale != 0) {
					frameCount++;
					fpsTimeCount += Time.deltaTime;
					}else
					guiText.text = "0";

					if(fpsTimeCount > 1) {
						// Example: 62 frames over 1.03 seconds gives about 60.2, which rounds to
						// 60.
						float fps = frameCount / fpsTimeCount;
						fps = Mathf.Round(fps);
						frameCount = 0;
						fpsTimeCount = 0;
						guiText.text = "FPS:" + fps;
					}
				}else
				guiText.text = String.Empty;
	}

	public virtual void Main() {
	}
}
