/*
 * In-race pause and settings menu. show pauses the game and hides the HUD, and hide resumes the
 * game, shows the HUD again, and reapplies the equalizer and control side settings. While the
 * settings panel is open, Update turns button clicks and slider moves into changes on MenuModel
 * properties. Where it applies, it also pushes those changes straight to the player's movement
 * attribute. backToMenu returns to the preloader scene; in career mode it first records the
 * unfinished race with walkover points.
 */
using System.Collections;
using System.Collections.Generic;
using Menu.Model;
using UnityEngine;

public class QuickMenu : MonoBehaviour, IMenu, IQuickMenu
{	
	public GameObject settingsPanel;
	public PopupDialogQuickMenu popup;
	public MyButtonNGUI[] controlls;
	public UISlider controlsSensitivity;
	public UISlider sound;
	public UISlider music;
	public MyButtonNGUI soundButton;
	public MyButtonNGUI musicButton;
	public MyButtonNGUI equalizer;
	public MyButtonNGUI resumeButton;
	public MyButtonNGUI menuBackButton;
	public MyButtonNGUI vibraButton;
	private IHUD hud;
	
	private float controlV;
	private float musicV;
	private float soundV;
	
	/// <summary>
	/// Pausing sets the time scale to 0 and also disables every IAttribute on the AI ships and the
	/// player. The player's movement is toggled separately, and only while its rigidbody is not
	/// kinematic.
	/// </summary>
	private void pauseGame(bool pause)
	{
		if (pause) {
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = 1;	
		}		
		if (Race.Instance) {
			foreach (IShip ship in Race.Instance.ShipsList)
			{
				foreach(IAttribute attr in ship.GetComponents<IAttribute>())
				{
					attr.enabled = !pause;
				}				
			}
			foreach (IAttribute attr in Race.Instance.Player.GetComponents<IAttribute>())
			{
				attr.enabled = !pause;
			}	
			if (!Race.Instance.Player.rigidbody.isKinematic)
			{
				Race.Instance.Player.MoveAttr.setEnabled(!pause);
			}
		}			
	}
	
	private void Start()
	{
		hide();
	}
	
	/// <summary>
	/// Shows only the button for the stored control scheme, then syncs the sprites and sliders with
	/// the model. The cached slider values let Update tell real moves apart from this initial
	/// setup.
	/// </summary>
	private void OnEnable()
	{
		foreach (MyButtonNGUI quickButton in controlls)
		{
			quickButton.gameObject.SetActiveRecursively(false);	
		}
		controlls[MenuModel.Instance.properties.ControlsIndex].gameObject.SetActiveRecursively(true);
		checkEqualizerButton();
		checkControlButton();
		checkSoundsButton();
		checkMusicButton();
		checkVibraButton();
		sound.sliderValue = MenuModel.Instance.properties.SoundVolume;
		soundV = sound.sliderValue;
		music.sliderValue = MenuModel.Instance.properties.MusicVolume;
		musicV = music.sliderValue;
		controlsSensitivity.sliderValue = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity;
		controlV = controlsSensitivity.sliderValue;		
	}
	
	private void checkEqualizerButton()
	{
		if (MenuModel.Instance.properties.Equalizer) {
			equalizer.GetComponent<UISprite>().spriteName = "_gs_ON";
		}
		else {
			equalizer.GetComponent<UISprite>().spriteName = "_gs_OFF";
		}
	}
	
	private void checkControlButton()
	{
		// Wraps the index into range, so with 3 schemes, stepping from index 2 to 3 gives 0.
		MenuModel.Instance.properties.ControlsIndex = MenuModel.Instance.properties.ControlsIndex % MenuModel.Instance.properties.controls.Count;
		controlls[MenuModel.Instance.properties.ControlsIndex].gameObject.SetActiveRecursively(true);
		controlsSensitivity.sliderValue = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity;
	}
	
