/*
 * Holds shared references to prefabs and materials, reached through a static instance. The getter
 * creates the holder on first use by instantiating the resource named Prefabs and caching its
 * Prefabs component. Start then records itself as the instance and marks its object to survive
 * scene loads, so later reads reuse that object instead of loading it again. Every other member is
 * a public field, filled from the values serialized on that resource and read by other code
 * through instance.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour {

	/// <summary>
	/// Created lazily: the first read while _instance is null loads and instantiates the resource,
	/// so no copy has to be placed in a scene. This needs a GameObject resource named Prefabs that
	/// carries this component; otherwise the cast or the component lookup does not yield a holder.
	/// </summary>
	public static Prefabs instance {
		get {
			if (_instance == null) {
				GameObject prefabs = (GameObject) Instantiate(Resources.Load("Prefabs"));
				_instance = prefabs.GetComponent<Prefabs>();
			}
			return _instance;
		}
		// Lets other code replace the cached holder; setting null makes the next read instantiate
		// a fresh copy.
		set { _instance = value; }
	}

	private static Prefabs _instance;

	void Start(){
		// Reassigning here also covers a holder placed in a scene rather than created by the
		// getter; the last one to start becomes the instance.
		_instance = this;
		// Keeps the holder across scene loads, so the cached reference stays valid and the getter
		// does not instantiate another copy.
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
	
	}
	public GameObject pfHealthBar;
	public GameObject pfNetPreloader;

	public GameObject pfSound2D;

	public GameObject pfEnemy;
	public GameObject pfPlayer;
	public GameObject pfVehicle;
	public GameObject pfMongrel;
	public GameObject pfDefiler;
	public GameObject pfHellion;
	public GameObject pfRaider;
	public GameObject pfTerminator;

	public GameObject pfMongrel_2;
	public GameObject pfDefiler_2;
	public GameObject pfHellion_2;
	public GameObject pfRaider_2;
	public GameObject pfTerminator_2;

	public GameObject pfMongrel_3;
	public GameObject pfDefiler_3;
	public GameObject pfHellion_3;
	public GameObject pfRaider_3;
	public GameObject pfTerminator_3;

	public GameObject pfBoss;
	public GameObject pfBoss_2;
	public GameObject pfBoss_3;

	public GameObject pfDrake;
	public GameObject pfRhino;
	public GameObject pfTitan;
	public GameObject pfTyphon;

	public GameObject pfDropRef;
	public GameObject pfBombardTarget;

	public GameObject pfLaserRing;
	public GameObject pfSniperBulletTrail;
	public GameObject pfLaserBig;
	public GameObject pfBurnFire;
	public GameObject pfWeapon;
	public GameObject pfParticle_SimpleBullet;

	public GameObject pfParticle_Assault_skill;
	public GameObject pfParticle_Assault_bullet;
	public GameObject pfParticle_Assault_bullet_imp;

	public GameObject pfParticle_Defiler_bullet;
	public GameObject pfParticle_Defiler_bullet_imp;
	public GameObject pfParticle_Defiler_dead;

	public GameObject pfParticle_Boss_bullet;
	public GameObject pfParticle_Boss_bullet_imp;

	public GameObject pfParticle_Engineer_bullet;
	public GameObject pfParticle_Engineer_bullet_imp;
	public GameObject pfParticle_Engineer_emp;
	public GameObject pfParticle_Engineer_semi_bullet;
	public GameObject pfParticle_Engineer_semi_bullet_imp;
	public GameObject pfParticle_Engineer_skill;

	public GameObject pfParticle_Item_container;

	public GameObject pfParticle_Medic_bullet;
	public GameObject pfParticle_Medic_bullet_imp;
	public GameObject pfParticle_Medic_skill_healer;

	public GameObject pfParticle_Mongrel_dead;

	public GameObject pfParticle_Sniper_bullet;
	public GameObject pfParticle_Sniper_bullet_imp;
	public GameObject pfParticle_Sniper_skill_superlaser;

	public GameObject pfParticle_Soldier_bullet;
	public GameObject pfParticle_Soldier_bullet_imp;
	public GameObject pfParticle_Soldier_skill_heatSeakers;

	public GameObject pfParticle_Vanguard_bullet;
	public GameObject pfParticle_Vanguard_bullet_imp;
	public GameObject pfParticle_Vanguard_skill_ignorepain;

	public GameObject pfParticle_HeatSeeker_target;

	public GameObject pfParticle_Tank_bullet;
	public GameObject pfParticle_Tank_hmg_bullet;

	public GameObject pfParticle_Tech_missile;

	public GameObject pfParticle_Critical;
	public GameObject pfParticle_Impact;

	public GameObject pfExplosion;
	public GameObject pfExplosionTyphon;
	public GameObject pfExplosionHellion;
	public GameObject pfBullet;
	public GameObject pfMissile;
	public GameObject pfEngineerSkill;
	public GameObject pfJetBomb;
	public GameObject pfJetBombHole;

	public GameObject pfEffectIcon;
	public GameObject pfTextExp;

	/// <summary>
	/// Arrays take their length and order from the resource; code indexing them must stay within
	/// that length.
	/// </summary>
	public GameObject[] landBlockPrefabs;

	public GameObject pfGUIMissionListItem;
	public GameObject pfGUICircleMenuItem5;
	public GameObject pfGUICircleMenuItem3;	
	public GameObject pfGUIPopUpMessage;

	public GameObject pfGUIHeroSkillButton;
	public GameObject pfGUIHeroHeroButton;	
	public GameObject pfGUIHeroClassButton;

	public GameObject pfGUIMenuOption;
	public GameObject pfGUIQuickSettings;

	public GameObject pfGUIAchievementItem;

	public GameObject pfGUIRadioButton;
	public GameObject pfGUIRadioButtonGroup;
	
	public GameObject pfGUIEndGameItem;
	public GameObject pfGUIEndGameItemHero;

	public GameObject pfGUISensivityBar;
	
	public GameObject pfGUIShopItem;
	public GameObject pfGUIHeroStatLevelItem;
	public GameObject pfGUIBuffItem;

	public GameObject pfTestDistanceMetter;

	public GameObject pfSpecial;
	public GameObject pfSpecialMeteor;
	public GameObject pfSpecialMeteorHole;
	public GameObject pfSpecialRock;
	public GameObject pfSpecialRockTrigger;
	public GameObject pfSpecialLaserTurret;
	public GameObject pfSpecialMissile;

	public GameObject pfFriendListItem;

	public GameObject[] pfDropGolds;
	public GameObject pfDropRapid;
	public GameObject pfDropMagnet;
	public GameObject pfDropHealth;
	public GameObject pfDropHealthBig;
	public GameObject pfDropRevive;
	public GameObject pfDropRhino;
	public GameObject pfDropVehicle;
	public GameObject pfDropBomb;

	/// <summary>
	/// A physics material rather than a GameObject, so it is assigned to colliders instead of
	/// instantiated.
	/// </summary>
	public PhysicMaterial pfRaiderPhyMat;

	//Hero Models
	public GameObject[] pfHeroModels;
	public GameObject[] pfHeroModels_die;

	/// <summary>
	/// A material reference, assigned to renderers rather than instantiated.
	/// </summary>
	public Material pfMatLaserPainter;

	//Shop Heli
	public GameObject pfShopHeli;	
	public GameObject pfShopJet;	
}
