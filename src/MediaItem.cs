/*
 * One playlist row: Awake points its checkbox's notifications at itemChecked by name, and
 * itemChecked forwards the new state and this item to MediaItemChecked subscribers.
 */
using UnityEngine;

public class MediaItem : MonoBehaviour {
	
	public delegate void MediaItemCheckHandler(MediaItem item, bool isChecked);
	public event MediaItemCheckHandler MediaItemChecked;
	
	public UICheckbox checkbox;
	public UILabel label;
	
	void Awake(){
		checkbox.eventReceiver = gameObject;
    	checkbox.functionName = "itemChecked";
	}
	
	public void itemChecked(bool isActive){
		if(MediaItemChecked != null){
			MediaItemChecked(this, isActive);
		}
	}
}
