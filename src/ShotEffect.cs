using UnityEngine;

/// <summary>
/// Muzzle flash of a ship's gun: the renderers of this object and its children, shown only while
/// shooting.
/// </summary>
public class ShotEffect : MonoBehaviour
{
	/// <summary>
	/// Hides the flash.
	/// </summary>
	public void initShotEffect()
	{
		shot(false);
	}

	/// <summary>
	/// Shows the flash while enable is true, hides it otherwise.
	/// </summary>
	public void shot(bool enable)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = enable;
		}
	}
}
