/*
 * Each click toggles the local scale: an odd click count applies scale2 and an even count applies
 * scale1.
 */
using UnityEngine;

public class CreditsHelper : MonoBehaviour {
	public Vector3 scale1;
	public Vector3 scale2;
	private int counter = 0;
	
	public void onClickReciever(){
		counter++;
		if(counter % 2 == 0){
			transform.localScale = scale1;
		}else{
			transform.localScale = scale2;
		}
	}
}
