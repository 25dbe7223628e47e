/*
 * Keeps the music queue and the current track index. Each track can be enabled, with that state
 * saved in PlayerPrefs, and playCurrent hands the current clip to MusicManager when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaylistModel {
	
	public int playlistIndex;	
	
	
	public List<PlaylistItem> queue = new List<PlaylistItem>();
	
	
	
	[System.Serializable]
	
	public class PlaylistItem {
		public AudioClip resource;
		
		public string trackTitle;
		public bool isEnabled;
		
		public float frequencyMin=10000;
		public float frequencyMax=40000;
		
		/// <summary>
		/// An item enabled in the inspector stays enabled; otherwise the saved flag decides. The
		/// key ending in "HIDDEN" holds the enabled state, and the setter writes it back.
		/// </summary>
		public void init(){
			if(!isEnabled){
				IsEnabled = PlayerPrefs.GetInt(trackTitle+"HIDDEN") == 1 ? true : false ;
			}
		}
		
		public bool IsEnabled{
			get{return isEnabled;}
			set{
				isEnabled = value;
				PlayerPrefs.SetInt(trackTitle+"HIDDEN", isEnabled ? 1 : 0);
			}
		}
	}

	public void init (){
		playlistIndex = PlayerPrefs.GetInt("PLAYLISTINDEX");
		foreach(PlaylistItem item in queue){
			item.init();	
		}
	}
	
	public void selectRandom(){
		List<int> enabled = new List<int>();
		for(int i=0;i<queue.Count;i++){
			if(queue[i].IsEnabled){
				enabled.Add(i);
				
			}
		}
		
		
		// Takes whole seconds since startup modulo the number of enabled tracks. With enabled
		// indices [0,2,5] at 7.9 s, 7 % 3 = 1 picks index 2. The result goes to the field, so it
		// is not saved.
		playlistIndex = enabled[(int)(Time.realtimeSinceStartup) % enabled.Count] ;	
	}
	
	public int PlaylistIndex{
		get{return playlistIndex;}
		set{
			playlistIndex = value;
			PlayerPrefs.SetInt("PLAYLISTINDEX",playlistIndex);
		}
	}
	
	public PlaylistItem getCurrentItem(){
		return queue[playlistIndex];	
	}
	
	public void playCurrent(){
		if(MusicManager.Instance){
			MusicManager.Instance.getMusicSource().Stop();
			MusicManager.Instance.getMusicSource().clip=null;
			MusicManager.Instance.getMusicSource().clip = getCurrentItem().resource;
			MusicManager.Instance.getMusicSource().Play();
		}
	}
	
}
