/*
 * Equalizer whose frequency is the average of the spectrum samples lying between frequencyMin and
 * frequencyMax, each divided by the clip's sample rate, with every sample mapped onto 0 to 255.
 * The bounds are read from the current playlist item after the base Start.
 */
using UnityEngine;

public class TunesEqualizer : IEqualizer{
	protected float frequencyMin;
	protected float frequencyMax = 11000;
	
	void Start(){
		base.Start();
		
		frequencyMin = MenuModel.Instance.playlist.getCurrentItem().frequencyMin;
		frequencyMax = MenuModel.Instance.playlist.getCurrentItem().frequencyMax;
	}
	
	public override float calculateIntensivity(){
		float value = 0;
		
		if(ship && ship.HUD != null){
			value = ship.HUD.getSpeedPercent();
		}
		
		return value;
	}
	
	public override float calculateFrequency(){
		float result = 0;
		// Starting the count at 1 avoids dividing by zero and returns 0 when no sample is in
		// range; a single in-range sample mapped to 100 yields 50.
		int nums = 1;
		foreach(float sample in samples){
			if(sample > frequencyMin/audioTrack.clip.frequency && sample < frequencyMax/audioTrack.clip.frequency){
				result += scaleRange(sample,frequencyMin/audioTrack.clip.frequency,frequencyMax/audioTrack.clip.frequency,0,255);
				nums++;
			}
		}
		
		result /= nums;
		
		return result;
	}
	
	private float scaleRange(float val, float oldMin, float oldMax, float newMin, float newMax){
		// Maps val from oldMin..oldMax onto newMin..newMax.
		return ((val - oldMin)/((oldMax - oldMin)/ (newMax - newMin)) + newMin);
	}
}
