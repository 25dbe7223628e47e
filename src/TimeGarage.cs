/*
 * Time-trial track picker. OnEnable shows the main controller buttons and sets menu mode -1. It
 * then initialises the time model, selects the first unlocked track and marks locked views. Each
 * frame, Update handles the back button, loads the selected track on start, and switches selection
 * on clicks of unlocked tracks. showCurrentRaceInfo fills the record labels and then highlights
 * the matching view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeGarage : APanelGarage
{
	public UILabel bestTimeLabel;
	public UILabel bestLapTimeLabel;
	public UILabel lapsLabel;
	
	/// <summary>
	/// Null until an unlocked track is chosen; the start button does nothing while it is null.
	/// </summary>
	private TimeRaceModel.TimeTrack currentRace;
	
	[Serializable]
	public class TimeView
	{
		public string levelName;
		public MyButtonNGUI levelButton;
		public UISprite locked;
		public UISprite selected;
		public UISprite selectedBottom;
		
		public void setActive()
		{
			// A locked track shows its lock sprite and hides its bottom highlight.
			TrackModel race = MenuModel.Instance.races.getRaceByName(levelName);
			if(race.Unlocked)
			{
				locked.gameObject.SetActiveRecursively(false);
			}
			else
			{
				locked.gameObject.SetActiveRecursively(true);
				selectedBottom.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public List<TimeView> subviews = new List<TimeView>();
	
	void OnEnable()
	{
		APanelGarage.mainController.garageButton.gameObject.SetActiveRecursively(true);
		APanelGarage.mainController.playListButton.SetActiveRecursively(true);
		APanelGarage.mainController.startButton.gameObject.SetActiveRecursively(true);
		currentRace = null;
		if(MenuModel.Instance)
		{
			// -1 matches no case in RaceType.raceFactory, so the race built is a TimeRace.
			MenuModel.Instance.MenuMode = -1;
			MenuModel.Instance.time.init();
			foreach(TrackModel race in MenuModel.Instance.races.races)
			{
				if(race.Unlocked)
				{
					// The first unlocked track in the races list order becomes the initial
					// selection.
					currentRace = MenuModel.Instance.time.getRaceByName(race.trackLoadName);
					showCurrentRaceInfo();
					break;
				}
			}
			MenuGarage.lastPanel = this;
			foreach(TimeView view in subviews)
			{
				view.setActive();
			}
		}
	}
	
	void Update()
	{
		{	
			backButtonCheck();
			
			checkOkButton();
			
			foreach (TimeView view in subviews) {
				TrackModel track = MenuModel.Instance.races.getRaceByName(view.levelName);
				// The click flag is cleared only for unlocked tracks.
				if(view.levelButton.Clicked && track.Unlocked)
				{
					view.levelButton.Clicked = false;
					currentRace = MenuModel.Instance.time.getRaceByName(track.trackLoadName);
					showCurrentRaceInfo();
				}
			}
		}
	}
	
	private void checkOkButton()
	{
		if(APanelGarage.mainController.startButton)
		{
			if(APanelGarage.mainController.startButton.Clicked)
			{
				APanelGarage.mainController.startButton.Clicked = false;
				if(currentRace != null)
				{
					MenuModel.Instance.time.loadLevel(currentRace.trackLevelName);
				}
			}
		}
	}
	
	private void showCurrentRaceInfo()
	{
		if(currentRace != null)
		{
			// A best time of 0 means no record and shows zeros. Otherwise it shows minutes,
			// seconds and hundredths; for example, 83.456 s shows 01:23:45. The Minutes part drops
			// whole hours.
			if(currentRace.BestTime != 0)
			{
				TimeSpan ts = TimeSpan.FromSeconds(currentRace.BestTime);
				bestTimeLabel.text = String.Format("{0:00}:{1:00}:{2:00}", ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
			}
			else
			{
				bestTimeLabel.text = "00:00:00";
			}
			if(currentRace.BestLapTime != 0)
			{
				TimeSpan ts2 = TimeSpan.FromSeconds(currentRace.BestLapTime);
				bestLapTimeLabel.text = String.Format("{0:00}:{1:00}:{2:00}", ts2.Minutes, ts2.Seconds, ts2.Milliseconds / 10);
			}
			else
			{
				bestLapTimeLabel.text = "00:00:00";
			}
			lapsLabel.text = currentRace.Laps.ToString();
			
			selectCurrentRace();
		}
	}
	
	private void selectCurrentRace()
	{
		foreach (TimeView view in subviews) {
			// Views are matched on trackLevelName; only the match is highlighted and all others
			// are cleared.
			if(view.levelName == currentRace.trackLevelName)
			{
				view.selected.gameObject.SetActiveRecursively(true);
				view.selectedBottom.gameObject.SetActiveRecursively(true);
			}
			else
			{
				view.selected.gameObject.SetActiveRecursively(false);
				view.selectedBottom.gameObject.SetActiveRecursively(false);	
			}
		}
	}
}
