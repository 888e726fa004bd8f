/*
 * Floats a text mesh upward after startFloating. It rises for 0.5 seconds at full colour, then
 * loses alpha at 2 per second and stops once it is transparent.
 */
using UnityEngine;

public class FloatTextControl : MonoBehaviour {
	
	public bool isFloating = false;
	
	private float keepAlive = 0.5f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused || !this.isFloating) return;
		
		transform.position += Vector3.up * Time.deltaTime;
		
		if (this.keepAlive <= 0) {
			Color color = transform.renderer.material.color;
			color.a -= Time.deltaTime * 2;
			transform.renderer.material.color = color;
			if (color.a <= 0) {
				this.isFloating = false;
			}
		}
		
		this.keepAlive -= Time.deltaTime;
	}
	
	public void startFloating() {
		// float text mesh
		this.gameObject.renderer.material.color = (DataControl.colorMember);
		this.isFloating = true;
		this.keepAlive = 0.5f;
	}
}
