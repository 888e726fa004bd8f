using UnityEngine;

public class BombardTargetControl: MonoBehaviour {

	public GameObject goMissile;	
	private int fcount;

	// Use this for initialization
	void Start () {
	}	
	
	// Update is called once per frame
	void Update () {
		// fcount keeps this from firing on the very first frame, before goMissile has had a chance
		// to be set.
		if(goMissile == null && fcount >= 1){
			Destroy(gameObject);			
		}

		fcount++;

	}
}
