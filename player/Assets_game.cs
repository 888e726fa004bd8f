// The game's prefabs (units, what they shoot, their effects, the land blocks, the in-game GUI
// prefabs) and the hero bullet particles: what their asset files would hold that the code looks up.
// Missing art (models, particle effects) is a blank object. Layers, as the project's physics
// settings use them: 8 the heroes' shots, 9 enemies, 10 the enemies' shots, 11 heroes.
using UnityEngine;

public static partial class Assets
{
	public const int LayerHeroShot = 8, LayerEnemy = 9, LayerEnemyShot = 10, LayerHero = 11;

	static GameObject Blank(string name)
	{
		return Engine.NewPrefab(name);
	}

	// A particle effect: the ParticleSystem the code plays, tints and sizes.
	static GameObject Particle(string name)
	{
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	// "Particles/Prefabs/HeroBullet/<Class>/<Class>_bullet_NN": a hero's bullet trail at weapon
	// level NN; the engineer's zap and the sniper's beam are stretched through their renderer.
	static Object HeroBullet(string path)
	{
		GameObject go = Particle(path.Substring(path.LastIndexOf('/') + 1));
		if (path.Contains("/Engineer/") || path.Contains("/Sniper/")) go.AddComponent<ParticleSystemRenderer>();
		return go;
	}

	// A hero: its weapon, the spawn effect, its health bar (whose tint colours the HUD's hero
	// label) and the skill control (wired to skc).
	static GameObject Prefab_pfPlayer()
	{
		GameObject go = Engine.NewPrefab("pfPlayer");
		Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f));
		HeroUnitParts(go);
		SkillControl skill = go.AddComponent<SkillControl>();
		go.AddComponent<PlayerControl>().skc = skill;
		return go;
	}

	// An enemy of any type; its weapon fires only for the types that set a weapon type (Defiler, Boss).
	static GameObject Prefab_pfEnemy()
	{
		GameObject go = Engine.NewPrefab("pfEnemy");
		go.layer = LayerEnemy;
		Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		go.AddComponent<Rigidbody>();
		Build.Obj("Weapon", go).AddComponent<WeaponControl>().weaponType = "";
		go.AddComponent<EnemyControl>();
		return go;
	}

	static GameObject Prefab_pfMongrel() { return Blank("pfMongrel"); }
	static GameObject Prefab_pfMongrel_2() { return Blank("pfMongrel_2"); }
	static GameObject Prefab_pfMongrel_3() { return Blank("pfMongrel_3"); }
	static GameObject Prefab_pfDefiler() { return Blank("pfDefiler"); }
	static GameObject Prefab_pfDefiler_2() { return Blank("pfDefiler_2"); }
	static GameObject Prefab_pfDefiler_3() { return Blank("pfDefiler_3"); }
	static GameObject Prefab_pfHellion() { return Blank("pfHellion"); }
	static GameObject Prefab_pfHellion_2() { return Blank("pfHellion_2"); }
	static GameObject Prefab_pfHellion_3() { return Blank("pfHellion_3"); }
	static GameObject Prefab_pfRaider() { return Blank("pfRaider"); }
	static GameObject Prefab_pfRaider_2() { return Blank("pfRaider_2"); }
	static GameObject Prefab_pfRaider_3() { return Blank("pfRaider_3"); }
	static GameObject Prefab_pfTerminator() { return Blank("pfTerminator"); }
	static GameObject Prefab_pfTerminator_2() { return Blank("pfTerminator_2"); }
	static GameObject Prefab_pfTerminator_3() { return Blank("pfTerminator_3"); }
	static GameObject Prefab_pfBoss() { return Blank("pfBoss"); }
	static GameObject Prefab_pfBoss_2() { return Blank("pfBoss_2"); }
	static GameObject Prefab_pfBoss_3() { return Blank("pfBoss_3"); }

	// What a hero or a vehicle carries on the heroes' layer: its weapon, the spawn effect and its
	// health bar.
	static void HeroUnitParts(GameObject go)
	{
		go.layer = LayerHero;
		Build.Obj("Weapon", go).AddComponent<WeaponControl>();
		Build.Obj("ParticleSpawn", go).AddComponent<ParticleSystem>();
		HealthBar(Build.Obj("HealthBar", go));
	}

	// A health bar: the slider and its "Foreground" sprite, tinted by health.
	static GameObject HealthBar(GameObject go)
	{
		Build.Sprite(go, "Foreground");
		go.AddComponent<UISlider>();
		return go;
	}

	// A boss's health bar.
	static GameObject Prefab_pfHealthBar()
	{
		return HealthBar(Engine.NewPrefab("pfHealthBar"));
	}

	static GameObject Prefab_pfWeapon()
	{
		GameObject go = Engine.NewPrefab("pfWeapon");
		go.AddComponent<WeaponControl>();
		return go;
	}

	// A pooled bullet (cruise missiles fall, so it has a body).
	static GameObject Prefab_pfBullet()
	{
		GameObject go = Engine.NewPrefab("pfBullet");
		go.layer = LayerHeroShot;
		Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 1f));
		go.AddComponent<Rigidbody>();
		go.AddComponent<BulletControl>();
		return go;
	}

	// The soldier's seeking missile; it explodes through goExplosion.
	static GameObject Prefab_pfMissile()
	{
		GameObject go = Engine.NewPrefab("pfMissile");
		go.layer = LayerHeroShot;
		Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 1f));
		go.AddComponent<MissileControl>().goExplosion = Prefab("pfExplosion");
		return go;
	}

	static GameObject Explosion(string name)
	{
		GameObject go = Engine.NewPrefab(name);
		go.layer = LayerHeroShot;
		Box(go, Vector3.zero, Vector3.one);
		go.AddComponent<ExplosionControl>();
		return go;
	}

	static GameObject Prefab_pfExplosion() { return Explosion("pfExplosion"); }
	static GameObject Prefab_pfExplosionTyphon() { return Explosion("pfExplosionTyphon"); }
	static GameObject Prefab_pfExplosionHellion() { return Explosion("pfExplosionHellion"); }

	// The sniper's skill: a beam ahead of the hero.
	static GameObject Prefab_pfLaserBig()
	{
		GameObject go = Engine.NewPrefab("pfLaserBig");
		go.layer = LayerHeroShot;
		Box(go, new Vector3(0f, 0f, 25f), new Vector3(1f, 2f, 50f));
		go.AddComponent<BigLaserControl>();
		return go;
	}

	// The engineer's skill: the jet that drops bombs.
	static GameObject Prefab_pfEngineerSkill()
	{
		GameObject go = Engine.NewPrefab("pfEngineerSkill");
		go.AddComponent<JetDropBomb>();
		return go;
	}

	static GameObject Prefab_pfJetBomb()
	{
		GameObject go = Engine.NewPrefab("pfJetBomb");
		go.layer = LayerHeroShot;
		Build.Obj("BurnFire", go);
		Box(go, Vector3.zero, Vector3.one);
		go.AddComponent<JetBomb>();
		return go;
	}

	static GameObject Prefab_pfJetBombHole() { return Blank("pfJetBombHole"); }

	// The engineer's chain zap.
	static GameObject Prefab_pfParticle_Engineer_bullet()
	{
		GameObject go = Particle("pfParticle_Engineer_bullet");
		go.AddComponent<EngineerZap>();
		return go;
	}

	static GameObject Prefab_pfParticle_Impact() { return Particle("pfParticle_Impact"); }
	static GameObject Prefab_pfParticle_Critical() { return Particle("pfParticle_Critical"); }
	static GameObject Prefab_pfParticle_Mongrel_dead() { return Particle("pfParticle_Mongrel_dead"); }
	static GameObject Prefab_pfParticle_Defiler_dead() { return Particle("pfParticle_Defiler_dead"); }
	static GameObject Prefab_pfParticle_SimpleBullet() { return Particle("pfParticle_SimpleBullet"); }
	static GameObject Prefab_pfParticle_Defiler_bullet() { return Particle("pfParticle_Defiler_bullet"); }
	static GameObject Prefab_pfParticle_Defiler_bullet_imp() { return Particle("pfParticle_Defiler_bullet_imp"); }
	static GameObject Prefab_pfParticle_Assault_skill() { return Particle("pfParticle_Assault_skill"); }
	static GameObject Prefab_pfParticle_Assault_bullet_imp() { return Particle("pfParticle_Assault_bullet_imp"); }
	static GameObject Prefab_pfParticle_Medic_bullet_imp() { return Particle("pfParticle_Medic_bullet_imp"); }
	static GameObject Prefab_pfParticle_Boss_bullet() { return Particle("pfParticle_Boss_bullet"); }
	static GameObject Prefab_pfParticle_Boss_bullet_imp() { return Particle("pfParticle_Boss_bullet_imp"); }
	static GameObject Prefab_pfParticle_Vanguard_bullet() { return Particle("pfParticle_Vanguard_bullet"); }
	static GameObject Prefab_pfParticle_Vanguard_bullet_imp() { return Particle("pfParticle_Vanguard_bullet_imp"); }
	static GameObject Prefab_pfParticle_Tank_bullet() { return Particle("pfParticle_Tank_bullet"); }
	static GameObject Prefab_pfParticle_Tank_hmg_bullet() { return Particle("pfParticle_Tank_hmg_bullet"); }
	static GameObject Prefab_pfParticle_Tech_missile() { return Particle("pfParticle_Tech_missile"); }
	static GameObject Prefab_pfParticle_Soldier_bullet() { return Particle("pfParticle_Soldier_bullet"); }
	static GameObject Prefab_pfParticle_Soldier_bullet_imp() { return Particle("pfParticle_Soldier_bullet_imp"); }
	static GameObject Prefab_pfParticle_Sniper_bullet_imp() { return Particle("pfParticle_Sniper_bullet_imp"); }
	static GameObject Prefab_pfParticle_Engineer_bullet_imp() { return Particle("pfParticle_Engineer_bullet_imp"); }
	static GameObject Prefab_pfParticle_Engineer_emp() { return Particle("pfParticle_Engineer_emp"); }
	static GameObject Prefab_pfParticle_HeatSeeker_target() { return Particle("pfParticle_HeatSeeker_target"); }

	// The gold text that floats up from a kill ("$N").
	static GameObject Prefab_pfTextExp()
	{
		GameObject go = Engine.NewPrefab("pfTextExp");
		go.AddComponent<TextMesh>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<FloatTextControl>();
		return go;
	}

	static GameObject Prefab_pfBurnFire()
	{
		GameObject go = Engine.NewPrefab("pfBurnFire");
		go.AddComponent<ParticleEmitter>();
		return go;
	}

	static GameObject Prefab_pfShopHeli() { return Blank("pfShopHeli"); }
	static GameObject Prefab_pfShopJet() { return Blank("pfShopJet"); }

	// The two ground blocks that follow each other.
	static GameObject[] Prefab_landBlockPrefabs()
	{
		GameObject[] blocks = new GameObject[2];
		for (int i = 0; i < blocks.Length; i++)
		{
			blocks[i] = Engine.NewPrefab("LandBlock" + i);
			blocks[i].AddComponent<LandBlockControl>().landBlockID = i;
		}
		return blocks;
	}

	// A pause menu entry.
	static GameObject Prefab_pfGUIMenuOption()
	{
		return PrefabButton("pfGUIMenuOption");
	}

	// The sensitivity slider of the pause menu, with its "Label".
	static GameObject Prefab_pfGUISensivityBar()
	{
		GameObject go = Engine.NewPrefab("pfGUISensivityBar");
		go.AddComponent<BoxCollider>();
		Build.Label(go, "Label", "SENSITIVITY");
		go.AddComponent<UISlider>();
		return go;
	}

	// A buff in the HUD's row: its icon and countdown label.
	static GameObject Prefab_pfGUIBuffItem()
	{
		GameObject go = Engine.NewPrefab("pfGUIBuffItem");
		Build.Sprite(go, "Icon");
		Build.Label(go, "Label");
		go.AddComponent<GUIBuffItem>();
		return go;
	}
}
