/*
 * Plays the slide-in and slide-out animations of the 3D ship models, looked up by ship name in the
 * ships list set in the inspector. On start it shows the ship named in the player's profile; the
 * garage then calls the four methods as the player browses.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerShipSelector : MonoBehaviour {
	
	public List<NameShipModel> ships = new List<NameShipModel>();
	
	private void Start() {
		MenuModel.Instance.ships.init();
		foreach(ShipModel ship in MenuModel.Instance.ships.ships) {
			if (ship.shipName == MenuModel.Instance.profiles.player.ShipName) {
				appearLeft(ship.shipName);
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Plays the animation of the first entry with this name; a name with no entry plays nothing.
	/// </summary>
	public void appearLeft(string name) {
		foreach(var ship in ships) {
			if (ship.name == name) {
				ship.model.animation.Play(ship.leftAppearAnimName);
				break;
			}
		}		
	}
	
	public void disappearLeft(string name) {
		foreach(var ship in ships) {
			if (ship.name == name) {
				ship.model.animation.Play(ship.leftDisappearAnimName);
				break;
			}
		}		
	}
	
	public void appearRight(string name) {
		foreach(var ship in ships) {
			if (ship.name == name) {
				ship.model.animation.Play(ship.rightAppearAnimName);
				break;
			}
		}		
	}
	
	public void disappearRight(string name) {
		foreach(var ship in ships) {
			if (ship.name == name) {
				ship.model.animation.Play(ship.rightDisappearAnimName);
				break;
			}
		}		
	}
	
	/// <summary>
	/// Ties a ship name to its model transform and the names of its four animation clips.
	/// </summary>
	[System.Serializable]
	public class NameShipModel
	{
		public string name;
		public string leftAppearAnimName;
		public string leftDisappearAnimName;
		public string rightAppearAnimName;
		public string rightDisappearAnimName;
		public Transform model;
	}
}
