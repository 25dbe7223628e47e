/*
 * Runs the settings panel: it reads the stored options from MenuModel.Instance.properties when
 * enabled and writes each change back as the player makes it. Cycling options (controls and
 * quality) are arrays of buttons of which one is visible at a time; clicking it hides it, advances
 * the stored index, and the matching check method wraps the index and shows the next button.
 * Toggles flip a property and redraw their sprite; sliders are compared each frame against cached
 * values so only actual changes are written.
 */
using UnityEngine;

public class SettingsGarage : APanelGarage {
	public MyButtonNGUI[] controlls;
	public MyButtonNGUI[] quality;
	public UISlider controlsSensitivity;
	public UISlider sound;
	public UISlider music;
	public MyButtonNGUI equalizer;
	public MyButtonNGUI sbs;
	public MyButtonNGUI unlockButton;
	
	public MyButtonNGUI soundsButton;
	public MyButtonNGUI musicButton;
	public MyButtonNGUI vibraButton;
	
	/// <summary>
	/// Last slider values written to the model; Update writes a slider only when it differs from
	/// its cached value.
	/// </summary>
	private float controlV;
	private float musicV;
	private float soundV;
	
	private void OnEnable() {
		foreach(MyButtonNGUI button in controlls) {
			button.gameObject.SetActiveRecursively(false);
		}		
		foreach (MyButtonNGUI button in quality) {
			button.gameObject.SetActiveRecursively(false);
		}	
		
		// Shows only the button for the stored choice; the stored indexes must be within the
		// controlls and quality arrays.
		controlls[MenuModel.Instance.properties.ControlsIndex].gameObject.SetActiveRecursively(true);
		quality[MenuModel.Instance.properties.QualityLevel].gameObject.SetActiveRecursively(true);
		
		checkEqualizerButton();
		checkVibraButton();
		checkSbsButton();
		
		checkControlButton();
		
		checkSoundsButton();
		checkMusicButton();
			
		sound.sliderValue = MenuModel.Instance.properties.SoundVolume;
		soundV = sound.sliderValue;
		
		music.sliderValue = MenuModel.Instance.properties.MusicVolume;
		musicV = music.sliderValue;

		// Sensitivity is kept per control scheme, so the slider reads the entry of the current
		// scheme.
		controlsSensitivity.sliderValue = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity;
		controlV = controlsSensitivity.sliderValue;
	}

	public override void backButtonCheck() {
		if (this.back) {
			if (this.back.Clicked) {
				// Back only works when another panel was recorded as lastPanel; otherwise the
				// click stays pending.
				if (MenuGarage.lastPanel != this) {
					this.back.Clicked = false;
					MenuGarage.lastPanel.show();
					this.hide();
				}
			}
		}
	}
	
	public override void hide() {
		this.gameObject.SetActiveRecursively(false);		
	}
	
	private void Update() {		
		backButtonCheck();
		
		checkUnlockButton();
		if (this.equalizer) {
			if (equalizer.Clicked) {
				equalizer.Clicked = false;
				MenuModel.Instance.properties.Equalizer = !MenuModel.Instance.properties.Equalizer;				
				checkEqualizerButton();
			}
		}
		
		if (vibraButton.Clicked) {
			vibraButton.Clicked = false;
			MenuModel.Instance.properties.Vibrations = !MenuModel.Instance.properties.Vibrations;				
			checkVibraButton();
		}
		
		if (this.sbs) {
			if (sbs.Clicked) {
				sbs.Clicked = false;
				MenuModel.Instance.properties.setMode3d(!MenuModel.Instance.properties.isMode3d());				
				checkSbsButton();
			}
		}	
		
		for(int i=0; i < controlls.Length; i++) {
			if (controlls[i].gameObject.active) {
				if (controlls[i].Clicked) {
					controlls[i].Clicked = false;					
					controlls[i].gameObject.SetActiveRecursively(false);									
					// The index is advanced here and wrapped in checkControlButton: with 3
					// schemes, index 2 becomes 3 and then 0.
					MenuModel.Instance.properties.ControlsIndex++;
					checkControlButton();
				}
			}
		}
		
		for(int i=0; i < quality.Length; i++) {
			if (quality[i].gameObject.active) {
				if (quality[i].Clicked) {
					quality[i].Clicked = false;
					quality[i].gameObject.SetActiveRecursively(false);									
					MenuModel.Instance.properties.QualityLevel++;
					checkQualityButton();
				}
			}
		}
		
		if (this.soundsButton) {
			if (this.soundsButton.Clicked) {
				this.soundsButton.Clicked = false;
				MenuModel.Instance.properties.IsSoundOn = !MenuModel.Instance.properties.IsSoundOn;	
				checkSoundsButton();
			}
		}
		
		if (this.musicButton) {
			if (this.musicButton.Clicked) {
				this.musicButton.Clicked = false;
				MenuModel.Instance.properties.IsMusicOn = !MenuModel.Instance.properties.IsMusicOn;	
				checkMusicButton();
			}
		}
		
		// Assigns the cached value and the property in one step, so the next frame sees no
		// difference until the slider moves again.
		if (sound.sliderValue != soundV) {
			MenuModel.Instance.properties.SoundVolume = soundV = sound.sliderValue;
		}	
		
		if (music.sliderValue != musicV) {
			MenuModel.Instance.properties.MusicVolume = musicV = music.sliderValue;
		}
		
		if (controlsSensitivity.sliderValue != controlV) {
			// Writes into the scheme chosen by ControlsIndex, so switching schemes keeps each
			// scheme's own sensitivity.
			MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity = controlV = controlsSensitivity.sliderValue;
		}
	}
	
