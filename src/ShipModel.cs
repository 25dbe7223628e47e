/*
 * Holds one ship's bought and unlock state, persisted in PlayerPrefs under keys built from
 * shipName, plus its upgrades with their own bought flags. init runs after deserialization: it
 * loads the saved flags and registers the ship with MenuModel's Percents list. It also names each
 * upgrade before that upgrade's own init, so the upgrade's keys are built correctly. Ships and
 * upgrades both feed the completion percentage through IGamePercent, with a ship weighing 3 and an
 * upgrade 1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShipModel : IGamePercent
{
	public string shipName;

	public bool unlocked;

	public int price;

	public bool bought;

	public bool isUsed;

	public int levelDecrease;

	public List<Upgrade> upgrades;

	private bool registered;

	public bool ignoreOnGamePercents;

	public void init()
	{
		// Saved values can only raise a flag, so a true set in the inspector is never cleared by a
		// saved 0.
		if(!unlocked)
			unlocked = (PlayerPrefs.GetInt(shipName + "UNLOCKED") == 1) ? true : false;
		
		if(!bought)
			bought = (PlayerPrefs.GetInt(shipName + "BOUGHT") == 1) ? true : false;
		
		register();
		
		foreach(Upgrade u in upgrades)
		{
			// Upgrade keys join the ship and upgrade names, so ShipName must be set before the
			// upgrade loads its flag.
			u.ShipName = shipName;
			u.init();
		}
	}
	
	public bool Bought 
	{ 
		get { return bought; }
		set 
		{ 
			bought = value; 
			if(bought)
				PlayerPrefs.SetInt(shipName + "BOUGHT", 1);
			else
				PlayerPrefs.SetInt(shipName + "BOUGHT", 0);
		}
	}
	
	public bool Unlocked 
	{ 
		get { return unlocked; }
		set 
		{ 
			unlocked = value; 
			if(unlocked)
				PlayerPrefs.SetInt(shipName + "UNLOCKED", 1);
			else
				PlayerPrefs.SetInt(shipName + "UNLOCKED", 0);
		}
	}
	
	public Upgrade getUpgradeByName(string name)
	{
		foreach(Upgrade u in upgrades)
		{
			if(u.name == name)
			{
				return u;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only the first upgrade with this name is tried. It is bought when career money covers the
	/// price and it is not yet bought; for example, 5000 money and a price of 3000 leave 2000.
	/// Otherwise the method returns false.
	/// </summary>
	public bool buyUpgradeByName(string name)
	{
		foreach(Upgrade u in upgrades)
		{
			if(u.name == name)
			{
				if(MenuModel.Instance.career.Money >= u.price && !u.Bought)
				{
					MenuModel.Instance.career.Money -= u.price;
					u.Bought = true;
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	public bool IsUsed
	{
		get{return isUsed;}
		set{isUsed=value;}
	}
	
	[System.Serializable]
	public class Upgrade : IGamePercent
	{
		public string name;
		
		public int price;
		
		public bool bought;
		
		protected string shipName;
		
		private bool registered;
		
		public bool ignoreOnGamePercents;
		
		public void init()
		{
			if(!bought)
				bought = (PlayerPrefs.GetInt(shipName + name + "BOUGHT") == 1) ? true : false;
			register();
		}
		
		public string ShipName 
		{
			get{return shipName;}
			set{shipName = value;}
		}
		
		public bool Bought
		{
			get{return bought;}
			set
			{
				bought = value;
				if(bought)
					PlayerPrefs.SetInt(shipName + name + "BOUGHT", 1);
				else
					PlayerPrefs.SetInt(shipName + name + "BOUGHT", 0);
			}
		}
		
		/// <summary>
		/// Upgrades have no separate unlock state, so Unlocked reads and writes the bought flag and
		/// its saved key.
		/// </summary>
		public bool Unlocked 
		{
			get{return bought;}
			set{Bought = value;}
		}
		
		public void register()
		{
			if(!registered)
			{
				MenuModel.Instance.Percents.Add(this);
				registered = true;
			}
		}
		
		public bool Registered
		{
			get{return registered;}
		}

		#region IGamePercent implementation
		public bool PercentAdd 
		{
			get
			{
				return bought;
			}
		}
		public int Weight
		{
			get
			{
				return 1;
			}
		}
		public int MaxWeight
		{
			get
			{
				return 1;
			}
		}
		public bool IgnoreObject
		{
			get{return ignoreOnGamePercents;}
		}
		#endregion
	}

	#region IGamePercent implementation
	/// <summary>
	/// The registered flag keeps repeated init calls from adding the ship to Percents more than
	/// once.
	/// </summary>
	public void register()
	{
		if(!registered)
		{
			MenuModel.Instance.Percents.Add(this);
			registered = true;
		}
	}
	public bool Registered
	{
		get{return registered;}
	}
	public bool PercentAdd 
	{
		get
		{
			return bought;
		}
	}
	public int Weight
	{
		get
		{
			return 3;
		}
	}
	public int MaxWeight
	{
		get
		{
			return 3;
		}
	}
	public bool IgnoreObject
	{
		get{return ignoreOnGamePercents;}
	}
	#endregion
}
