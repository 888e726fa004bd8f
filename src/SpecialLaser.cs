/*
 * Kills on contact: any BaseUnit entering the trigger takes its own maxHealth as DAMAGE_PURE.
 */
using UnityEngine;

public class SpecialLaser : MonoBehaviour {

	public AudioClip[] clipsAttack;
	public AudioSource audioAttack;
	public float damagePerSecond = 0;

	public void playRandomAudio(AudioSource src, AudioClip[] clips){
		if (!EventControl.isSFXon) return;
		// Integer Random.Range excludes clips.Length, so the index stays within the array.
		src.clip = clips[Random.Range(0, clips.Length)];
		src.Play();
	}

	// Use this for initialization
	void Start () {
		if (audioAttack == null){
			audioAttack = Utils.assignSound(gameObject, out clipsAttack, DataControl.dataSounds["specials"]["SpecialLaserTurret"]["attack"]);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider col){
		BaseUnit unit = col.gameObject.GetComponent<BaseUnit>();
		if (unit != null){
			unit.takeDamage(unit.maxHealth, null, 0, 0, "DAMAGE_PURE");
		}
		// The attack sound plays on every trigger entry, whether or not a unit entered.
		if (audioAttack != null) playRandomAudio(audioAttack, clipsAttack);

	}
}
