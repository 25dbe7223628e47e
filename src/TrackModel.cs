/*
 * One track entry whose unlock flag is saved under trackLoadName plus "UNLOCKED". Once init has
 * registered it with MenuModel, it counts as 1 of 1 toward completion while unlocked.
 */
using UnityEngine;






[System.Serializable]
public class TrackModel : IGamePercent {
	
	public string trackLoadName;
	public string trackName;
	public bool unlocked;
	public bool ignoreOnGamePercents;
	
	protected bool registered;
	
	
	public void init(){
		// A flag set true in the inspector stays true; the saved value can only switch it on.
		if(!unlocked){
			unlocked = PlayerPrefs.GetInt(trackLoadName+"UNLOCKED") == 1 ? true : false ;
		}
		
		register();
	}
	
	public bool Unlocked{
		get{return unlocked;}
		set{
			unlocked = value; 
			PlayerPrefs.SetInt(trackLoadName+"UNLOCKED",unlocked ? 1 : 0);
		}
	}
	
	
	
	
	public void register(){
		if(!registered){
			MenuModel.Instance.Percents.Add(this);
			registered=true;
		}
	}
	
	
	public bool Registered{
		get{return registered;}
	}
	
	public bool PercentAdd{
		get{
			return unlocked;
		}
	}
	
	public int Weight{
		get{
			return 1;
		}
	}
	
	public int MaxWeight{
		get{
			return 1;
		}
	}
	
	public bool IgnoreObject{
		get{return ignoreOnGamePercents;}	
	}
	
	
}
