/*
 * Base for garage panels: show and hide switch the whole object on or off, and a clicked back
 * button returns to the shared main menu panel.
 */
using UnityEngine;

public abstract class APanelGarage: MonoBehaviour
{
	public static MenuGarage mainController;
	
	public MyButtonNGUI back;
	
	public virtual void show()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public virtual void hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void backButtonCheck()
	{
		// The check is skipped on the main menu panel itself, because that panel has nowhere to go
		// back to.
		if (back && back.Clicked && mainController.mainMenu != this) {
			back.Clicked=false;
			mainController.mainMenu.show();
			hide();
		}	
	}
}
