/*
 * Switches menu screens by activating the object whose name equals the stage and deactivating all
 * the others. If no name matches, every screen is hidden.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public GameObject[] menuses;
	private string loadStage;
	

	void Start () {
		useGUILayout = false;
	}
	
	public void setStage(string stage){
		loadStage = stage;
		foreach(GameObject go in menuses){
			if(go.name == loadStage){
				go.SetActiveRecursively(true);
			} else {
				go.SetActiveRecursively(false);
			}
		}
		
	}
}
