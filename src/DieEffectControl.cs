using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Limits how many death effects play at once. Mongrel and Defiler deaths are capped by
/// ParticleControl's per-kind limits; any other death always plays its effect.
/// </summary>
public class DieEffectControl : MonoBehaviour {

	private static DieEffectControl _instance;
	public static DieEffectControl instance{
		// Created on first use: pooled enemies already reach it while EventControl wakes.
		get{
			if (_instance == null){
				_instance = new GameObject("DieEffectControl").AddComponent<DieEffectControl>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The capped units whose death effect is playing; BaseUnit.OnDisable takes each one out.
	/// </summary>
	public List<BaseUnit> playingDieUnits = new List<BaseUnit>();

	public bool validateDieEffects(BaseUnit bu){
		bool isMongrel = bu.unitType.StartsWith(EnemyControl.ENEMY_MONGREL);
		if (!isMongrel && !bu.unitType.StartsWith(EnemyControl.ENEMY_DEFILER)) return true;

		// The counts are taken from the units still playing, since a unit leaves the list when
		// it is disabled.
		ParticleControl.nParticles_Mongrel = playingDieUnits.FindAll(u => u.unitType.StartsWith(EnemyControl.ENEMY_MONGREL)).Count;
		ParticleControl.nParticles_Defiler = playingDieUnits.Count - ParticleControl.nParticles_Mongrel;

		if (isMongrel ? ParticleControl.nParticles_Mongrel >= ParticleControl.max_Mongrel : ParticleControl.nParticles_Defiler >= ParticleControl.max_Defiler)
			return false;
		playingDieUnits.Add(bu);
		return true;
	}
}
