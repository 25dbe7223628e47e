/*
 * Turns touches over a GUITexture or GUIText into press and release notifications for an
 * IStartable observer and the buttonListener event. Update hit-tests every touch each frame and
 * passes the result to touched. Enabling or disabling the component always sends a release.
 */
using UnityEngine;

/**
 * Button class
 */

/**
 * Add button class to object with targetmodel component and GUIElement component
 */
[RequireComponent (typeof (GUIElement))]
public class Button : MonoBehaviour {
	private GUIElement element;
	public bool canDrag = false;
	
	public IStartable observer;
	
	private bool isTouched = false;
	
	public delegate void PressedHandler(object sender, bool isPressed);
	public event PressedHandler buttonListener;
	
	public void Awake(){
		useGUILayout = false;
		if(transform.guiTexture != null){
			element = transform.guiTexture;
		}else if(transform.guiText != null){
			element = transform.guiText;
		}

	}
	
	void OnDisable(){
		if(observer != null){
			observer.stop();
		}
		
		if(buttonListener != null){
			buttonListener(this, false);
		}
	}
	
	void OnEnable(){
		if(observer != null){
			observer.stop();
		}
		
		if(buttonListener != null){
			buttonListener(this, false);
		}
	}
	
	/**
	 * Check button coordinate
	 * @param isTouched button is touched at this moment
	 */
	private void touched(bool isTouched){
		// With canDrag false, an unchanged state still sends stop and a false event every frame,
		// so a held press is reported once and then released on the next frame.
		if(this.isTouched != isTouched){
			this.isTouched = isTouched;
			
			if(this.isTouched){
				if(observer != null){
					observer.start();
				}
				if(buttonListener != null){
					buttonListener(this, true);
				}
			}else{
				if(observer != null){
					observer.stop();
				}
				if(buttonListener != null){
					buttonListener(this, false);
				}
			}
		} else if(!canDrag){
			if(observer != null){
				observer.stop();
			}
			
			if(buttonListener != null){
				buttonListener(this, false);
			}
		}
	}
	
	void Update(){
		if(!element.enabled)
			return;
		
		// The first touch inside the element counts as a press and ends the check for that frame.
		foreach (Touch touch in Input.touches) {
			if(element.HitTest(touch.position)) {
				touched(true);
				return;
			}
		}
		
		touched(false);
	}
	
	public GUIElement Element {
		get {
			return element;
		}
		
		set {
			element = value;
		}
	}
}
