/*
 * Picks a HUD and camera animation prefab for the current screen resolution from the configured
 * groups, instantiates them in Awake and hides the HUD. It also picks a small or large quick menu
 * by screen width. Stats menus are created on request and shown through their IMenu component. The
 * chosen objects are handed out through getter methods.
 */
using UnityEngine;
using System.Collections;

public class ResolutionManager : MonoBehaviour
{
    [System.Serializable]
	public class ResolutionGroup
	{
		public Vector2 resolution;
		public MainView hudName;
		public TestHUD hudTest;
		public CameraAnimation cameraAnimationName;
	}
	
	public ResolutionManager.ResolutionGroup[] groups;

    public QuickMenu quickMenuLowPrefab;
	
	public QuickMenu quickMenuHighPrefab;
	
	private QuickMenu quickMenu;
	
	public GameObject[] statsMenuses;
	
	/// <summary>
	/// Set in Awake to the most recent instance.
	/// </summary>
	public static ResolutionManager _instance = null;
	
	private IHUD currentHUD;
	
	private IMenu statsMenu;
	
	private CameraAnimation cameraAnimation;
	
	private void Awake()
	{
		_instance = this;
		
		bool isInstantiated = false;
		// First pass: a group whose resolution equals the display's resolution exactly.
		foreach (ResolutionManager.ResolutionGroup group in groups)
		{
			if (Screen.currentResolution.width == group.resolution.x)
			{
				if (Screen.currentResolution.height == group.resolution.y)
				{
					cameraAnimation = Instantiate(group.cameraAnimationName) as CameraAnimation;
					if (cameraAnimation)
					{
						cameraAnimation.transform.parent = transform;
					}
					if (group.hudName)
					{
						// A group without a MainView falls back to its TestHUD prefab.
						currentHUD = Instantiate(group.hudName) as MainView;
					}
					else
					{
						currentHUD = Instantiate(group.hudTest) as TestHUD;
					}
					
					if (currentHUD != null)
					{
						currentHUD.hide();
					}
					isInstantiated = true;
					break;
				}
			}
		}
		
		if (!isInstantiated)
		{
			// Second pass: the first group, in array order, that is at least as wide or at least
			// as tall as the display. For example, with groups 1280x800 then 800x480, a 960x540
			// display gets the 1280x800 group, because 960 is at most 1280.
			foreach (ResolutionManager.ResolutionGroup group in groups)
			{	
				if (Screen.currentResolution.width <= group.resolution.x ||
					Screen.currentResolution.height <= group.resolution.y) 
				{
                    cameraAnimation = Instantiate(group.cameraAnimationName) as CameraAnimation;
					if (cameraAnimation)
					{
						cameraAnimation.transform.parent = transform;
					}
					if (group.hudName)
					{
						currentHUD = Instantiate(group.hudName) as MainView;
					}
					else
					{
						currentHUD = Instantiate(group.hudTest) as TestHUD;
					}
					
					if (currentHUD != null)
					{
						currentHUD.hide();
					}
					
					isInstantiated = true;
					break;
				}
			}
		}
		
		if (!isInstantiated)
		{
            // Last resort for a display larger than every group in both directions; groups must
            // have at least one entry here.
            cameraAnimation = Instantiate(groups[0].cameraAnimationName) as CameraAnimation;
			if (cameraAnimation)
			{
				cameraAnimation.transform.parent = transform;
			}
			if (groups[0].hudName)
			{
				currentHUD = Instantiate(groups[0].hudName) as MainView;
			}
			else
			{
				currentHUD = Instantiate(groups[0].hudTest) as TestHUD;
			}
			
			if (currentHUD != null)
			{
				currentHUD.hide();
			}
		}
		
		// This choice uses the window width, Screen.width, not the display resolution that the
		// group matching above used.
		if (Screen.width < Preloader.largeMenuScreenWidth)
		{
			quickMenu = Instantiate(quickMenuLowPrefab) as QuickMenu;
		}
		else
		{
			quickMenu = Instantiate(quickMenuHighPrefab) as QuickMenu;
		}
	}
	
	public IHUD getCurrentHUD()
	{
		return currentHUD;
	}
	public QuickMenu getQuickMenu()
	{
		return quickMenu;
	}
	
	public void createStatsMenu(int i)
	{
		// Starting the coroutine by name allows the call to be made with the index as its single
		// argument.
		StartCoroutine("statsInstantiate", i);
	}
	
	public CameraAnimation getCameraAnimation()
	{
		return cameraAnimation;
	}
	
	private IEnumerator statsInstantiate(int i)
	{
		GameObject g = Instantiate (statsMenuses [i])  as GameObject;
		while (g == null)
		{
			yield return null;
		}
		
		MonoBehaviour[] monos = g.GetComponents<MonoBehaviour>();
			
		// Only the first component that implements IMenu is kept and shown.
		foreach (MonoBehaviour script in monos)
		{
			if (script is IMenu)
			{
				statsMenu = script as IMenu;
				if (statsMenu != null)
				{
					statsMenu.show();
					break;
				}
			}
					
		}
	}
}
