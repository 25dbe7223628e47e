/*
 * Picks a quality level for the device. Below ramLimit megabytes of system memory it picks level 0
 * at once; otherwise loadScene spawns ships at each start point and sets them racing while Update
 * measures frame rate. After a warm-up, Update samples the average frame rate every updateInterval
 * seconds. Once fpsBenchmarkTimeLength is reached, it compares the mean of those samples with
 * fpsLimit. setQualityevel stores the result in MenuModel when one exists and reveals the continue
 * button, which has this component as its observer; this component's start() loads levelToLoad.
 */
using UnityEngine;
using System.Collections.Generic;

public class Benchmark : MonoBehaviour, IStartable {
    public GUIText text;
    
    public string levelToLoad = "Preloader";
    
    public int ramLimit = 512;
    
    public float fpsLimit = 30.0f;
    
    public float startTimeLength = 5f;
    
    public float fpsBenchmarkTimeLength = 20f;
    
    public Button continueButton;
    
    public Transform[] starts;
    
    public GameObject shipPrefab;
    
    private List<IShip> shipsList = new List<IShip>();
    
    private float updateInterval = 0.5f;
    
    private float currentFps;
    
    private int fpsLoopCounter;
    
    private float accum = 0.0f;
    
    private int frames = 0;
    
    private float timeleft;
    
    private float timeLength = 0;
    
    private void Start() {
        Debug.Log("START BENCHMARK");
        continueButton.guiTexture.enabled = false;
        continueButton.observer = this;
        text.text = string.Empty;
        
        // systemMemorySize is in megabytes, so with the default 512 a 256 MB device stops here;
        // disabling the component keeps Update from benchmarking.
        if(SystemInfo.systemMemorySize < ramLimit) {
            Debug.Log("ONLY " + SystemInfo.systemMemorySize + " RAM");
            text.text = "quality set to low";
            setQualityevel(0);
            enabled = false;
            return;
        }
        
        loadScene();
    }
    
    private void Update() {
        timeleft -= Time.deltaTime;
	    // Per-frame rate scaled by timeScale: at timeScale 1 and a 0.02 s frame this adds 50.
	    accum += Time.timeScale/Time.deltaTime;
		++frames;
        
        timeLength += Time.deltaTime;
        // timeleft starts at 0, so the first sample is taken on the first frame past the warm-up
        // and averages every frame counted since start, warm-up included; later samples follow
        // each updateInterval.
        if (timeleft <= 0.0 && timeLength >= startTimeLength )
		{
            currentFps += (accum / frames);
            timeleft = updateInterval;
            accum = 0.0f;
		    frames = 0;
            fpsLoopCounter++;
		}
        
        
        if(timeLength >= fpsBenchmarkTimeLength) {
            // Mean of the samples: samples 28, 30 and 35 sum to 93 over 3 loops, giving 31, which
            // meets the default fpsLimit of 30 and picks level 1.
            float FPS = currentFps / fpsLoopCounter;
            // Resetting timeLength restarts the warm-up, so the check repeats every
            // fpsBenchmarkTimeLength while the component stays enabled.
            timeLength = 0;
            if(FPS < fpsLimit) {
                Debug.Log("ONLY " + FPS + " FPS");
                text.text = "quality set to low";
                setQualityevel(0);
            } else {
                Debug.Log("ACHIEVED " + FPS + " FPS");
                text.text = "quality set to medium";
                setQualityevel(1);
            }
        }
    }
    
    public void loadScene() {
        Debug.Log("INSTANTIATE SHIPS");
        foreach(Transform tr in starts) {
            GameObject shipCopy = Instantiate(shipPrefab, tr.position, Quaternion.identity) as GameObject;
            IShip ship = shipCopy.GetComponent<IShip>();
            Destroy(ship.AutoAttr);
            Destroy(ship.NitroAttr);
            Destroy(ship.PointsAttr);
            ship.target = shipCopy.GetComponentInChildren<MarkTarget>();
            Destroy(shipCopy.GetComponentInChildren<AlphaTarget>());
            shipsList.Add(ship);            
        }
        Debug.Log("START RACE");
        foreach(IShip ship in shipsList) {
            ship.rigidbody.isKinematic = false;
            foreach(IAttribute att in ship.GetComponents<IAttribute>()) {
                if(att is MovementAttribute || att is AiMovementAttribute) {
                    att.setEnabled(true);
                }
            }
            ship.LapAttr.setEnabled(true);
            ship.EnergyAttr.setCurrentEnergy(100);
        }
        Debug.Log("LOADING BENCHMARK END");
    }
    
    public void setQualityevel(int lvl) {
        if(MenuModel.Instance) {
            MenuModel.Instance.properties.QualityLevel = lvl;
        }
        continueButton.guiTexture.enabled = true;
    }
    
    public void start() {
        Application.LoadLevel(levelToLoad);
    }
    
    public void stop() { }
}
