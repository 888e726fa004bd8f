/*
 * Bomb that falls forward and down onto the scrolling ground and hurts any enemy unit it touches
 * on the way. After it reaches ground level, it shakes the camera once, stops colliding, leaves a
 * hole, drops its fire model and plays the impact sound. It rides the ground's movement throughout
 * and is removed once behind the camera.
 */
using UnityEngine;


public class JetBomb : BaseGameObject {
	public float damage;
	public GameObject goModel;
	
	bool landingHandled;
	float dropSpeed = 6f;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		// Negative offset: the bomb goes only once its z is 3 units behind the camera origin.
		destroyOverCamNearOffset = -3;
	}
	
	// Update is called once per frame
	protected override void Update () {
		if (_ROOT.instance.isPaused) return;
		base.Update();
		
		if (isDestroyedOverCam) {
			if (transform.position.z < _ROOT.originZ+destroyOverCamNearOffset) {
				Destroy (gameObject);
			}
		}
		
		transform.position += GroundSlide.instance.velocity;
		
		if (transform.position.y > 0) {
			transform.position = new Vector3(transform.position.x,
				transform.position.y-dropSpeed*Time.deltaTime,
				transform.position.z+dropSpeed*Time.deltaTime);
			return;
		} else if (!landingHandled) {
			// Flag keeps the landing effects to a single frame.
			landingHandled = true;
			
			CameraShake.instance.Shake (0.025f,0.001f);
			
			// With the collider off, OnTriggerEnter no longer fires, so damage is dealt only while
			// falling.
			collider.enabled = false;
			GameObject goHole = (GameObject)Instantiate(Prefabs.instance.pfJetBombHole);
			goHole.transform.position = transform.position;
			goHole.transform.parent = transform;
			
			if (goModel != null) Destroy(goModel);
			
			Utils.attachAndPlaySound(gameObject,
				DataControl.dataSounds["misc"]["bombImpact"].str);
		}
	}
	
	void OnTriggerEnter(Collider col) {
		BaseUnit bu = col.gameObject.GetComponent<BaseUnit>();
		if (bu != null && bu.isEnemy) {
			bu.takeDamage(damage,null,0,0,"DAMAGE_PURE");
		}
	}
}
