/*
 * Main menu panel that opens the career, single-race or time-trial panel when its button is
 * pressed, hiding itself, and shows the shop and social buttons while hiding the race controls.
 */
using UnityEngine;

public class MainGarage : APanelGarage {

    public MyButtonNGUI career;
	public MyButtonNGUI single;
	public MyButtonNGUI time;
	
	// Use this for initialization
	void OnEnable () {
		MenuGarage.lastPanel = this;
		
		mainController.garageButton.gameObject.SetActiveRecursively(false);
		mainController.playListButton.SetActiveRecursively(false);
	
		mainController.startButton.gameObject.SetActiveRecursively(false);
		
		mainController.facebookButton.gameObject.SetActiveRecursively(true);
		mainController.shopButton.gameObject.SetActiveRecursively(true);
		mainController.gameCenterButton.gameObject.SetActiveRecursively(true);
		mainController.jujuGamesButton.gameObject.SetActiveRecursively(true);
		mainController.jujuSiteButton.gameObject.SetActiveRecursively(true);

		// Setting Clicked here makes the next Update open the panel for the mode in MenuMode (0
		// career, 1 single, 2 time trial); any other value, such as -1, opens nothing.
		switch(MenuModel.Instance.MenuMode){
			case 0 :
				career.Clicked = true;
				break;
			case 1 :
				single.Clicked = true;
				break;
			case 2 :
				time.Clicked = true;
				break;
			default : break;
		}
    }
	
	// Update is called once per frame
	void Update () {
        
        if(career.Clicked == true)
        {
            career.Clicked = false;
            
            mainController.careerMode.show();
			hide();
        }
	
		if(single.Clicked == true)
        {
            single.Clicked = false;
            mainController.singleRace.show();

			hide();
        }
		
		if(time.Clicked == true)
        {
            time.Clicked = false;
			
            mainController.timeTrial.show();
			hide();
        }
	}
}
