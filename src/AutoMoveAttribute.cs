/*
 * Base class for attributes that steer a ship around a loop of WaypointTrigger objects.
 * checkWaypoints moves on once the current waypoint is within 10 units of the ship model, and
 * setCurrentWaypoint wraps the index to 0 past the last one. autoMove turns the ship toward the
 * current waypoint or, during a jump, toward the ship's jump point. Subclasses fill the waypoint
 * array through setWaypointsObjects or setWaypoint and call these every frame.
 */
using UnityEngine;


public abstract class AutoMoveAttribute : IAttribute {
	public GameObject waypointsObjects;
	protected WaypointTrigger[] waypoints; //waypoint of the track
	protected int currentWaypoint = 0;
	protected float prevRotation = 0f;
	protected float horizontal = 0f;
    protected Transform shipModel;
    private bool forward = false;

	public virtual void Start(){
        shipModel = ship.shipViewer;
	}

	protected void checkWaypoints()
	{
		Vector3 localWayPoint = Vector3.zero;

        if (waypoints != null)
        {
            // The distance is measured in the ship model's local space, and sqrMagnitude < 100
            // means within 10 units. setCurrentWaypoint assigns index + 1 over the post-increment,
            // so the net step is exactly one waypoint.
            localWayPoint = shipModel.InverseTransformPoint(waypoints[currentWaypoint].transform.position);

            if (localWayPoint.sqrMagnitude < 100f)
            {
                setCurrentWaypoint(currentWaypoint++);
            }
        }
	}


	/// <summary>
	/// Only the first non-null root is kept; later calls are ignored once waypointsObjects is set.
	/// </summary>
	public void setWaypointsObjects(GameObject w)
	{
		if(waypointsObjects == null)
		{
			waypointsObjects = w;

			if(waypointsObjects != null)
			{
				waypoints = TagWaypoints.getWaypoints(waypointsObjects);
			}
		}
	}

	public void setWaypoint(WaypointTrigger[] waypoints, int index)
	{
		this.waypoints = waypoints;
		setCurrentWaypoint(index);
	}

	public int getCurrentWaypoint()
	{
		return currentWaypoint;
	}

	/// <summary>
	/// Stores the waypoint after index. With 8 waypoints, index 7 gives 8, which wraps to 0 and
	/// sets forward until the next waypoint is reached.
	/// </summary>
	public void setCurrentWaypoint(int index)
	{
        currentWaypoint = index + 1;
        

        if (currentWaypoint >= waypoints.Length)
        {
            currentWaypoint = 0;
            forward = true;
        }
        else
            forward = false;
	}

    public WaypointTrigger[] Waypoints
    {
        get { return waypoints; }
        set { waypoints = value; }
    }

    public virtual void autoMove(float precision)
    {
        Vector3 rot = ship.getCurrentRotation();
        prevRotation = rot.y;

        // While forward is set, rot keeps the ship's own heading, so the difference is zero and
        // horizontal eases toward 0.
        if(!forward)
            rot = Quaternion.Lerp(Quaternion.Euler(rot), Quaternion.LookRotation(waypoints[currentWaypoint].transform.position - shipModel.position), precision * Time.deltaTime).eulerAngles;

        horizontal = Mathf.Lerp(horizontal, -Mathf.Clamp(rot.y - prevRotation, -1f, 1f), Time.deltaTime);

        // On track the pitch is zeroed before the rotation is applied; during a jump the heading
        // is pulled toward getJumpPoint by ship.jumpPrecision instead.
        if (ship.getState() != IShip.STATE.Jump)
        {
            rot.x = 0;
            ship.setCurrentRotation(rot);
            ship.rotate(true);
        }
        else
        {
            jump(horizontal);
        }
    }

   

    protected void jump(float horizontal)
    {
        ship.setCurrentRotation(Quaternion.Lerp(Quaternion.Euler(ship.getCurrentRotation()), Quaternion.LookRotation(ship.getJumpPoint() - shipModel.position), ship.jumpPrecision).eulerAngles);
        ship.rotate(true);
    }

}
