/*
 * Picks the quick menu prefab whose configured resolution equals the screen's, instantiates it
 * under this object, and exposes its QuickMenu.
 */
using System;
using UnityEngine;

public class QuickMenuResolution: MonoBehaviour
{
	[Serializable]
	public class ResolutionQuickMenu {
		public Vector2 resolution;
		public string menuName;
		public GameObject menuPrefab;
	}
	
	public ResolutionQuickMenu[] menuses;
	
	private QuickMenu currentMenu;
	
	void Awake()
	{
		bool has = false;
		foreach (ResolutionQuickMenu menu in menuses) {
				if (Screen.currentResolution.width == menu.resolution.x) {
						if (Screen.currentResolution.height == menu.resolution.y) {
								currentMenu = (Instantiate (menu.menuPrefab) as GameObject).GetComponent<QuickMenu>();
								if (currentMenu) {
						currentMenu.transform.parent = this.transform;
									has=true;
								}
						}
				}
		}
		// If no entry matched, or no QuickMenu was found, the first entry is used, so menuses must
		// not be empty.
		if (!has) {
			currentMenu = (Instantiate (menuses[0].menuPrefab) as GameObject).GetComponent<QuickMenu>();
			if (currentMenu) {
				currentMenu.transform.parent = this.transform;
			}
		}
	}
	
	public QuickMenu getCurrentMenu()
	{
		return currentMenu;
	}
}
