using UnityEngine;

/// <summary>
/// One steering scheme of the player ship.
/// </summary>
public interface IControl
{
	float Sensitivity { get; set; }
	void activate(bool activate);
	float turning();
}
