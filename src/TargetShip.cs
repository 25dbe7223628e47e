/*
 * Drives three marker objects around a ship. For a non-AI ship, the target coroutine fades
 * lockedPlayer's "_alpha" down from the value set by showPlayerAimed. For an AI ship, it hides
 * aiTarget while the camera is within distance and shows it again when lockedTarget is inactive.
 * The show methods branch on isAi, so its value at call time decides which markers change.
 */
using UnityEngine;
using System.Collections;

public class TargetShip : MonoBehaviour{
	// alpha targets
	public GameObject aiTarget;
	public GameObject lockedTarget;
	public GameObject lockedPlayer;
	private bool isAi = false;
	
	// use decal shaders with _alpha property
	public float minEmmision = 0;
	public float emmision = 0;
	
	public float maxEmmision = 1;
	public float distance = 10;
	public float timeOffset = 0.001f;

	public static float decrease = 1f;

	
	void Start () {
		StartCoroutine(target());
	}
	
	public void initTargets(bool show){
		// Passing true hides the AI markers; passing false shows them for AI ships and activates
		// lockedPlayer. Either way, emission then resets to minEmmision.
		showAi(!show);
		showLocked(!show);
		showPlayerAimed(!show);
		
		
		emmision = minEmmision;
	}
	
	private IEnumerator target() {
		while(true){
			if(!isAi){
				// enable/disable target on Yellow fly  
				if(emmision >= minEmmision){
					lockedPlayer.renderer.material.SetFloat("_alpha", emmision);
					// The step is scaled by deltaTime, and the tiny wait returns about once per
					// frame, so with decrease 1 a fade from 1 lasts about one second.
					emmision -= decrease*Time.deltaTime;
				}
			}else{
				if(Mathf.Abs (Vector3.Distance (transform.position, CameraControl.mainCamera.transform.position)) < distance){
					aiTarget.SetActiveRecursively(false);
				}else if(!lockedTarget.active){
					aiTarget.SetActiveRecursively(true);
				}
			}
	
			yield return new WaitForSeconds(timeOffset);
        }
    }

	
	public void setIsAi(bool ai){
		isAi = ai;
	}

	public void showAi(bool show){
		if(isAi){
			aiTarget.SetActiveRecursively(show);
			lockedPlayer.SetActiveRecursively(false);
		}
		else{
			aiTarget.SetActiveRecursively(false);
		}
	}

	public void showLocked(bool show) {
		if(isAi){
			lockedTarget.SetActiveRecursively(show);
		}else{
			lockedTarget.SetActiveRecursively(false);
		}
	}

	public void showPlayerAimed(bool show) {
		if(show){ 
			lockedPlayer.SetActiveRecursively(true);
			emmision = maxEmmision;
		}
	}
}
