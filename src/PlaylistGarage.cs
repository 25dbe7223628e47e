/*
 * Playlist panel holding references for a scrolling track list: start height, selector sprite,
 * drag panel and row prefab.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlaylistGarage : APanelGarage
{
	private List<UIButtonMessage> views = new List<UIButtonMessage>();
	public float startY = 210f;
	public UISlicedSprite selector;
	public UIDraggablePanel dragPanel;
	public UIButtonMessage prefabListElement;
	
	/// <summary>
	/// Pairs a track's resource name with the button that selects it.
	/// </summary>
	[Serializable]
	public class TrackLabel{
        public string resourceName;
        public MyButtonNGUI trackButton;
	}
	
	public void checkPlaylist(){
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void checkRandom(){
		Debug.Log("RANDOM");
	}

	private void selectItem(TrackLabel label){
	}
}
