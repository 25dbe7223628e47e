/*
 * Deactivates the whole object tree on enable when the menu's ControlsIndex differs from
 * controllerIndex.
 */
using UnityEngine;

public class ControllerHelper : MonoBehaviour {
	public int controllerIndex = 0;
	
	void OnEnable () {
		if(MenuModel.Instance.properties.ControlsIndex != controllerIndex){
			gameObject.SetActiveRecursively(false);
		}
	}
}
