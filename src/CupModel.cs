/*
 * Describes one cup of races, with its unlock and pass state, stars and race position, each saved
 * through PlayerPrefs under keys built from the cup name. init loads the saved values and
 * registers the cup in MenuModel's completion list. There its IGamePercent members turn the stars
 * into a weighted score.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class CupModel : IGamePercent {
	public string name;
	public string labelName;
	public bool unlocked;
	public bool ignoreOnGamePercents;
	public bool passed;
	public int difficultLevel;
	
	public List<CupRace> races;
	
	public int[] moneyForPlace=new int[3];
	
	protected int raceIndex;
	public int stars;
	
	
	public List<string> unlockShipsList = new List<string>();
	
	
	[System.Serializable]
	
	public class CupRace {
		public string trackLevelName;
		public int laps=4;

		public int Laps{
			get{return laps;}
			set{
				laps=value;
				
			}
		}
	}
	
	public void init(){
		// A flag set true in the inspector stays true; the saved value can only switch it on.
		if(!unlocked){	
			unlocked = PlayerPrefs.GetInt(name+"CUPUNLOCKED") == 1 ? true : false ;
		}
		if(!passed){	
			passed = PlayerPrefs.GetInt(name+"CUPPASSED") == 1 ? true : false ;
		}
		register();
		stars = PlayerPrefs.GetInt(name+"STARS");
		// The RaceIndex key does not include the cup name, so all cups share one saved race
		// position.
		raceIndex = PlayerPrefs.GetInt("CUPRACEINDEX");
	}
	
	public bool Unlocked{
		get{return unlocked;}
		set{
			unlocked = value; 
			PlayerPrefs.SetInt(name+"CUPUNLOCKED",unlocked ? 1 : 0);
		}
	}
	
	public bool Passed{
		get{return passed;}
		set{
			
			passed = value; 
			PlayerPrefs.SetInt(name+"CUPPASSED",passed ? 1 : 0);
		}
	}
	
	public int RaceIndex{
		get{return raceIndex;}	
		set{
			raceIndex = value;
			PlayerPrefs.SetInt("CUPRACEINDEX",raceIndex);
		}
	}
	
	public int Stars{
		get{return stars;}
		set{
			stars = value;
			PlayerPrefs.SetInt(name+"STARS",stars);
		}
	}
	
	public void resetCup(){
		RaceIndex = 0;
		MenuModel.Instance.profiles.player.CareerPoints = 0;
		foreach(ProfileModel p in MenuModel.Instance.profiles.profiles){
			p.CareerPoints = 0;	
		}
	}
	
	public CupRace currentRace(){
		return races[RaceIndex];
	}
	
	
	/// <summary>
	/// Returns true when at least one listed ship went from locked to unlocked. Names that match no
	/// ship in MenuModel are skipped.
	/// </summary>
	public bool unlockShips(){
		bool shipUnlocked = false;
		foreach(string shipName in unlockShipsList){
			foreach(ShipModel ship in MenuModel.Instance.ships.ships){
				if(ship.shipName == shipName && !ship.Unlocked){
					shipUnlocked = true;
					ship.Unlocked = true;
				}
			}
		}
		return shipUnlocked;
	}
	
	protected bool registered;
	/// <summary>
	/// The registered flag keeps the cup from being added to Percents twice if init runs again.
	/// </summary>
	public void register(){
		if(!registered){
			MenuModel.Instance.Percents.Add(this);
			registered = true;
		}
	}
	
	
	public bool Registered{
		get{return registered;}
	}
	
	public bool PercentAdd{
		get{
			return passed;
		}
	}
	
	/// <summary>
	/// Fewer stars give a higher weight: 1 star gives 10, 2 give 5, 3 give 3 and any other count
	/// gives 0. This is scored against MaxWeight 10, and only while the cup is passed.
	/// </summary>
	public int Weight{
		get{
			if(stars == 3){
				return 3;
			} else if(stars == 2){
				return 5;
			} else if(stars == 1){
				return 10;
			} else {
				return 0;
			}
		}
	}
	
	public int MaxWeight{
		get{
			return 10;
		}
	}
	
	public bool IgnoreObject{
		get{return ignoreOnGamePercents;}	
	}
	
}
