/*
 * Holds the two labels that TimeStats fills for one lap row.
 */
using UnityEngine;

public class TimeLapView : MonoBehaviour
{
	public UILabel lapLabel;
	public UILabel bestLapValue;
}
