/*
 * Plays a fading flash on this object's material. hitEffect sets alpha to 1, shows the renderer
 * and restarts flashEffect, which lowers "_alpha" by offset every timePerOffset seconds. Once
 * alpha is no longer above 0, reset zeroes the value and hides the renderer; reset also runs on
 * enable.
 */
using UnityEngine;
using System.Collections;

public class HitFlash : MonoBehaviour {
	private Material flash;
	public bool playEffect = false;
	public float alpha = 0;
	
	public float offset = 0.025f;
	public float timePerOffset = 0.01f;
	
	// Use this for initialization
	void Start () {
		flash = renderer.material;
		
		if(audio  && MusicManager.Instance){
            MusicManager.Instance.registerAudioSource(audio);
        }
	}

	void OnEnable(){
		reset();
	}
	
	public void hitEffect(){
		alpha = 1;
		playEffect = true;
		renderer.enabled = true;
		
		if(gameObject.active){
			// Stopping first keeps repeated hits from running two fades at once; with 0.025 steps,
			// a fade takes about 40 steps.
			StopAllCoroutines();
			StartCoroutine(flashEffect());
		}
	}
	
	public void reset(){
		if(flash){
			flash.SetFloat("_alpha",0);
		}
		playEffect = false;
		renderer.enabled = false;
	}
	
	
	private IEnumerator flashEffect() {
		if(playEffect && flash){
				while(alpha > 0){
					alpha -= offset;
					flash.SetFloat("_alpha", alpha);
					yield return new WaitForSeconds(timePerOffset);
				}
			
			reset();
		}
    }
}
