/*
 * Root controller of the menu scene. Start registers it as APanelGarage.mainController, hides
 * every panel except the main menu, shows career money and starts a random playlist track. Update
 * polls the shop, garage, link, achievements and quit inputs each frame. garageButtonOn and the
 * static lastPanel, which each panel sets when enabled, let the garage button toggle between the
 * garage and the panel it replaced. The quit question runs through the shared PopupDialog with
 * this object as its IExecution.
 */
using System.Collections;

using UnityEngine;

public class MenuGarage : MonoBehaviour, IExecution
{
    /// <summary>
    /// Static so panels can record themselves in OnEnable; showing it again is how the garage
    /// toggle and emulateGarageButton(false) restore the previous panel.
    /// </summary>
    public static APanelGarage lastPanel;
    public APanelGarage mainMenu;
    public APanelGarage careerMode;
    public APanelGarage singleRace;
    public APanelGarage timeTrial;
	
	//hidden panels
	public APanelGarage covox;
	public APanelGarage igition;
	public APanelGarage weldedex;
	public APanelGarage slope;
	public APanelGarage velocity;
	public APanelGarage vipo;
	public APanelGarage world;
	
	public APanelGarage options;
    public PlayerShipGarage garage;
	public APanelGarage shop;
	public GameObject playListButton;
    public MyButtonNGUI garageButton;
    /// <summary>
    /// True while the garage opened by the toggle is showing; the shop button clears it so the next
    /// garage press opens the garage.
    /// </summary>
    public bool garageButtonOn = false;
	public MyButtonNGUI facebookButton;
	public MyButtonNGUI shopButton;
	public MyButtonNGUI gameCenterButton;
	public MyButtonNGUI jujuGamesButton;
	public MyButtonNGUI jujuSiteButton;
	public MyButtonNGUI startButton;
	public UILabel money;
	public PrizeLabelCareer prizes;
	public GameObject sumUp;
	public StandingsCareer standings;
	public NewsChecker newsChecker;
	
	[SerializeField]
    public PopupDialog popup;

    // Use this for initialization
	void Start () {
        Debug.Log("GARAGE START");
        // Assigned before any panel is shown, because the panels' OnEnable handlers reach the
        // menu's buttons through mainController.
        APanelGarage.mainController = this;
        mainMenu.show(); 
        careerMode.hide();
        singleRace.hide();
        timeTrial.hide();
		
		//hidden panels
        covox.hide();
        igition.hide();
        weldedex.hide();
        slope.hide();
        velocity.hide();
        vipo.hide();
        world.hide();
		
        shop.hide();
        options.hide();
        garage.hide();
		
		//SET CAREER MONEY
		if(MenuModel.Instance.career.Money != 0)
			money.text = MenuModel.Instance.career.Money.ToString("$#,#");
		else
			money.text = "$0";
		// The branch above writes "$0" itself because "#,#" formats zero as an empty string;
		// 1234567 shows as "$1,234,567".
		MenuModel.Instance.career.MoneyViewer = money;
		
		// The main camera's AudioSource becomes the music source before a random track is selected
		// and played.
		MusicManager.Instance.setMusicSource(Camera.mainCamera.audio);
		MenuModel.Instance.playlist.selectRandom();
		MenuModel.Instance.playlist.playCurrent();		
    }

	public void hideAll()
    {
        mainMenu.hide();
        careerMode.hide();
        singleRace.hide();
        timeTrial.hide();
		
		//hidden pannels
        covox.hide();
        igition.hide();
        weldedex.hide();
        slope.hide();
        velocity.hide();
        vipo.hide();
        world.hide();
        shop.hide();
        options.hide();
        garage.hide();
		
		//hide buttons
		facebookButton.gameObject.SetActiveRecursively(false);
		shopButton.gameObject.SetActiveRecursively(false);
		gameCenterButton.gameObject.SetActiveRecursively(false);
		jujuGamesButton.gameObject.SetActiveRecursively(false);
		jujuSiteButton.gameObject.SetActiveRecursively(false);
		
		startButton.gameObject.SetActiveRecursively(false);
    }
	
