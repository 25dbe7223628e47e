/*
 * Sells a consumable store product for in-game cash. The constructor adds the product id to
 * Shop.skus, init subscribes bought to consume-success events, and buy starts a purchase only once
 * billing has connected.
 */
using UnityEngine;


public class AppPurchaseShop : ShopModel
{
	int cashAdd;
	
	public AppPurchaseShop(string name, int cashAdd)
	{
		this.name = name;
		this.cashAdd = cashAdd;
		Shop.skus.Add(name);
	}
	
	public override void init()
	{
		GoogleIABManager.consumePurchaseSucceededEvent += bought;
	}
	
	public override void buy()
	{
		Debug.Log("BUY " + name);
		if(Shop.connectionSuccess)
			GoogleIAB.purchaseProduct(name);
	}
	
	public void bought(GooglePurchase purchase)
	{
		// The consume event fires for every consumed product, so each instance acts only on its
		// own id.
		if(purchase.productId == name)
		{
			Debug.Log("purchaseSucceededEvent: " + purchase);
			GoogleIAB.consumeProduct(name);
			
			MenuModel.Instance.career.MoneyFromStore += cashAdd;
			// Packs of 500000 or more also unlock every ship, race and career entry; smaller packs
			// unlock only the ships.
			if(cashAdd >= 500000)
			{
				MenuModel.Instance.ships.unlockAll();
				MenuModel.Instance.races.unlockAll();
				MenuModel.Instance.career.unlockAll();
			}
			else
			{
				MenuModel.Instance.ships.unlockAll();
			}
		}
	}
}
