/*
 * Career profiles persisted in PlayerPrefs. Rival profiles store points under their profile name
 * plus POINTS. The player profile uses fixed keys for points and ship name, and its setters write
 * through at once. ProfilesModel.init loads every profile and builds a places list of the rivals
 * plus the player. checkPlace sorts that list by points, highest first, with the player ahead on
 * ties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerProfileModel : ProfileModel
{
	public override void init ()
	{
		careerPoints = PlayerPrefs.GetInt("PLAYERPOINTS");
		string s = PlayerPrefs.GetString("PLAYERSHIPNAME");
		// An empty stored string (PlayerPrefs returns "" for a missing key) keeps the
		// inspector-assigned ship name.
		if(s != null && s != string.Empty && s.Length > 0)
		{
			shipName = s;
		}
	}

	public override int CareerPoints {
		get {
			return this.careerPoints;
		}
		set {
			careerPoints = value;
			// Every assignment writes to PlayerPrefs immediately.
			PlayerPrefs.SetInt("PLAYERPOINTS", careerPoints);
		}
	}
	
	public override string ShipName {
		get {
			return this.shipName;
		}
		set {
			shipName = value;
			PlayerPrefs.SetString("PLAYERSHIPNAME", shipName);
		}
	}
}

[Serializable]
public class ProfileModel
{
	public string profileName;
	public string shipName;
	public int careerPoints;
	public int place;
	
	
	public virtual void init()
	{
		// A profile named X reads the key XPOINTS; a missing key gives 0.
		careerPoints = PlayerPrefs.GetInt(profileName +"POINTS");
	}
	
	public virtual int CareerPoints {
		get {
			return this.careerPoints;
		}
		set {
			careerPoints = value;
			PlayerPrefs.SetInt(profileName +"POINTS", careerPoints);
		}
	}
	
	public virtual string ShipName {
		get {
			return this.shipName;
		}
		// Unlike the player override, the rival ship name is not persisted.
		set {
			shipName = value;
		}
	}
}

[Serializable]
public class ProfilesModel
{
	public PlayerProfileModel player;
	public List<ProfileModel> profiles;
	/// <summary>
	/// Built only by init, so it stays null until init runs.
	/// </summary>
	protected List<ProfileModel> places;
	
	public void init()
	{
		foreach (ProfileModel prof in profiles) {
			prof.init();
		}
		player.init();
	
		// A separate list, so sorting places never reorders profiles; the profile objects
		// themselves are shared.
		places = new List<ProfileModel>(profiles);
		places.Add(player);
	}
	
	/// <summary>
	/// Rivals are searched before the player, and the first match wins when names repeat; no match
	/// returns null.
	/// </summary>
	public ProfileModel getProfileByShipName(string shipName)
	{
		foreach (ProfileModel prof in profiles) {
			if(shipName == prof.ShipName)
			{
				return prof;
			}
		}
		if(player.ShipName == shipName)
		{
			return player;
		}
		return null;
	}
	
	public ProfileModel getProfileByProfileName(string profileName)
	{
		foreach (ProfileModel prof in profiles) {
			if(profileName == prof.profileName)
			{
				return prof;
			}
		}
		if(player.profileName == profileName)
		{
			return player;
		}
		return null;
	}
	
	public List<ProfileModel> checkPlace()
	{
		// Sorting happens in place, and the same list instance is returned each time.
		places.Sort(compareProfiles);
		return places;
	}

	/// <summary>
	/// Orders by CareerPoints descending. When the player, matched by shipName, ties with another
	/// profile, the player sorts first. For example, rival 20 and player 20 puts the player first,
	/// while rival 25 stays ahead of player 20.
	/// </summary>
	private static int compareProfiles (ProfileModel x, ProfileModel y)
	{
		if(y.shipName == MenuModel.Instance.profiles.player.shipName)
		{
			if(y.CareerPoints.CompareTo(x.CareerPoints) == 0)
			{
				return 1;
			}
		}
		if(x.shipName == MenuModel.Instance.profiles.player.shipName)
		{
			if(y.CareerPoints.CompareTo(x.CareerPoints) == 0)
			{
				return -1;
			}
		}
		
		return y.CareerPoints.CompareTo(x.CareerPoints);
	}
	
	/// <summary>
	/// Gets or sets the sorted places.
	/// </summary>
	/// <value>
	/// The places.
	/// </value>
	public List<ProfileModel> Places {
		get {
			return this.places;
		}
		set {
			places = value;
		}
	}
}
