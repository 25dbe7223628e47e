/*
 * Picks the HUD prefab whose resolution equals the screen's current resolution and instantiates it
 * hidden under this object in Awake, falling back to the first entry when none matches;
 * getCurrentHUD exposes the resulting MainView.
 */
using System;
using UnityEngine;

public class HudResolution: MonoBehaviour {
	[Serializable]
	public class ResolutionMainView {
		public Vector2 resolution;
		public String hudName;
		public GameObject hudPrefab;
	}
	
	public ResolutionMainView[] huds;
	
	private MainView currentHUD;
	
	void Awake(){
		//find resolution
		bool hudSwitched = false ;
		foreach(ResolutionMainView hud in huds){
			// Width and height must both match exactly, so 1280x720 selects only a 1280x720 entry.
			if(Screen.currentResolution.width == hud.resolution.x){
				if(Screen.currentResolution.height == hud.resolution.y){
					currentHUD = ((GameObject)Instantiate(hud.hudPrefab)).GetComponent<MainView>();
					if(currentHUD){
						currentHUD.hide();
						currentHUD.transform.parent = transform;
						hudSwitched = true;
					}				
				}					
			}		
		}
		// hud is not in resolutions list, use first one
		if(!hudSwitched){
			currentHUD = (MainView)Instantiate(huds[0].hudPrefab);
			if(currentHUD){
				currentHUD.hide();
				currentHUD.transform.parent = transform;
			}
		}
	}
	
	public MainView getCurrentHUD(){
		return currentHUD;
	}
}
