/*
 * Career cup selection panel in the garage. When enabled, it hides the race-only controls, shows
 * career completion, and refreshes each cup's lock, star and selection sprites from the career
 * model. Update reacts to a click on an unlocked cup. If a career in another cup is running, it
 * stores that view in cSubview and asks through the popup, and confirm then loads the cup.
 * Otherwise it opens the cup's panel at once. The popup calls back through IExecution, and deny
 * leaves everything unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Menu.Model;
using UnityEngine;

public class CareerGarage : APanelGarage, IExecution
{
	[Serializable]
	public class CupView
	{
		public string dataCupName;
		public MyButtonNGUI button;
		public CareerPanelGarage panel;
		public UISprite selected;
		public UISprite selectedBottom;
		public UISprite locked;
		public UISprite[] stars;

		public void setStars()
		{
			CupModel model = MenuModel.Instance.career.getCupModelByName(dataCupName);
			foreach (UISprite star in stars)
			{
				star.gameObject.SetActiveRecursively(false);	
			}
			// At most one star sprite is lit, chosen by the count: 2 stars lights stars[1]. An
			// unpassed cup, or a count outside 1 to 3, leaves all stars hidden.
			if (model.Passed)
			{
				if (model.Stars == 1)
				{
					stars[0].gameObject.SetActiveRecursively(true);	
				}
				else if (model.Stars == 2)
				{
					stars[1].gameObject.SetActiveRecursively(true);	
				}
				else if (model.Stars == 3)
				{
					stars[2].gameObject.SetActiveRecursively(true);	
				}
			}			
		}
	}
	
	public UILabel career;
	public List<CupView> subviews = new List<CupView>();
	public PopupDialog popup;
	
	void OnEnable()
	{
		MenuGarage.lastPanel = this;
		mainController.sumUp.SetActiveRecursively(false);
		mainController.prizes.gameObject.SetActiveRecursively(false);
		mainController.garageButton.gameObject.SetActiveRecursively(true);
		mainController.playListButton.SetActiveRecursively(true);
		mainController.startButton.gameObject.SetActiveRecursively(false);
		mainController.standings.gameObject.SetActiveRecursively(false);
		// The model gives a fraction, so 0.425 shows as 42.5%.
		career.text = string.Format("{0:0.0}%", MenuModel.Instance.calculateCareerPercents() * 100);
		foreach (CupView view in subviews) {
			view.locked.gameObject.SetActiveRecursively(false);
			view.selectedBottom.gameObject.SetActiveRecursively(false);
			view.setStars();
			if (MenuModel.Instance.career.getCupModelByName(view.dataCupName).Unlocked) {
				// The cup of the running career is highlighted. In career mode its button is
				// marked clicked so the next Update opens it, and the loop stops there, so later
				// views are not refreshed in this pass.
				if (MenuModel.Instance.career.CareerStarted && 
					MenuModel.Instance.career.getCurrentCup().name == view.dataCupName) {
					view.selected.gameObject.SetActiveRecursively(true);
					view.selectedBottom.gameObject.SetActiveRecursively(true);
					if (MenuModel.Instance.MenuMode == MenuMode.CAREER)
					{
						view.button.Clicked = true;
						break;
					}
				}
				else {
					view.selected.gameObject.SetActiveRecursively(false);
					view.selectedBottom.gameObject.SetActiveRecursively(false);
				}
			}
			else {
				view.locked.gameObject.SetActiveRecursively(true);
				view.selected.gameObject.SetActiveRecursively(false);
			}
		}		
	}
	
	private CupView cSubview;
	
	void Update()
	{
		backButtonCheck();
		foreach (CupView view in subviews) {
			if (view.button.Clicked && MenuModel.Instance.career.getCupModelByName(view.dataCupName).Unlocked) {
				view.button.Clicked = false;
				// Picking a different cup while a career runs only stores the view and shows the
				// warning popup; confirm does the actual switch.
				if (MenuModel.Instance.career.CareerStarted && 
					MenuModel.Instance.career.getCurrentCup().name != view.dataCupName) {
					cSubview = view;
					popup.text.text = "YOU WILL LOSE YOUR PROGRESS IN A DIFFERENT LEAGUE.\nCONTINUE?";
					showPopup();
				}
				else {
					// The running cup itself is opened without reloading, so its progress is kept.
					if (!MenuModel.Instance.career.CareerStarted) {
						MenuModel.Instance.career.loadCup(view.dataCupName);
					}
					view.panel.show();
					hide();
				}
			}
		}
	}
			
	private IEnumerator showing()
	{
		bool showed = false;
		// Polls every 0.1 seconds until no other popup is open, then makes this panel the popup's
		// executive and shows it.
		while (!showed) {
			if (!PopupDialog.isPopup) {
				showed = true;
				popup.Executive = this;
				popup.gameObject.SetActiveRecursively(true);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void showPopup()
	{
		StartCoroutine(showing());
	}
	
	public void confirm()
	{
		// cSubview was set in Update just before the popup was shown.
		MenuModel.Instance.career.loadCup(cSubview.dataCupName);
		cSubview.panel.show();
		hide();
	}
	
	public void deny()
	{
	}
	
	public PopupDialog Popup
	{
		get {
			return popup;
		}
		set {
			popup = value;
		}
	}
}
