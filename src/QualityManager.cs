/*
 * Picks a detail level in Awake and spawns scene prefabs to match. Low-quality prefabs load for
 * Low, Medium and High, high-quality ones for Medium and High, and bloom is on only for High. Auto
 * is first resolved from MenuModel's QualityLevel on desktop players, the Windows editor and
 * Android. The level is then copied into the ShadersManager and TextureManager singletons if they
 * exist. loadObjects waits on the shared loading flag before starting each instanceCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QualityManager : MonoBehaviour {
	public static Shader shaderLow;
	public static Shader shaderHigh;

    public string[] highQlPrefabNames;
    public string[] lowQlPrefabNames;

    public GameObject[] highQlPrefabs;
    public GameObject[] lowQlPrefabs;
    public MobileBloom cameraBloom;
	private bool loading = false;
	
	/// <summary>
	/// Auto is -1, so Low, Medium and High are 0, 1 and 2. detectAndroidVersion casts an int
	/// straight into this enum, so 2 becomes High.
	/// </summary>
	public enum Details{
		Auto=-1,
		Low,
		Medium,
		High
	}
	
	public Details details = Details.High;
	/// <summary>
	/// The last Awake to run wins, and Instance is null before any Awake.
	/// </summary>
	private static QualityManager _instance;
	private List<GameObject> sceneDynamicObjects = new List<GameObject>();

	public static QualityManager Instance{
		get{return _instance;}
	}
	
	void Awake(){
		useGUILayout = false;
		_instance = this;
		// Runs in Awake, so ShadersManager or TextureManager only receive the level if their own
		// Awake has already set their Instance. Otherwise they keep their own default details.
		changeDetails();
        Debug.Log(details);
	}
	
	void changeDetails(){
		
		// On iPhone and other platforms details stays Auto. Then none of the branches below match,
		// no prefabs load, and Auto is passed on.
		if(details.Equals(Details.Auto)){
			detectPlatform();
		}
		
		if(details == Details.High){
	        // Both coroutines start in the same frame, low list first.
	        StartCoroutine(loadObjects(lowQlPrefabs));
			StartCoroutine(loadObjects(highQlPrefabs));
			if(cameraBloom!=null){
				cameraBloom.enabled = true;
			}
		}else if(details == Details.Medium){
            StartCoroutine(loadObjects(lowQlPrefabs));
			StartCoroutine(loadObjects(highQlPrefabs));
			if(cameraBloom!=null){
				cameraBloom.enabled = false;
			}
		}else if(details == Details.Low){
			StartCoroutine(loadObjects(lowQlPrefabs));
			if(cameraBloom!=null){
				cameraBloom.enabled = false;
			}
		}
		
		if(ShadersManager.Instance){
			ShadersManager.Instance.details = details;
		}
		
		if(TextureManager.Instance){
			TextureManager.Instance.details = details;
		}
	}
	
	void detectPlatform(){
		Debug.Log("========================== "+Application.platform+" ==========================");
		
		// Desktop players and the Windows editor share the Android path of reading the stored
		// quality level.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor){
			detectAndroidVersion();
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			
		}else if(Application.platform == RuntimePlatform.Android){
			detectAndroidVersion();
		}
	}

    IEnumerator loadObjects(GameObject[] objects) {

		foreach(GameObject obj in objects){
			// Waits frame by frame while another instanceCoroutine holds the flag.
			while(loading){
				yield return null;
			}
			StartCoroutine(instanceCoroutine(obj));
		}
		
	}
		
	IEnumerator instanceCoroutine (GameObject obj){
		loading = true;
        GameObject inst = (GameObject)Instantiate(obj);

        while (!inst) {
			yield return null;
		}
		
        // Activates the instance and all its children.
        inst.SetActiveRecursively(true);
        sceneDynamicObjects.Add(inst);
		
       print(obj+" added");
        loading = false;
        yield return null;    
    }
	
	void detectIphoneGeneration(){

	}
	
	void detectAndroidVersion(){
		details = (Details)MenuModel.Instance.properties.QualityLevel;
	}
	
	void OnDestroy(){
		Debug.Log("Remove Quality Manager");
		// Only empties the list; the instantiated objects are not destroyed here.
		sceneDynamicObjects.Clear();
		sceneDynamicObjects = null;
	}
 
}
