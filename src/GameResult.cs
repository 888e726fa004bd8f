/*
 * Plain data holder for one run's totals and per-quest results, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResult
{
	public float expGained;
	public float damageDone;
	public float enemiesDefeated;
	public float goldCollected;
	public float distanceTraveled;
	public int highestCombo;
	public List<float> questResult;
}
