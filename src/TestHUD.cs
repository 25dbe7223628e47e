/*
 * Implements IHUD with no display. Every setter and action ignores its input, every getter returns
 * 0 or false, and no side-changeable items are reported. ResolutionManager instantiates it for a
 * resolution group that has no MainView prefab, so the rest of the game can drive a HUD without
 * drawing anything.
 */
using UnityEngine;

public class TestHUD : MonoBehaviour, IHUD 
{
    public void setEnergyPercent(float percent)
    {}
    /// <summary>
    /// Values passed to setters are not kept, so this reads 0 even after setEnergyPercent.
    /// </summary>
    public float getEnergyPercent()
    {
        return 0;
    }

    public void setSpeedPercent(float percent)
    {}
    public float getSpeedPercent()
    {
        return 0;
    }

    public void setPoints(int points)
    {}

    public int getPoints()
    {
        return 0;
    }

    public void setCurrentLap(int lap)
    {}

    public int getCurrentLap()
    {
        return 0;
    }

    public void setMaxLap(int lap)
    {}

    public int getMaxLap()
    {
        return 0;
    }

    public void setTime(float time)
    {}

    public float getTime()
    {
        return 0;
    }

    public void setTotalTime(float time)
    {}

    public float getTotalTime()
    {
        return 0;
    }
    public void setBestLapTime(float time)
    {}
    public float getBestLapTime()
    {
        return 0;
    }

    public void setPlace(int place)
    {}

    public int getPlace()
    {
        return 0;
    }

    public void setRacersCount(int racers)
    {}

    public int getRacersCount()
    {
        return 0;
    }

    public void showTake(int index)
    {}

    public void enableAutopilot(bool enable)
    {}
    public void enableDeactivateAutopilot(bool enable)
    {}
    public void enableMachinegun(bool enable)
    {}

    public void enableRocketLauncher(bool enable)
    {}

    public void enableNitro(bool enable)
    {}

    public void show()
    {}

    /// <summary>
    /// hide has nothing to hide; ResolutionManager still calls it right after instantiating this
    /// HUD.
    /// </summary>
    public void hide()
    {}
    public bool isTimeShowed()
    {
        return false;
    }

    public void setTimeTrialMode(bool timeMode)
    {}
    public bool isTimeTrialMode()
    {
        return false;
    }
    public void setShowTime(bool showTime)
    {}
    public void showLastLight(float time)
    {}

    public void finalLapInfo()
    {}

    public void ammoCounter(int ammo)
    {}


    /// <summary>
    /// Returns an empty array rather than null, so a loop over the result simply runs zero times.
    /// </summary>
    public ISideChangeable[] getSideChangeable()
    {
		return new ISideChangeable[]{};
	}
}
