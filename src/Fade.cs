/*
 * Fades a GUITexture's alpha in byte steps. reset restarts the fade from maxValue, or from
 * minValue when reversed. The fade coroutine applies the color, waits fadeAfterTime scaled by
 * Time.timeScale, then moves alpha by fadeValue until it reaches a bound. At that point it stops
 * and sets the texture's enabled state to enableTextureAfterFade.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour{
	public float fadeAfterTime;
	public int fadeValue = 5;
	public int maxValue = 255;
	public int minValue = 0;
	public bool reversed = false;
	public bool enableTextureAfterFade = false;
	
	private Color32 color;
	private bool play = false;
	
	void Start(){
		color = guiTexture.color;
	}
	
	public void reset(){
		play = false;
		StopAllCoroutines();
		
		if(reversed){
			color.a = (byte)minValue;
		}else{ 
			color.a = (byte)maxValue;
		}
		
		play = true;
		guiTexture.enabled = true;
		StartCoroutine(fade());
	}
	
	// alpha fader
	private IEnumerator fade() {
		while(play){
			guiTexture.color = color;
			yield return new WaitForSeconds(fadeAfterTime*Time.timeScale);
			int destinationValue = color.a;
			
			if(reversed){
				destinationValue += fadeValue;
			}else{ 
				destinationValue -= fadeValue;
			}
			
			// With the defaults, a forward fade lowers 255 by 5 per step and stops on the 51st
			// step, when the value reaches 0.
			if (destinationValue >= maxValue){
				destinationValue = maxValue;
				play = false;
				guiTexture.enabled = enableTextureAfterFade;
			}else if(destinationValue <= minValue){
				destinationValue = minValue;
				play = false;
				guiTexture.enabled = enableTextureAfterFade;
			}
			color.a = (byte)destinationValue;
		}
	}
}
