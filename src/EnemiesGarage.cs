/*
 * Lets the player pick which ships race as opponents. OnEnable reloads ship state and tints each
 * button gray for an unused ship or the player's own, and white for a used one. Update toggles
 * IsUsed on click, keeps the same colouring and flags enemiesChosen. The back button returns to
 * the single-race panel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class EnemiesGarage : APanelGarage
{
	[Serializable]
	public class ShipButton{
		public string shipName;
		public MyButtonNGUI shipButton;
	}
	
	public List<ShipButton> views = new List<ShipButton>();
	
	// Use this for initialization
	void OnEnable (){
	
		mainController.garageButton.gameObject.SetActiveRecursively(false);
		mainController.playListButton.SetActiveRecursively(false);
	
		mainController.startButton.gameObject.SetActiveRecursively(false);

		//INIT USED SHIP
		MenuModel.Instance.ships.init();
		
		MenuGarage.lastPanel = this;
		
		foreach(ShipButton view in views){
			ShipModel m = MenuModel.Instance.ships.getShipByName(view.shipName);
			// The player's ship is always gray, since clicks on it never toggle IsUsed.
			if(!m.IsUsed || m.shipName == MenuModel.Instance.profiles.player.ShipName){
				view.shipButton.GetComponent<UISprite>().color = Color.gray;
				view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
			}else{	
				view.shipButton.GetComponent<UISprite>().color = Color.white;
				view.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
			}
		}
    }
	
	// Update is called once per frame
	void Update () {
		backButtonCheck();
		
		foreach(ShipButton view in views){
			if(view.shipButton.Clicked == true){
				view.shipButton.Clicked = false;
				
				ShipModel m = MenuModel.Instance.ships.getShipByName(view.shipName);
				if(m != null && m.shipName != MenuModel.Instance.profiles.player.ShipName){
					// The colour is set from the state before the toggle below, so a ship that
					// becomes unused turns gray.
					if(m.IsUsed){
						view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
					}else{
						view.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
					}
					
						m.IsUsed = !m.IsUsed;
						MenuModel.Instance.ships.enemiesChosen = true;
				}else{
					view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;	
				}
			}
		}
	}
	
	public override void backButtonCheck(){
		if(back && back.Clicked){
			back.Clicked = false;
			mainController.singleRace.show();
			hide();
		}
	}
}
