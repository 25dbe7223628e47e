/*
 * Shows a splash texture and loads the next scene. That is either the SD or HD garage menu, chosen
 * by screen width, or the race scene for the current MenuMode. Without a MenuModel instance, the
 * inspector's sceneName is loaded.
 */
using UnityEngine;

public class Preloader : MonoBehaviour
{
	public string sceneName; // name of the level to load

	public GUITexture image;

	public Texture[] textures;
	
	private static bool firstLoad = true;

	private string levelLoad;
	public string smallMenulLevel = "garageSD";
	public string largeMenulLevel = "garageHD";
	
	public static float largeMenuScreenWidth = 1024.0f;
	
	void Start()
	{
		useGUILayout = false; // we shouldn't create any gui elements
		
		levelLoad = largeMenulLevel;
		
		// Screens narrower than 1024 pixels get the SD menu; a width of exactly 1024 gets HD.
		if(Screen.width < largeMenuScreenWidth)
			levelLoad = smallMenulLevel;
		
		Debug.Log("PRELOADER");
		
		// Whole seconds since startup pick the texture: 7.4 s with 3 textures gives index 1.
		image.texture = Instantiate(textures[(int)Time.realtimeSinceStartup % textures.Length]) as Texture;

		if(firstLoad)
		{
	    	firstLoad = false;
		}
		if(MenuModel.Instance)
		{
			MenuModel.Instance.properties.setQuality();
			
			if(MenuModel.Instance.LoadMenu)
			{
		        MenuModel.Instance.LoadMenu = false;
				Application.LoadLevel(levelLoad);
			}
			else
			{
		        // Mode 0 opens the current career cup's current race, and 1 and 2 match the modeID
		        // values of the single and time race models. Any other mode falls back to the time
		        // race name.
		        switch (MenuModel.Instance.MenuMode)
		        {
                    case 0:
		                sceneName = MenuModel.Instance.career.getCurrentCup().currentRace().trackLevelName;
		                break;
                    case 1:
		                sceneName = MenuModel.Instance.single.CurrentRaceName;
		                break;
                    case 2:
		                sceneName = MenuModel.Instance.time.CurrentRaceName;
		                break;
                    default:
		                sceneName = MenuModel.Instance.time.CurrentRaceName;
		                break;
		        }
				Application.LoadLevel (sceneName);

			}
		}
		else
		{
			Application.LoadLevel (sceneName);
		}
	}
}
