/*
 * Runs a slow-motion zoom onto a target. zoomSlowMotionTo stores the target, resets the camera rig
 * to its recorded pose and lowers Time.timeScale, scaling fixedDeltaTime to match. While zooming,
 * Update keeps the CameraContainer on the target, spins it, aims the camera, narrows the field of
 * view and fades in the zoom overlay, counting zoomTime down in scaled time. When the time runs
 * out, onComplete_ZoomIn tweens the camera back, and the position tween's completion calls
 * onComplete_ZoomOut, which snaps everything to the originals and restores normal time. zoomTarget
 * stays set until then, so new zoom requests are ignored.
 */
using UnityEngine;
using Holoville.HOTween;

public class CameraControl : MonoBehaviour {
	
	Vector3 velocity = Vector3.zero;
	float trackSpeed = 7f;
	
	Vector3 oriPos;
	Quaternion oriRot;
	float oriFOV;

	Quaternion oriContainerRot;
	Vector3 oriContainerPos;

	public GameObject cameraContainer;

	public Camera cam;

	public static CameraControl instance;

	public bool isAtOri = true;

	public bool isZooming = false;

	/// <summary>
	/// The zoom lasts 0.4 s of scaled time; at the default timeScale of 0.1 that is about 4 real
	/// seconds.
	/// </summary>
	float maxZoomTime = 0.4F;
	float zoomTime;

	float minFOV = 15;
	public float oriFixedDeltaTime;

	public GameObject zoomTarget;

	bool isZoomingOut = false;
	int zoomRotateDirection = 1;

	public bool isFollowingRhino;

	void Awake(){
		instance = this;

		oriPos = transform.position;
		oriRot = transform.rotation;

		cameraContainer = GameObject.Find("CameraContainer").gameObject;

		oriContainerPos = cameraContainer.transform.position;
		oriContainerRot = cameraContainer.transform.rotation;
		
		cam = gameObject.GetComponent<Camera>();
		oriFOV = cam.fieldOfView;
	}

	void Start(){
		oriFixedDeltaTime = Time.fixedDeltaTime;
	}

	// Update is called once per frame
	void Update () {
		if(isZooming){

			cameraContainer.transform.position = zoomTarget.transform.position;

			// Spin speed scales with the zoomTime / maxZoomTime ratio, so it starts at 180 degrees
			// per second and slows toward zero.
			cameraContainer.transform.Rotate(Vector3.up, zoomRotateDirection * 180 * Time.deltaTime * zoomTime / maxZoomTime);
			cameraContainer.transform.Rotate(Vector3.right, 180 * Time.deltaTime * zoomTime / maxZoomTime);

			transform.LookAt( new Vector3 ( zoomTarget.transform.position.x, zoomTarget.transform.position.y, zoomTarget.transform.position.z) );

			if(cam.fieldOfView > minFOV){

				// The FOV step is per frame, not per second: 2 degrees at the start, shrinking
				// with the remaining-time ratio.
				cam.fieldOfView -= 2 * zoomTime / maxZoomTime;
				
				// Zoom overlay alpha follows FOV progress, e.g. oriFOV 60 and FOV 37.5 give
				// (60-37.5)/45 = 0.5.
				GUIHUD.instance.spriteZoom.alpha = (oriFOV - cam.fieldOfView)/ (oriFOV - minFOV);

			}else{
				GUIHUD.instance.spriteZoom.alpha = 1;
			}
			
			zoomTime -= Time.deltaTime;
			
			if(zoomTime <= 0 && isZooming){							
				onComplete_ZoomIn();
			}
		}

	}

	public void zoomSlowMotionTo(GameObject target, string path = null, float timeMult = 0.1f, bool makeInvul = true) {
		isAtOri = false;

		// While a zoom or its zoom-out is running, later requests are dropped, though isAtOri has
		// already been cleared.
		if(zoomTarget != null){
			return;
		}

		isZooming = true;

		// The optional path names a child under the target to zoom on instead of the target
		// itself.
		if(path != null){
			target = target.transform.Find(path).gameObject;
		}

		zoomTarget = target;
		
		zoomRotateDirection = UnityEngine.Random.value > 0.5F ? 1 : -1;
		
		zoomTime = maxZoomTime;

		cameraContainer.transform.position = oriContainerPos;
		cameraContainer.transform.rotation = oriContainerRot;
		
		transform.position = oriPos;
		transform.rotation = oriRot;

		cameraContainer.transform.position = zoomTarget.transform.position;

		transform.position = oriPos;
		transform.rotation = oriRot;
		
		Time.timeScale = timeMult;
		// Scaling fixedDeltaTime keeps physics steps in proportion to the slowed time; for
		// example, 0.02 × 0.1 gives 0.002.
		Time.fixedDeltaTime = oriFixedDeltaTime * Time.timeScale;
		
	}
	
	public void onComplete_ZoomIn(){
		isZooming = false;
		GUIHUD.instance.hideButtonRevive();
		
		isZoomingOut = true;
		// The position tween is the longest of the four at 0.101, so its completion handler runs
		// after the rotation, FOV and overlay tweens have ended.
		HOTween.To(transform, 0.101F, new TweenParms().Prop("position", oriPos).OnComplete(onComplete_ZoomOut));
		HOTween.To(transform, 0.05F, new TweenParms().Prop("rotation", oriRot));
		HOTween.To(cam, 0.1F, new TweenParms().Prop("fieldOfView", oriFOV));
		HOTween.To(GUIHUD.instance.spriteZoom, 0.1F, new TweenParms().Prop("alpha", 0));
	}
	
	public void onComplete_ZoomOut(){
		isZoomingOut = false;
		zoomTarget = null;
		
		// Kills any tweens still running on these objects so they cannot overwrite the snapped
		// values.
		HOTween.Kill(transform);
		HOTween.Kill(cam);
		HOTween.Kill(GUIHUD.instance.spriteZoom);
		
		cam.fieldOfView = oriFOV;
		GUIHUD.instance.spriteZoom.alpha = 0;

		cameraContainer.transform.position = new Vector3(0, 0, 0);
		cameraContainer.transform.rotation = Quaternion.Euler(0, 0, 0);
		transform.position = oriPos;
		transform.rotation = oriRot;

		Time.timeScale = 1f;
		Time.fixedDeltaTime = oriFixedDeltaTime;

		isAtOri = true;

	}

	public void zoomToJet(float dur = 0.5F) {
	}

	/// <summary>
	/// Tweens the local pose and FOV to fixed values and marks isAtOri at once, before the tweens
	/// finish.
	/// </summary>
	public void zoomToOri(float dur = 2 ){
		
		HOTween.To(transform, dur, new TweenParms().Prop("localPosition", new Vector3(0, 12.5F, -3.5F)));
		HOTween.To(transform, dur, new TweenParms().Prop("localRotation", Quaternion.Euler(40, 0, 0)));
		HOTween.To(cam, dur, new TweenParms().Prop("fieldOfView", 60));

		isAtOri = true;
	}
	
}
