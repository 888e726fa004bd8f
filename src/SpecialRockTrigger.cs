/*
 * Arms a laser tripwire that spawns a SpecialRock. On each unpaused frame until a rock exists, it
 * checks whether any alive hero or the vehicle overlaps its collider. On the first overlap,
 * spawnRock turns off the laser and the collider and creates the rock under the enemy container,
 * passing along the trigger's unitProps.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class SpecialRockTrigger : BaseGameObject
{
	public LineRenderer triggerLaser;
	
	public SpecialRock rock;
	
	/// <summary>
	/// Handed unchanged to the spawned rock.
	/// </summary>
	public JSONObject unitProps;

	

	
	public SpecialRockTrigger() 
	{
	}
	
	private void Awake() 
	{
		triggerLaser = transform.Find("ModelTriggerLaser").GetComponent<LineRenderer>();
		
	}
	
	
	protected override void Start()
	{
		base.Start();
	}

	private bool rockSpawned = false;
	
	protected override void Update()
	{
		if (_ROOT.instance.isPaused)
			return;
		
		base.Update();
		
		
		if (!rockSpawned)
		{
			List<PlayerControl> chars = PlayerGroupControl.instance.getAliveHeroes();
			for (int i = 0; i < chars.Count; i++)
			{
				// Even after a hero spawns the rock, the vehicle check below still runs, but
				// spawnRock then returns early because of rockSpawned.
				if (chars[i].collider.bounds.Intersects(collider.bounds))
				{
					spawnRock();
					break;
				}
			}
			
			if (VehicleControl.instance != null)
			{
				if (VehicleControl.instance.collider.bounds.Intersects(collider.bounds))
				{
					spawnRock();
				}
			}
		}
	}
	
	public void spawnRock()
	{
		if (rock != null || rockSpawned)
			return;
		
		rockSpawned = true;
		
		triggerLaser.enabled = false;
		collider.enabled = false;
		
		GameObject go = (GameObject)Instantiate(Prefabs.instance.pfSpecialRock);
		rock = go.GetComponent<SpecialRock>();
		rock.unitProps = unitProps;
		rock.transform.parent = GroundSlide.instance.enemyContainer.transform;
		
		// Keeps the trigger's x and y but places the rock at spawnDistance - 10 on z, rather than
		// at the trigger.
		rock.transform.position = new Vector3(transform.position.x, transform.position.y, EventControl.spawnDistance - 10);
		
	}
}
