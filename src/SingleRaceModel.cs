/*
 * Holds single-race settings and per-track star ratings, saved under trackLevelName+STARS.
 * loadLevel records the chosen track, sets MenuMode to modeID 1 and loads the Preloader scene,
 * which reads CurrentRaceName to open the track.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SingleRaceModel
{
	protected string currentRaceName;

	public int modeID = 1;
	
	public int laps = 3;
	
	public int[] diffLevelsIndexes;
	
	public int diffIndex;
	
	public int lastRacePlace;
	
	public float lastTotalTime;
	
	public List<SingleTrack> races;
	
	public void init()
	{
		foreach(SingleTrack s in races)
		{
			s.init();
		}
	}
	
	public string CurrentRaceName
	{
        get { return currentRaceName; }
		set { currentRaceName = value; }
	}
	
	public SingleTrack getRaceByName(string name)
	{
		// Returns the first track whose scene name matches, or null.
		foreach(SingleTrack s in races)
		{
			if(s.trackLevelName == name)
			{
				return s;
			}
		}
		return null;
	}
	
	public void loadLevel(string raceName)
    {
		currentRaceName = raceName;
		MenuModel.Instance.MenuMode = modeID;

        MenuModel.Instance.career.MoneyViewer = null;
        Application.LoadLevel("Preloader");
	}
	
	[System.Serializable]
	public class SingleTrack
	{
		public string trackLevelName;
		public int stars;
	
		public void init()
		{
			// A track with no saved value reads 0 stars.
			stars = PlayerPrefs.GetInt(trackLevelName + "STARS");
		}
	
		public int Stars
		{
			get{return stars;}
			set
			{
				stars = value;
				PlayerPrefs.SetInt(trackLevelName + "STARS", stars);
			}
		}
	}
}
