using UnityEngine;


public class ParticleControl : MonoBehaviour {
	/// <summary>
	/// Static, so counts and caps are shared by every instance.
	/// </summary>
	public static int nParticles_Mongrel;
	public static int max_Mongrel = 4;
	public static int nParticles_Defiler;
	public static int max_Defiler = 2;

	public static ParticleControl instance;

	/// <summary>
	/// The last instance to wake becomes the static instance.
	/// </summary>
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