	private void checkSoundsButton()
	{
		if (MenuModel.Instance.properties.IsSoundOn) {
			soundButton.GetComponent<UISprite>().spriteName = "_gs_ON";
		}
		else {
			soundButton.GetComponent<UISprite>().spriteName = "_gs_OFF";
		}
	}
	
	private void checkMusicButton()
	{
		if (MenuModel.Instance.properties.IsMusicOn) {
			musicButton.GetComponent<UISprite>().spriteName = "_gs_ON";
		}
		else {
			musicButton.GetComponent<UISprite>().spriteName = "_gs_OFF";
		}				
	}
	
	private void checkResumeButton()
	{
		if (resumeButton.Clicked)
		{
			resumeButton.Clicked = false;
			// The resume button toggles between open and closed depending on whether the panel is
			// currently open.
			if (settingsPanel.active) {
				hide();
			}
			else {
				show();
			}
		}	
	}
	
	private void checkBackButton()
	{
		if (menuBackButton.Clicked)
		{
			menuBackButton.Clicked = false;
			popup.gameObject.SetActiveRecursively(true);
		}	
	}
	
	private void checkVibraButton()
	{
		if (MenuModel.Instance.properties.Vibrations) {
			if (vibraButton) {
				vibraButton.GetComponent<UISprite>().spriteName = "_gs_ON";
			}
		}
		else {
			if (vibraButton) {
				vibraButton.GetComponent<UISprite>().spriteName = "_gs_OFF";
			}
		}
		// Also pushes the vibration flag to the player ship, but only while a race with a player
		// exists.
		if (Race.Instance && Race.Instance.Player) {
			Race.Instance.Player.UseVibra = MenuModel.Instance.properties.Vibrations;
		}
	}
	
