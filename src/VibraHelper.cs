/*
 * Waits one frame after enabling, then keeps this object active only on an iPhone device model or
 * Android, and deactivates it elsewhere.
 */
using System.Collections;
using UnityEngine;

public class VibraHelper : MonoBehaviour
{
	private void OnEnable()
	{
		StartCoroutine(check());
	}
	
	private IEnumerator check()
	{
		yield return null;
		if (SystemInfo.deviceModel == "iPhone" || Application.platform == RuntimePlatform.Android) {
			gameObject.SetActiveRecursively(true);
		}
		else {
			gameObject.SetActiveRecursively(false);	
		}
	}
}
