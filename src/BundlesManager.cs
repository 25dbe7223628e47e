using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BundlesManager : MonoBehaviour
{
	public delegate void BundleLoadedHandler();
	public static event BundleLoadedHandler bundleLoadedEvent;
	
	public string[] assetNames;
	
	public static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	
	private void Start()
	{
		StartCoroutine(loadBundle());
	}
	
	/// <summary>
	/// Loads every name in assetNames one after another, then raises bundleLoadedEvent once, even
	/// if some bundles failed.
	/// </summary>
	private IEnumerator loadBundle()
    {
		Debug.Log("LOAD BUNDLE");
		for (int i = 0; i < assetNames.Length; i++) 
        {
            // Version 1 is passed to the cache, so a rebuilt file with the same name may keep
            // coming back from cache.
            using (WWW www = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + assetNames[i] + ".unity3d",1))
            {
				yield return www;
				if (www.error != null) Debug.Log("DOWNLOAD ERROR: " + www.error);
				AssetBundle bundle = www.assetBundle;

				if (bundle == null) Debug.Log("BUNDLE IS NULL");
				else 
				{
					Debug.Log("BUNDLE " + assetNames[i] + " OK");
					// bundles is static: a name loaded again, from a repeated entry or a second
					// start of this component, replaces the bundle kept under it.
					bundles[assetNames[i]] = bundle;
				}
			}
		}
		if (bundleLoadedEvent != null) bundleLoadedEvent();
	}
}
