/*
 * Warns of an incoming missile, then fires it. During the prewarm countdown it eases its x toward
 * the player group while the line and the warning sign flash and fade. When the countdown ends, it
 * hides the warning, moves under the bullet container and translates each frame by moveSpeed along
 * -transform.forward. The first living non-enemy unit its trigger touches takes damage equal to
 * that unit's maxHealth, and the missile then shows an impact effect and is destroyed a second
 * later. prewarmDur, isLaunched and isHit carry the phase between frames.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpecialMissile : BaseUnit
{
	private LineRenderer lr;
	private GameObject warnSign;
	public GameObject particleFly;

	
	private bool isLaunched = false;
	private bool isHit = false;

	/// <summary>
	/// Seconds of warning left. With the default -1, the first Update launches at once, and
	/// startBlink derives its timings from a negative value.
	/// </summary>
	public float prewarmDur = -1;
	
	/// <summary>
	/// Countdown to the next flash. Each blink resets it to a tenth of the remaining prewarmDur, so
	/// flashes speed up; for example, 2 s left gives 0.2 s, and 1 s left gives 0.1 s.
	/// </summary>
	private float blinkInterval = 1;
	
	/// <summary>
	/// Fixed once in startBlink from the initial prewarmDur, so later fades can outlast the
	/// shortening blink intervals; blink kills the running fade first.
	/// </summary>
	private float fadeDur = 0.5f;
	
	public float trackSpeed = 3;
	
	/// <summary>
	/// SmoothDamp's velocity state, carried between frames through ref.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	

	public SpecialMissile() 
	{
	}
	
	private static LayerMask lmPlayer = (1 << 11);
	
	private void Awake() 
	{
		lr = GetComponent<LineRenderer>();
		warnSign = transform.Find("Warn").gameObject;
		particleFly = transform.Find("Model").gameObject;
		
	}
	
	private void Start()
	{
		if (audioReady == null)
		{
			audioReady = Utils.assignSound(gameObject, out clipsReady, DataControl.dataSounds["specials"]["SpecialMissile"]["ready"]);
		}
		if (audioAttack == null)
		{
			audioAttack = Utils.assignSound(gameObject, out clipsAttack, DataControl.dataSounds["specials"]["SpecialMissile"]["attack"]);
		}
		if (audioDie == null)
		{
			audioDie = Utils.assignSound(gameObject, out clipsDie, DataControl.dataSounds["specials"]["SpecialMissile"]["die"]);
		}
		
		// An AudioSource plays at full volume within minDistance, so these sounds stay
		// unattenuated up to 100 units away.
		audioReady.minDistance = 100;
		audioAttack.minDistance = 100;
		audioDie.minDistance = 100;
		
		startBlink();
	}
	

	
	
	public void startBlink()
	{
		fadeDur = prewarmDur / 10;
		
		blink();
	}
	

	private void blink()
	{
		blinkInterval = prewarmDur / 10;
		
		// Killing the running tween first stops a fade that is still in progress from overwriting
		// the reset to opaque.
		HOTween.Kill(lr.renderer.material);
		lr.renderer.material.color = new Color(1, 1, 1, 1);
		HOTween.To(lr.renderer.material, fadeDur, "color", new Color(1, 1, 1, 0));
		
		HOTween.Kill(warnSign.renderer.material);
		warnSign.renderer.material.color = new Color(1, 1, 1, 1);
		HOTween.To(warnSign.renderer.material, fadeDur, "color", new Color(1, 1, 1, 0));
		
		playRandomAudio(audioReady, clipsReady);
	}
	
	
	private void Update() 
	{	
		if (prewarmDur > 0)
		{
			prewarmDur -= Time.deltaTime;
			
			// Only x tracks the player group. The 0.3 s smoothing time eases the move, and
			// trackSpeed caps its speed.
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(PlayerGroupControl.instance.transform.position.x, transform.position.y, transform.position.z), ref velocity, 0.3f, trackSpeed);
			
			if (blinkInterval > 0)
				blinkInterval -= Time.deltaTime;
			else
				blink();
		}
		else if (!isLaunched)
		{
			isLaunched = true;
			
			// Missile launch when warning period is over
			HOTween.Kill(lr.renderer.material);
			lr.renderer.material.color = new Color(1, 1, 1, 0); // alpha 0
			
			
			CameraShake.instance.Shake(0.05f, 0.001f);
			Destroy(warnSign);
			lr.enabled = false;
			
			transform.parent = _ROOT.bulletContainer.transform;
			
			
			playRandomAudio(audioAttack, clipsAttack);
		}
		
		// Missile flying
		if (isLaunched && !isHit)
		{
			// Movement stops on a hit, so the impact effect stays in place until the delayed
			// Destroy.
			transform.Translate(-transform.forward * Time.deltaTime * moveSpeed);
		}
		
		// Missile far enough from camera -> destroy
		if (transform.position.z < _ROOT.originZ - 10)
		{
			Destroy(gameObject);
			return;
		}
	}
	
	
	// Missile collides with any unit
	void OnTriggerEnter(Collider col)
	{
		BaseUnit unit = col.GetComponent<BaseUnit>();
		
		
		// Enemies and dead units are passed through, and disabling the collider right away limits
		// the missile to one victim.
		if (unit != null && !unit.isEnemy && !unit.isDead)
		{
			// Disable triggering on any other units
			gameObject.collider.enabled = false;
			
			isHit = true;
			
			unit.takeDamage(unit.maxHealth, null, 0, 0, "DAMAGE_PURE");
			
			
			Destroy(particleFly);

			// The impact effect is parented to the missile, so the delayed Destroy removes it as
			// well.
			particleImpact = (GameObject)Instantiate(Prefabs.instance.pfParticle_Vanguard_bullet_imp);
			particleImpact.transform.parent = transform;
			particleImpact.transform.position = transform.position;
			Utils.multiplyParticleSize(particleImpact, 5);
			
			particleImpact.particleSystem.Play(true);
			
			playRandomAudio(audioDie, clipsDie);
			
			Destroy(gameObject, 1);
			
			
		}
	}
	
}
