/*
 * Runs the shop panel: a list of item views keyed by name to the shop models in
 * MenuModel.Instance.shop. Clicking an item that is not owned selects it, and the buy button buys
 * the selected item and redraws the list. Each redraw clears the owned and selection markers from
 * the models and then selects the first item again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopGarage : APanelGarage {
	public List<ShopItemView> itemViews = new List<ShopItemView>();
	public MyButtonNGUI buyButton;
	
	private ShopItemView current;
	
	private void OnEnable() {
		mainController.garageButton.gameObject.SetActiveRecursively(false);
		mainController.playListButton.SetActiveRecursively(false);
		mainController.startButton.gameObject.SetActiveRecursively(false);
		
		updateShop();
	}
	
	private void Update() {
		backButtonCheck();
		checkBuyButton();
		
		foreach(ShopItemView view in this.itemViews) {
			if (view.button.Clicked) {
				view.button.Clicked = false;
				
				// Items without a model or already owned cannot be selected, so the previous
				// selection stays.
				ShopModel model = MenuModel.Instance.shop.getShopModelByName(view.name);
				if (model != null) {
					if (!model.IsOwned) {
						this.selectView(view);
					}
				}
			}
		}
	}
	
	private void checkBuyButton() {
		if (this.buyButton) {
			if (this.buyButton.Clicked) {
				this.buyButton.Clicked = false;
				
				if (this.current != null) {
					ShopModel model = MenuModel.Instance.shop.getShopModelByName(this.current.name);
					if (model != null) {
						// Buying repeats the ownership check on the stored selection before
						// calling buy and redrawing.
						if (!model.IsOwned) {						
							model.buy();
							this.updateShop();
						}
					}
				}
			}
		}		
	}
	
	public override void backButtonCheck() {
		if (this.back) {
			if (this.back.Clicked) {
				this.back.Clicked = false;
				
				// Returns to the panel recorded as lastPanel before hiding this one.
				MenuGarage.lastPanel.show();
				this.hide();
			}
		}
	}
	
	/// <summary>
	/// Clears both selection sprites on every row, so exactly one row shows as selected.
	/// </summary>
	private void selectView(ShopItemView view) {
		foreach(ShopItemView v in this.itemViews) {
			v.selected.gameObject.SetActiveRecursively(false);
			v.selectedBottom.gameObject.SetActiveRecursively(false);
		}
		
		view.selected.gameObject.SetActiveRecursively(true);	
		view.selectedBottom.gameObject.SetActiveRecursively(true);	
		this.current = view;
	}
	
	private void updateShop() {
		foreach(ShopItemView view in this.itemViews) {
			view.selected.gameObject.SetActiveRecursively(false);
			view.selectedBottom.gameObject.SetActiveRecursively(false);
			ShopModel model = MenuModel.Instance.shop.getShopModelByName(view.name);
			if (model != null && model.IsOwned) {
				view.owned.gameObject.SetActiveRecursively(true);
			} else {
				view.owned.gameObject.SetActiveRecursively(false);
			}
		}		
		
		// Selection is reset to the first item after every redraw, even when that item is owned;
		// itemViews must not be empty.
		this.selectView(itemViews[0]);
	}
	
	[System.Serializable]
	public class ShopItemView {
		public string name;
		public MyButtonNGUI button;
		public UISprite selected;
		public UISprite selectedBottom;
		public UISprite owned;
	}
}
