using UnityEngine;

/// <summary>
/// HUD element that can move to the left or the right side of the screen.
/// </summary>
public interface ISideChangeable
{
	void setSide(bool left);
}
