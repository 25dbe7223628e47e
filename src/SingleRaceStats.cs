/*
 * End-of-race results table for a single race. show slows time almost to a stop, then walks the
 * race queue in order. Each ship goes to the next row height in positions: the player into
 * playerView, everyone else into the enemy views in turn. setLapView writes the place, name and
 * total time, and stores the player's place and time in the single-race model. The continue button
 * reloads the preloader scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Menu.Model;
using UnityEngine;

public class SingleRaceStats : MonoBehaviour, IMenu
{	
	public float[] positions;
	public LapView[] enemyViews;
	public LapPlayerView playerView;
	public MyButtonNGUI continueButton;
	
	/// <summary>
	/// The fixed step is scaled with the time scale, so at 0.025 it becomes 0.0005 seconds and
	/// physics keeps the same number of steps per scaled second.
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
	
	void Update()
	{
		if (continueButton.Clicked) 
	    {
			continueButton.Clicked = false;	 
			backToMenu();
		}
	}
	
	public void show()
	{
		slowMotion(true);
		gameObject.SetActiveRecursively(true);
		int i = 0;
		int j = 0;
		foreach(LapView view in enemyViews)
		{
			view.gameObject.SetActiveRecursively(false);
		}
		foreach (LapAttribute attr in Race.Instance.Queue)
		{
			// The ship with a HUD is treated as the player. positions and enemyViews must have an
			// entry for each row.
			if (attr.ShipRef.HUD != null) {
				Vector3 vec = playerView.transform.localPosition;
				vec.y = positions[i];
				playerView.transform.localPosition = vec;
				setLapView(playerView, attr.ShipRef);
				playerView.points.text = "$" + attr.ShipRef.PointsAttr.getBonusPoints().ToString();
				playerView.totalPoints.text = "$" + MenuModel.Instance.career.Money.ToString();
				foreach (UISprite star in playerView.stars)
				{
					star.gameObject.SetActiveRecursively(false);
				}
				if (Race.Instance.Player.LapAttr.TimeRecord) {
					SingleRaceModel model = MenuModel.Instance.single;
					// A record lights the star matching the race's star count, so 3 stars lights
					// stars[2].
					playerView.stars[model.getRaceByName(model.CurrentRaceName).Stars - 1].gameObject.SetActiveRecursively(true);
				}
			}
			else {
				Vector3 vec = enemyViews[j].transform.localPosition;
				vec.y = positions[i];
				enemyViews[j].transform.localPosition = vec;
				setLapView(enemyViews[j], attr.ShipRef);
				j++;
			}				
			i++;
		}
	}
	
	private void setLapView(LapView view, IShip ship)
	{
		if (view is LapPlayerView) {
			view.shipName.text = "[ebfb93]";
			MenuModel.Instance.single.lastRacePlace = ship.LapAttr.getPlace();
		}
		else {
			view.shipName.text = string.Empty;
		}
		view.shipName.text += ship.LapAttr.getPlace().ToString() + ". " + ship.transform.name.ToUpper();
		float time = 0;
		// Ships at or ahead of the player show their summed lap times. Ships behind the player
		// have no finished time of their own.
		if (ship.LapAttr.getPlace() <= Race.Instance.Player.LapAttr.getPlace()) {
			for (int i = 0; i < ship.LapAttr.LapTimes.Count; i++)
			{
				time += ship.LapAttr.LapTimes[i];
			}
			if (view is LapPlayerView) {
				MenuModel.Instance.single.lastTotalTime = time;
			}
		}
		else {
			for (int i = 0; i < Race.Instance.Player.LapAttr.LapTimes.Count; i++)
			{
				time += Race.Instance.Player.LapAttr.LapTimes[i];
			}
			// Estimated as the player's total plus 0.057 per waypoint left plus 0.001 per place.
			// For example, 120 s, 10 waypoints and place 5 give 120.575 s.
			time += 0.057f * (ship.LapAttr.MaxWaypoints - ship.LapAttr.CurrentWaypoint) + 0.001f * ship.LapAttr.getPlace();
		}		
		System.TimeSpan timeFin = System.TimeSpan.FromSeconds(time);
		if (view.time) {
			if (view is LapPlayerView) {
				view.time.text = "[ebfb93]";
			}
			else {
				view.time.text = string.Empty;
			}
			// Shown as minutes, seconds and hundredths, so 75.34 s reads 01:15:34. Hours are
			// dropped.
			view.time.text += string.Format("{0:D2}:{1:D2}:{2:D2}", timeFin.Minutes, timeFin.Seconds, timeFin.Milliseconds/10);
		}
		view.gameObject.SetActiveRecursively(true);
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