	void Update()
	{
		// While the back-to-menu popup is showing and the settings panel is closed, input here is
		// ignored.
		if (popup)
		{
			if (popup.gameObject.active && !settingsPanel.active) {
				return;
			}
		}
		checkResumeButton();
		if (settingsPanel.active) {
			checkBackButton();
			if (equalizer.Clicked) 
		    {
				equalizer.Clicked = false;	 
				MenuModel.Instance.properties.Equalizer = !MenuModel.Instance.properties.Equalizer;
				checkEqualizerButton();
			}
			// A click on the visible scheme button hides it and moves to the next scheme. The new
			// scheme's effective sensitivity is (Sensitivity + minSensitivityValue) *
			// controllerSensitivity().
			for (int i = 0; i < controlls.Length; i++) {
				if (controlls[i].gameObject.active && controlls[i].Clicked) 
			    {
					controlls[i].Clicked = false;	
					controlls[i].gameObject.SetActiveRecursively(false);
					MenuModel.Instance.properties.ControlsIndex += 1;       
					checkControlButton();
					if (Race.Instance.Player.MoveAttr != null) {
						Race.Instance.Player.MoveAttr.setControlType(MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].name,
			                (MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity + 
			                MenuModel.Instance.properties.minSensitivityValue) * MenuModel.Instance.properties.controllerSensitivity());
					}
				}
			}
			if (soundButton.Clicked) 
		    {
				soundButton.Clicked = false;	 
				MenuModel.Instance.properties.IsSoundOn = !MenuModel.Instance.properties.IsSoundOn;       
				checkSoundsButton();
			}
			if (musicButton.Clicked) 
		    {
				musicButton.Clicked = false;	 
				MenuModel.Instance.properties.IsMusicOn = !MenuModel.Instance.properties.IsMusicOn;       
				checkMusicButton();
			}
			if (vibraButton.Clicked) 
		    {
				vibraButton.Clicked = false;	 
				MenuModel.Instance.properties.Vibrations = !MenuModel.Instance.properties.Vibrations;       
				checkVibraButton();
			}
			// The model is written only when a slider differs from its cached value. The
			// assignment chain updates the cache and the model together.
			if (sound.sliderValue != soundV) {
				soundV = MenuModel.Instance.properties.SoundVolume = sound.sliderValue;
			}
			if (music.sliderValue != musicV) {
				musicV = MenuModel.Instance.properties.MusicVolume = music.sliderValue;
			}
			if (controlsSensitivity.sliderValue != controlV) {
				controlV = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity = controlsSensitivity.sliderValue;
				// The same sensitivity formula as for a scheme change is applied live to the
				// current control, if one exists.
				if (Race.Instance.Player.MoveAttr.Current != null) {
					Race.Instance.Player.MoveAttr.Current.Sensitivity = (MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity + 
		                MenuModel.Instance.properties.minSensitivityValue) * MenuModel.Instance.properties.controllerSensitivity();
				}
			}
		}
	}
	
	public void setHUD(IHUD hud)
	{
		this.hud = hud;
	}
	
	public IHUD HUD {
		get {
			return hud;
		}
		set {
			hud = value;
		}
	}
	
	/// <summary>
	/// The popup is closed and given a reference to this menu each time the panel opens or closes.
	/// </summary>
	public void show()
	{
		if (hud != null) {
			hud.hide();
		}
		settingsPanel.SetActiveRecursively(true);
		if (popup) {
			popup.gameObject.SetActiveRecursively(false);
			popup.QuickMenu = this;
		}
		pauseGame(true);
	}
	
	public void hide()
	{
		if (hud != null) {
			hud.show();
		}
		settingsPanel.SetActiveRecursively(false);
		if (popup) {
			popup.gameObject.SetActiveRecursively(false);
			popup.QuickMenu = this;
		}
		pauseGame(false);	
		// Every registered equalizer gets the current setting, and any equalizer without a ship is
		// bound to the race's player.
		bool eq = MenuModel.Instance.properties.Equalizer;
		foreach(IEqualizer equalizer in IEqualizer.equalizers)
		{
			if (equalizer.ship == null && Race.Instance) {
				equalizer.ship = Race.Instance.Player;
			}
			equalizer.UseEqualizer = eq;
		}
		if (Race.Instance) {
			// The HUD side follows the current control scheme's leftSide flag.
			Race.Instance.changeSide(MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].leftSide);
		}
	}
	
	public void backToMenu()
	{
		pauseGame(false);
		// Only career mode records the abandoned race; other modes just leave.
		if (MenuModel.Instance.MenuMode == MenuMode.CAREER) {
			setWalkover();
		}
		MenuModel.Instance.LoadMenu = true;
		Application.LoadLevel("Preloader");
	}       
	
	/// <summary>
	/// Unlocks the current race, gives each AI profile points for its current place, and advances
	/// the cup to its next race.
	/// </summary>
	private void setWalkover()
	{
		CupModel model = MenuModel.Instance.career.getCurrentCup();
		MenuModel.Instance.races.getRaceByName(model.currentRace().trackLevelName).Unlocked = true;
		int place = 1;
		foreach (LapAttribute attr in Race.Instance.Queue) {
			ProfileModel profile = MenuModel.Instance.profiles.getProfileByProfileName(attr.ShipRef.name);
			// A ship with no profile, or with the "Player" profile, is taken as the player, and
			// its place is kept. The player falls back to first place if no such ship is found.
			if (profile != null && profile.profileName != "Player") {
				profile.CareerPoints += getPoints(attr.getPlace());
			}
			else {
				place = attr.getPlace();
			}
		}
		// The player's profile receives the points for the place found in the loop.
		MenuModel.Instance.profiles.player.CareerPoints += getPoints(place);
		model.RaceIndex = model.RaceIndex + 1;
	}
	
	/// <summary>
	/// Places 1 to 4 earn 10, 7, 5 and 3 points. Any other place earns 0.
	/// </summary>
	private int getPoints(int place)
	{
		switch (place) {
			case 1:
				return 10;
			case 2:
				return 7;
			case 3:
				return 5;
			case 4:
				return 3;
		}
		return 0;
	}
}
