// The prefabs of the special events (meteor, rock, laser turret, missile, rock trigger), the drop
// and the vehicles, as the engine would load them: the children and components their scripts look
// up, blank where the art would be. Also the objects the host adds to a running ingame for the
// components nothing in the code attaches (SpecialRockTrigger, SpecialDeathRay, DamageSource,
// FlameGunControl), and what `show` prints of them all.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Assets
{
	static GameObject Prefab_pfSpecialMeteor()
	{
		GameObject go = Engine.NewPrefab("SpecialMeteor");
		Build.Obj("BurnFire", go);
		go.AddComponent<BoxCollider>();
		go.AddComponent<SpecialMeteor>();
		return go;
	}

	static GameObject Prefab_pfSpecialMeteorHole() { return Engine.NewPrefab("SpecialMeteorHole"); }

	static GameObject Prefab_pfBombardTarget() { return Engine.NewPrefab("BombardTarget"); }

	// A boulder rolling on the ground: it is placed 2 above it.
	static GameObject Prefab_pfSpecialRock()
	{
		GameObject go = Engine.NewPrefab("SpecialRock");
		go.layer = LayerEnemy;
		Build.Obj("SpecialRockModel", Build.Obj("Model", go));
		Build.Obj("BurnFire", go);
		go.AddComponent<BoxCollider>().size = new Vector3(2.5f, 4f, 2.5f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<SpecialRock>();
		return go;
	}

	// The laser is the turret's shot (on the enemies' shot layer), a beam along the turret's
	// forward, one lane wide.
	static GameObject Prefab_pfSpecialLaserTurret()
	{
		GameObject go = Engine.NewPrefab("SpecialLaserTurret");
		go.layer = LayerEnemy;
		Build.Obj("Model", go);
		GameObject laser = Build.Obj("SpecialLaser", go);
		laser.layer = LayerEnemyShot;
		Box(laser, new Vector3(0f, 0f, 4f), new Vector3(0.2f, 1f, 8f));
		laser.AddComponent<SpecialLaser>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<SpecialLaserTurret>();
		return go;
	}

	static GameObject Prefab_pfSpecialMissile()
	{
		GameObject go = Engine.NewPrefab("SpecialMissile");
		Build.Obj("Warn", go).AddComponent<MeshRenderer>();
		Build.Obj("Model", go);
		go.AddComponent<LineRenderer>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<SpecialMissile>();
		return go;
	}

	static GameObject Prefab_pfSpecialRockTrigger()
	{
		GameObject go = Engine.NewPrefab("SpecialRockTrigger");
		RockTrigger(go);
		go.AddComponent<SpecialRockTrigger>();
		return go;
	}

	// A trip laser across the lane.
	static void RockTrigger(GameObject go)
	{
		Build.Obj("ModelTriggerLaser", go).AddComponent<LineRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(8f, 1f, 0.2f);
	}

	static GameObject Prefab_pfDropRef()
	{
		GameObject go = Engine.NewPrefab("DropRef");
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<DropControl>();
		return go;
	}

	static GameObject Prefab_pfVehicle()
	{
		GameObject go = Engine.NewPrefab("Vehicle");
		HeroUnitParts(go);
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<VehicleControl>();
		return go;
	}

	static GameObject Prefab_pfRhino() { return Engine.NewPrefab("Rhino"); }

	static GameObject Prefab_pfTyphon() { return Model("Typhon", "Model/TPT_root/jnt_up/jnt_rotate", "Model/TPT_root/jnt_up/jnt_rotate_02/MachineGun1"); }

	static GameObject Prefab_pfDrake() { return Model("Drake", "Model/root/jnt_rotate"); }

	static GameObject Prefab_pfTitan() { return Model("Titan", "Model/TiM_Ctrl_Main/root/jnt_rotate"); }

	// A blank model holding the bone paths its script finds.
	static GameObject Model(string name, params string[] paths)
	{
		GameObject go = Engine.NewPrefab(name);
		foreach (string path in paths)
		{
			Transform parent = go.transform;
			foreach (string part in path.Split('/'))
				parent = parent.Find(part) ?? Build.Obj(part, parent.gameObject).transform;
		}
		return go;
	}

	// What `show` prints of the run's squad, enemies, specials, drops and vehicle (their models are
	// blank): kind, place and health.
	public static IEnumerable<string> FieldUnits()
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			string at = " at " + go.transform.position.ToString();
			BaseUnit unit = go.GetComponent<BaseUnit>();
			if (go.GetComponent<DropControl>() != null) yield return "drop " + go.GetComponent<DropControl>().dropType + at;
			else if (unit is VehicleControl) yield return "vehicle " + unit.unitType + at + " health " + Mathf.Round(unit.health);
			else if (unit is SpecialMeteor || unit is SpecialRock || unit is SpecialLaserTurret || unit is SpecialMissile)
				yield return "special " + unit.GetType().Name + at + (unit.isDead ? " dead" : "");
			else if (unit is EnemyControl) yield return "enemy " + unit.unitType + at + " health " + Mathf.Round(unit.health);
			else if (go.GetComponent<PlayerGroupControl>() != null) yield return "squad" + at;
			else if (go.GetComponent<SpecialRockTrigger>() != null || go.GetComponent<SpecialDeathRay>() != null) yield return "special " + go.name + at;
		}
	}

	// The components no scene or prefab holds that the host adds to a running ingame (Host.Start):
	// the parts their code looks up on the new object named after them, placed where the code
	// meets the squad or the enemies.
	public static readonly Dictionary<string, Action<GameObject>> InRun = new Dictionary<string, Action<GameObject>>
	{
		// The trip laser across the lane where the leader stands.
		{ "SpecialRockTrigger", go =>
			{
				RockTrigger(go);
				go.transform.position = PlayerGroupControl.instance.chars[0].transform.position;
			} },
		// A warning line with its (hidden) beam "Laser".
		{ "SpecialDeathRay", go =>
			{
				GameObject laser = Build.Obj("Laser", go);
				laser.AddComponent<BoxCollider>();
				laser.AddComponent<ParticleSystem>();
				go.AddComponent<LineRenderer>();
			} },
		// A damage trigger ahead of the squad, a shot of the leader's weapon (its inspector field):
		// on the heroes' shot layer, it touches only enemies.
		{ "DamageSource", go =>
			{
				go.layer = LayerHeroShot;
				go.transform.position = PlayerGroupControl.instance.transform.position + new Vector3(0f, 0f, 6f);
				go.AddComponent<BoxCollider>();
				go.AddComponent<Rigidbody>();
				go.AddComponent<DamageSource>().wc = PlayerGroupControl.instance.chars[0].wc;
			} },
		// A flame gun ahead of the squad, moving with it, with one flame hitbox, a heroes' shot; it is given
		// the leader's weapon.
		{ "FlameGunControl", go =>
			{
				GameObject flame = Build.Obj("Flame", go);
				flame.layer = LayerHeroShot;
				flame.AddComponent<BoxCollider>();
				flame.AddComponent<Rigidbody>();
				flame.AddComponent<FlameDamageControl>();
				go.transform.parent = PlayerGroupControl.instance.transform;
				go.transform.localPosition = new Vector3(0f, 0f, 6f);
				// The host stands in for the weapon that owns the gun: it hands it the leader's.
				go.AddComponent<FlameGunControl>().wc = PlayerGroupControl.instance.chars[0].wc;
			} }
	};
}
