/*
 * Counts seconds of play, keeping the count across sessions, and once pushEverySeconds is reached
 * shows a popup every second until the player answers. Denying resets the count to zero.
 * Confirming calls MenuModel, which sets the "FacebookPush" key, and that key turns this prompt
 * off on later starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FacebookPush : MonoBehaviour, IExecution {

	public PopupDialog popup;

	public string text;
	private bool dontShow;
	
	private float savedTime;
	public float pushEverySeconds=60;
	
	
	void Start () {
		dontShow = PlayerPrefs.GetInt("FacebookPush") == 1 ? true : false ;

		if(!dontShow){
			savedTime = PlayerPrefs.GetFloat("FacebookPushT");
		}
		StartCoroutine(checking());
	}
	
	void OnDisable(){
		
		// The count is saved only while the prompt is still active, so after confirm the stored
		// count stays as it was.
		if(!dontShow){
			PlayerPrefs.SetFloat("FacebookPushT",savedTime);
		}
	}
	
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
			MenuModel.Instance.likeWeldedexOnFacebook();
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
