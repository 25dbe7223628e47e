using UnityEngine;

public class TapJoyShop : ShopModel
{
	public TapJoyShop(){}
	
	public override void init()
	{
		name = "TAPJOY";
	}
	
	public override void buy()
	{
	    TJManager.ShowTapJoyOffers();
	}
}
