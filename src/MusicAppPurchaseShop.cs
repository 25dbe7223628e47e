/*
 * Sells a one-time store product that enables listed playlist tracks. Ownership is read from the
 * name+PURCHASE preference at init, and buy requests a purchase only while not owned and billing
 * is connected. bought saves ownership and enables the tracks.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicAppPurchaseShop : ShopModel
{
	List<string> songs;
	
	public MusicAppPurchaseShop(string name, List<string> songs)
	{
		this.name = name;
		this.songs = songs;
		Shop.skus.Add(name);
	}
	
	public override void init()
	{
		isOwned = (PlayerPrefs.GetInt(name + "PURCHASE") == 1) ? true : false;
		GoogleIABManager.consumePurchaseSucceededEvent += bought;
	}
	
	public override void buy()
	{
		if(!isOwned && Shop.connectionSuccess && !isOwned)
			GoogleIAB.purchaseProduct(name);
	}
	
	public void bought(GooglePurchase purchase)
	{
		if(purchase.productId == name)
		{
			isOwned = true;
			PlayerPrefs.SetInt(name + "PURCHASE", 1);
			unlockSongs();
		}
	}
	
	private void unlockSongs()
	{
		Debug.Log("SONGS UNLOCKED");
		foreach(string s in songs)
		{
			// Tracks are matched by exact title; a song name with no queue entry is skipped.
			foreach(PlaylistModel.PlaylistItem p in MenuModel.Instance.playlist.queue)
			{
				if(s == p.trackTitle)
				{
					p.IsEnabled = true;
				}
			}
		}
	}
}
