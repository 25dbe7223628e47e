/*
 * Flashes a target object by fading the "_alpha" float on its renderer's material. showTarget
 * shows the renderer, raises emmision to maxEmmision, plays the object's clip through MusicManager
 * if there is one, and starts flashEffect. flashEffect writes emmision and lowers it by the shared
 * static decrease every timePerOffset seconds while it stays at or above minEmmision, then hides
 * the renderer through disable.
 */
using UnityEngine;
using System.Collections;

public class AlphaTarget : MonoBehaviour, ITargetView{
	public GameObject target;
	
	// use decal shaders with _alpha property
	public float minEmmision = 0;
	public float emmision = 0;
	
	public float maxEmmision = 1;
	
	public float timePerOffset = 0.1f;


	
	protected Renderer targetRenderer;
	
	
	void Start () {
		targetRenderer = target.renderer;
		targetRenderer.material.SetFloat("_alpha", minEmmision);
		// The renderer is hidden right after the starting alpha is written, so the target begins
		// invisible; OnEnable hides it again whenever the object is reactivated.
		disable();
	}
	
	void OnEnable(){
		disable();
	}
	
	public void showTarget(bool show){
		if(!targetRenderer.enabled){
			targetRenderer.enabled = true;
		}
		emmision = maxEmmision;
		
		if(MusicManager.Instance && target.audio && target.audio.clip){
			MusicManager.Instance.playContinued(target.audio.clip);
		}

		StartCoroutine(flashEffect());
	}
	
	public void disable(){
		if(targetRenderer){
			targetRenderer.enabled = false;
		}
		emmision = 0;
	}
	
	public void enable(){}
	
	void OnDestroy(){
		if(target){
			Destroy(target);
		}
	}
	
	private IEnumerator flashEffect() {
		while(emmision >= minEmmision){
			targetRenderer.material.SetFloat("_alpha", emmision);
			emmision -= decrease;
            yield return new WaitForSeconds(timePerOffset);
        }
		
		disable();
    }
	
	public static float decrease = 0.1f;
}
