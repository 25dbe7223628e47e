/*
 * Yes/no dialog that hands a click to its executive's confirm or deny and then deactivates itself.
 * The static isPopup is raised on enable and cleared on disable, and callers poll it to wait for a
 * free dialog.
 */
using UnityEngine;

public class PopupDialog : MonoBehaviour{
	
	public MyButtonNGUI yes;
	public MyButtonNGUI no;
	public UILabel text;
	
	protected IExecution executive;
	
	public static bool isPopup = false;
	
	public IExecution Executive{
		get{return executive;}
		set{executive = value;}
	}
	
	void OnEnable (){
		isPopup = true;
		// Clicks left over from before the dialog opened are cleared.
		if(yes)yes.Clicked = false;
		if(no)no.Clicked = false;
	}
	
	void OnDisable (){
		isPopup = false;
	}
	
	void Update () {
		if(yes && yes.Clicked == true){
			yes.Clicked = false;
			
			if(executive != null)executive.confirm();
			
			gameObject.SetActiveRecursively(false);
		}
		
		if(no && no.Clicked == true){
			no.Clicked = false;
			
			if(executive != null)executive.deny();
			
			gameObject.SetActiveRecursively(false);
		}
		
	}
}
