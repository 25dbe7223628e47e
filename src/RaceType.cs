/*
 * Common base for race modes. It holds the lap count, the rival count and the name pairs that each
 * subclass fills in init. The race calls the abstract steps to set up, start, end, apply
 * difficulty and pick a stats menu. raceFactory picks the subclass from the menu mode. addUpgrades
 * applies the player's bought ship upgrades to the racing ship.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class RaceType
{
	protected int laps;
	protected int rivalsCount;
	/// <summary>
	/// Key is a profile or ship name and value is a ship name, as filled by the subclasses.
	/// </summary>
	protected KeyValuePair<string,string> playerName;
	protected List<KeyValuePair<string,string>> enemiesNames = new List<KeyValuePair<string, string>>();
	
	public abstract void init();
	
	public abstract int getStatsMenuIndex();
	
	public abstract void setDifficultLevel();
	
	public abstract void startRace();
	
	public abstract void endRace();
	
	/// <summary>
	/// Factory for RaceType classes.
	/// </summary>
	/// <returns>
	/// The factory.
	/// </returns>
	public static RaceType raceFactory()
	{
		// The default of 3 applies when no MenuModel exists. Any mode other than 0 or 1, including
		// 3 and the -1 set by TimeGarage, yields TimeRace.
		int menuMode = 3;
		if(MenuModel.Instance)
		{
			menuMode = MenuModel.Instance.MenuMode;
		}
		switch (menuMode)
		{
		case 0: return new CareerRace();
		case 1: return new SingleRace();
		case 2: return new TimeRace();
		default: return new TimeRace();
		}
	}
	
	public void addUpgrades(IShip playerShip)
	{
		// The ship model is looked up by the player's raw shipName field.
		ShipModel playerShipModel = MenuModel.Instance.ships.getShipByName(MenuModel.Instance.profiles.player.shipName);
		// A first pass sets AddAmmo before the second pass attaches any weapon.
		foreach (ShipModel.Upgrade upg in playerShipModel.upgrades) {
			if(upg.Bought && upg.name == "Ammo")
			{
				playerShip.WeaponAttr.AddAmmo = true;
			}
		}
		foreach (ShipModel.Upgrade upg in playerShipModel.upgrades) {
			if(upg.Bought)
			{
				if(upg.name == "Nitro")
				{
					playerShip.NitroAttr.setEnabled(true);
				}
				if(upg.name == "Autopilot")
				{
					playerShip.AutoAttr.setEnabled(true);
				}
				if(upg.name == "Rockets")
				{
					// Rockets use prefab 0 and Gun uses prefab 1. If both are bought, the later
					// one in upgrade order is set last.
					GameObject go = Object.Instantiate(Race.Instance.weaponsPrefabs[0]) as GameObject;
					playerShip.WeaponAttr.setWeapon(go.GetComponent<Weapon>());
				}
				else if (upg.name == "Gun")
				{
					GameObject go = Object.Instantiate(Race.Instance.weaponsPrefabs[1]) as GameObject;
					playerShip.WeaponAttr.setWeapon(go.GetComponent<Weapon>());
				}
				if(upg.name == "Armor")
				{
					// Each call multiplies again, so applying this twice to one ship compounds the
					// armour factor.
					playerShip.EnergyAttr.normalMultiplier *= playerShip.EnergyAttr.MK2Multiplier;
				}
			}
		}
	}
	
	public int Laps
	{
		get {
			return this.laps;
		}
	}
	
	public int RivalsCount
	{
		get {
			return this.rivalsCount;
		}
		set {
			rivalsCount = value;
		}
	}
	
	public List<KeyValuePair<string,string>> EnemiesNames
	{
		get {
			return this.enemiesNames;
		}
		set {
			enemiesNames = value;
		}
	}
	
	public KeyValuePair<string,string> PlayerName
	{
		get {
			return this.playerName;
		}
		set {
			playerName = value;
		}
	}
}
