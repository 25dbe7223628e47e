/*
 * Shop entry that opens the app store rating once, with ownership read from the RATEMEAPPSTORE
 * preference.
 */
using UnityEngine;

public class RateMeShop : ShopModel
{
	public RateMeShop(){}
	
	public override void init()
	{
		name = "RATEME";
		isOwned = (PlayerPrefs.GetInt("RATEMEAPPSTORE") == 1) ? true : false;
	}
	
	public override void buy()
	{
		if(!isOwned)
		{
			MenuModel.Instance.rateOnAppStore();
			isOwned = true;
		}
	}
}
