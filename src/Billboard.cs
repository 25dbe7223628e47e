/*
 * Turns the object to face the camera cached in Awake, checking again every timeOffset seconds; if
 * there is no camera, the turn is skipped.
 */
using UnityEngine;
using System.Collections;

public class Billboard : MonoBehaviour {
	private Camera cameraToLookAt;
	public float timeOffset = 0.01f;

	void Awake(){
		cameraToLookAt = CameraControl.mainCamera;
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(billboarding());
	}
	
	private IEnumerator billboarding() {
		while(true) {
			if(cameraToLookAt != null) {
				transform.LookAt(cameraToLookAt.transform.position, cameraToLookAt.transform.up);
			}
			yield return new WaitForSeconds(timeOffset);
		}
	}
}
