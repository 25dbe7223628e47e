/*
 * Career hub panel: on enable it shows the standings and, once a career has started, either marks
 * the next race's track or, after the cup's last race, awards place money, records the best
 * placing and unlocks ships or the next cup. Outcomes are announced through two PopupDialogs with
 * this panel as their IExecution. firstPopupIndex and firstPopup carry the chosen message and
 * dialog from OnEnable to confirm.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CareerPanelGarage : APanelGarage, IExecution
{
	public UILabel career;
	[SerializeField]
    public PopupDialog popup;
	 [SerializeField]
    public PopupDialog popup2;
	[Serializable]
	public class RaceCup{
		public string levelName;
		public UISprite image;
	}

	/// <summary>
	/// 0 selects the new-event offer and 1 the ship advice; confirm branches on it.
	/// </summary>
	private int firstPopupIndex;
    public List<RaceCup> races = new List<RaceCup>();
	/// <summary>
	/// True while popup, rather than popup2, is the dialog being shown.
	/// </summary>
	private bool firstPopup = true;
	private CupModel nextCup;

    public virtual void okButtonCheck()
    {
        // Clicked is cleared before loading, so one press loads the level only once.
        if(mainController.startButton && mainController.startButton.Clicked == true)
        {
            mainController.startButton.Clicked = false;
            MenuModel.Instance.career.loadLevel();
        }
    }

	public PopupDialog Popup{
		get{return popup;}
		set{popup = value;}
	}
	
	// Use this for initialization
	void OnEnable (){

		mainController.garageButton.gameObject.SetActiveRecursively(true);
		mainController.playListButton.gameObject.SetActiveRecursively(true);

		mainController.prizes.gameObject.SetActiveRecursively(true);
		mainController.standings.gameObject.SetActiveRecursively(true);

		mainController.sumUp.SetActiveRecursively(false);
		mainController.startButton.gameObject.SetActiveRecursively(false);
		mainController.standings.showTable();
		
		// With MenuMode at -1, MainGarage's switch falls to its default case, so returning to the
		// main menu opens no mode by itself.
		MenuModel.Instance.MenuMode = -1;
		
		MenuGarage.lastPanel = this;
		
		if(MenuModel.Instance.career.CareerStarted){
			mainController.startButton.gameObject.SetActiveRecursively(true);
			
			//PLAYER WIN CUP
			if(MenuModel.Instance.career.getCurrentCup().RaceIndex >= MenuModel.Instance.career.getCurrentCup().races.Count){
				// Reaching here means every race of the current cup is done.
				MenuModel.Instance.career.getCurrentCup().Passed = true;
				List<ProfileModel> places = MenuModel.Instance.profiles.checkPlace();
	
				for(int i = 0; i<places.Count; i++){
					Debug.Log(i + " " + places[i].profileName);
				}
				
				// The code takes places[0] as first place, so starID becomes 1, 2 or 3 when the
				// player is among the first three entries and stays 0 otherwise; the money comes
				// from moneyForPlace at index starID - 1.
				int starID = 0;
				if(places[0].profileName == MenuModel.Instance.profiles.player.profileName){
					starID = 1;	
					
					//GET MONEY FOR PLACE
					MenuModel.Instance.career.Money += MenuModel.Instance.career.getCurrentCup().moneyForPlace[0];
					
				}else if(places[1].profileName == MenuModel.Instance.profiles.player.profileName){
					starID = 2;

					//GET MONEY FOR PLACE
					MenuModel.Instance.career.Money += MenuModel.Instance.career.getCurrentCup().moneyForPlace[1];

				}else if(places[2].profileName == MenuModel.Instance.profiles.player.profileName){
					starID = 3;

					//GET MONEY FOR PLACE
					MenuModel.Instance.career.Money += MenuModel.Instance.career.getCurrentCup().moneyForPlace[2];
				}
				Debug.Log("NOW STARS : " + starID);
				if(starID != 0){
					// Stars keeps the best placing, lower being better and 0 meaning none: a
					// stored 3 with a new 1 becomes 1, and a stored 1 with a new 2 stays 1. Ships
					// are unlocked only when the record improves.
					if(MenuModel.Instance.career.getCurrentCup().Stars == 0 || MenuModel.Instance.career.getCurrentCup().Stars > starID){
						MenuModel.Instance.career.getCurrentCup().Stars = starID;
						if(MenuModel.Instance.career.getCurrentCup().unlockShips()){
							showPopup2();
						}
					}
				}
				
				mainController.startButton.gameObject.SetActiveRecursively(false);
	
				if(MenuModel.Instance.career.unlockNextCup()){
					//SHOW INFO : UNLOCK NEW CUP - do you want to change your cup?
					firstPopupIndex = 0;		
					showPopup();
				}else if(!MenuModel.Instance.career.WasAllEventAchievedShowed){
					// isAll stays true only if every cup has a nonzero Stars;
					// WasAllEventAchievedShowed then keeps the closing message from showing again.
					bool isAll = true;	
				  
					foreach(CupModel model in MenuModel.Instance.career.cups){
						if(model.Stars == 0){
							isAll = false;
							break;
						}
					}
					if(isAll){
						MenuModel.Instance.career.WasAllEventAchievedShowed = true;
						showEndPopup();
					}
					if(isBetterShipOrUpgradesToBuy() && MenuModel.Instance.career.cups[MenuModel.Instance.career.CupIndex].Stars == 0){
						//SHOW INFO : YOU ARE GOOD, BUT SHIP IS NOT GOOD FOR NEXT CUP - you should get better ship or upgrades, would you like to go to Garage?
						firstPopupIndex = 1;		
						showPopup();
					}
				}
				mainController.standings.gameObject.SetActiveRecursively(true);

				//SET CUP POINT TO 0
				MenuModel.Instance.career.resetCurrentCup();
						
			}
			else{
				// Mid-cup, each thumbnail is white when its level name matches the current race's
				// track and gray otherwise.
				foreach(RaceCup raceCup in races){
					if(MenuModel.Instance.career.getCurrentCup().currentRace().trackLevelName != raceCup.levelName){
						raceCup.image.color = Color.gray;	
					}else{
						raceCup.image.color = Color.white;	
					}
				}
			}
			
			
		}
		// A fraction of 0.456 shows as "45.6%".
		career.text = string.Format("{0:0.0}%", MenuModel.Instance.calculateCareerPercents() * 100f);
		mainController.sumUp.SetActiveRecursively(true);
    }

	/// <summary>
	/// Returns false for the last cup. Otherwise it finds the player's ship by name and returns
	/// true if the ship's index is below 5 or any of its upgrades is unbought. A name that matches
	/// no ship leaves the index at 0, so the result is true.
	/// </summary>
	private bool isBetterShipOrUpgradesToBuy(){
		//check player upgrades
		
		//IF END -> RETURN FALSE
		if(MenuModel.Instance.career.getCurrentCup() == MenuModel.Instance.career.cups[MenuModel.Instance.career.cups.Count-1]){
			return false;
		}
		
		int shipIndex = 0;
		for(int i = 0; i<MenuModel.Instance.ships.ships.Count; i++){
			if(MenuModel.Instance.ships.ships[i].shipName == MenuModel.Instance.profiles.player.ShipName){
				shipIndex = i;
				break;
			}
		}	
		
		//IF SHIP INDEX < 5 -> BETTER SHIP MAY BE BUY IN STORE!
		if(shipIndex < 5){
			return true;
		}
		
		//IF ANY UPGRADE NOT BOUGHT - SHOW POPUP
		foreach(ShipModel.Upgrade upgrade in MenuModel.Instance.ships.ships[shipIndex].upgrades){
			if(!upgrade.Bought){
				return true;
			}
		}		

		return false;
	}
	// Update is called once per frame
	void Update () {
        backButtonCheck();
        okButtonCheck();		
	}
	
	public override void backButtonCheck()
    {

		// Going back to the career-mode panel is skipped when this panel is itself
		// mainController.mainMenu.
		if(back != null && back.Clicked == true && mainController.mainMenu != this)
        {
            back.Clicked = false;
			
			mainController.careerMode.show();
			hide();
        }
    }
	
	
	/// <summary>
	/// Polls every 0.1 s until no dialog is active, then fills and activates p once. Activating p
	/// runs its OnEnable, which raises isPopup again, so other waiting coroutines keep waiting.
	/// </summary>
	private System.Collections.IEnumerator showing(PopupDialog p, string text){
        bool showed = false;
        while (!showed)
        {
            if (!PopupDialog.isPopup)
            {
				if(p == popup){
					firstPopup = true;
				}else{
					firstPopup = false;
				}
				
                showed = true;
                p.text.text = text;
                p.Executive = this;
                p.gameObject.SetActiveRecursively(true);
            }
            yield return new WaitForSeconds(0.1f);
        }
	}
	 public void showEndPopup()
    {
        StartCoroutine(showing(popup2, "CONGRATULATIONS!\nALL EVENTS COMPLETED!"));
    }	
	
	 public void showPopup2()
    {
        StartCoroutine(showing(popup2, "NEW SHIP UNLOCKED!"));
    }
	 public void showPopup()
    {
        // nextCup is the entry after CupIndex, which confirm loads by name if the offer is
        // accepted.
        nextCup = MenuModel.Instance.career.cups[MenuModel.Instance.career.CupIndex+1];
		string text = string.Empty;
		
		if(firstPopupIndex == 0){
			nextCup = MenuModel.Instance.career.cups[MenuModel.Instance.career.CupIndex+1];
			text = "NEW EVENT UNLOCKED. WOULD YOU LIKE TO MOVE TO THIS EVENT NOW?";
		}else{
			text = "YOU SHOULD GET BETTER SHIP OR UPGRADES, WOULD YOU LIKE TO GO TO GARAGE?";
		}
		
        StartCoroutine(showing(popup, text));
    }
    /// <summary>
    /// Only a confirmation of popup has an effect; confirming popup2 changes nothing and the dialog
    /// just closes.
    /// </summary>
    public void confirm()
    {

		//confirm first popup action
		if(firstPopup){
			if(firstPopupIndex == 0){
				//CONFIRM - MOVE TO NEW CUP!
				MenuModel.Instance.career.loadCup(nextCup.name);
				// MenuMode 0 makes MainGarage open the career panel by itself whenever it is next
				// enabled.
				MenuModel.Instance.MenuMode = 0;
	
				this.hide();
				mainController.careerMode.show();
				
	        }else{
				//CONFIRM - MOVE TO GARAGE AND REPAIR SHIP!
				mainController.emulateGarageButton(true);
			}			
		}
		
		
    }

    public void deny()
    {

    }
}
