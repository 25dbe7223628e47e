/*
 * Counts seconds of play, saving the count under "RateMePushT", and once pushEverySeconds is
 * reached shows the rating popup every second until the player answers. Denying resets the count
 * to zero. Confirming calls MenuModel.rateOnAppStore, which sets the "RATEMEAPPSTORE" key that
 * turns the prompt off from the next start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RateMePush : MonoBehaviour, IExecution {

	public PopupDialog popup;

	public string text;
	private bool dontShow;
	
	private float savedTime;
	public float pushEverySeconds=60;
	
	
	void Start () {
		dontShow = PlayerPrefs.GetInt("RATEMEAPPSTORE") == 1 ? true : false ;

		// If the game was already rated, the saved time is not loaded and the loop in checking
		// ends at once.
		if(!dontShow){
			savedTime = PlayerPrefs.GetFloat("RateMePushT");
		}
		StartCoroutine(checking());
	}
	
	void OnDisable(){
		
		if(!dontShow){
			PlayerPrefs.SetFloat("RateMePushT",savedTime);
		}
	}
	
	/// <summary>
	/// Ticks every second and adds 1, so pushEverySeconds = 60 comes due after 60 seconds.
	/// </summary>
	protected IEnumerator checking(){
		while(!dontShow){
			yield return new WaitForSeconds(1);
			savedTime++;
			
			if(savedTime >= pushEverySeconds){
				showPopup();	
			}
		}
	}
	
	public void showPopup(){
		if(!PopupDialog.isPopup && !dontShow){
			popup.Executive=this;
			popup.text.text=text;
			popup.gameObject.SetActiveRecursively(true);
		}	
	}

	public void confirm(){
		
		if(!dontShow){
			MenuModel.Instance.rateOnAppStore();
			dontShow=true;
			savedTime=0;
		}
	}
	
	public void deny(){
		savedTime=0; 	
	}
	
	public PopupDialog Popup{
		get{return popup;}
		set{popup=value;}
	}

}
