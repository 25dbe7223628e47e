/*
 * Runs the ship garage: browsing ships left and right, buying or selecting the shown ship, and
 * buying upgrades for it, all against the shared MenuModel.Instance.ships state. Update polls each
 * button's Clicked flag every frame and clears it before acting. Every change to the browsed ship
 * goes through checkCurrentShip, which redraws the ship info, the buy, select and locked markers,
 * and then the upgrade rows. Purchases are two-step: a show method starts the showing coroutine,
 * which records in index what the dialog is for, and the dialog later calls confirm, which acts on
 * that index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerShipGarage : APanelGarage, IExecution {
	public MyButtonNGUI leftSelectButton;
	public MyButtonNGUI rightSelectButton;
	
	public MyButtonNGUI buyButton;
	public MyButtonNGUI selectButton;
	
	public UISprite lockedSprite;
	public UISprite ptaszek;

	public PlayerShipSelector shipSelector;
	
	public List<ShipView> shipViews;
	public List<UpgradeView> views;
	
	public PopupDialog popup;
	public PopupDialog popup2;
	
	/// <summary>
	/// The ship being browsed, copied from the model by checkCurrentShip; the upgrade checks,
	/// showPopup and confirm all read it.
	/// </summary>
	private ShipModel currentShip;
	
	/// <summary>
	/// Chooses what confirm does, set by showing when a dialog opens: 0 buys the upgrade in cView,
	/// 1 buys the ship, 2 goes to the shop, -1 (the popup2 dialog) selects the ship.
	/// </summary>
	private int index;
	/// <summary>
	/// Upgrade row picked in checkUpgradesBuy, kept so that showPopup and a later confirm act on
	/// the same upgrade.
	/// </summary>
	private UpgradeView cView;
	
	private void OnEnable() {
		currentShip = null;
		
		mainController.garageButton.gameObject.SetActiveRecursively(false);
		mainController.playListButton.SetActiveRecursively(false);
		mainController.startButton.gameObject.SetActiveRecursively(false);
		mainController.standings.gameObject.SetActiveRecursively(false);
		mainController.prizes.gameObject.SetActiveRecursively(false);
		mainController.sumUp.SetActiveRecursively(false);
		
		// Resets browsing to the player's selected ship, so the panel always opens on it rather
		// than on the last ship browsed.
		MenuModel.Instance.ships.init();
		MenuModel.Instance.ships.makeSelectedCurrentShip();
		checkCurrentShip();
	}
	
	private void Update() {
		backButtonCheck();
		
		checkLeftButton();
		checkRightButton();
		checkUpgradesBuy();
		
		checkBuyButton();
		checkSelectButton();
	}
	
	/// <summary>
	/// Leaves the garage through the main controller; hide then plays the selector animations if
	/// needed.
	/// </summary>
	public override void backButtonCheck() {
		if (this.back) {
			if (this.back.Clicked) {
				back.Clicked = false;
				mainController.emulateGarageButton(false);
			}
		}
	}
	
	public override void hide() {
		if (this.gameObject.active) {
			// When the player browsed away from the selected ship, the browsed ship slides out and
			// the selected one slides back in, so the 3D selector matches the selection after the
			// panel closes.
			if (MenuModel.Instance.ships.getSelectedShip() != MenuModel.Instance.ships.getCurrentShip()) {
				shipSelector.disappearLeft(MenuModel.Instance.ships.getCurrentShip().shipName);
				shipSelector.appearLeft(MenuModel.Instance.ships.getSelectedShip().shipName );
			}
		}
		this.gameObject.SetActiveRecursively(false);
	}
	
	private void checkBuyButton() {
		if (this.buyButton) {
			if (this.buyButton.Clicked) {
				this.buyButton.Clicked = false;
				
				this.showPopup2();
			}
		}
	}
	
	private void checkSelectButton() {
		if (this.selectButton) {
			if (this.selectButton.Clicked) {
				this.selectButton.Clicked = false;
				MenuModel.Instance.ships.selectShip();
				checkCurrentShip();
			}
		}
	}
	
	private void checkLeftButton() {
		if (this.leftSelectButton) {
			if (this.leftSelectButton.Clicked) {
				this.leftSelectButton.Clicked = false;
				
				// The outgoing animation is started before ShipIndex changes, because
				// getCurrentShip must still return the old ship here.
				shipSelector.disappearLeft(MenuModel.Instance.ships.getCurrentShip().shipName);
				int index = MenuModel.Instance.ships.ShipIndex;
				index--;
				// Wraps to the end: with 4 ships, index 0 steps to -1 and becomes 3.
				if (index < 0) {
					index = MenuModel.Instance.ships.ships.Count - 1;
				}
				MenuModel.Instance.ships.ShipIndex = index;
				shipSelector.appearLeft(MenuModel.Instance.ships.getCurrentShip().shipName);
				checkCurrentShip();
			}			
		}		
	}
	
	private void checkRightButton() {
		if (this.rightSelectButton) {
			if (this.rightSelectButton.Clicked) {
				this.rightSelectButton.Clicked = false;
				
				shipSelector.disappearRight(MenuModel.Instance.ships.getCurrentShip().shipName);
				int index = MenuModel.Instance.ships.ShipIndex;
				index++;
				// Wraps to the start: with 4 ships, index 3 steps to 4 and becomes 0.
				if (index >= MenuModel.Instance.ships.ships.Count) {
					index = 0;
				}
				MenuModel.Instance.ships.ShipIndex = index;
				shipSelector.appearRight(MenuModel.Instance.ships.getCurrentShip().shipName);
				checkCurrentShip();
			}			
		}		
	}	
	
	/// <summary>
	/// Redraws the panel for the browsed ship; called after every browse, select or ship purchase.
	/// </summary>
	private void checkCurrentShip() 
	{
		Debug.Log("CHECK CURRENT SHIP");
		currentShip = MenuModel.Instance.ships.getCurrentShip();
		foreach(ShipView view in shipViews) {
			view.shipInfo.SetActiveRecursively(false);
			// The "$#,#" format groups thousands, so 12500 shows as "$12,500"; a price of 0 shows
			// as "$" alone.
			view.shipPrice.text = currentShip.price.ToString("$#,#");
			
			buyButton.gameObject.SetActiveRecursively(false);
			selectButton.gameObject.SetActiveRecursively(false);
			lockedSprite.gameObject.SetActiveRecursively(false);
			ptaszek.gameObject.SetActiveRecursively(false);
			
			// Only the row whose shipName matches the browsed ship is shown; for an owned ship its
			// price and upgrade prices stay hidden.
			if (view.shipName == currentShip.shipName) {
				view.shipInfo.SetActiveRecursively(true);
				if (currentShip.Bought) {
					view.upgradesPrices.SetActiveRecursively(false);
					view.shipPrice.gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		// Exactly one of the locked sprite, the buy button or the select button ends up visible:
		// locked wins, then not bought shows buy, otherwise select.
		if (!currentShip.Unlocked) {
			lockedSprite.gameObject.SetActiveRecursively(true);
		} else {
			if (!currentShip.Bought) {
				buyButton.gameObject.SetActiveRecursively(true);
			} else {
				selectButton.gameObject.SetActiveRecursively(true);
			}
		}
		
		// This marker shows when the browsed ship is also the selected one.
		if (MenuModel.Instance.ships.getSelectedShip().shipName == currentShip.shipName) {
			ptaszek.gameObject.SetActiveRecursively(true);			
		}
		
		checkUpgrades();
	}
	
	private void checkUpgrades() 
	{
		Debug.Log("CHECK UPGRADES");
		// An owned ship shows owned upgrades greyed with the owned marker and the rest white with
		// a price; a ship not yet owned shows every price with greyed buttons.
		if (currentShip.Bought) 
		{
			foreach(UpgradeView view in views) {
				var up = currentShip.getUpgradeByName(view.upgradeName);
				view.upgradePrice.text = up.price.ToString("$#,#");
				if (up.Bought) {
					view.upgradePrice.gameObject.SetActiveRecursively(false);
					view.owned.gameObject.SetActiveRecursively(true);
					view.upgradeButton.GetComponent<UISprite>().color = Color.gray;
					view.upgradeButton.GetComponent<UIButton>().defaultColor = Color.gray;
				} else {
					view.upgradeButton.GetComponent<UISprite>().color = Color.white;
					view.upgradeButton.GetComponent<UIButton>().defaultColor = Color.white;					
					
					view.owned.gameObject.SetActiveRecursively(false);
					view.upgradePrice.gameObject.SetActiveRecursively(true);
				}			
			}
		} else 
		{
			foreach(UpgradeView view in views) {
				var up = currentShip.getUpgradeByName(view.upgradeName);
				view.upgradePrice.text = up.price.ToString("$#,#");
				view.upgradePrice.gameObject.SetActiveRecursively(true);
				view.owned.gameObject.SetActiveRecursively(false);
				view.upgradeButton.GetComponent<UISprite>().color = Color.gray;
				view.upgradeButton.GetComponent<UIButton>().defaultColor = Color.gray;				
			}
		}
	}
	
	private void checkUpgradesBuy() {
		foreach(UpgradeView view in views) {
			if (view.upgradeButton.Clicked) {
				view.upgradeButton.Clicked = false;
		
				// Upgrade clicks are ignored for a ship not yet owned and for upgrades already
				// owned; otherwise the row is kept in cView and the purchase dialog opens.
				if (currentShip.Bought) {
					if (!currentShip.getUpgradeByName(view.upgradeName).Bought) {						
						this.cView = view;
						showPopup();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits until no dialog is open, checking every 0.1 s, then fills in and shows dialog p with
	/// this panel as its executive, so a queued dialog such as showPopup4 after a failed purchase
	/// opens only once the previous one has closed.
	/// </summary>
	private IEnumerator showing(PopupDialog p, string text) {
		bool showed = false;
		while(!showed) {
			if (!PopupDialog.isPopup) {
				// The action is taken from the exact message text, so changing the text in
				// showPopup2 or showPopup4 without changing it here turns that dialog into an
				// upgrade purchase (index 0).
				if (p == this.popup) {
					if (text == "ARE YOU SURE YOU WANT TO BUY THIS SHIP?") {
						this.index = 1;
					} else if (text == "YOU DON'T HAVE ENOUGH FUNDS. DO YOU WANT TO BUY MORE?") {
						this.index = 2;
					} else {
						this.index = 0;
					}
				} else {
					this.index = -1;
				}
				showed = true;
				p.text.text = text;
				p.Executive = this;
				p.gameObject.SetActiveRecursively(true);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void showPopup2() {
		string text = "ARE YOU SURE YOU WANT TO BUY THIS SHIP?";
		StartCoroutine(showing(popup, text));
	}
	
	public void showPopup3() {
		string text = "NEW SHIP ACQUIRED";
		StartCoroutine(showing(popup2, text));	
	}	
	
	public void showPopup4() {
		string text = "YOU DON'T HAVE ENOUGH FUNDS. DO YOU WANT TO BUY MORE?";
		StartCoroutine(showing(popup, text));
	}
	
	public void showPopup() {	
		string text = "DO YOU WANT TO BUY THE " + cView.upgradeName + " FOR " + this.currentShip.getUpgradeByName(cView.upgradeName).price.ToString("$#,#");		
		StartCoroutine(showing(popup, text));		
	}
	
	/// <summary>
	/// Called from the dialog on acceptance; acts on the index recorded when the dialog opened.
	/// </summary>
	public void confirm() {
		if (this.index == 0) {
			// A failed upgrade purchase opens the not-enough-funds dialog instead of updating the
			// row.
			bool res = this.currentShip.buyUpgradeByName(cView.upgradeName);
			if (res) {
				cView.upgradePrice.gameObject.SetActiveRecursively(false);
				cView.owned.gameObject.SetActiveRecursively(true);
				cView.upgradeButton.GetComponent<UISprite>().color = Color.gray;
				cView.upgradeButton.GetComponent<UIButton>().defaultColor = Color.gray;
			} else {
				showPopup4();			
			}
		} else {
			if (this.index == 1) {
				// A successful ship purchase redraws the panel and then reports the new ship
				// through popup2, whose index -1 leads back here to select it.
				bool res = MenuModel.Instance.ships.buyShip();
				if (res) {
					checkCurrentShip();
					showPopup3();
				} else {
					showPopup4();
				}
			} else {
				if (this.index == 2) {
					// Hands the switch to the shop to the main controller by raising its shop
					// button's Clicked flag and clearing garageButtonOn.
					mainController.shopButton.Clicked = true;
					mainController.garageButtonOn = false;
				} else {
					MenuModel.Instance.ships.selectShip();
					checkCurrentShip();
				}
			}
		}
	}
	
	/// <summary>
	/// Declining a dialog changes no state on this panel.
	/// </summary>
	public void deny() {		
	}

	/// <summary>
	/// Gives access to the popup dialog, the one used for the purchase questions.
	/// </summary>
	public PopupDialog Popup {
		get {
			return popup;
		}
		set {
			popup = value;
		}
	}
	
	/// <summary>
	/// One upgrade row in the inspector; upgradeName must match a name known to
	/// ShipModel.getUpgradeByName.
	/// </summary>
	[System.Serializable]
	public class UpgradeView {
		public MyButtonNGUI upgradeButton;
		public string upgradeName;
		public UILabel upgradePrice;
		public UISprite owned;
	}
	
	/// <summary>
	/// One ship's info block; shipName is compared with ShipModel.shipName to decide which block is
	/// shown.
	/// </summary>
	[System.Serializable]
	public class ShipView {
		public string shipName;
		public GameObject shipInfo;
		public GameObject upgradesPrices;
		public UILabel shipPrice;		
	}
}
