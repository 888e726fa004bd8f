/*
 * Runs a warning-then-beam sequence. During prewarmDur the object eases toward the player group's
 * x while its line renderer blinks. The laser child is then switched on for beamDur, after which
 * its collider is disabled and its particles fade out before the object is destroyed.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpecialDeathRay : MonoBehaviour {

	public float prewarmDur = -1;
	private float blinkInterval = 1f;
	private float fadeDur = 1f;
	public float beamDur = 3;
	public float moveSpeed = 3f;
	public GameObject laser;

	private LineRenderer lr;
	private bool isBeamed=false;
	private static LayerMask lmPlayer = (1 << 11);
	private Vector3 velocity = Vector3.zero;

	void Awake(){
		lr = GetComponent<LineRenderer>();
		laser = transform.Find("Laser").gameObject;
		NGUITools.SetActive(laser, false);
	}

	// Use this for initialization
	void Start () {
		startBlink();
	}

	public void startBlink(){
		blink ();
	}

	void blink(){
		// The interval is a tenth of the prewarm time still left, so blinks speed up: with 5 s
		// left the next blink comes after 0.5 s, with 2 s left after 0.2 s.
		blinkInterval = prewarmDur/10;
		HOTween.Kill (lr.renderer.material);
		lr.renderer.material.color = new Color(1, 1, 1, 1);
		HOTween.To(lr.renderer.material, fadeDur, "color", new Color(1, 1, 1, 0.0f));
	}

	// Update is called once per frame
	void Update () {
		if (prewarmDur > 0){
			prewarmDur -= Time.deltaTime;
			// SmoothDamp, with a 0.3 s smoothing time and moveSpeed as its top speed, follows only
			// the x axis; y and z stay fixed.
			transform.position = Vector3.SmoothDamp(transform.position, 
				new Vector3(PlayerGroupControl.instance.transform.position.x, transform.position.y, transform.position.z),
			                                        ref velocity, 0.3f, moveSpeed);

			if (blinkInterval > 0){
				blinkInterval -=Time.deltaTime;
			}
			else{
				blink();
			}
		}
		else{
			if (!isBeamed){
				isBeamed = true;
				HOTween.Kill (lr.renderer.material);
				lr.renderer.material.color = new Color(1, 1, 1, 0);
				NGUITools.SetActive(laser, true);
				CameraShake.instance.Shake(0.05f, 0.001f);
			}
		}

		if (isBeamed){
			if (beamDur > 0){
				beamDur -= Time.deltaTime;
			}
			else{
				laser.collider.enabled = false;
				HOTween.To(laser.particleSystem, 1.0f, 
				           new TweenParms().Prop("startColor", new Color(0, 0, 0, 0))
				           .OnComplete(onCompleteBeam));
			}
		}
	}

	void onCompleteBeam(){
		Destroy(gameObject);
	}
}
