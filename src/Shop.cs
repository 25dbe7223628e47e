/*
 * Builds the shop catalogue and connects it to Google Play billing through the Prime31 plugin.
 * init creates every entry, and the purchase entries' constructors add their product ids to the
 * static skus list. It then runs each entry's init, which subscribes the purchase entries to
 * consume events. Finally, initPrime31Store attaches the billing callbacks and starts the plugin.
 * When billing reports support, connectionSuccess allows purchases and the listed products are
 * queried. Found or completed purchases are consumed, which raises the consume events the entries
 * reward on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop
{
	public List<ShopModel> models = new List<ShopModel>();
	
	public string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	/// <summary>
	/// Static so that shop entries can check it before starting a purchase; it stays false until
	/// billing reports support.
	/// </summary>
	public static bool connectionSuccess = false;
	
	public static List<string> skus = new List<string>();
    
	public void init()
    {
		List<string> testSongs = new List<string>();
		testSongs.Add("SILESIAN TWIST");
		testSongs.Add("EKOSEEDER");
		testSongs.Add("POWERMAZE");
		testSongs.Add("BEATS DROP");
		
		models.Add(new FacebookShop());
		models.Add(new RateMeShop());
		models.Add(new SISShop());
		models.Add(new TapJoyShop());
		
		models.Add(new AppPurchaseShop("money01", 100000));
		models.Add(new AppPurchaseShop("money02", 250000));
		models.Add(new AppPurchaseShop("money03", 500000));
		
		models.Add(new MusicAppPurchaseShop("tune01", testSongs));
		
		// Entries such as FacebookShop set their name only in init, so lookups by name work only
		// after this loop.
		foreach(ShopModel s in models)
		{
			s.init();
		}
		
		initPrime31Store();
	}
	
	public ShopModel getShopModelByName(string name)
	{
		foreach(ShopModel m in models)
		{
			if(m.Name == name)
			{
				return m;
			}
		}
		return null;
	}
	

	public void initPrime31Store()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;	
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	
		GoogleIAB.init( publicKey );
		GoogleIAB.enableLogging (true);
		
		Debug.Log("INIT IAB");
	}
	
	void billingSupportedEvent()
	{
		connectionSuccess = true;
		Debug.Log("Billing supported: " + connectionSuccess);
		
		GoogleIAB.queryInventory( skus.ToArray() );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		connectionSuccess = false;
		Debug.Log("Billing supported: " + connectionSuccess + "\n" + error);
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "purchases" );
		Prime31.Utils.logObject( purchases );
		// Purchases still held at startup are consumed here, so their consume event grants the
		// reward then.
		foreach(GooglePurchase p in purchases)
		{
			GoogleIAB.consumeProduct(p.productId);			
		}
		Debug.Log( "skus" );
		Prime31.Utils.logObject( skus );
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	public void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// Consumables can be consumed now
		GoogleIAB.consumeProduct( purchase.productId );
	}
	
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
