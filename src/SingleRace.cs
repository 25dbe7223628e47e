/*
 * Single race mode. Every used ship other than the player's becomes a rival named by its ship
 * name. The best finishing place is stored as the track's stars, with a record flag on
 * improvement. Bonus points go to career money before the stats menu opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRace : RaceType
{
	public override void init ()
	{
		laps = MenuModel.Instance.single.laps;
		foreach (ShipModel ship in MenuModel.Instance.ships.ships) {
			if(ship.IsUsed && ship.shipName != MenuModel.Instance.profiles.player.ShipName)
			{
				rivalsCount++;
				enemiesNames.Add(new KeyValuePair<string, string>(ship.shipName, ship.shipName));
			}
		}
		// The rival count includes the player; for example, four other used ships give 5.
		rivalsCount++;
		playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
		MenuModel.Instance.playlist.playCurrent();
	}
	
	public override int getStatsMenuIndex ()
	{
		// Narrow screens get stats menu 3 and wide screens get menu 2.
		if(Screen.width < Preloader.largeMenuScreenWidth)
		{
			return 3;
		}
		else
		{
			return 2;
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
			Race.Instance.Player.HUD.setTimeTrialMode(false);
		}
		addUpgrades(Race.Instance.Player);
	}

	public override void endRace ()
	{
		IShip player = Race.Instance.Player;
		SingleRaceModel model = MenuModel.Instance.single;
		SingleRaceModel.SingleTrack model2 = model.getRaceByName(model.CurrentRaceName);
		// This reads as (Stars 0 and place under 4) or place under Stars. A first top-three finish
		// sets the stars, and later only a better place replaces them; for example, stored 3 and
		// place 2 gives 2.
		if(model2.Stars == 0 && player.LapAttr.getPlace() < 4 || player.LapAttr.getPlace() < model2.Stars)
		{
			model2.Stars = player.LapAttr.getPlace();
			player.LapAttr.TimeRecord = true;
		}
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		ResolutionManager._instance.createStatsMenu(getStatsMenuIndex());
	}
}
