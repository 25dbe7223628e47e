using UnityEngine;

/// <summary>
/// Speed-up pad of the track. FOV is the camera field of view used on a speed-up, shared by all
/// pads and tuned from the debug console (1 to 179).
/// </summary>
public class AccelerationTrigger : MonoBehaviour
{
	public static float FOV = 90f;
}
