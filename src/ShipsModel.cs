/*
 * Manages the garage ship list. shipIndex is the ship being browsed, while the profile's ShipName
 * is the chosen ship, and selectShip and makeSelectedCurrentShip copy between the two. It also
 * buys the browsed ship, marks rival ships and unlocks all ships.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShipsModel
{
	public List<ShipModel> ships = new List<ShipModel>();

	// Set once the player changes a rival in EnemiesGarage; until then default rivals are picked.
	public bool enemiesChosen;

	protected int shipIndex;

	public void init()
	{
		foreach(ShipModel s in ships)
		{
			s.init();
		}
	}

	public bool buyShip()
	{
		bool ok = false;
		// A ship is bought only when unlocked and affordable; the price comes off career money
		// before the bought flag is saved.
		if(getCurrentShip().Unlocked && MenuModel.Instance.career.Money >= getCurrentShip().price)
		{
			MenuModel.Instance.career.Money -= getCurrentShip().price;
			getCurrentShip().Bought = true;
			ok = true;
		}
		return ok;
	}
	
	public void selectShip()
	{
		MenuModel.Instance.profiles.player.ShipName = getCurrentShip().shipName;
	}
	
	public void makeSelectedCurrentShip()
	{
		// If no ship matches the profile name, shipIndex keeps its previous value.
		for(int i = 0; i < ships.Count; i++)
		{
			if(ships[i].shipName == MenuModel.Instance.profiles.player.ShipName)
			{
				shipIndex = i;
				break;
			}
		}
	}

	public ShipModel getCurrentShip()
	{
		return ships[shipIndex];
	}
	
	public ShipModel getSelectedShip()
	{
		foreach(ShipModel i in ships)
		{
			if(i.shipName == MenuModel.Instance.profiles.player.ShipName)
			{
				return i;
			}
		}
		return null;
	}
	
	public ShipModel getShipByName(string name)
	{
		foreach(ShipModel s in ships)
		{
			if(s.shipName == name)
			{
				return s;
			}
		}
		return null;
	}
	

	public int ShipIndex 
	{
		get { return shipIndex; }
		set { shipIndex = value; }
	}
	
	public void selectEnemies(int n)
	{
		// Rivals are the first ships in list order other than the player's: with ships A to E,
		// player B and n of 2, only A and C are used.
		int maxEnemies = Mathf.Clamp(n, 1, 4);
		int enemies = 0;
		
		for(int i = 0; i < ships.Count; i++)
		{
			if(ships[i].shipName == MenuModel.Instance.profiles.player.shipName || enemies == maxEnemies)
			{
				ships[i].IsUsed = false;
			}
			else
			{
				ships[i].IsUsed = true;
				enemies++;
			}
		}
	}
	
	public void unlockAll()
	{
		foreach(ShipModel s in ships)
		{
			s.Unlocked = true;
		}
	}
}
