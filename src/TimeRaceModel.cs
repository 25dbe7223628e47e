/*
 * Holds time-trial settings and per-track best times, saved in PlayerPrefs. loadLevel records the
 * track, copies its lap count, applies this mode's difficulty and sets MenuMode to modeID 2. It
 * then loads the Preloader scene, which reads CurrentRaceName.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TimeRaceModel
{
	protected string currentRaceName;
	
	public int modeID = 2;
	
	public int laps = 1;
	
	public int difficultLevel = 0;
	
	public List<TimeTrack> races;
	
	public void init()
	{
		foreach(TimeTrack t in races)
		{
			t.init();
		}
	}
	
	public string CurrentRaceName
	{
		get { return currentRaceName; }
		set { currentRaceName = value; }
	}
	
	public TimeTrack getRaceByName(string name)
	{
		foreach(TimeTrack s in races)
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
		// raceName must match a listed track, since a null result from getRaceByName would throw
		// when Laps is read.
		laps = getRaceByName(raceName).Laps;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = difficultLevel;
		MenuModel.Instance.MenuMode = modeID;

        MenuModel.Instance.career.MoneyViewer = null;
        Application.LoadLevel("Preloader");
	}
	
	[System.Serializable]
	public class TimeTrack
	{
		public string trackLevelName;
		public float bestTime;
		public float bestLapTime;
		/// <summary>
		/// The lap count comes from the inspector and is never saved, unlike the two times.
		/// </summary>
		public int laps = 4;
	
		public void init()
		{
			// Tracks with no saved time read 0.
			bestTime = PlayerPrefs.GetFloat(trackLevelName + "TIME");
			bestLapTime = PlayerPrefs.GetFloat(trackLevelName + "LAPTIME");
		}
	
		public float BestTime
		{
			get{return bestTime;}
			set
			{
				bestTime = value;
				PlayerPrefs.SetFloat(trackLevelName + "TIME", bestTime);
			}
		}
		
		public int Laps
		{
			get{return laps;}
			set{laps = value;}
		}
		
		public float BestLapTime
		{
			get{return bestLapTime;}
			set
			{
				bestLapTime = value;
				PlayerPrefs.SetFloat(trackLevelName + "LAPTIME", bestLapTime);
			}
		}
	}
}
