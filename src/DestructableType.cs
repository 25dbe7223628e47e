using UnityEngine;

/// <summary>
/// Kind of a target that weapons can hit.
/// </summary>
public enum DestructableType
{
	Ship,
	Shield
}
