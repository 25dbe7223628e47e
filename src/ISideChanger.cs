using UnityEngine;

/// <summary>
/// Marks an object that moves HUD elements between the screen sides.
/// </summary>
public interface ISideChanger
{
}
