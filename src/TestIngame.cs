/*
 * Draws an immediate-mode test menu on the left of the screen for toggling cheats and debug
 * options at runtime. Awake stores the singleton and looks up the HUD manager, the UI root and an
 * optional FPS label by scene name, hiding the label. OnGUI rebuilds a collapsible column of
 * buttons on each call, moving guiY down after every button. A press flips a flag and pushes it
 * into static or singleton state of other systems. Labels read their flags on every call, so those
 * read from statics also show changes made elsewhere.
 */
using UnityEngine;


public class TestIngame : MonoBehaviour
{
	public GUIHUD guiManager;
	public GameObject uiRoot;
	
	public static TestIngame instance;
	
	public GameObject goFPS;
	
	// Public flags
	public bool isInvul = false;
	/// <summary>
	/// The list starts collapsed; only the header button draws until it is pressed.
	/// </summary>
	private bool isShown = false;
	public bool isCreepFrozen = false;
	public bool isShowFPS = false;
	
	
	/// <summary>
	/// Running y position of the next button, reset on each OnGUI call.
	/// </summary>
	private float guiY = 100;
	
	private float btnHeight = 30;
	private float btnGap = 10;
	private float btnWidth = 150;
	
	private float guiX = 10;
	
	public bool isWeaponsEnabled = true;
	public bool isGUILogic = true;
	public bool isGUIVisual = true;
	
	public TestIngame() 
	{
	}
	
	private void Awake() 
	{
		instance = this;
		
		guiManager = GameObject.Find("GUIManager").GetComponent<GUIHUD>();
		
		uiRoot = GameObject.Find("UI Root (2D)").gameObject;
		
		// The FPS label is optional; when it is missing, goFPS stays null and the guarded uses
		// skip it.
		if (GameObject.Find("TextFPS") != null)
			goFPS = GameObject.Find("TextFPS").gameObject;
		
		// FPS
		if (goFPS != null)
			Utils.setActive(goFPS, false);
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}


	

	private void OnGUI() 
	{
		// OnGUI can run several times per frame for different events, so the layout must restart
		// from the same y on every call.
		guiY = 150;
		
		
		if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight + 20), "TEST MENU: " + (isShown ? "On" : "Off")))
		{
			isShown = !isShown;
		}
		
		// The header is 20 taller, so it advances by 10 + 30 + 20 = 60. The first item sits at y
		// 210, and each later one sits 40 lower.
		guiY += btnGap + btnHeight + 20;
		
		if (isShown)
		{

			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Weapons: " + (isWeaponsEnabled ? "On" : "Off")))
			{				
				isWeaponsEnabled = !isWeaponsEnabled;
				_ROOT.isWeaponsEnabled = isWeaponsEnabled;
			}

			
			guiY += btnGap + btnHeight;
			
			//TEST FEATURE: INVINCIBLE
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Invincible: " + (isInvul ? "On" : "Off")))
			{
				isInvul = !isInvul;
				
				// Only heroes currently in chars receive the flag, and null slots are skipped.
				for (int i = 0; i < PlayerGroupControl.instance.chars.Count; i++)
				{
					if (PlayerGroupControl.instance.chars[i] != null)
					{
						PlayerGroupControl.instance.chars[i].isInvulnerable = isInvul;
					}
				}
			}
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "GUI logic: " + (isGUILogic ? "On" : "Off")))
			{
				isGUILogic = !isGUILogic;
				
				guiManager.enabled = isGUILogic;
				
				// Clearing the singleton means any code reading GUIHUD.instance sees null while
				// GUI logic is off.
				GUIHUD.instance = (isGUILogic ? guiManager : null);
				
			}
			
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "GUI visual: " + (isGUIVisual ? "On" : "Off")))
			{
				isGUIVisual = !isGUIVisual;
				
				Utils.setActive(uiRoot, isGUIVisual);
			}
			
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Heal all"))
			{
				PlayerGroupControl.instance.addHealthPercent(1);
			}
			
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Revive all"))
			{
				for (int i = 0; i < PlayerGroupControl.instance.chars.Count; i++)
				{
					if (PlayerGroupControl.instance.chars[i] != null && PlayerGroupControl.instance.chars[i].isDead)
					{					
						PlayerGroupControl.instance.chars[i].revive();
					}
				}
			}
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Kill vehicle"))
			{
				// Health is set directly to 0, and only while isLive is true.
				if (VehicleControl.isLive)
					VehicleControl.instance.health = 0;
			}
			

			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Spawn vehicle"))
			{
				PlayerGroupControl.instance.spawnVehicle();
			}
			
			
			guiY += btnGap + btnHeight;
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Spawn Rhino"))
			{
				PlayerGroupControl.instance.spawnRhino();
			}
			
			
			guiY += btnGap + btnHeight;
			
			// The label is inverted against the flag: isSkipping true shows "Off".
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Spawn creep: " + (EventControl.isSkipping ? "Off" : "On")))
			{
				EventControl.isSkipping = !EventControl.isSkipping;
			}
			
			guiY += btnGap + btnHeight;
			
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Particle bullet: " + (EventControl.isNoProjectileParticle ? "Off" : "On")))
			{
				EventControl.isNoProjectileParticle = !EventControl.isNoProjectileParticle;
			}
			
			guiY += btnGap + btnHeight;
			
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Particle impact: " + (EventControl.isNoGeneralImpactParticle ? "Off" : "On")))
			{
				EventControl.isNoGeneralImpactParticle = !EventControl.isNoGeneralImpactParticle;
			}
			
			guiY += btnGap + btnHeight;
			
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Particle dying: " + (EventControl.isNoDyingParticle ? "Off" : "On")))
			{
				EventControl.isNoDyingParticle = !EventControl.isNoDyingParticle;
			}
			
			guiY += btnGap + btnHeight;
			
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Freeze creep: " + (isCreepFrozen ? "On" : "Off")))
			{
				isCreepFrozen = !isCreepFrozen;
				
				// Freezing stops spawning, makes every BaseUnit invulnerable, sets creeps hovering
				// and halts the ground scroll. It also overwrites isSkipping, so turning the
				// freeze off re-enables spawning even if Spawn creep had been switched off.
				EventControl.isSkipping = isCreepFrozen;
				
				BaseUnit.isAllInvulnerable = isCreepFrozen;
				EventControl.isAllCreepHovering = isCreepFrozen;
				
				GroundSlide.instance.speedMult = (isCreepFrozen ? 0 : 1);
			}
			
			guiY += btnGap + btnHeight;
			
			
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Show FPS: " + (isShowFPS ? "On" : "Off")))
			{
				isShowFPS = !isShowFPS;
				
				if (goFPS != null)
					Utils.setActive(goFPS, isShowFPS);
			}
			
			
			guiY += btnGap + btnHeight;
			
			//TEST FEATURE: ADD COINS
			if (GUI.Button(new Rect(guiX, guiY, btnWidth, btnHeight), "Add gold"))
			{
				DataControl.addGold(99999, true);
			}
			
			guiY += btnGap + btnHeight;
		}
		
	}
}
