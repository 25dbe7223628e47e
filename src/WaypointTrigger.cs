using UnityEngine;

/// <summary>
/// One waypoint of the track, a child of the AI_main_waypoints object.
/// </summary>
public class WaypointTrigger : MonoBehaviour
{
}
