using UnityEngine;

/// <summary>
/// Part whose behaviour depends on the difficulty level.
/// </summary>
public interface IDiffSwitchable
{
	void setDifficultLevel(DifficultLevel diff);
}
