/*
 * Pulses _intensivity on this renderer's own material between start and stop; |sin| repeats every
 * π/timer seconds, so timer 1, start 0 and stop 6 peak at 6 about every 3.14 s.
 */
using UnityEngine;

public class EmmisiveRange : MonoBehaviour {

    public Material emmisiveMaterial;
    
    public float start;
    
    public float stop = 6;
    
    public float timer = 1;
    
    private float intensivity;
    
    private float intensivityTo;
    
	// Use this for initialization
    
	void Start () {
	    
        intensivity = start;
        
        emmisiveMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
        intensivity = Mathf.Abs(Mathf.Sin(Time.time*timer))*(stop - start) + start;
        emmisiveMaterial.SetFloat("_intensivity", intensivity);
	}
}
