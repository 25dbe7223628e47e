/*
 * Hovering ship driven by Unity physics. Awake caches the transform and rigidbody, calls initShip,
 * which grounds the ship on the track and starts the hover and auto-destroy coroutines, and then
 * looks up the attribute components. moveForward and turn set forwardForce and currentRotation,
 * and FixedUpdate applies floatingForce and forwardForce each physics step. Three hover coroutines
 * hand off to one another as the state enters and leaves Jump, each raycasting at layer 10 to
 * update trackRotation and floatingForce. destroyShip and unlockShip switch the ship between a
 * hidden, kinematic, uncontrollable body and a controllable one, while collision callbacks slow,
 * nudge and animate it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class which controls all movements and behavoiur of the basic ship without any special actions.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Ship : IShip
{
	protected Transform shipTransform;

	protected Rigidbody shipRigidbody;
	/// <summary>
	/// Tolerance for initShip: the ship is snapped to heightAboveGround only when its height error
	/// exceeds this.
	/// </summary>
	public float heightOffset;

	/// <summary>
	/// Weight of the ship, mass times gravity magnitude, set in Awake.
	/// </summary>
	protected float staticFloatValue;
	private bool corectingPosition = false;  //If the ship is currently correcting its position(if in quest).
	
	public Transform animations;
	
	private float turnValue;

	/// <summary>
	/// Index into MusicManager's soundPool for the engine loop clip.
	/// </summary>
	public int engineSoundIndex = 11;
	
	//Value of the allowed turning.
	public float allowedTurningAngle = 80f;
	//Decrease speed value when collision.
	public float decreaseSpeedOnCollision = 0.01f;
	//Height at which the ship is from the ground.
	public float heightAboveGround = 1.5f;
	
	/// <summary>
	/// Scales the hover spring in hovering and the rising branch of jumpLandHover.
	/// </summary>
	public float heightForceMultiplier = 5.0f;
	/// <summary>
	/// Rate per second at which rotate turns the body toward trackRotation.
	/// </summary>
	public float heightRotationMultiplier = 4.0f;
	
	/// <summary>
	/// Written by the hover coroutines and applied in FixedUpdate. It keeps its last value on
	/// frames where the raycast misses.
	/// </summary>
	protected Vector3 floatingForce = new Vector3();

	//Value on ship collision with other ship.
	public float pushOnCollisionEnter = 0.5f;
	//Value on ship collision with other ship.
	public float pushOnCollisionStay = 0.5f;

	/// <summary>
	/// Rate per second at which hudInfo eases the camera FOV toward destinationFOV.
	/// </summary>
	private float fovTime = 2.0f;

	public float FovTime
	{
		get { return fovTime; }
		set { fovTime = value; }
	}

	/// <summary>
	/// World-space push applied as an acceleration in every FixedUpdate.
	/// </summary>
	private Vector3 forwardForce = Vector3.zero;

	/// <summary>
	/// Static, so it is shared by every ship.
	/// </summary>
	public static float smoothView = 10f;

	/// <summary>
	/// Initialzie.
	/// </summary>
	private void Awake()
	{
        useGUILayout = false;
		
		this.shipTransform = this.transform;
		this.shipRigidbody = this.rigidbody;

		// moveForward multiplies its force by this drag, so steady speed roughly matches
		// currentSpeed times destinationMaxSpeed.
		this.shipRigidbody.drag = 5;
		// Physics never rotates the body; rotation comes only from rotate and initShip.
		this.shipRigidbody.freezeRotation = true;
		
		if (particles)
		{
			this.particles.initEngineParticles();
			this.particles.setEngineParticles(0); //Turn off particle effect
		}

		this.staticFloatValue = shipRigidbody.mass * Physics.gravity.magnitude;
		
		if (shot)
		{
			this.shot.initShotEffect();
		}

		// The start position becomes the respawn point, which is the reference for the
		// auto-destroy distance check.
		this.respawnPoint = shipTransform.position;

		// Needed before initShip, which faces the viewer along trackDirection via
		// fixedShipPosition.
		this.setTrackDirection(this.shipViewer.forward);

		// destoryCoroutine, started here, first touches EnergyAttr after its one-second wait, by
		// which time the lookups below have run.
		this.initShip(true);

		this.NitroAttr = this.GetComponent<NitroAttribute>();
		this.EnergyAttr = this.GetComponent<EnergyAttribute>();
		this.WeaponAttr = this.GetComponent<WeaponAttribute>();
		this.LapAttr = this.GetComponent<LapAttribute>();
		this.AutoAttr = this.GetComponent<AutopilotAttribute>();
		this.PointsAttr = this.GetComponent<BonusPointsAttribute>();
        this.AiAttr = this.GetComponent<AiMovementAttribute>();

		// Runs for the ship's whole lifetime.
		StartCoroutine(this.hudInfo());
	}

    public override void initShip(bool showShip)
    {
        // Activating shipViewer recursively also re-activates the model that destroyShip hid.
        this.shipViewer.gameObject.SetActiveRecursively(showShip);

		this.setState(STATE.Normal);
        
        if (this.target != null)
        {
            this.target.enable();
        }
        
        if (this.shot)
        {
            this.shot.shot(false);
        }
        
        if (this.particles)
        {
            this.particles.setEngineParticles(0);
        }

        
        if (this.shipViewer.audio && MusicManager.Instance)
        {
            if (showShip == true)
            {
                this.shipViewer.audio.clip = MusicManager.Instance.soundPool[engineSoundIndex];
                this.shipViewer.audio.volume = MusicManager.Instance.SoundVolume; //Setting sound to the current volume.
                this.shipViewer.audio.Play();
            }
            else
            {
                this.shipViewer.audio.Stop();
            }
        }

        if (this.animations)
        {
            this.animations.animation.CrossFade("high_hover");
        }

        RaycastHit hit;
        // Bit mask 1 << 10 (1024), so only colliders on layer 10 count as ground.
        int layerMask = 1 << 10;
        if (Physics.Raycast(shipTransform.position, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            this.trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            // With heightAboveGround 1.5, a hit at 3.0 and heightOffset 0.5, the ship is moved 1.5
            // units along its down direction.
            if (Mathf.Abs(this.heightAboveGround - hit.distance) > heightOffset)
            {
                shipTransform.position = shipTransform.position + shipTransform.up * (this.heightAboveGround - hit.distance);
            }
        }

		//Then ship will lay on track properly.
		shipTransform.rotation = trackRotation;
		
        // Faces the viewer along trackDirection and applies it immediately, without lerping.
        this.fixedShipPosition(false, 0f);

        this.setNormalMovement();
        this.setCurrentSpeed(0f);

        // Starts the hovering, jumpHover and jumpLandHover chain.
        StartCoroutine(this.hovering());
		
		// The flag is re-armed before the coroutine starts, because its loop exits at once when
		// the flag is false.
		this.checkShipForAutoDestory = true;
        StartCoroutine(this.destoryCoroutine());
    }

    /// <summary>
    /// Gets the rotation speed.
    /// </summary>
    /// <returns>
    /// Rotation speed.
    /// </returns>
    public float getRotationSpeed()
    {
        return this.rotation;
    }
    /// <summary>
    /// Sets the rotation speed.
    /// </summary>
    /// <param name='speed'>
    /// Rotation speed.
    /// </param>
    public void setRotationSpeed(float speed)
    {
        this.rotation = speed;
    }

    //Turning the ship using physics.
    public override void turn(float turn)
    {
		//Saving turn for future use.
		this.turnValue = turn;

        // While jumping, turn input does not steer; the float argument selects the protected
        // jump(float) overload, which heads toward jumpPoint.
        if (this.getState().Equals(STATE.Jump))
        {
            this.jump(turn);
        }
        else if (!this.shipRigidbody.isKinematic)
        {
            // Kinematic ships, such as destroyed ones, are not rotated.
            this.fixedRotation(turn);
        }
    }

    public override void moveForward(float vertical)
    {
        float currentSpeedValue = vertical;
        float currentAcceleration = this.destinationAcceleration;

        if (vertical < 0.0f)
        {
            // Strong braking applies only at or above minBreakSpeed and outside SpeedUp.
            if (this.minBreakSpeed <= this.shipRigidbody.velocity.magnitude &&
                !this.state.Equals(STATE.SpeedUp))
            {
                currentAcceleration = this.destinationBreakAcceleration;
            }
            else
            {
                // Otherwise the sign is flipped, so the target becomes the magnitude of the input.
                currentSpeedValue *= -1;
            }
        }

        // The clamp keeps the throttle in 0..1. For example, from 0.2 toward 1 with deltaTime 0.02
        // and acceleration 7, t is 0.14, giving 0.312.
        this.currentSpeed = Mathf.Clamp(Mathf.Lerp(currentSpeed, currentSpeedValue, Time.deltaTime * currentAcceleration), 0.0f, 1.0f);

        //Setting the direction of the forwardForce.
		this.forwardForce = new Vector3(0f, 0f, shipRigidbody.drag * this.getCurrentSpeed() * this.destinationMaxSpeed);
		//Transform the forward force to the local space.
		this.forwardForce = this.shipViewer.TransformDirection(this.forwardForce);
    }

	public override void autoCorrectPosition()
	{
		// corectingPosition stops overlapping correction coroutines; kinematic and debug ships are
		// never corrected.
		if (!this.shipRigidbody.isKinematic && !debugRace && !corectingPosition)
		{
			StartCoroutine(this.autoCorrectCoroutine());
		}
	}

    /// <summary>
    /// Empty here; jumping is steered through the float overload instead.
    /// </summary>
    public override void jump(bool start) {}

	public override void destroyShip()
	{
		if (this.AutoAttr)
		{
			this.AutoAttr.stop();
		}

		if (this.WeaponAttr)
		{
			this.WeaponAttr.releaseAimed();
			this.WeaponAttr.enabled = false;
		}

		this.setState(STATE.Normal);

		this.setNormalMovement();
		this.setCurrentSpeed(0f);

		// Velocity is cleared only while the body is still dynamic, before it is made kinematic
		// below.
		if (!this.shipRigidbody.isKinematic)
		{
			this.shipRigidbody.velocity = Vector3.zero;
		}
		
		this.fixedShipPosition(false, 0.0f);

		this.disableControl(true);

		if (this.HUD != null)
		{
			this.HUD.hide();
		}

		this.shipViewer.FindChild("modificator/animation/Model").gameObject.SetActiveRecursively(false);
		
        if (this.particles)
            this.particles.gameObject.SetActiveRecursively(false);

        if (this.target != null)
	    {
	        this.target.disable();
	    }
		
		// With the collider off and the body kinematic, the forces in FixedUpdate have no effect
		// and turn skips rotation.
		this.collider.enabled = false;
		this.shipRigidbody.isKinematic = true;
	}

	public override void unlockShip()
	{
		// Reverses only the control, HUD, weapon and physics parts of destroyShip; the model and
		// particles come back through initShip(true).
		this.disableControl(false);

		if (this.HUD != null)
		{
			this.HUD.show();
		}
		
		if (this.WeaponAttr)
		{
			this.WeaponAttr.enabled = true;
		}
		
		this.shipRigidbody.isKinematic = false;

		this.collider.enabled = true;
	}

	private IEnumerator hudInfo()
	{
		while (true)
		{
			// Uses maxSpeed, not destinationMaxSpeed, so a boost can exceed 1; the clamps below
			// cap it. For example, 34.5 of 69 gives 0.5.
			float percent = this.shipRigidbody.velocity.magnitude / this.maxSpeed;

			if (this.HUD != null)
			{
                this.HUD.setSpeedPercent(Mathf.Clamp(percent, 0.0f, 1.0f));
                // The FOV is eased only when a HUD is assigned.
                CameraControl.Fov = Mathf.Lerp(CameraControl.Fov, this.destinationFOV, this.fovTime * Time.deltaTime);
            }

            if (MusicManager.Instance && this.shipViewer.audio)
            {
                this.shipViewer.audio.volume = MusicManager.Instance.SoundVolume;
                // Engine pitch follows the speed fraction, from 0 at rest to 1 at maxSpeed.
                this.shipViewer.audio.pitch = Mathf.Clamp(percent, 0, 1);
            }
			
			// Runs about twenty times per second.
			yield return new WaitForSeconds(0.05f);
		}
	}

	private IEnumerator hovering()
	{
		int layerMask = 1 << 10;
		
		// Ends and hands off to jumpHover once the state becomes Jump.
		while(!this.state.Equals(STATE.Jump))
		{
			RaycastHit hit;
		    // Casting along the ship's own down axis follows tilted track sections.
		    if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
		    {
				this.trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

				if (hit.distance != this.heightAboveGround)
				{
		            // Quadratic spring. With height 1.5, a hit at 1.0 gives a factor of 0.56
		            // pushing away from the ground, while a hit at 3.0 gives -3, pulling toward
		            // it.
		            this.floatingForce = hit.normal * (1.0f - Mathf.Pow(hit.distance / this.heightAboveGround, 2.0f)) * this.shipRigidbody.mass * this.heightForceMultiplier;
		        }
		    }
		    
		    yield return null;
		}
		
		StartCoroutine(this.jumpHover());
	}

	private IEnumerator jumpHover()
	{
		int layerMask = 1 << 10;
		
		while(this.state.Equals(STATE.Jump))
		{
			RaycastHit hit;
		    if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
		    {
				this.trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				if (this.state.Equals(STATE.Jump))
				{
			        // Linear and scaled by the weaker jumpForceMultiplier. For example, a hit at 6
			        // with height 1.5 gives a factor of -3.
			        this.floatingForce = hit.normal * (1.0f - hit.distance / this.heightAboveGround) * this.shipRigidbody.mass * this.jumpForceMultiplier;
			    }
		    }
		    
		    yield return null;
		}

		// Leaving Jump hands off to the landing phase.
		StartCoroutine(this.jumpLandHover());
	}

	private IEnumerator jumpLandHover()
	{
		int layerMask = 1 << 10;
		
		// Ground distance on the previous frame, used to tell rising from falling.
		float prev = 0;
		
		RaycastHit hit;
	    do
	    {
		    if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
		    {
				this.trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

				// While the distance grows, the stronger heightForceMultiplier is used; while it
				// shrinks, the jump multiplier is used.
				if (hit.distance > prev)
				{
		            this.floatingForce = hit.normal * (1.0f - hit.distance / this.heightAboveGround) * this.shipRigidbody.mass * this.heightForceMultiplier;
		        }
		        else
		        {
		            this.floatingForce = hit.normal * (1.0f - hit.distance / this.heightAboveGround) * this.shipRigidbody.mass * this.jumpForceMultiplier;
		        }

		        prev = hit.distance;
		    }
		    
            yield return null;
        }
        while (!this.state.Equals(STATE.Jump) && hit.distance >= this.heightAboveGround);
		
		// If the state is Jump, hovering exits at once and starts jumpHover.
		StartCoroutine(this.hovering());
	}
	
	private void FixedUpdate()
	{
		// Default force mode divides by mass, so the hover coroutines multiply by mass to keep the
		// effect mass-independent.
		this.shipRigidbody.AddForce(this.floatingForce);
		this.shipRigidbody.AddForce(this.forwardForce, ForceMode.Acceleration);
	}

	//Rotating the ship when jumping.
	protected void jump(float horizontal)
	{
		// Moves the fraction jumpPrecision of the remaining angle toward jumpPoint per call;
		// horizontal input is ignored.
		this.currentRotation = Quaternion.Lerp(Quaternion.Euler(this.currentRotation), Quaternion.LookRotation(this.jumpPoint - this.shipViewer.position), this.jumpPrecision).eulerAngles;
		
		this.rotate(true);
	}

	public override void rotate(bool useLerp)
	{
		if (useLerp)
		{
			// With smoothView 10 and deltaTime 0.02, the viewer covers 20% of the gap per frame.
			this.shipViewer.localRotation = Quaternion.Lerp(this.shipViewer.localRotation, Quaternion.Euler(this.currentRotation), Ship.smoothView * Time.deltaTime);
		}
		else
		{
			this.shipViewer.localRotation = Quaternion.Euler(this.currentRotation);
		}

		// The body always eases toward the ground normal, whichever viewer mode is used.
		this.shipTransform.rotation = Quaternion.Lerp(this.shipTransform.rotation, this.trackRotation, this.heightRotationMultiplier * Time.deltaTime);
	}
	
	protected void fixedShipPosition(bool useLerp, float lerpValue)
	{
		if (!useLerp)
		{
			this.currentRotation = Quaternion.LookRotation(this.trackDirection).eulerAngles;
			this.rotate(false);
		}
		else
		{
			// Only updates currentRotation; the caller must call rotate to apply it. A lerpValue
			// of 0.1 becomes 0.01 times deltaTime.
			this.currentRotation = Vector3.Lerp(this.currentRotation, Quaternion.LookRotation(this.trackDirection).eulerAngles, lerpValue * 0.1f * Time.deltaTime);
		}
	}

	//Roating the ship.
	protected void fixedRotation(float horizontal)
	{
		// Turning never pitches the viewer.
		this.currentRotation.x = 0;
		// For example, rotation 90 with horizontal -1 and deltaTime 0.02 turns the viewer -1.8
		// degrees.
		this.currentRotation.y += this.rotation * horizontal * Time.deltaTime;
		// The C# remainder keeps the sign, so yaw stays between -360 and 360.
		this.currentRotation.y = this.currentRotation.y % 360;

		//Resetting TrackDirection movement.
		Vector3 direction = this.trackDirection;
		// Both vectors share a y component, so the angle test below mainly measures heading
		// difference.
		direction.y = this.shipViewer.forward.y;

		//If the ship is out of the allowed angle then...
		if (Vector3.Angle(direction, this.shipViewer.forward) >= this.allowedTurningAngle && !this.debugRace)
		{
			//Then fixed the position of the ship.
			fixedShipPosition(false, 0.1f);
		}

		//Updating the rotation of the ship and the track.
		this.rotate(true);
	}

	//Actions during collision.
	private void OnCollisionEnter(Collision collision)
	{
		string tag = "Untagged";

		if (collision.gameObject.tag != null && collision.gameObject.tag != tag)
		{
			tag = collision.gameObject.tag;
		}

		//If the ship is using nitro...
		if (this.getState().Equals(STATE.SpeedUp))
		{
			// Any collision ends SpeedUp unless a NitroAttribute exists and reports running.
			if (this.NitroAttr == null || (this.NitroAttr != null && !this.NitroAttr.isRunning()))
			{
				//Then setting the ship to normal state/configuration.
				this.setNormalMovement();
				this.setState(STATE.Normal);
				if (this.particles)
				{
					this.particles.setEngineParticles(0);
				}
			}
		}

		//If ship did the collision with anything other than ground..
		if (tag != "Ground" && !this.getState().Equals(IShip.STATE.Jump) && !debugRace)
		{
			//If ship collides with normal objects then...
			if (tag != base.tag)
			{
				//Decreese the speed.
				this.setCurrentRotation(Quaternion.RotateTowards(Quaternion.Euler(this.currentRotation), Quaternion.LookRotation(this.trackDirection), this.pushOnCollisionEnter).eulerAngles);
				// Reached only when the other object's tag differs from this ship's own tag. The
				// loss may take the throttle below 0 until the next moveForward clamps it.
				this.currentSpeed -= this.decreaseSpeedOnCollision;
			}

			//Animation collision routine.
			if (this.animations)
			{
				// A contact to the right of the viewer (positive local x) plays the left_ clips.
				float point = shipViewer.InverseTransformPoint(collision.contacts[0].point).x;

				if (point > 0)
				{
					// The clip variant comes from the whole speed modulo 3; for example, 37.9
					// gives 37 % 3 = 1, the second clip.
					switch((int) shipRigidbody.velocity.magnitude % 3)
					{
						case 0:	
						{
							this.animations.animation.CrossFade("left_bounce01", 0.1f);
							break;
						}
						case 1:	
						{
							this.animations.animation.CrossFade("left_bounce02", 0.1f);
							break;
						}
						case 2:	
						{
							this.animations.animation.CrossFade("flickering", 0.1f);
							break;
						}
					}
				}
				else
				{
					switch((int) shipRigidbody.velocity.magnitude % 3)
					{
						case 0:	
						{
							this.animations.animation.CrossFade("right_bounce01", 0.1f);
							break;
						}
						case 1:	
						{
							this.animations.animation.CrossFade("right_bounce02", 0.1f);
							break;
						}
						case 2:	
						{
							this.animations.animation.CrossFade("flickering", 0.1f);
							break;
						}
					}
				}
			}
		}

		//Showing sparkles.
		StartCoroutine(this.sparkles(collision));
	}
	
	//Showing sparkles while the collision lasts.
	private void OnCollisionStay(Collision collision)
	{
		// Starts a sparkle coroutine on every frame of contact.
		StartCoroutine(this.sparkles(collision));
	}
	
	//Roll back to fyling animation.
	private void OnCollisionExit(Collision collision)
	{
		if (this.animations)
		{
			// Queued after the current bounce clip, with the variant picked by speed modulo 3 as
			// above.
			switch((int) shipRigidbody.velocity.magnitude % 3)
			{
				case 0:	
				{
					this.animations.animation.CrossFadeQueued("high_hover");
					break;
				}
				case 1:	
				{
					this.animations.animation.CrossFadeQueued("low_hover");
					break;
				}
				case 2:	
				{
					this.animations.animation.CrossFadeQueued("low_down");
					break;
				}
			}
		}
	}

	//Showing sparkles effect.
	private IEnumerator sparkles(Collision collision)
	{
		yield return null;

		// Sparkles appear only above half throttle.
		if (this.getCurrentSpeed() > 0.5f)
		{
			this.createSparkles(collision.contacts[0].point);
		}
	}
	
	//Spawning the scratch particle at the contact point.
	public override void createSparkles(Vector3 point)
	{
		if (ParticlesManager.Instance)
		{
			// Spawned as a child of the ship, so the particle moves with it.
			ParticlesManager.Instance.SpawnScratchParticle(point, this.transform.rotation, this.transform);
		}
	}

	//Coroutine which corrects the ship postion when running in race quest(not free practice).
	private IEnumerator autoCorrectCoroutine()
	{
		// Set before the yield, so calls in the meantime do not start a second correction.
		this.corectingPosition = true;

		yield return null;
		
		RaycastHit hit;
		
		// This ray tests all layers, unlike the hover rays.
		if (Physics.Raycast(shipViewer.position, shipViewer.forward, out hit, this.correctionDistance))
		{
			//Takign object
			GameObject gameObject = hit.transform.gameObject;
			
			if (gameObject.tag != null)
			{
				string tag = gameObject.tag;
				
				// Only objects tagged Track trigger a correction.
				if (tag == "Track")
				{
					Vector3 reflection = Vector3.Reflect(shipViewer.forward, hit.normal);
					// With correctionValue 0.5 and distance 500, a hit at 100 allows a turn of up
					// to 200 degrees, and a hit at 500 allows none.
					float rotateValue = this.correctionValue * (this.correctionDistance - hit.distance);
					
					// Turns the heading toward the reflection off the wall; it takes effect the
					// next time rotate runs.
					this.setCurrentRotation(Quaternion.RotateTowards(Quaternion.Euler(this.currentRotation), Quaternion.LookRotation(reflection), rotateValue).eulerAngles);
				}
			}
		}

		// Cleared after a single pass, so the next autoCorrectPosition call can start a new
		// correction.
		this.corectingPosition = false;
	}
}
