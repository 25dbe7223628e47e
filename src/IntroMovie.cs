/*
 * Plays the intro movie full screen, skippable by input, then flags MenuModel to load the menu and
 * loads Preloader; levelLoad is set to largeMenulLevel here.
 */
using UnityEngine;

public class IntroMovie : MonoBehaviour {
    
    public string filename;
       
    public string smallMenulLevel = "garageSD";
    
    public string largeMenulLevel = "garageHD";
     
    public static string levelLoad;
    
	// Use this for initialization
    
	void Start () {
		levelLoad = largeMenulLevel;
        Handheld.PlayFullScreenMovie(filename, Color.black, FullScreenMovieControlMode.CancelOnInput);
        MenuModel.Instance.LoadMenu = true;
        Application.LoadLevel("Preloader");
	}
}
