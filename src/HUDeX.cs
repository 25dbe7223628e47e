/*
 * HUD backed by NGUI sliders, labels and buttons. Each setter caches its value and refreshes the
 * bound widget only if that widget is assigned, so missing widgets are skipped. Lap and place
 * labels combine two cached values, and either setter rebuilds the label. Button queries need the
 * button to be assigned, enabled and clicked. Many interface members do nothing and return null,
 * false or 0.
 */
using System;
using UnityEngine;

public class HUDeX : MonoBehaviour, IHUD
{
	public UISlider speedSlider;
	public UISlider energySlider;
	
	public UILabel positionLabel;
	public UILabel pointsLabel;
	public UILabel lapsLabel;
	public UILabel timeLabel;
	
	public MyButtonNGUI autopilotOn;
	public MyButtonNGUI autopilotOff;
	public MyButtonNGUI nitro;
	public MyButtonNGUI gun;
	public MyButtonNGUI rockets;
	
	/// <summary>
	/// Cached so the combined labels can be rebuilt when either of their two values changes.
	/// </summary>
	private int points = 0;
	private int currentLap = 0;
	private int maxLaps = 0;
	private float raceTime = 0;
	private int place = 0;
	private int racers = 0;
	
	#region IHUD implementation
	public ISideChangeable[] getSideChangeable ()
	{
		// Always null here, so callers must handle a missing list.
		return null;
	}
    public void setEnergyPercent (float percent)
	{
		if(energySlider)
		{
			energySlider.sliderValue = percent;
		}
	}

	public float getEnergyPercent ()
	{
		if(energySlider)
		{
			return energySlider.sliderValue;
		}
		// With no slider assigned the HUD reports 0.
		return 0;
	}

	public void setSpeedPercent (float percent)
	{
		if(speedSlider)
		{
			speedSlider.sliderValue = percent;
		}
	}

	public float getSpeedPercent ()
	{	
		if(speedSlider)
		{
			return speedSlider.sliderValue;
		}
		return 0;
	}

	public void setPoints (int points)
	{
		this.points = points;
		if(pointsLabel)
		{
			// Points are padded to five digits; for example, 42 shows as 00042.
			pointsLabel.text = String.Format("{0:00000}",points);
		}
	}

	public int getPoints ()
	{
		return points;
	}

	public void setCurrentLap (int lap)
	{
		this.currentLap = lap;
		// With a known maximum the label reads like 2/3; with 0 or less it shows only the current
		// lap.
		if(lapsLabel && maxLaps > 0)
		{
			lapsLabel.text = currentLap.ToString() + "/" + maxLaps.ToString();
		}
		else if(lapsLabel)
		{
			lapsLabel.text = currentLap.ToString();
		}
	}

	public int getCurrentLap ()
	{
		return currentLap;
	}

	public void setMaxLap (int lap)
	{
		this.maxLaps = lap;
		// Setting 0 or less leaves the previous label text in place.
		if(lapsLabel && maxLaps > 0)
		{
			lapsLabel.text = currentLap.ToString() + "/" + maxLaps.ToString();
		}
	}

	public int getMaxLap ()
	{
		return maxLaps;
	}

	public void setTime (float time)
	{
		raceTime = time;
		if(timeLabel)
		{
			// The time is truncated to whole seconds and scaled by 100. For example, 125.7 becomes
			// 12500, which gives 12500/6000 = 2 minutes and 500/100 = 5 seconds, or 02:05.
			int ttime = ((int)raceTime)*100;
			timeLabel.text = String.Format("{0:00}:{1:00}",ttime/6000,(ttime%6000)/100);
		}
	}

	public float getTime ()
	{
		return raceTime;
	}
	
	public void setBestLapTime (float time)
	{
		// This writes the same raceTime field and label as setTime, so getTime and getBestLapTime
		// return whichever value was set last.
		raceTime = time;
		if(timeLabel)
		{
			int ttime = ((int)raceTime)*100;
			timeLabel.text = String.Format("{0:00}:{1:00}",ttime/6000,(ttime%6000)/100);
		}
	}

	public float getBestLapTime ()
	{
		return raceTime;
	}

	public void setPlace (int place)
	{
		this.place = place;
		if(positionLabel)
		{
			// The label is built from the cached racer count, for example 3/6.
			positionLabel.text = place.ToString() + "/" + racers.ToString();
		}
	}

	public int getPlace ()
	{
		return place;
	}

	public void setRacersCount (int racers)
	{
		this.racers = racers;
		if(positionLabel)
		{
			positionLabel.text = place.ToString() + "/" + racers.ToString();
		}
	}

	public int getRacersCount ()
	{
		return racers;
	}

	public void showTake (int index)
	{
	}

	public bool usedAutopilot ()
	{
		// Clicked is only read here, not cleared.
		return autopilotOn && autopilotOn.enabled && autopilotOn.Clicked;
	}

	public bool usedDeactivateAutopilot ()
	{
		return autopilotOff && autopilotOff.enabled && autopilotOff.Clicked;
	}

	public bool usedMachinegun ()
	{
		return gun && gun.enabled && gun.Clicked;
	}

	public bool usedRocketLauncher ()
	{
		return rockets && rockets.enabled && rockets.Clicked;
	}

	public bool usedNitro ()
	{
		return nitro && nitro.enabled && nitro.Clicked;
	}

	public void enableAutopilot (bool enable)
	{
		if(autopilotOn)
		{
			autopilotOn.Enable = enable;
		}
	}

	public void enableDeactivateAutopilot (bool enable)
	{
		if(autopilotOff)
		{
			autopilotOff.Enable = enable;
		}
	}

	public void enableMachinegun (bool enable)
	{
		if(gun)
		{
			gun.Enable = enable;
		}
	}

	public void enableRocketLauncher (bool enable)
	{
		if(rockets)
		{
			rockets.Enable = enable;
		}
	}

	public void enableNitro (bool enable)
	{
		if(nitro)
		{
			nitro.Enable = enable;
		}
	}

	public void show ()
	{
		this.gameObject.SetActiveRecursively(true);
		if(nitro)
		{
			// Each Enable setter runs again with its current value now that the hierarchy is
			// active.
			nitro.Enable = nitro.Enable;
		}
		if(autopilotOn)
		{
			autopilotOn.Enable = autopilotOn.Enable;
		}
		if(autopilotOff)
		{
			autopilotOff.Enable = autopilotOff.Enable;
		}
		if(gun)
		{
			gun.Enable = gun.Enable;
		}
		if(rockets)
		{
			rockets.Enable = rockets.Enable;
		}
	}

	public void hide ()
	{
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// None of the time display, time-trial, total-time, light, lap-info or ammo members change any
	/// state.
	/// </summary>
	public void setAlwaysShowTime (bool showTime)
	{
	}

	public void setShowTime (bool showTime)
	{
	}

	public bool isTimeShowed ()
	{
		return false;
	}

	public bool isTimeShowedAlways ()
	{
		return false;
	}

	public void showLastLight (float time)
	{
	}

	public void setTimeTrialMode (bool timeMode)
	{
	}

	public bool isTimeTrialMode ()
	{
		return false;
	}

	public void setTotalTime (float time)
	{
	}

	public float getTotalTime ()
	{
		return 0;
	}

	public void finalLapInfo ()
	{
	}

	public void ammoCounter (int ammo)
	{
	}
	#endregion
}
