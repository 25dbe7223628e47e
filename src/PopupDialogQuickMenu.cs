/*
 * Dialog variant whose yes calls the assigned IQuickMenu's backToMenu before closing and whose no
 * only closes; QuickMenu must be set before yes can be pressed.
 */
using UnityEngine;

public class PopupDialogQuickMenu : PopupDialog
{
    protected IQuickMenu qMenu;

    // Update is called once per frame
    void Update()
    {
		if(yes != null &&  yes.Clicked == true)
        {
            qMenu.backToMenu();
            this.gameObject.SetActiveRecursively(false);
        }
		
		if(no != null && no.Clicked == true)
        {
            this.gameObject.SetActiveRecursively(false);
        }
		
    }

    public IQuickMenu QuickMenu
    {
        get { return qMenu; }
        set { qMenu = value; }
    }
}
