/*
 * Loads the game's asset bundles from an Android expansion file, then moves to the next scene.
 * When the main expansion file is already present, loading starts at once; otherwise a download
 * button is shown, and the start method asks for the file and starts the same loading coroutine.
 * With oneApk set, all of this is skipped. Loaded bundles stay in projectBundles, where getBundle
 * finds them by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObbBundleManager : MonoBehaviour, IStartable
{
	[System.Serializable]
	public class ProjectBundle
	{
		public string bundleName;
		public AssetBundle bundle;
	}
	
	public GUIText info;
	
	public Button downloadButton;
	
	public string nextScene = "intro";
	
	public bool oneApk;
	
	public List<ProjectBundle> projectBundles = new List<ProjectBundle>();
	
	private string obbPath;
	
	private string mainPath;
	
	private void Start()
	{
		if (oneApk)
		{
			// Saved HowToPlayPush chooses the scene: 1 loads nextScene, any other value, unset
			// included, loads "Benchmark".
			if (PlayerPrefs.GetInt("HowToPlayPush") == 1)
			{
				Application.LoadLevel(nextScene);
			}
			else
			{
				Application.LoadLevel("Benchmark");
			}
			return;
		}
		
		downloadButton.gameObject.guiTexture.enabled = false;
		// The button gets this object as its observer, which is how start() is reached through the
		// IStartable interface.
		downloadButton.observer = this;
		
		Debug.Log("AWAKE");
		obbPath = GooglePlayDownloader.GetExpansionFilePath() ;
        if (obbPath == null)
        {
            info.text = "External storage is not available!";
            return;
        }
        mainPath = GooglePlayDownloader.GetMainOBBPath(obbPath);
		
		if (mainPath != null)
		{
			Debug.Log("LOAD OBB");
			info.text = "Loading...";
			StartCoroutine(loadLevel());
		}
		else
		{
			info.text = "The game needs to download 40MB\nof game content.\nIt's recommended to use WIFI connection.";
			downloadButton.guiTexture.enabled = true;
		}
    }
	
	/// <summary>
	/// Returns the bundle of the first entry with this name, or null if no entry matches or its
	/// load failed.
	/// </summary>
	public AssetBundle getBundle(string bundleName)
	{
		
		foreach (ProjectBundle pb in projectBundles)
		{
			
			if (pb.bundleName == bundleName)
			{
				return pb.bundle;
			}
		}
		return null;
	}
	
	public string MainPath
	{
		get
		{
			return mainPath;
		}
	}
	
	public string ObbPath
	{
		get
		{
			return obbPath;
		}
	}
	
	private string getUri(string name)
	{
		    return "jar:file://" + mainPath + "!/" + name + ".unity3d";
	}
	
	public IEnumerator loadLevel()
    {
		Debug.Log("LOAD LEVEL START");
		// Polls every half second until the main expansion path exists, which covers waiting for a
		// download to finish. It waits forever if the file never appears.
		do {
		    yield return new WaitForSeconds(0.5f);
		    mainPath = GooglePlayDownloader.GetMainOBBPath(obbPath);
		} while (mainPath == null);
		Debug.Log("LOAD BUNDLES");
		foreach (ProjectBundle pb in projectBundles)
		{
			WWW www = WWW.LoadFromCacheOrDownload(getUri(pb.bundleName),0);
			yield return www;
			if (www.error != null) 
			{
				Debug.Log("wwww error " + www.error);
			}
			else
			{
				// On an error the entry keeps its previous bundle, and loading goes on with the
				// next entry.
				pb.bundle = www.assetBundle;
			}
		}

		Debug.Log("LOAD LEVEL END");
		if (PlayerPrefs.GetInt("HowToPlayPush") == 1)
		{
			Debug.Log("PRLDR");
			Application.LoadLevel("Preloader");
		}
		else
		{
			Debug.Log("BENCHMARK");
			Application.LoadLevel("Benchmark");
		}
	}
	
	public void start()
	{
		GooglePlayDownloader.FetchOBB();
		Debug.Log("START DOWNLOAD");
		info.text = "Downloading...";
		downloadButton.guiTexture.enabled = false;
		StartCoroutine(loadLevel());
	}
	
	public void stop()
	{}
}
