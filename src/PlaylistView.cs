/*
 * Builds a scrolling list under dragPanel with one MediaItem row per enabled playlist entry, and
 * turns a row's check into a track change. It also moves the selector onto the checked row and
 * spring-scrolls the panel to it. firstUse lets the first check after checkPlaylist only highlight
 * the current track without restarting it; freeMediaItems destroys the rows again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaylistView : MonoBehaviour {
	public GameObject mediaItemPrefab;
	public UIDraggablePanel dragPanel;
	private List<MediaItem> mItems = new List<MediaItem>();
	public UISlicedSprite selector;
	
	public Vector3 position = new Vector3(-290, 110, 0);
	public Vector3 scale = new Vector3(50, 50, 1);
	
	private bool firstUse = true;
	
	private void checkPlaylist(){
		updateMediaItems();
		firstUse = true;
		foreach(MediaItem mediaItem in mItems){
			if(mediaItem.label.text == MenuModel.Instance.playlist.getCurrentItem().trackTitle)
				mediaItem.checkbox.isChecked = true;
		}	
	}
	
	public void updateMediaItems(){
		List<PlaylistModel.PlaylistItem> items = MenuModel.Instance.playlist.queue;
		
		// i follows the queue index so each row gets the right title, while posIndex counts only
		// enabled entries so rows stay packed: with A enabled, B disabled and C enabled, C uses
		// index 2 at slot 1.
		int i = 0;
		int posIndex = 0;
		foreach(PlaylistModel.PlaylistItem playItem in items){
			if(playItem.IsEnabled){
				GameObject j = NGUITools.AddChild(dragPanel.gameObject, mediaItemPrefab);
				MediaItem child = j.GetComponent<MediaItem>();
				setMediaItem(child, i, posIndex);
				posIndex++;
			}
			i++;
		}	
	}

	public void setMediaItem(MediaItem item, int index, int posIndex){
		Vector3 pos = position;
		// Rows go down 100 units per slot from position; slot 1 with the default y of 110 sits at
		// y 10.
		pos.y = position.y - posIndex * 100;
		
		item.transform.localPosition = pos;
		item.transform.localScale = scale;

		
		// A shared radioButtonRoot makes the checkboxes act as one group, so checking a row clears
		// the others.
		item.checkbox.radioButtonRoot = dragPanel.transform;
		item.label.text = MenuModel.Instance.playlist.queue[index].trackTitle;
		item.MediaItemChecked += new MediaItem.MediaItemCheckHandler(itemChecked);
		
		mItems.Add(item);	
	}
	
	private void itemChecked(MediaItem item, bool isActive){
		//set playlist
		if(isActive){
			//set playlist index
			if(firstUse){
				firstUse = false;
				selectItem(item, isActive);
			}else{
				// The first entry whose title matches the row's label becomes PlaylistIndex and
				// starts playing.
				for(int i = 0; i<MenuModel.Instance.playlist.queue.Count; i++){
					if(MenuModel.Instance.playlist.queue[i].trackTitle == item.label.text){
						MenuModel.Instance.playlist.PlaylistIndex = i;
						MenuModel.Instance.playlist.playCurrent();
						break;
					}
				}
				
				selectItem(item, isActive);
			}
		}else{
			selectItem(item, isActive);
		}
	}

	public void freeMediaItems(){
		foreach(MediaItem mItem in mItems){
			NGUITools.Destroy(mItem.gameObject);
		}
		
		mItems.Clear();
		Vector3 pos = selector.transform.position;
		pos.y += 500;
		selector.transform.position = pos;
	}
	
	private void selectItem(MediaItem item, bool isActive){
		if(isActive){
			
			item.label.color = Color.white;
			Vector3 pos = selector.transform.position;
			pos.y = item.label.transform.position.y;
			selector.transform.position = pos;
			pos = dragPanel.transform.localPosition;
			pos.x = 0;
			// Negating the selector's local y and adding 10 gives the scroll target: a selector at
			// -90 yields 100.
			pos.y = selector.transform.localPosition.y * -1 + 10;
			SpringPanel.Begin(
				dragPanel.gameObject, 
				pos,
				13f);
			
		}else{
			item.label.color = Color.gray;
		}
		
	}
	
}
