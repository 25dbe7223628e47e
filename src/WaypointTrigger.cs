using UnityEngine;

/// <summary>
/// One waypoint of the track, a child of the AI_main_waypoints object. A ship entering it in
/// order moves on one waypoint; the first child is the start line, where a full lap is counted.
/// </summary>
public class WaypointTrigger : MonoBehaviour
{
	private WaypointTrigger[] waypoints;
	private int index;
	private float distance;

	void Start()
	{
		waypoints = TagWaypoints.getWaypoints(transform.parent.gameObject);
		index = System.Array.IndexOf(waypoints, this);
		// Distance along the circuit from the start line to this waypoint.
		for (int i = 1; i <= index; i++)
			distance += Vector3.Distance(waypoints[i - 1].transform.position, waypoints[i].transform.position);
	}

	/// <summary>
	/// Only the next waypoint of the ship counts, so a lap needs every waypoint in order; entries
	/// before the race starts or after the finish are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		IShip ship = other.GetComponent<IShip>();
		if (!ship || !ship.LapAttr || !ship.LapAttr.isEnabled())
			return;
		LapAttribute lap = ship.LapAttr;
		lap.MaxWaypoints = waypoints.Length;
		if (index != (lap.CurrentWaypoint + 1) % waypoints.Length)
			return;

		lap.CurrentWaypoint = index;
		lap.DistanceFromStart = distance;
		ship.setRespawnPoint(transform.position);
		ship.setTrackDirection(waypoints[(index + 1) % waypoints.Length].transform.position - transform.position);

		if (index == 0)
		{
			float lapTime = Time.timeSinceLevelLoad - Race.Instance.startTime;
			foreach (float t in lap.LapTimes)
				lapTime -= t;
			lap.LapTimes.Add(lapTime);
			if (ship.HUD != null)
				ship.HUD.setTime(lapTime);
			if (lap.LapTimes.Count == 1 || lapTime < lap.LapTimes[lap.BestLapTime])
				lap.BestLapTime = lap.LapTimes.Count - 1;

			if (lap.getCurrentLap() < lap.getMaxLap())
				lap.setCurrentLap(lap.getCurrentLap() + 1);
			else
			{
				lap.MetaAchieved = true;
				lap.setEnabled(false);
				if (ship == Race.Instance.Player && !Race.Instance.raceTimer.isPlayerEndedRace)
				{
					Race.Instance.raceTimer.isPlayerEndedRace = true;
					Race.Instance.endRace(ship);
				}
			}
		}
	}
}
