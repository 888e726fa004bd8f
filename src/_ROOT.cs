/*
 * Holds the scene root: Awake stores this instance and its named children in static fields for
 * other code, and isPaused pauses time by setting Time.timeScale.
 */
using UnityEngine;

public class _ROOT : MonoBehaviour
{
	public static _ROOT instance;

	private bool _isPaused = false;

	public bool isPaused
	{
		get { return _isPaused; }
		set
		{
			_isPaused = value;
			// Pausing sets the scale to 0 and unpausing sets it to 1, so any other time scale set
			// elsewhere is overwritten.
			Time.timeScale = _isPaused ? 0 : 1;
		}
	}

	public static bool isWeaponsEnabled = true;

	
	public static GameObject
		bulletContainer,
		cameraContainer,
		playerContainer;
	public static GameObject movementPointer;

	public static GameObject landscape;

	public static GameObject enemyContainer;

	public static float originZ;


	// Use this for initialization
	void Awake ()
	{
		instance = this;
		// Find returns null for a missing child, so .gameObject throws and the later lookups are
		// skipped.
		enemyContainer = transform.Find("EnemyContainer").gameObject;
		bulletContainer = transform.Find("BulletContainer").gameObject;
		cameraContainer = transform.Find("CameraContainer").gameObject;
		playerContainer = transform.Find("PlayerContainer").gameObject;
		movementPointer = transform.Find("MovementPointer").gameObject;
		landscape = transform.Find("Landscape").gameObject;
	}
	
	public GUIText txtHeroStats;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
