using UnityEngine;

/// <summary>
/// Named target kinds, as weapons compare them.
/// </summary>
public static class EnergyType
{
	public const DestructableType SHIELD = DestructableType.Shield;
}
