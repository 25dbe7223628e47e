using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Elemental equalizer for in-game
 * as example rate and power of ship
 * sample ratio(how much samples)
 * threshold(trigger value between 0 and 1)
 * sensitivity of threshold
 * 
 */
public abstract class IEqualizer : MonoBehaviour{
	/**
	 * Min intensivity of dynamic shader
	 */
	public float minIntensivity;
	public ColorLerp[] colors;
	public string[] shaders;
	
	protected AudioSource audioTrack;                           // The audio source
	public int sampleRatio = 64;                        // numbers of samples taken from sample data 64
	protected float[] samples;                          // The samples from sample data
	public float threshold = 0.75f;                     // The threshold
	public float sensitivity = 4;                       // The sensitivity of the threshold 
	public IShip ship;
	public ColorLerp currentTo;
	public Color32 currentFrom;
	/**
	 * List of materials with emmisive shaders
	 */
	protected List<Material> materials = new List<Material>();
	public float delay = 0.03f;
	private int index;
	
	private float timer;
	protected bool useEqualizer;

    public static List<IEqualizer> equalizers = new List<IEqualizer>();

    /// <summary>
    /// Added to the per-step intensity, after which minIntensivity is added before the value
    /// reaches the shaders.
    /// </summary>
    public abstract float calculateIntensivity();

    /**
	 * Calculate frequency of sample data
	 * @return frequency
	 */
    public abstract float calculateFrequency();
	
	// Register the equalizer and start sampling
	public void Start(){
        // Every started instance is registered in the shared static list, and nothing shown ever
        // removes it.
        equalizers.Add(this);

		// Materials must be collected before sampling begins, or setEmmisiveShaderValues has
		// nothing to update.
		findEmmisiveShaders();
		initEqualizer();
		
		StartCoroutine(startEqualizer());
	}
	
	// Start sampling
	void OnEnable(){
		// Coroutines stop when the object is disabled, so sampling is restarted here; on first
		// activation Start, which makes the samples, starts it.
		if(samples != null) StartCoroutine(startEqualizer());
	}
	
	// Rendering shader emmisive color from music
	protected IEnumerator startEqualizer(){
		while(true){
			// Sampling is skipped while disabled by settings or with no audio clip, so the
			// materials keep their last values.
			if(useEqualizer && audioTrack && audioTrack.clip){
				// if we are not muted, get samples
				audioTrack.GetSpectrumData(samples,0,FFTWindow.BlackmanHarris);

				// lerp between current color and color we calculated
				setEmmisiveShaderValues(calculateIntensivity()+minIntensivity,calculateColor());
			}

            // With the default delay of 0.03 seconds this is roughly 33 spectrum reads per second.
            yield return new WaitForSeconds(delay);
		}
	}
	
	/**
	 * Calculate color in audiomaterial
	 * @return Color
	 */
	protected Color32 calculateColor(){
		Color32 result = new Color32();
		
		if(samples != null && samples.Length > 0){
            float frequency = calculateFrequency();
			
			// Each ColorLerp stays the target for its own deltaTime seconds before the next one in
			// colors is taken.
			if(Time.time - timer >= currentTo.deltaTime){
				index++;
				
				// Wraps the colour index, so colors must hold at least one entry.
				if(index >= colors.Length){
					index = 0;
				}
				
				timer = Time.time;
				currentTo = colors[index];
			}
			
			// currentFrom drifts toward the base colour by Time.deltaTime per step, so the drift
			// rate follows frame time, not the delay.
			result = currentFrom = Color32.Lerp(currentFrom,currentTo.baseColor,Time.deltaTime);
			
			if(frequency > threshold){		
				// Above the threshold the change colour is blended in; with sensitivity 4, a
				// frequency of 2 gives a blend factor of 0.5.
				result = Color32.Lerp(currentFrom, currentTo.changeColor, Mathf.Clamp(frequency / sensitivity, 0f, 1f));
			}
		}
		
		return result;
	}
	
	/**
	 * Init equalizer
	 */
	protected void initEqualizer(){
		// GetSpectrumData expects a power-of-two length between 64 and 8192, so sampleRatio must
		// stay in that range.
		samples = new float[sampleRatio];
		// colors must not be empty, or this throws.
		currentFrom = colors[0].baseColor;
		currentTo = colors[index];
		timer = Time.time;

		if(MenuModel.Instance){
			audioTrack = CameraControl.mainCamera.audio;
			UseEqualizer = MenuModel.Instance.properties.equalizer;
			
			if(Race.Instance){
				ship = Race.Instance.Player;
			}
		}
	}
	
	/**
	 * Find materials
	 * with emmisive shaders
	 */
	protected void findEmmisiveShaders(){
		// Get all materials for particles with shaders and find emmisive particles
		foreach(Renderer renderer in transform.GetComponentsInChildren<Renderer>(true)){
			foreach(Material material in renderer.materials){
				if(material && material.shader){
					foreach(string shaderName in shaders){
						// A material whose shader name matches more than one entry in shaders is
						// added once per match.
						if(material.shader.name == shaderName){
							materials.Add(material);
						}
					}
				}
			}
		}
	}
	
	/**
	 * Set new values for emissive shaders
	 * @param intensivity shader intensivity
	 * @param color shader color	
	 */
	protected void setEmmisiveShaderValues(float intensivity, Color32 color){
		foreach(Material material in materials){
			// The shader property name must match the emissive shaders exactly, or the value is
			// silently ignored.
			material.SetFloat("_intensivity", intensivity);
			material.color = color;
		}
	}

	public bool UseEqualizer{
		get{ return useEqualizer; }
		set{ useEqualizer = value; }
	}

	[System.Serializable]
	public class ColorLerp{
		public Color32 baseColor;
		public Color32 changeColor;
		public float deltaTime;
	}
}
