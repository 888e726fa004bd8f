/*
 * Places the first two ground blocks and computes each frame a backward velocity for ground
 * movement. Start puts block 0 at its offsetZ and block 1 directly after it. Update sets the
 * velocity to zero once the player group is dead.
 */
using UnityEngine;

public class GroundSlide :MonoBehaviour
{
	public		Vector3			oriPosition;
	public		GameObject		enemyContainer;
	
	public static GroundSlide	instance;
	
	public float groundLength = 20f;
	public float laneWidth = 8f;
	
	public	float moveSpeed = 4f;
	public float speedMult = 1f;
	public Vector3 velocity;

	void Start()
	{
		// The instance is set in Start, so it is not yet available during other objects' Awake.
		instance = this;
		oriPosition = transform.position;

		GameObject go1 =
			(GameObject) Instantiate(Prefabs.instance.landBlockPrefabs[0]);
		LandBlockControl l1 = go1.GetComponent<LandBlockControl>();
		l1.enterCamHandled = true;
		go1.transform.position = new Vector3(0, -0.5f, l1.offsetZ);

		GameObject go2 = (GameObject) Instantiate(Prefabs.instance.landBlockPrefabs[1]);
		go2.transform.position = new Vector3(0, -0.5f, l1.offsetZ + l1.blockLength);

	}
	
	void Update()
	{
		// While paused, velocity keeps its last value instead of being reset.
		if (_ROOT.instance.isPaused) return;
		
		if (PlayerGroupControl.instance.isDead)
		{
			velocity = Vector3.zero;
			return;
		}
		// This is displacement per frame, not per second. For example, moveSpeed 4 and speedMult 1
		// at 60 fps give about 0.067 units along -forward.
		velocity = -transform.forward * Time.deltaTime * moveSpeed * speedMult;
	}
}
