/*
 * Holds the track list. init initialises each track, which registers it for completion. Lookup by
 * trackLoadName returns null when no track matches, and unlockAll saves every track.
 */
using UnityEngine;

using System.Collections.Generic;


[System.Serializable]
public class RacesModel  {
	
	public List<TrackModel> races;
	
	public void init (){
		foreach(TrackModel o in races){
			o.init();	
		}
	}
		
	
	public TrackModel getRaceByName(string name){
		foreach( TrackModel o in races){
			if(o.trackLoadName == name){
				return o;	
			}
		}
		return null;
	}
	public void unlockAll(){
		foreach(TrackModel track in races){
			track.Unlocked=true;
		}
	}
}
