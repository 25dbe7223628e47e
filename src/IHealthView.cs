using UnityEngine;

/// <summary>
/// Marks a view of a ship's health.
/// </summary>
public interface IHealthView
{
}
