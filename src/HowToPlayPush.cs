/*
 * Shows a popup once at start. Either answer sets the "HowToPlayPush" key so the popup never shows
 * again, and confirming also activates the how-to-play object. PropertiesModel reads the same key
 * to detect a first start.
 */
using UnityEngine;

public class HowToPlayPush : MonoBehaviour, IExecution {

	
	public GameObject howtoplayGO;
	
	public PopupDialog popup;
	
	public string text;
	private bool dontShow;
	
	 
	void Start () {
		dontShow = PlayerPrefs.GetInt("HowToPlayPush") == 1 ? true : false ;
		
		showPopup();
	}
	
	
	public void showPopup(){
		if(!PopupDialog.isPopup && !dontShow){
			popup.Executive=this;
			popup.text.text=text;
			popup.gameObject.SetActiveRecursively(true);
		}	
	}

	public void confirm(){
		dontShow=true;
		PlayerPrefs.SetInt("HowToPlayPush",1);
		howtoplayGO.SetActiveRecursively(true);
	}
	
	public void deny(){
		dontShow=true;
		PlayerPrefs.SetInt("HowToPlayPush",1);
	}

	

	
	public PopupDialog Popup{
		get{return popup;}
		set{popup=value;}
	}

}
