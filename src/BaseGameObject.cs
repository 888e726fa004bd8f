using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Base game object.
/// </summary>
public class BaseGameObject : MonoBehaviour {

	protected virtual  void Start () {}
	
	public float destroyOverCamFarOffset = 0;
	public float destroyOverCamNearOffset = 0;
	public bool isDestroyedOverCam = true;

	public bool disableParticles = false;

	// Update is called once per frame
	protected virtual void Update () {

		if(_ROOT.instance.isPaused){
			return;
		}
			
		
		
		if(isDestroyedOverCam){
			
			// The window runs from originZ + near offset to originZ + 100 + far offset. Outside
			// it, the object is destroyed.
			if (transform.position.z < _ROOT.originZ + destroyOverCamNearOffset || transform.position.z > _ROOT.originZ + 100 + destroyOverCamFarOffset) {
				Destroy(gameObject);
				return;
			}
		}

	}
}
