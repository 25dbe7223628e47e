/*
 * Plain data for one difficulty: speed multipliers, a damage multiplier and barrier hit points.
 */
using UnityEngine;

[System.Serializable]
public class DifficultLevel {
	
	public string name;
	public float increaseSpeedMultipier;
	public float decreaseSpeedMultipier;
	
	public float damageMultiplier = 1;
	public int barrierHP = 10;
	
}
