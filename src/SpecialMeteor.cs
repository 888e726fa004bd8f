/*
 * Drops a falling hazard onto the ground. After a countdown it shows a marker on the ground
 * beneath it and falls at a fixed speed while the marker shrinks. When it reaches height zero, it
 * deals one burst of pure damage to overlapping heroes and the vehicle. On that frame and every
 * later one, it sets burning on heroes standing in its collider. Update drives the whole sequence
 * on each unpaused frame through delayStart, landingHandled and the marker reference. Start must
 * run before the fall so that posY holds the raised starting height used to scale the marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialMeteor : BaseUnit
{
	public GameObject bombardTarget;
	/// <summary>
	/// Set once the meteor reaches y &lt;= 0, so the impact burst runs on a single frame; after
	/// that it switches Update to the per-frame burn.
	/// </summary>
	private bool landingHandled = false;
	public float delayStart;
	
	/// <summary>
	/// Keeps initBombardTarget to one marker, even though Update calls it on every frame once the
	/// delay is over.
	/// </summary>
	private bool isBombardTargetInitialized = false;
	
	// Temporary params
	private float dropHeight = 15;
	private float dropSpeed = 10;
	
	/// <summary>
	/// Height at the start of the fall, captured in Start. Dividing the current height by it makes
	/// the marker scale go from 10 at the top to 0 at the ground; for example, with posY 15 and
	/// height 7.5 the scale is 5.
	/// </summary>
	private float posY = 15;
	
	public SpecialMeteor() {
	}

	
	// Show up the hole target around delayed start. Just before meteor starts its moving.
	public void initBombardTarget()
	{
		if (!isBombardTargetInitialized)
		{
			isBombardTargetInitialized = true;
			bombardTarget = (GameObject)Instantiate(Prefabs.instance.pfBombardTarget);
			bombardTarget.transform.parent = GroundSlide.instance.enemyContainer.transform;
			bombardTarget.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
		}
	}
	
	private void Awake() 
	{
		isDestroyedOverCam = true;
		isSpecial = true;
		isEnemy = true;
		destroyOverCamDelay = 1;
		
	}
	
	protected override void loadModel()
	{
		base.loadModel();
		
		if (audioReady == null)
		{
			audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["specials"]["SpecialMeteor"]["ready"]);
		
		}
	}


	protected override void Start()
	{
		base.Start();
		
		// Raises the unit by dropHeight above its spawn point, so a spawn y of 0 gives a posY of
		// 15.
		transform.position = new Vector3(transform.position.x, transform.position.y + dropHeight, transform.position.z);
		
		posY = transform.position.y;
	}
	
	protected override void Update()
	{
		if (_ROOT.instance.isPaused)
			return;
		
		base.Update();

		
		// While the countdown runs, the return skips the fall and the ground-scroll shift below,
		// so the meteor waits in place.
		if (delayStart > 0)
		{
			delayStart -= Time.deltaTime;
			return;
		}
		
		initBombardTarget();
		
		if (transform.position.y > 0)
		{
			// The position is not clamped, so the last step can leave the meteor slightly below 0,
			// which still counts as landed.
			transform.position = new Vector3(transform.position.x, transform.position.y - dropSpeed * Time.deltaTime, transform.position.z);
			
			if (bombardTarget != null)
			{
				bombardTarget.transform.localScale = new Vector3(10 * transform.position.y / posY, 0, 10 * transform.position.y / posY);
			}
		}
		else if (!landingHandled)
		{
			landingHandled = true;
			
			CameraShake.instance.Shake(0.05f, 0.001f);
			
			if (bombardTarget != null)
				Destroy(bombardTarget);
		
			// Enlarges this object's scale on x and z, which widens the collider that the damage
			// and burn checks test against.
			collider.transform.localScale = new Vector3(1.5f, 1, 1.5f);
			
			GameObject goParticle = (GameObject)Instantiate(Prefabs.instance.pfSpecialMeteorHole, transform.position, transform.rotation);
			goParticle.transform.parent = transform;
			
			List<PlayerControl> chars = PlayerGroupControl.instance.getAliveHeroes();
			for (int i = 0; i < chars.Count; i++)
			{
				// Hidden heroes are skipped both here and in the burn loop.
				if (chars[i].collider.bounds.Intersects(collider.bounds) && !chars[i].isHiden)
				{
					chars[i].takeDamage(damage, null, 0, 0, "DAMAGE_PURE");
				}
			}
			
			if (VehicleControl.instance != null)
			{
				if (VehicleControl.instance.collider.bounds.Intersects(collider.bounds))
				{
					VehicleControl.instance.takeDamage(damage, null, 0, 0, "DAMAGE_PURE");
				}
			}
			
			if (goModel != null)
				Destroy(goModel);
			
			
			Utils.attachAndPlaySound(gameObject, DataControl.dataSounds["misc"]["bombImpact"].str, false);
		}
		
		
		
		// This also runs on the landing frame, because landingHandled was just set. Each frame it
		// resets burnDuration to 1 and sets burnDamage to 10% of damage; for example, damage 50
		// gives 5.
		if (landingHandled)
		{
			List<PlayerControl> chars = PlayerGroupControl.instance.getAliveHeroes();
			for (int i = 0; i < chars.Count; i++)
			{
				if (chars[i].collider.bounds.Intersects(collider.bounds) && !chars[i].isHiden)
				{
					chars[i].burnDuration = 1;
					chars[i].burnDamage = damage * 0.1f;
				}
			}
			
			
		}
		
		// The ground's per-frame velocity is added after landing too, so the crater keeps moving
		// by the same offset.
		transform.position += GroundSlide.instance.velocity;
		
		if (bombardTarget != null)
		{
			// The marker is re-pinned at y 0 under the shifted position, so it follows
			// horizontally.
			bombardTarget.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		}
		
	}
}
