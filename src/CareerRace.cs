/*
 * Career race mode. init takes the lap count from the career model and fixes the field at five
 * rivals, one name pair per stored profile. Difficulty is lowered by the current ship's
 * levelDecrease. endRace unlocks the cup's current track, adds place points to every profile whose
 * name matches a finishing ship, and moves the cup to its next race. It then adds the player's
 * bonus to money and opens the career stats menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CareerRace : RaceType
{
	public override void init ()
	{
		laps = MenuModel.Instance.career.laps;
		rivalsCount = 5;
		foreach(ProfileModel profile in MenuModel.Instance.profiles.profiles)
		{
			enemiesNames.Add(new KeyValuePair<string, string>(profile.profileName, profile.ShipName));
		}
		playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
		MenuModel.Instance.playlist.playCurrent();
	}
	
	public override int getStatsMenuIndex ()
	{
		// Narrow screens get stats menu 1 and wide screens get menu 0.
		if(Screen.width < Preloader.largeMenuScreenWidth)
		{
			return 1;
		}
		else
		{
			return 0;	
		}
	}
	
	public override void setDifficultLevel ()
	{
		// The level is lowered by the ship's levelDecrease and clamped into the list's range. For
		// example, index 2 with decrease 3 gives -1, which clamps to level 0.
		int ind = Mathf.Clamp(MenuModel.Instance.difficultModel.DifficultLevelIndex - MenuModel.Instance.ships.getCurrentShip().levelDecrease, 0, MenuModel.Instance.difficultModel.diffLevels.Count-1);
		foreach (IDiffSwitchable diff in Race.Instance.diffs) {
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.diffLevels[ind]);
		}
	}

	public override void startRace ()
	{
		if(Race.Instance.Player.HUD != null)
		{
			Race.Instance.Player.HUD.setTimeTrialMode(false);
		}
		addUpgrades(Race.Instance.Player);
	}

	public override void endRace ()
	{
		IShip player = Race.Instance.Player;
		CupModel cup = MenuModel.Instance.career.getCurrentCup();
		MenuModel.Instance.races.getRaceByName(cup.currentRace().trackLevelName).Unlocked = true;
		foreach (LapAttribute lap in Race.Instance.Queue) {
			// Profiles are matched by the ship object's name. A ship with no matching profile gets
			// null and earns nothing.
			ProfileModel profile = MenuModel.Instance.profiles.getProfileByProfileName(((Object)lap.ShipRef).name);
			if(profile != null)
			{
				profile.CareerPoints += getPoints(lap);
			}
		}
		cup.RaceIndex++;
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		ResolutionManager._instance.createStatsMenu(getStatsMenuIndex());
	}
	
	/// <summary>
	/// Places 1 to 4 earn 10, 7, 5 and 3 points, and every other place earns 0. CareerStats shows
	/// the same table.
	/// </summary>
	private int getPoints(LapAttribute attr)
	{
		switch (attr.getPlace())
		{
		case 1: return 10;
		case 2: return 7;
		case 3: return 5;
		case 4: return 3;
		default: return 0;
		}
	}
}
