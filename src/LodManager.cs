/*
 * Works out, once in Awake, which draw distances and effect cuts apply from QualityManager's
 * detail level, and exposes them read-only through a static Instance. Other code reads the current
 * values; the inspector fields only act as the source for the copy. QualityManager.Instance must
 * already be set when this wakes up.
 */
using UnityEngine;

public class LodManager : MonoBehaviour
{
	public int shipDistanceHigh = 150;
	public int shipDistanceLow = 100;
	public int particlesDistanceHigh = 100;
	public int particlesDistanceLow = 80;
	public int targetDistanceHigh = 90;
	public int targetDistanceLow = 70;
	
	public bool lowDisableExhaust = true;
	public bool lowDisableWeaponEffect = true;
	public bool lowReduce3rdExhaust = true;
	public bool lowDisableNitroStart = true;
	public bool lowDisableTrails = true;
	public bool lowDisableDamageParticles = true;
	public bool lowDisableHitFlash = true;
	
	private static LodManager _instance;
	
	public static LodManager Instance
	{
		get 
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// setDetails runs only here, so changing QualityManager's details later has no effect on these
	/// values until a new instance wakes up.
	/// </summary>
	void Awake()
    {
		_instance = this;
		setDetails();
	}
	
	int currentShipDistance;
	int currentParticlesDistance;
	int currentTargetDistance;
	
	bool currentDisableExhaust;
	bool currentWeaponEffect;
	bool currentReduce3rdExhaust;
	bool currentNitroStart;
	bool currentTrails;
	bool currentDamageParticles;
	bool currentHitFlash;
	
	public bool DisableExhaust
	{
		get
		{
			return currentDisableExhaust;
		}
	}
	
	public bool DisableHitFlash
	{
		get
		{
			return currentHitFlash;
		}
	}
	
	public bool DisableDamageParticles
	{
		get
		{
			return currentDamageParticles;
		}
	}
	
	public bool DisableNitroStart
	{
		get
		{
			return currentNitroStart;
		}
	}
	
	public bool DisableWeaponEfffect
	{
		get
		{
			return currentWeaponEffect;
		}
	}
	
	public bool DisableTrails
	{
		get
		{
			return currentTrails;
		}
	}
	
	public bool Reduce3rdExhaust
	{
		get
		{
			return currentReduce3rdExhaust;
		}
	}
	
	public int ShipDistance
	{
		get
		{
			return currentShipDistance;
		}
	}
	
	public int ParticlesDistance
	{
		get
		{
			return currentParticlesDistance;
		}
	}
	
	public int TargetDistance
	{
		get
		{
			return currentTargetDistance;
		}
	}
	
	/// <summary>
	/// Only Low picks the low set; every other level, Medium included, falls to default. With Low,
	/// ShipDistance becomes shipDistanceLow (100 by default) and each Disable flag copies its low*
	/// field.
	/// </summary>
	private void setDetails()
	{
		switch (QualityManager.Instance.details) 
		{
			case QualityManager.Details.Low:
			{
				currentShipDistance = shipDistanceLow;
				currentTargetDistance = targetDistanceLow;
				currentParticlesDistance = particlesDistanceLow;

				currentDisableExhaust = lowDisableExhaust;
				currentWeaponEffect = lowDisableWeaponEffect;
				currentReduce3rdExhaust = lowReduce3rdExhaust;
				currentNitroStart = lowDisableNitroStart;
				currentTrails = lowDisableTrails;
				currentDamageParticles = lowDisableDamageParticles;
				currentHitFlash = lowDisableHitFlash;
			}break;
			// Above Low, distances use the high fields and every effect is kept, whatever the low*
			// flags say.
			default:
			{
				currentShipDistance = shipDistanceHigh;
				currentTargetDistance = targetDistanceHigh;
				currentParticlesDistance = particlesDistanceHigh;

				currentDisableExhaust = false;
				currentWeaponEffect = false;
				currentReduce3rdExhaust = false;
				currentNitroStart = false;
				currentTrails = false;
				currentDamageParticles = false;
				currentHitFlash = false;
			}break;
		}
	}
}
