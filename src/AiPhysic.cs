/*
 * Runs an AI driver from Unity's FixedUpdate and Update rather than from coroutines. FixedUpdate
 * eases the body toward the track rotation and advances waypoints. While enabled, it also steers
 * toward the current waypoint through its own autoMove and ship.turn. Update applies a random
 * throttle between minAiAcceleration and maxAiAcceleration, and fires the WeaponAttribute on the
 * same object whenever it reports a target aimed.
 */
using UnityEngine;

public class AiPhysic : AutoMoveAttribute, IDiffSwitchable {
	protected WeaponAttribute shot;
    
    public float minAiAcceleration = 0.5f;

    public float maxAiAcceleration = 1f;

    public float precisionAi = 3f;

    private float increaseSpeedMultiplier = 0.05f;

    private float decreaseSpeedMultiplier = 0.025f;

    protected Transform player;

	public override void Start () {
		base.Start ();

		if(waypointsObjects != null)
		{
			waypoints = TagWaypoints.getWaypoints(waypointsObjects);
		}else
		{
			setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
		}

		shot = GetComponent<WeaponAttribute>();
	}

    public void setPlayer(Transform player)
    {
        this.player = player;
    }

	void FixedUpdate()
	{
        // This runs even while the attribute is disabled, so the ship keeps aligning with the
        // track rotation.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, ship.getTrackRotation(), Ship.smoothView * Time.deltaTime);

        checkWaypoints();

       

		if(isEnabled() )
		{
           
			calculateSpeed();
			autoMove(precisionAi);

            // Steering is mirrored in LandscapeLeft; the stored value keeps its sign for the next lerp.
            float turn = horizontal;
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
                turn *= -1;

			ship.turn(turn);
		}
	}

	void Update()
	{
		if(isEnabled() )
		{
			ship.moveForward(Random.Range(minAiAcceleration, maxAiAcceleration));
			aimEnemy();
		}

	}

	public void aimEnemy()
	{
		if(shot != null)
		{
			if(shot.isAimed())
			{
				shot.start();
			}else
			{
				shot.stop();
			}


		}
	}

	public void calculateSpeed()
	{
		if(player != null)
		{
			int playerPlace = player.GetComponent<LapAttribute>().getPlace();
			int enemyPlace = GetComponent<LapAttribute>().getPlace();
		}
	}

    public void setDifficultLevel(DifficultLevel diff)
    {
       
    }

    public override void autoMove(float precision)
    {
        // Unlike the base version, this never sets the ship's rotation. Steering is the
        // frame-to-frame change in the lerped heading, eased toward and clamped to -1..1, and
        // FixedUpdate passes it to ship.turn.
        Vector3 rot = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(waypoints[currentWaypoint].transform.position - ship.transform.position), (precision) * Time.deltaTime).eulerAngles;
        horizontal = Mathf.Clamp(Mathf.LerpAngle(horizontal, rot.y - prevRotation, (precision) * Time.deltaTime), -1f, 1f);
        prevRotation = rot.y;
    }
}
