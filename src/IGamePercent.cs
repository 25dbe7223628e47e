using UnityEngine;

/// <summary>
/// Item that counts towards the game completion percentage.
/// </summary>
public interface IGamePercent
{
	bool IgnoreObject { get; }
	bool PercentAdd { get; }
	int Weight { get; }
	int MaxWeight { get; }
}
