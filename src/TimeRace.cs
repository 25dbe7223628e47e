/*
 * Time-trial mode with one racer and time-trial HUD mode. Without a MenuModel it falls back to
 * fixed player names. endRace sums the player's lap times and stores a new best total and best lap
 * when they beat the record or none exists, setting the record flags. It then adds the bonus to
 * money and opens the stats menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeRace : RaceType
{
	public override void init ()
	{
		rivalsCount = 1;
		if(MenuModel.Instance)
		{
			laps = MenuModel.Instance.time.laps;
			playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
			MenuModel.Instance.playlist.playCurrent();
		}
		else
		{
			// Fallback names used when no MenuModel is present.
			playerName = new KeyValuePair<string, string>("TESTER", "Cyclone");
		}
	}
	
	public override int getStatsMenuIndex ()
	{
		if(Screen.width < Preloader.largeMenuScreenWidth)
		{
			return 5;
		}
		else
		{
			return 4;	
		}
	}
	
	public override void setDifficultLevel ()
	{
		foreach (IDiffSwitchable diff in Race.Instance.diffs) {
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.getCurrentDifficultLevel());
		}
	}
	
	public override void startRace ()
	{
		if(Race.Instance.Player.HUD != null)
		{
			Race.Instance.Player.HUD.setTimeTrialMode(true);
		}
	}
	
	public override void endRace ()
	{
		IShip player = Race.Instance.Player;
		TimeRaceModel model = MenuModel.Instance.time;
		TimeRaceModel.TimeTrack model2 = MenuModel.Instance.time.getRaceByName(model.CurrentRaceName);
		float raceTime = 0;
		foreach (float lapTime in player.LapAttr.LapTimes) {
			raceTime += lapTime;
		}
		// A BestTime of 0 means no record yet, so any finish stores its total.
		if(raceTime < model2.BestTime || model2.BestTime == 0)
		{
			model2.BestTime = raceTime;
			player.LapAttr.TimeRecord = true;
		}
		// LapAttr.BestLapTime is used as an index into LapTimes; for example, times 40.1, 38.7,
		// 39.0 with index 1 give 38.7.
		if(player.LapAttr.LapTimes[player.LapAttr.BestLapTime] < model2.BestLapTime || model2.BestLapTime == 0)
		{
			model2.BestLapTime = player.LapAttr.LapTimes[player.LapAttr.BestLapTime];
			player.LapAttr.LapTimeRecord = true;
		}
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		ResolutionManager._instance.createStatsMenu(getStatsMenuIndex());
	}
}
