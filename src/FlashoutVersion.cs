using UnityEngine;

/// <summary>
/// Settings version, stored in PlayerPrefs as an int; a stored value below 1 means settings from
/// before version 1.1.
/// </summary>
public enum FlashoutVersion
{
	V_1_1 = 1
}
