using UnityEngine;

/// <summary>
/// Race dashboard shown to the player: energy, speed, points, laps, place, times and the ability
/// buttons.
/// </summary>
public interface IHUD
{
	ISideChangeable[] getSideChangeable();
	void setEnergyPercent(float percent);
	void setSpeedPercent(float percent);
	float getSpeedPercent();
	void setPoints(int points);
	void setCurrentLap(int lap);
	void setMaxLap(int lap);
	void setTime(float time);
	void setBestLapTime(float time);
	void setPlace(int place);
	void setRacersCount(int racers);
	void showTake(int index);
	void enableAutopilot(bool enable);
	void enableDeactivateAutopilot(bool enable);
	void enableMachinegun(bool enable);
	void enableRocketLauncher(bool enable);
	void enableNitro(bool enable);
	void show();
	void hide();
	void setShowTime(bool showTime);
	bool isTimeShowed();
	void showLastLight(float time);
	void setTimeTrialMode(bool timeMode);
	bool isTimeTrialMode();
	void finalLapInfo();
	void ammoCounter(int ammo);
}
