/*
 * Equalizer that uses ship speed percent as intensity, and the mean spectrum sample scaled by 255
 * and intensity as frequency.
 */
using UnityEngine;

public class RmsEqualizer : IEqualizer{
	public float intensity = 0.25f;
	
	public override float calculateIntensivity(){
		float value = 0;
		
		if(ship && ship.HUD != null){
			value = ship.HUD.getSpeedPercent();
		}
		
		return value;
	}
	
	public override float calculateFrequency(){
		float result = 0;
		foreach(float sample in samples){
			result+=sample;
		}
		
		result /= samples.Length;
		
		// A mean of 0.01 with intensity 0.25 gives about 0.64.
		return result*255*intensity;
	}
}