    // Update is called once per frame
    void Update()
    {
		// Every panel is hidden before the shop is shown, and garageButtonOn is cleared so a later
		// garage press opens the garage instead of returning to lastPanel.
		if(shopButton.Clicked == true)
        {
            shopButton.Clicked = false;
            shop.hide();
            mainMenu.hide();
            careerMode.hide();
            singleRace.hide();
            timeTrial.hide();
			
			//hidden pannels
            covox.hide();
            igition.hide();
            weldedex.hide();
            slope.hide();
            velocity.hide();
            vipo.hide();
            world.hide();
            options.hide();
            garage.hide();
			
            shop.show();
            garageButtonOn = false;
        }
		
		checkQuickMenusesButton(garageButton, garage);
		
		if(facebookButton.Clicked == true)
        {
			facebookButton.Clicked = false;
			MenuModel.Instance.likeWeldedexOnFacebook();
		}
		if(jujuGamesButton.Clicked == true)
        {
            jujuGamesButton.Clicked = false;
            Application.OpenURL("http://studio.example/?page_id=9");
		}
			
		if(jujuSiteButton.Clicked == true)
        {
            jujuSiteButton.Clicked = false;
            Application.OpenURL("http://studio.example/news");
			
			// newsChecker is optional; when it is present, its tween is reset and the current news
			// is saved once the news page opens.
			if(newsChecker != null){
				newsChecker.resetTween();
				newsChecker.saveCurrentNews();
			}
		}
		
		if(gameCenterButton.Clicked == true)
        {
			gameCenterButton.Clicked = false;
			
			// Opens the game center's achievements.
			Social.ShowAchievementsUI();
		}
		
		// Each press starts another showing coroutine; they queue on PopupDialog.isPopup until
		// deny stops them.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)){
			showPopup();
		}
    }

    /// <summary>
    /// Toggles panel: when off, hides every panel and shows panel; when on, shows lastPanel again
    /// and hides panel.
    /// </summary>
    private void checkQuickMenusesButton(MyButtonNGUI button, APanelGarage panel)
    {
        if (button != null && button.Clicked == true)
        {
            button.Clicked = false;
            bool isOn = false;
            isOn = garageButtonOn;

            if (!isOn)
            {
				mainMenu.hide();
				careerMode.hide();
				singleRace.hide();
				timeTrial.hide();
				
				//hidden pannels
				covox.hide();
				igition.hide();
				weldedex.hide();
				slope.hide();
				velocity.hide();
				vipo.hide();
				world.hide();
				
				garage.hide();
				options.hide();
                shop.hide();
				
                panel.show();
                garageButtonOn = true;
            }
            else
            {
                lastPanel.show();
                panel.hide();
                garageButtonOn = false;
			}
        }
    }
	//When back to menu from LevelRaceQuick.
	public void emulateGarageButton(bool on){
		// Works like the toggle, but the state is given instead of flipped;
		// CareerPanelGarage.confirm passes true to open the garage.
		if(on){
			mainMenu.hide();
			careerMode.hide();
			singleRace.hide();
			timeTrial.hide();
			
			//hidden pannels
			covox.hide();
			igition.hide();
			weldedex.hide();
			slope.hide();
			velocity.hide();
			vipo.hide();
			world.hide();
			shop.hide();
			options.hide();
			
			garage.show();			
			garageButtonOn = true;
		}else{
			garageButtonOn = false;
			lastPanel.show();
			garage.hide();
		}
	}

    private System.Collections.IEnumerator showing()
    {
        bool showed = false;
        while (!showed)
        {
            // Waits in 0.1 s steps until no dialog is active, so this question never replaces
            // another.
            if (!PopupDialog.isPopup)
            {
                showed = true;
                popup.Executive = this;
                popup.text.text = "ARE YOU SURE YOU WANT TO QUIT THE GAME?";
                popup.gameObject.SetActiveRecursively(true);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
	
    private System.Collections.IEnumerator hiding()
    {
		// The dialog is closed and one more 0.1 s wait passes before the application quits.
		popup.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(0.1f);
		
        Application.Quit();
    }

    public PopupDialog Popup
    {
        get { return popup; }
        set { popup = value; }
    }

    public void showPopup()
    {
        StartCoroutine(showing());
    }

    public void confirm()
    {
		StartCoroutine(hiding());
    }

    public void deny()
    {
		// Drops the quit questions that further presses queued behind this one.
		StopAllCoroutines();
    }
}
