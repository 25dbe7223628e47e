/*
 * Abstract MonoBehaviour base that holds a ship's tuning values, runtime state and attribute
 * components, and declares the movement and lifecycle operations a concrete ship must implement.
 * The destination movement values are the ones subclasses read while moving. setNormalMovement
 * copies the base values into them and setCurrentMovement overrides them, so a boosted setup is
 * undone by calling setNormalMovement again. destoryCoroutine polls once per second and drops
 * energy to zero when the ship is tipped over or too far from its respawn point.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Base class of all ships. Holds the shared configuration, state and attributes of a ship.
/// </summary>
public abstract class IShip : MonoBehaviour
{
	/// <summary>
	/// States in which the ship can be.
	/// </summary>
	public enum STATE
	{
		/// <summary>
		/// Normal is the state that Ship's initShip and destroyShip reset to. Ship also treats Jump
		/// and SpeedUp specially when hovering, turning, braking and colliding.
		/// </summary>
		Normal = 0,
		Jump = 1,
		SpeedUp = 2
	}

	public Transform shipViewer;
	public Transform cannon;
	public bool debugRace;
	public IHUD HUD;
	public Transform sparksEffect;
	protected Transform sEffect;
	protected STATE state;
	/// <summary>
	/// Target that Ship.jump steers the viewer toward while in the Jump state.
	/// </summary>
	protected Vector3 jumpPoint;
	public EngineParticles particles;
	public ITargetView target;
	public ShotEffect shot;
	/// <summary>
	/// Reference position for the distance check in destoryCoroutine.
	/// </summary>
	protected Vector3 respawnPoint;
	protected Vector3 trackDirection;
	/// <summary>
	/// Euler angles that rotate applies as shipViewer's local rotation.
	/// </summary>
	protected Vector3 currentRotation;
	/// <summary>
	/// Rotation taking world up onto the ground normal, refreshed by Ship's downward raycasts.
	/// </summary>
	protected Quaternion trackRotation;
	/// <summary>
	/// Ship keeps this as a throttle fraction, clamped to 0..1 in moveForward, which multiplies it
	/// by destinationMaxSpeed.
	/// </summary>
	protected float currentSpeed;

	protected NitroAttribute nitroAttr;
	protected EnergyAttribute energyAttr;
	protected WeaponAttribute weaponAttr;
	protected LapAttribute lapAttr;
	protected AutopilotAttribute autoAttr;
	protected AiMovementAttribute aiAttr;
	public MovementAttribute moveAttr;
	protected BonusPointsAttribute pointsAttr;

	protected bool useVibra;

	//Rotation speed.
	public float rotation = 1f;

	//Auto destroy settings.
	public float destroyTimeCheck = 1f;
	/// <summary>
	/// Pitch tolerance in degrees. With 30, any pitch from 30 to 330 counts as turned over.
	/// </summary>
	public float destroyAngle = 30f;
	public float destroyDistance = 50f;

	public float sparksSpeedLimit = 30f;

	//Currently used movement values.
	public float destinationAcceleration = 7f;
	/// <summary>
	/// Values in effect for movement; rewritten by setNormalMovement and setCurrentMovement.
	/// </summary>
	public float destinationBreakAcceleration = 30f;
	public float destinationMaxSpeed = 69f;
	public float destinationFOV = 60f;

	//Normal movement values.
	public float acceleration = 7f;
	public float breakAcceleration = 30f;
	/// <summary>
	/// Ship brakes with breakAcceleration only at or above this rigidbody speed.
	/// </summary>
	public float minBreakSpeed = 30f;
	public float maxSpeed = 69f;
	public float FOV = 60f;

	public float jumpPrecision = 0.05f;
	public float jumpForceMultiplier = 0.1f;

	/// <summary>
	/// Ray length for Ship's auto-correction; nearer hits give larger heading corrections.
	/// </summary>
	public float correctionDistance = 500f;
	public float correctionValue = 0.5f;

	public string trackTag = "Track";

	/// <summary>
	/// Loop condition of destoryCoroutine. It is cleared after energy is zeroed, and Ship.initShip
	/// sets it again before restarting the coroutine.
	/// </summary>
	protected bool checkShipForAutoDestory = true;

	public abstract void autoCorrectPosition();
	public abstract void moveForward(float vertical);
	public abstract void turn(float horizontal);
	public abstract void jump(bool start);
	public abstract void rotate(bool useLerp);
	public abstract void initShip(bool showShip);
	public abstract void destroyShip();
	public abstract void unlockShip();

	public BonusPointsAttribute PointsAttr
	{
		get { return this.pointsAttr; }
		set { this.pointsAttr = value; }
	}

	public AiMovementAttribute AiAttr
	{
		get { return this.aiAttr; }
		set { this.aiAttr = value; }
	}

	public AutopilotAttribute AutoAttr
	{
		get { return this.autoAttr; }
		set { this.autoAttr = value; }
	}

	public EnergyAttribute EnergyAttr
	{
		get { return this.energyAttr; }
		set { this.energyAttr = value; }
	}

	public LapAttribute LapAttr
	{
		get { return this.lapAttr; }
		set { this.lapAttr = value; }
	}

	public MovementAttribute MoveAttr
	{
		get { return this.moveAttr; }
		set { this.moveAttr = value; }
	}

	public NitroAttribute NitroAttr
	{
		get { return this.nitroAttr; }
		set { this.nitroAttr = value; }
	}

	public WeaponAttribute WeaponAttr
	{
		get { return this.weaponAttr; }
		set { this.weaponAttr = value; }
	}

	public bool UseVibra
	{
		get { return this.useVibra; }
		set { this.useVibra = value; }
	}

	/// <summary>
	/// Sets the normal movement values.
	/// </summary>
	public void setNormalMovement()
	{
		// Restores the base values, for example after a nitro boost or a collision that ends
		// SpeedUp.
		this.destinationAcceleration = this.acceleration;
		this.destinationBreakAcceleration = this.breakAcceleration;
		this.destinationFOV = this.FOV;
		this.destinationMaxSpeed = this.maxSpeed;
	}

	/// <summary>
	/// Sets the currently used movement values.
	/// </summary>
	public void setCurrentMovement(float acceleration, float breakAcceleration, float FOV, float maxSpeed)
	{
		this.destinationAcceleration = acceleration;
		this.destinationBreakAcceleration = breakAcceleration;
		this.destinationFOV = FOV;
		this.destinationMaxSpeed = maxSpeed;
	}

	public EngineParticles getEngineParticles()
	{
		return this.particles;
	}

	public ITargetView getTarget()
	{
		return this.target;
	}

	public ShotEffect getShotEffect()
	{
		return this.shot;
	}

	public void setTrackDirection(Vector3 direction)
	{
		this.trackDirection = direction;
	}

	public Vector3 getTrackDirection()
	{
		return this.trackDirection;
	}

	public void setRespawnPoint(Vector3 point)
	{
		this.respawnPoint = point;
	}

	public Vector3 getRespawnPoint()
	{
		return this.respawnPoint;
	}

	public Vector3 getCurrentRotation()
	{
		return this.currentRotation;
	}

	public void setCurrentRotation(Vector3 rotation)
	{
		this.currentRotation = rotation;
	}

	public Quaternion getTrackRotation()
	{
		return this.trackRotation;
	}

	public STATE getState()
	{
		return this.state;
	}

	public virtual void setState(STATE newState)
	{
		this.state = newState;
	}

	public float getCurrentSpeed()
	{
		return this.currentSpeed;
	}

	public virtual void setCurrentSpeed(float speed)
	{
		this.currentSpeed = speed;
	}

	public virtual void disableControl(bool disable)
	{
		// Unity's bool conversion skips a missing or destroyed component.
		if (this.moveAttr)
		{
			this.moveAttr.enabled = !disable;
		}
	}

	public void setJumpPoint(Vector3 point)
	{
		this.jumpPoint = point;
	}

	public Vector3 getJumpPoint()
	{
		return this.jumpPoint;
	}

	public virtual void createSparkles(Vector3 respawnPoint) {}

	/// <summary>
	/// Destroys the ship when it is turned over or too far away from its respawn point.
	/// </summary>
	public IEnumerator destoryCoroutine()
	{
		while (this.checkShipForAutoDestory)
		{
			// The first check runs only after a full second, so a freshly initialised ship is not
			// tested immediately.
			yield return new WaitForSeconds(1f);

			// eulerAngles.x is in 0..360, so a small nose-down pitch and a small nose-up pitch
			// both sit near the ends of that range.
			float xAxis = this.transform.rotation.eulerAngles.x;

			// With destroyAngle 30, a pitch of 45 triggers the reset, while 10 or 350 do not.
			if (xAxis >= this.destroyAngle && xAxis <= 360f - this.destroyAngle)
			{
				this.EnergyAttr.setCurrentEnergy(0);
				this.checkShipForAutoDestory = false;
			}

			// Both checks can fire in the same pass; energy is simply set to zero twice.
			if (Vector3.Distance(this.transform.position, this.respawnPoint) > this.destroyDistance)
			{
				this.EnergyAttr.setCurrentEnergy(0);
				this.checkShipForAutoDestory = false;
			}
		}
	}

	public void vibrate()
	{
		// Vibrates only when the UseVibra option is on.
		if (this.useVibra)
		{
			Handheld.Vibrate();
		}
	}
}
