/*
 * Shop entry that opens the Facebook like action once, with ownership read from the FacebookPush
 * preference.
 */
using UnityEngine;

public class FacebookShop : ShopModel
{
	public FacebookShop(){}
	
	public override void init()
	{
		name = "FACEBOOK";
		isOwned = (PlayerPrefs.GetInt("FacebookPush") == 1) ? true : false;
	}
	
	public override void buy()
	{
		if(!isOwned)
		{
			MenuModel.Instance.likeWeldedexOnFacebook();
			isOwned = true;
		}
	}
}
