/*
 * Drives a computer-controlled ship along the track's waypoints and scales its top speed against
 * the player's race place. Calling setEnabled(true) starts the ai coroutine. That coroutine
 * launches the speed and visibility coroutines, then each frame fires or holds the weapon,
 * advances waypoints, applies full throttle and steers with autoMove. setPlayer has to run before
 * enabling, because ai only starts calculateSpeed if playerShip is already set.
 */
using UnityEngine;
using System.Collections;

public class AiMovementAttribute : AutoMoveAttribute, IDiffSwitchable{
	protected IShip playerShip;
	public float minAiAcceleration = 0.5f;
	public float maxAiAcceleration = 1f;
	public float precisionAi = 3f;
	public float increaseSpeedMultiplier = 0.05f;
	public float decreaseSpeedMultiplier = 0.025f;

	public float changeSpeedDistance = 20f;
    public float startRunTime = 2f;
    public float startSpeedMultiplier = 0.1f;
    private bool aiming;
    private float visibleDistance;

	/// <summary>
	/// Uses the waypoint root assigned in the inspector if there is one; otherwise it looks up the
	/// scene object named AI_main_waypoints.
	/// </summary>
	public override void Start () {
		base.Start ();

		if(waypointsObjects != null)
		{
			waypoints = TagWaypoints.getWaypoints(waypointsObjects);
		}else
		{
			setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
        }
    }

    public void setPlayer(Transform player)
    {
        playerShip = player.GetComponent<IShip>();
    }


    /// <summary>
    /// Turning the attribute off does not stop the ai coroutine; its loop keeps running but does
    /// nothing while isEnabled() is false.
    /// </summary>
    public override void setEnabled(bool enable)
    {
        isEnable = enable;
        
        if(isEnable)
            StartCoroutine(ai());
    }

    private IEnumerator ai()
    {
        


        if (playerShip)
        {
            
            StartCoroutine(calculateSpeed());
        }

        StartCoroutine(calcVisibilityDistance());

        while (true)
        {
            
            if (isEnabled() && shipModel)
            {
                // The weapon is only evaluated when several conditions hold: no aimEnemy run is in
                // progress, the player is on the track, physics is active, and this ship is nearer
                // to the main camera than LodManager's ShipDistance.
                if(!aiming && playerShip && !playerShip.LapAttr.Offroad && LodManager.Instance && LodManager.Instance.ShipDistance > visibleDistance && !this.rigidbody.isKinematic)
                {
                    StartCoroutine(aimEnemy());
                }

                checkWaypoints();
                // Throttle is always full here, so speed differences between rivals come only from
                // the maxSpeed that calculateSpeed sets.
                ship.moveForward(1f);
                autoMove(precisionAi);
            }

            yield return new WaitForEndOfFrame();
        }
        
    }

    IEnumerator calcVisibilityDistance()
    {
        while(isEnabled())
        {
            // Refreshed once a second rather than every frame; the loop ends when the attribute is
            // disabled, and the next ai coroutine starts it again.
            visibleDistance = Vector3.Distance(CameraControl.mainCamera.transform.position, this.gameObject.transform.position);
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator aimEnemy()
    {
        aiming = true;

        // Fires while WeaponAttr reports a target aimed and stops firing otherwise; aiming is
        // cleared before the 0.03 s wait, so the wait never delays the next check.
        if (ship.WeaponAttr!=null)
        {
            if (ship.WeaponAttr.isAimed())
            {
                ship.WeaponAttr.start();
            }
            else
            {
                ship.WeaponAttr.stop();
              
            }


        }

        aiming = false;

        yield return new WaitForSeconds(0.03f);
    }

    protected IEnumerator calculateSpeed()
    {
        // Start boost: with startSpeedMultiplier 0.1, a maxSpeed of 100 becomes 110 and stays
        // there at least startRunTime seconds, until the first adjustment below.
        ship.maxSpeed *= (1f + startSpeedMultiplier);
        ship.destinationMaxSpeed = ship.maxSpeed;

        yield return new WaitForSeconds(startRunTime);

        while (true)
        { 
            float distance = Vector3.Distance(playerShip.transform.position, transform.position);


            // Rubber-banding, rechecked every 2 s and only while farther than changeSpeedDistance
            // from the player; the factor scales with the rival's own place. With the player at
            // 100 first and this rival fourth: 100 * (1 + 0.05 * 4) = 120. With this rival second
            // and the player fifth: 100 * (1 - 0.025 * 2) = 95.
            if (playerShip && distance > changeSpeedDistance)
            {
                int playerPlace = playerShip.LapAttr.getPlace();
                int enemyPlace = ship.LapAttr.getPlace();

                if (playerPlace < enemyPlace)
                {
                    ship.maxSpeed = playerShip.maxSpeed * (1f + increaseSpeedMultiplier * (float)enemyPlace);
                }
                else
                {
                    ship.maxSpeed = playerShip.maxSpeed * (1f - decreaseSpeedMultiplier * (float)enemyPlace);
                }
                ship.destinationMaxSpeed = ship.maxSpeed;
            }

            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Replaces both rubber-band multipliers; a running calculateSpeed picks them up on its next 2
    /// s check.
    /// </summary>
    public void setDifficultLevel(DifficultLevel diff)
    {
        increaseSpeedMultiplier = diff.increaseSpeedMultipier;
        decreaseSpeedMultiplier = diff.decreaseSpeedMultipier;
    }
}
