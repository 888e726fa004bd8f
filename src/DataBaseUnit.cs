/*
 * Holds one unit's stats as plain data: health, weapon figures, upgrade levels and skill levels.
 * expRad defaults to -1.
 */
using UnityEngine;

public class DataBaseUnit  {

	public float unitType;
	
	public float health;
	public float damage;
	public float rof;
	public float bulletSpeed;
	public int bulletsPerShot;
	public int weaponLevel;
	public int specialWeaponLevel;
	public int armorLevel;

	public int maxWeaponArmorLevel;
	
	public int[] skillLevels;

	public float expRad = -1;
	
}
