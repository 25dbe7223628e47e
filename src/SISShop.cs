/*
 * Shop entry named SIS that calls MenuModel's getSISFromAppStore on every buy, with no ownership
 * tracking.
 */
using UnityEngine;

public class SISShop : ShopModel
{
	public SISShop(){}
	
	public override void init()
	{
		name = "SIS";
	}
	
	public override void buy()
	{
		MenuModel.Instance.getSISFromAppStore();
	}
}
