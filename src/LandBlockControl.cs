/*
 * Endless terrain made of 76-unit blocks that scroll backward at moveSpeed times speedMult. When a
 * block first comes within originZ+114, it spawns the next prefab in the list one block length
 * ahead. It destroys itself once below originZ-38. Scrolling stops when the player group is dead.
 */
using UnityEngine;


public class LandBlockControl : MonoBehaviour {
	public int landBlockID;
	
	public bool enterCamHandled;
	
	public float blockLength = 76;
	public float offsetZ = 38;
	
	void Awake() {
		blockLength = 76;
		offsetZ = blockLength/2;
	}
	
	// Use this for initialization
	void Start () {
		transform.parent = _ROOT.landscape.transform;
	}
	
	void Update () {
		if (PlayerGroupControl.instance.isDead) return;
		if (transform.position.z <
			_ROOT.originZ-blockLength+offsetZ) {
			Destroy(gameObject);
			return;
		}
		if (!enterCamHandled) {
			if (transform.position.z<
				_ROOT.originZ+offsetZ+blockLength) {
				enterCamHandled = true;
				
				int nextBlockID = 0;
				// After the last prefab the sequence wraps to index 0.
				if (landBlockID<Prefabs.instance.landBlockPrefabs.Length-1) {
					nextBlockID = landBlockID+1;
				} else {
					nextBlockID = 0;
				}
				// One frame's scroll is subtracted because this block still moves this frame,
				// keeping the gap at exactly blockLength.
				Instantiate( Prefabs.instance.landBlockPrefabs[nextBlockID],
					new Vector3(transform.position.x,
						transform.position.y,
						transform.position.z
							+blockLength
							-GroundSlide.instance.moveSpeed*GroundSlide.instance.speedMult*Time.deltaTime),
					transform.rotation);
			}
		}
		transform.Translate(-transform.forward*Time.deltaTime*GroundSlide.instance.moveSpeed*GroundSlide.instance.speedMult);
	}
}