	/// <summary>
	/// Sets the sprite to "_gs_ON" or "_gs_OFF"; the vibration, 3D, sound and music checks below
	/// follow the same pattern.
	/// </summary>
	private void checkEqualizerButton() {
		if (MenuModel.Instance.properties.Equalizer) {
			if (equalizer) {
				equalizer.GetComponent<UISprite>().spriteName = "_gs_ON";				
			}
		} else {
			if (equalizer) {
				equalizer.GetComponent<UISprite>().spriteName = "_gs_OFF";	
			}
		}
	}
	
	private void checkVibraButton() {
		if (MenuModel.Instance.properties.Vibrations) {
			if (vibraButton) {
				vibraButton.GetComponent<UISprite>().spriteName = "_gs_ON";				
			}
		} else {
			if (vibraButton) {
				vibraButton.GetComponent<UISprite>().spriteName = "_gs_OFF";	
			}
		}
	}
	
	private void checkSbsButton() {
		if (MenuModel.Instance.properties.isMode3d()) {
			if (sbs) {
				sbs.GetComponent<UISprite>().spriteName = "_gs_ON";				
			}
		} else {
			if (sbs) {
				sbs.GetComponent<UISprite>().spriteName = "_gs_OFF";	
			}
		}
	}
	
	private void checkSoundsButton() {
		if (MenuModel.Instance.properties.IsSoundOn) {
			if (soundsButton) {
				soundsButton.GetComponent<UISprite>().spriteName = "_gs_ON";
			}
		} else {
			if( soundsButton ) {
				soundsButton.GetComponent<UISprite>().spriteName = "_gs_OFF";
			}
		}
	}
	
	private void checkMusicButton() {
		if (MenuModel.Instance.properties.IsMusicOn) {
			if (musicButton) {
				musicButton.GetComponent<UISprite>().spriteName = "_gs_ON";
			}
		} else {
			if(musicButton) {
				musicButton.GetComponent<UISprite>().spriteName = "_gs_OFF";
			}
		}
	}
	
	private void checkControlButton() {
		// Wraps by the model's scheme count, then uses the index on the controlls buttons, so that
		// array needs at least as many entries as there are schemes.
		MenuModel.Instance.properties.ControlsIndex %= MenuModel.Instance.properties.controls.Count;
		
		controlls[MenuModel.Instance.properties.ControlsIndex].gameObject.SetActiveRecursively(true);
		
		float v = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity;
		// A sensitivity of 0 is shown as 0.5; the next Update then finds the slider different from
		// controlV and writes 0.5 into that scheme.
		if (v == 0) {
			v = 0.5f;
		}
		controlsSensitivity.sliderValue = v;
	}
	
	private void checkQualityButton() {
		// Wraps by the number of quality buttons: with 3 buttons, level 2 steps to 3 and becomes
		// 0.
		MenuModel.Instance.properties.QualityLevel %= quality.Length;
		quality[MenuModel.Instance.properties.QualityLevel].gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Marks every ship unlocked and bought, every race unlocked and every cup unlocked and passed.
	/// </summary>
	private void checkUnlockButton() {
		if (this.unlockButton) {
			if (this.unlockButton.Clicked) {
				this.unlockButton.Clicked = false;
				
				var model = MenuModel.Instance;
				foreach(var ship in model.ships.ships) {
					ship.Unlocked = true;
					ship.Bought = true;
				}
				
				foreach(var race in model.races.races) {
					race.Unlocked = true;
				}
				
				foreach(var cup in model.career.cups) {
					cup.Passed = true;
					cup.Unlocked = true;
				}
			}		
		}
	}
}
