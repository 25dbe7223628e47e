using UnityEngine;

/// <summary>
/// Menu that can be shown, such as the race results.
/// </summary>
public interface IMenu
{
	void show();
}
