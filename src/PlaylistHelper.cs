/*
 * Hides the object's sliced sprite when it is enabled, then a coroutine shows it again one frame
 * later.
 */
using UnityEngine;
using System.Collections;

public class PlaylistHelper : MonoBehaviour 
{
	void OnEnable()
	{
		gameObject.GetComponent<UISlicedSprite>().enabled = false;
		StartCoroutine(show());
	}
	
	IEnumerator show()
	{
		yield return null;
		gameObject.GetComponent<UISlicedSprite>().enabled = true;
	}
}
