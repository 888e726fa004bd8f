/*
 * Runs a rock hazard as an enemy unit. Setup finds its model parts, binds its ready, attack and
 * die sounds, and moves its burn effect under the model. While alive, it spins the rock mesh on
 * each unpaused frame. Any unit whose collider it enters takes damage equal to that unit's
 * maxHealth. SpecialRockTrigger spawns it.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpecialRock : EnemyControl
{
	private GameObject rockModel;
	private GameObject particleBurn;
	
	public SpecialRock() 
	{
	}
	
	protected override void Awake() 
	{
		base.Awake();
		
		goModel = transform.Find("Model").gameObject;
		
		rockModel = transform.Find("Model/SpecialRockModel").gameObject;
		isSpecial = true;
		
		particleBurn = transform.Find("BurnFire").gameObject;
	}
	
	protected override void Start()
	{
		
		
		if (audioReady == null)
		{
			audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["specials"]["SpecialRock"]["ready"]);
		}
		if (audioAttack == null)
		{
			audioAttack = Utils.assignSound(gameObject, out clipsAttack, DataControl.dataSounds["specials"]["SpecialRock"]["attack"]);
		}
		if (audioDie == null)
		{
			audioDie = Utils.assignSound(gameObject, out clipsDie, DataControl.dataSounds["specials"]["SpecialRock"]["die"]);
		}
		
		base.Start();
		
		// Done after base.Start, so the burn effect then follows goModel.
		particleBurn.transform.parent = goModel.transform;
	}
	
	protected override void Update()
	{
		if (_ROOT.instance.isPaused)
			return;
		
		base.Update();
		
		if (isDead)
			return;
		
		if (rockModel != null)
			rockModel.transform.Rotate(new Vector3(-360 * Time.deltaTime * 0.2f, 0, 0));
		
	}
	
	// Rock collides with anything
	void OnTriggerEnter(Collider col)
	{
		BaseUnit unit = col.GetComponent<BaseUnit>();
		
		// There is no enemy or death check, so enemies are hit as well as the player side.
		if (unit != null)
		{
			
			unit.takeDamage(unit.maxHealth, null, 0, 0, "DAMAGE_PURE");
		
			if (audioAttack != null)
			{
				playRandomAudio(audioAttack, clipsAttack);
			}
		}
		
		
		
	}
}
