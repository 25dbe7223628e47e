using UnityEngine;

/// <summary>
/// How the race camera renders: the plain view, or side-by-side 3D.
/// </summary>
public enum CameraMode
{
	Default,
	SBS3D_VP
}
