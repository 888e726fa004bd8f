/*
 * Shakes the camera by randomly offsetting its local position and perturbing its local rotation
 * each frame. The intensity falls by shake_decay per frame until the original pose is restored.
 * Shaking stops during a CameraControl zoom, and Shake requests made then are ignored.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	Vector3 originPosition;
	Quaternion originRotation;

	public float shake_decay;
	public float shake_intensity;
	
	public static CameraShake instance;
	
	void Start(){
		instance = this;
		originPosition = transform.localPosition;
		originRotation = transform.localRotation;
	}
	
	void Update(){

		if(_ROOT.instance.isPaused){
			return;
		}
		
		if(CameraControl.instance.zoomTarget != null){
			shake_intensity = 0;
			return;
		}

		if (shake_intensity > 0){
			transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
			
			transform.localRotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity)*.2f);
			// Decay is applied per frame, not per second: the defaults of 0.05 and 0.001 last 50
			// frames.
			shake_intensity -= shake_decay;
			

			if(shake_intensity <= 0){
				resetCam();
			}
			
		}
	}

	public void resetCam(){

		CameraControl.instance.cameraContainer.transform.position = new Vector3(0, 0, 0);
		CameraControl.instance.cameraContainer.transform.rotation = Quaternion.Euler(0, 0, 0);
		transform.localPosition = originPosition;
		transform.localRotation = originRotation;

	}

	public void Shake(float intensity = 0.05F, float decay = 0.001f){
		
		if(CameraControl.instance.zoomTarget != null){
			return;
		}

		shake_intensity = intensity;
		shake_decay = decay;

		// Shake also vibrates the device, but only when the vibration setting is on.
		if(EventControl.isVIBon){
			Handheld.Vibrate();
		}
	}
	
}
