/*
 * End-of-race summary for time mode. It slows the game, lists each of the player's laps with the
 * best lap tinted, and shows the total time, the points and the stored records. The continue
 * button loads the preloader scene.
 */
using System;
using Menu.Model;
using UnityEngine;

public class TimeStats : MonoBehaviour, IMenu
{	
	public UILabel totalTimeValue;
	public UILabel bestTimeLabel;
	public UILabel bestTimeValue;
	public UILabel bestLapTimeLabel;
	public UILabel bestLapTimeValue;
	public UILabel racePoints;
	public UILabel totalPoints;
	public TimeLapView[] laps;
	public MyButtonNGUI continueButton;		
	void Update()
	{
		if (continueButton.Clicked) 
	    {
			continueButton.Clicked = false;	 
			backToMenu();
		}
	}
	
	/// <summary>
	/// The physics step is scaled with the time scale, so physics keeps running at the same step
	/// per scaled second.
	/// </summary>
	void slowMotion(bool slow)
	{
		if (slow) {
			Time.timeScale = 0.025f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;			
		}
		else {
			Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;						
		}
	}
	
	public void show()
	{
		slowMotion(true);
		gameObject.SetActiveRecursively(true);
		// All lap rows are hidden first, so only the laps actually driven become visible. laps
		// needs one row per lap.
		foreach(TimeLapView lap in laps)
		{
			lap.lapLabel.gameObject.SetActiveRecursively(false);
			lap.bestLapValue.gameObject.SetActiveRecursively(false);
		}
		IShip player = Race.Instance.Player;
		float total = 0;
		for (int i = 0; i < player.LapAttr.LapTimes.Count; i++)
		{
			total += player.LapAttr.LapTimes[i];
			System.TimeSpan lapTime = System.TimeSpan.FromSeconds(player.LapAttr.LapTimes[i]);
			// BestLapTime is compared with the loop index here, so it acts as the index of the
			// fastest lap.
			if (i == player.LapAttr.BestLapTime) {
				laps[i].lapLabel.text = "[b5d6fb]LAP " + (i + 1).ToString();
				laps[i].bestLapValue.text = "[b5d6fb]" +
					string.Format("{0:D2}:{1:D2}:{2:D2}", lapTime.Minutes, lapTime.Seconds, lapTime.Milliseconds / 10);
			}
			else {
				laps[i].lapLabel.text = "LAP " + (i + 1).ToString();
				laps[i].bestLapValue.text = 
					string.Format("{0:D2}:{1:D2}:{2:D2}", lapTime.Minutes, lapTime.Seconds, lapTime.Milliseconds / 10);
			}			
			laps[i].lapLabel.gameObject.SetActiveRecursively(true);
			laps[i].bestLapValue.gameObject.SetActiveRecursively(true);
		}
		
		System.TimeSpan total_time = System.TimeSpan.FromSeconds(total);
		// Minutes, seconds and hundredths; hours are dropped, so 3725 s reads 02:05:00.
		totalTimeValue.text = string.Format("{0:D2}:{1:D2}:{2:D2}", total_time.Minutes, total_time.Seconds, total_time.Milliseconds/10);
		racePoints.text = "$" + player.PointsAttr.getBonusPoints().ToString();
		totalPoints.text = "$" + MenuModel.Instance.career.Money.ToString();
		if (player.LapAttr.TimeRecord) {
			bestTimeLabel.text = "[ff9898]NEW TOTAL TIME RECORD";
		}
		else {
			bestTimeLabel.text = "[ff9898]TOTAL TIME RECORD";
		}
		// The record values come from the stored time-mode race entry, not from this run, so they
		// show the previous best unless the record was updated.
		System.TimeSpan record = System.TimeSpan.FromSeconds(MenuModel.Instance.time.getRaceByName(MenuModel.Instance.time.CurrentRaceName).BestTime);
		bestTimeValue.text = "[ff9898]" + string.Format("{0:D2}:{1:D2}:{2:D2}", record.Minutes, record.Seconds, record.Milliseconds/10);
		if (player.LapAttr.LapTimeRecord) {
			bestLapTimeLabel.text = "[ebfb93]NEW LAP RECORD";
		}
		else {
			bestLapTimeLabel.text = "[ebfb93]LAP RECORD";
		}
		System.TimeSpan recordLap = System.TimeSpan.FromSeconds(MenuModel.Instance.time.getRaceByName(MenuModel.Instance.time.CurrentRaceName).BestLapTime);
		bestLapTimeValue.text = "[ebfb93]" + string.Format("{0:D2}:{1:D2}:{2:D2}", recordLap.Minutes, recordLap.Seconds, recordLap.Milliseconds/10);
	}
	
	public void hide()
	{
		slowMotion(false);
		gameObject.SetActiveRecursively(false);
	}
	
	public void backToMenu()
	{
		slowMotion(false);
		MenuModel.Instance.LoadMenu = true;
		Application.LoadLevel("Preloader");
	}
}
