/*
 * Jet that flies forward, dropping a bomb every 0.25 s with alternating left and right offsets.
 * Past z 35, or once disrupted, it pitches up by 20 degrees per second. Past z 40, or when
 * disrupted, it stops bombing. It is removed above y 13 or when lifeTime runs out. The static
 * instance points at the most recently awakened jet.
 */
using UnityEngine;


public class JetDropBomb : MonoBehaviour {
	public float damage;
	public float velocity;
	public float lifeTime;
	public static JetDropBomb instance;
	
	float bombDropGap = 0.25f;
	float currentGap;
	
	bool isOnLeft;
	public bool isDisrupted;
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		Destroy(gameObject,lifeTime);
	}
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused) return;
		
		transform.position += transform.forward * Time.deltaTime * velocity;
		
		if (transform.position.z > 35 || isDisrupted) {
			transform.rotation = Quaternion.Euler(
				transform.rotation.eulerAngles.x-20*Time.deltaTime,
				transform.rotation.eulerAngles.y,
				transform.rotation.eulerAngles.z);
		}
		
		if (transform.position.y > 13) {
			Destroy(gameObject);
			return;
		}
		
		if (transform.position.z > 40 || isDisrupted) return;
		
		// currentGap starts at 0, so the first bomb drops on the first unpaused frame.
		if (currentGap > 0) currentGap -= Time.deltaTime;
		else {
			dropBomb();
			currentGap = bombDropGap;
		}
	}
	
	public void dropBomb() {
		// The spawn point is 2 units ahead and 0.5 to the side, tilted -45 degrees to match
		// JetBomb's forward-and-down fall.
		GameObject go = (GameObject)Instantiate(Prefabs.instance.pfJetBomb,
			new Vector3(transform.position.x+(isOnLeft?-0.5f:0.5f),transform.position.y,transform.position.z+2),
			Quaternion.Euler (-45,0,0));
		go.transform.parent = GroundSlide.instance.enemyContainer.transform;
		JetBomb jb = go.GetComponent<JetBomb>();
		jb.goModel = jb.transform.Find("BurnFire").gameObject;
		jb.damage = damage;
		isOnLeft = !isOnLeft;
	}
}
