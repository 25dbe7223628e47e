using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the waypoints of a track from the object that holds them.
/// </summary>
public class TagWaypoints : MonoBehaviour
{
	/// <summary>
	/// The WaypointTrigger of each direct child of waypointsObjects, in child order; children
	/// without one are skipped.
	/// </summary>
	public static WaypointTrigger[] getWaypoints(GameObject waypointsObjects)
	{
		Transform root = waypointsObjects.transform;
		List<WaypointTrigger> waypoints = new List<WaypointTrigger>();
		for (int i = 0; i < root.childCount; i++)
		{
			WaypointTrigger waypoint = root.GetChild(i).GetComponent<WaypointTrigger>();
			if (waypoint)
			{
				waypoints.Add(waypoint);
			}
		}
		return waypoints.ToArray();
	}
}
