/*
 * Holds career-mode progress: the cup list, money and the active cup, writing each setter's value
 * to PlayerPrefs so it survives restarts. init must run first; it reloads the saved fields and
 * initialises every cup. A cup is started by loadCup and then loadLevel, which copies laps and
 * difficulty from the current race and loads the preloader scene. unlockNextCup and the money
 * setters then apply race results.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CareerModel {
	
	public List<CupModel> cups = new List<CupModel>();
	
	
	public int modeID;
	
	/// <summary>
	/// Unlike the other state here, progress is never written to PlayerPrefs.
	/// </summary>
	protected float progress;
	public int money;
	protected int moneyFromStore;
	
	public int laps=1;
	protected bool careerStarted;
	protected int cupIndex;
	
	/// <summary>
	/// The label that displays money. loadLevel clears it before the scene changes.
	/// </summary>
	protected UILabel moneyViewer;
	
	
	protected bool wasAllEventAchievedShowed;
	
	public void init(){
		careerStarted = PlayerPrefs.GetInt("CAREERSTARTED") == 1 ? true : false ;
		money = PlayerPrefs.GetInt("CAREERMONEY");
		moneyFromStore = PlayerPrefs.GetInt("CAREERMONEYSTORE");
		cupIndex = PlayerPrefs.GetInt("CAREERCUPINDEX");
		
		wasAllEventAchievedShowed = PlayerPrefs.GetInt("ALLCUPSACHIEVED") == 1 ? true : false ;
		
		foreach(CupModel cup in cups){
			cup.init();
		}
	}
	
	public bool CareerStarted{
		get{return careerStarted;}
		set{
			careerStarted = value;
			PlayerPrefs.SetInt("CAREERSTARTED",careerStarted ? 1 : 0);
		}
	}
	
	
	public int CupIndex{
		get{return cupIndex;}
		set{
			cupIndex = value;
			PlayerPrefs.SetInt("CAREERCUPINDEX",cupIndex);
		}
	}
	
	public int Money{
		get{return money;}
		set{
			money = value;
			// The "#,#" format groups thousands, so 1500 shows as "$1,500". Zero would format to
			// an empty number, so any amount of zero or less displays "$0" while the stored value
			// stays as set.
			if(moneyViewer){
				if(money >0){
			
					moneyViewer.text = money.ToString("$#,#");
				} else {
					moneyViewer.text = "$0";
				}
			
			}
			PlayerPrefs.SetInt("CAREERMONEY",money);
		}
	}
	
	public int MoneyFromStore{
		get{return moneyFromStore;}
		set{
			// Only the change is added to money: if the stored value is 500 and the new value is
			// 800, the offset is 300 and money grows by 300.
			int offset = value - moneyFromStore;
			moneyFromStore = value;
			PlayerPrefs.SetInt("CAREERMONEYSTORE",moneyFromStore);
			Debug.Log("M "+money +" "+offset);
			Money = money + offset;
		}
	}
	
	
	public bool WasAllEventAchievedShowed{
		get{return wasAllEventAchievedShowed;}
		set{
			wasAllEventAchievedShowed = value;
			PlayerPrefs.SetInt("ALLCUPSACHIEVED",wasAllEventAchievedShowed ? 1 : 0);
		}
	}
	
	public float Progress{
		get{return progress;}
		set{
			progress = value;
		}
	}
	
	/// <summary>
	/// Returns a cup only while CareerStarted is true and null otherwise. resetCurrentCup,
	/// loadLevel and unlockNextCup use the result directly, so they need a started career.
	/// </summary>
	public CupModel getCurrentCup(){
		if(CareerStarted){
			return cups[CupIndex];
		} else {
			return null;
		}
	}
	
	public CupModel getCupModelByName(string name){
		foreach(CupModel cup in cups){
			if(cup.name == name){
				return cup;
			}	
		}
		return null;
	}
	
	/// <summary>
	/// If no cup has the given name, CupIndex keeps its previous value.
	/// </summary>
	public void setIndexCupByName(string name){
		for(int i=0;i<cups.Count;i++){
			if(cups[i].name == name){
				CupIndex = i;
				return;
			}	
		}
	}

	
	public void resetCurrentCup(){
		getCurrentCup().resetCup();
		CareerStarted = false;
		foreach(ProfileModel p in MenuModel.Instance.profiles.profiles){
			p.CareerPoints = 0;	
		}
		MenuModel.Instance.profiles.player.CareerPoints = 0;
	}
	
	public void loadCup(string name){
		// The index is set before CareerStarted, so getCurrentCup below returns the named cup.
		setIndexCupByName(name);
		CareerStarted = true;
		foreach(ProfileModel p in MenuModel.Instance.profiles.profiles){
			p.CareerPoints = 0;	
		}
		MenuModel.Instance.profiles.player.CareerPoints = 0;
		getCurrentCup().RaceIndex = 0;
		
	}
	
	
	public void loadLevel(){
		laps = getCurrentCup().currentRace().Laps;
		MenuModel.Instance.MenuMode = modeID;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = getCurrentCup().difficultLevel;
		
		// The label belongs to the scene being unloaded. Clearing it stops the Money setter from
		// writing to it afterwards.
		moneyViewer = null;
		Application.LoadLevel("Preloader");	
	}
	
	public bool unlockNextCup(){
		bool unlocked = false;
		// Clamp keeps the index in range: with 5 cups and cupIndex 4, nextIndex is 4, which is the
		// current cup itself.
		int nextIndex = Mathf.Clamp(cupIndex+1,0,cups.Count-1);
		// The next cup unlocks only when the current cup earned at least one star and the next one
		// is still locked. A true result means something changed.
		if(getCurrentCup().Stars > 0 && !cups[nextIndex].Unlocked){
			unlocked=true;
			cups[nextIndex].Unlocked = true;
		}
		
		return unlocked;
	}
	
	public UILabel MoneyViewer{
		get{return moneyViewer;}
		set{moneyViewer = value;}
	}

	public void unlockAll(){
		foreach(CupModel cup in cups){
			cup.Unlocked=true;
		}
	}


}
