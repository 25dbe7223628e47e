/*
 * Runs the single-race setup panel: track choice, difficulty and lap count, stored in
 * MenuModel.Instance.single. When enabled it shows the main start buttons, records itself as
 * lastPanel, and selects the first unlocked race in the races list. Update lets the player pick
 * unlocked tracks, cycle difficulty and laps, and starts the chosen track when the main start
 * button is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleGarage : APanelGarage {
	public List<SingleView> subviews = new List<SingleView>();
	public MyButtonNGUI lapsButton;
	public MyButtonNGUI[] diffs;
	
	private TrackModel currentRace;
	
	private void OnEnable() {
		mainController.garageButton.gameObject.SetActiveRecursively(true);
		mainController.playListButton.SetActiveRecursively(true);
		mainController.startButton.gameObject.SetActiveRecursively(true);
		
		currentRace = null;		
		
		MenuModel.Instance.MenuMode = -1;
		
		// Settings and Shop return here through MenuGarage.lastPanel on back.
		MenuGarage.lastPanel = this;
		if (MenuModel.Instance != null) {
			MenuModel.Instance.single.init();
			
			// Takes the first unlocked race in list order; with none unlocked currentRace stays
			// null and the start button does nothing.
			foreach(var race in MenuModel.Instance.races.races) {
				if (race.Unlocked) {
					currentRace = race;
					selectCurrentRace();
					break;
				}
			}
			
			// Picks default rivals until the player changes one in EnemiesGarage; that choice then holds.
			if (!MenuModel.Instance.ships.enemiesChosen) MenuModel.Instance.ships.selectEnemies(4);
			
			foreach(var v in this.subviews) { 
				v.setStars();
			}			
			
			lapsButton.GetComponent<UILabel>().text = MenuModel.Instance.single.laps.ToString();
			
			foreach(MyButtonNGUI diff in diffs) {
				diff.gameObject.SetActiveRecursively(false);
			}
						
			// The visible difficulty button maps through diffLevelsIndexes to the level index used
			// by difficultModel.
			diffs[MenuModel.Instance.single.diffIndex].gameObject.SetActiveRecursively(true);
			MenuModel.Instance.difficultModel.DifficultLevelIndex = MenuModel.Instance.single.diffLevelsIndexes[MenuModel.Instance.single.diffIndex];
		}
	}
	
	private void Update() {		
		this.backButtonCheck();
		
		foreach(var v in this.subviews) {
			TrackModel item = MenuModel.Instance.races.getRaceByName(v.levelName);
			// A click on a locked track keeps its Clicked flag set and changes nothing.
			if (v.levelButton.Clicked && item.Unlocked) {
				v.levelButton.Clicked = false;
				this.currentRace = item;
				this.selectCurrentRace();				
			}
		}
		
		this.checkOkButton();
		this.checkDiffButton();
		this.checkLapsButton();
	}
	
	private void checkOkButton() {
		if (mainController.startButton) {
			if (mainController.startButton.Clicked) {
				mainController.startButton.Clicked = false;				
				
				if (this.currentRace != null) {
					MenuModel.Instance.single.loadLevel(this.currentRace.trackLoadName);
				}
			}
		}
	}
	
	private void checkDiffButton() {
		foreach(MyButtonNGUI diff in diffs) {
			if (diff) {
				if (diff.Clicked) {
					diff.Clicked = false;
					// Advances and wraps the difficulty: with 3 buttons, index 2 becomes 0; the
					// clicked button is hidden and the next one shown.
					MenuModel.Instance.single.diffIndex++;
					MenuModel.Instance.single.diffIndex %= diffs.Length;
					diff.gameObject.SetActiveRecursively(false);
					
					diffs[MenuModel.Instance.single.diffIndex].gameObject.SetActiveRecursively(true);
					
					MenuModel.Instance.difficultModel.DifficultLevelIndex = MenuModel.Instance.single.diffLevelsIndexes[MenuModel.Instance.single.diffIndex];					
				}
			}
		}
	}
	
	private void checkLapsButton() {
		if (this.lapsButton) {
			if (this.lapsButton.Clicked) {
				this.lapsButton.Clicked = false;
				// Cycles laps from 1 to 5: 5 % 5 + 1 gives 1, 3 % 5 + 1 gives 4.
				MenuModel.Instance.single.laps = MenuModel.Instance.single.laps % 5 + 1;
				this.lapsButton.GetComponent<UILabel>().text = MenuModel.Instance.single.laps.ToString();
			}
		}
	}
	
	private void selectCurrentRace() {
		foreach(var v in this.subviews) {
			// Matches on levelName against trackLoadName, so a subview's levelName must equal its
			// track's load name.
			if (v.levelName == currentRace.trackLoadName) {
				v.selected.gameObject.SetActiveRecursively(true);
				v.selectedBottom.gameObject.SetActiveRecursively(true);	
			} else {
				v.selected.gameObject.SetActiveRecursively(false);
				v.selectedBottom.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	[System.Serializable]
	public class SingleView {
		public string levelName;
		public MyButtonNGUI levelButton;
		public UISprite[] stars;
		public UISprite locked;
		public UISprite selected;
		public UISprite selectedBottom;
		
		/// <summary>
		/// Hides all star sprites and then shows one for the track's rating, or the lock for a
		/// locked track.
		/// </summary>
		public void setStars() {
			SingleRaceModel.SingleTrack race = MenuModel.Instance.single.getRaceByName(this.levelName);
			foreach(var s in this.stars) {
				s.gameObject.SetActiveRecursively(false);
			}
			
			if (MenuModel.Instance.races.getRaceByName(this.levelName).Unlocked) {
				this.locked.gameObject.SetActiveRecursively(false);
				// Each array entry is a separate star picture: 3 stars use stars[0], 2 use
				// stars[1], 1 uses stars[2]; 0 shows none.
				if (race.Stars == 3) {
					this.stars[0].gameObject.SetActiveRecursively(true);
				} else if (race.Stars == 2) {
					this.stars[1].gameObject.SetActiveRecursively(true);
				} else if (race.Stars == 1) {
					this.stars[2].gameObject.SetActiveRecursively(true);
				}
			} else {
				this.locked.gameObject.SetActiveRecursively(true);
				// A locked track also drops its bottom selection sprite.
				this.selectedBottom.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
