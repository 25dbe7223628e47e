/*
 * Two-step results screen. show() drops the game into slow motion and lays out the race results in
 * queue order. The first continue click sets btm and swaps to the cup standings; the second click
 * restores normal time and reloads the Preloader scene with the menu flag set. Cup standings come
 * from the profiles model's sorted list, with an arrow comparing each profile's stored place to
 * its new row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CareerStats : MonoBehaviour, IMenu
{
	public GameObject raceStats;
	/// <summary>
	/// Y position for each result row, indexed by queue position. It needs at least one entry per
	/// ship in Race.Instance.Queue.
	/// </summary>
	public float[] positions;
	/// <summary>
	/// Views for ships without a HUD, filled in queue order. There must be at least as many views
	/// as such ships.
	/// </summary>
	public LapView[] enemyViews;
	public LapPlayerView playerView;
	public MyButtonNGUI continueButton;
	/// <summary>
	/// False while the race results are shown; the first continue click sets it so the next click
	/// leaves the screen.
	/// </summary>
	bool btm = false;

	public GameObject cupStats;
	
	/// <summary>
	/// One row of the cup table; exactly one of the up, down or same markers is shown when a
	/// previous place exists.
	/// </summary>
	[Serializable]
	public class TableView
	{
		public UILabel profileName;
		public UILabel points;
		public GameObject up;
		public GameObject down;
		public GameObject same;
	}
	
	/// <summary>
	/// Indexed by standing position, so it needs at least as many rows as checkPlace returns.
	/// </summary>
	public List<TableView> table;
	
	public GameObject raceBar;
	public GameObject cupBar;
	public GameObject finalBar;
	
	/// <summary>
	/// fixedDeltaTime scales with timeScale so physics keeps the 0.02 step per game second. For
	/// example, 0.025 gives a 0.0005 real step.
	/// </summary>
	void slowMotion(bool slow)
	{
		if(slow)
		{
			Time.timeScale = 0.025f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
		else
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}
	
	void Update()
	{
		if(continueButton.Clicked)
		{
			// The flag is cleared first so one click is handled only once.
			continueButton.Clicked = false;
			if(btm)
			{
				backToMenu();
			}
			else
			{
				btm = true;
				this.raceStats.SetActiveRecursively(false);
				showCupStats();
			}
		}
	}
	
	void showRaceStats()
	{
		Debug.Log("showRaceStats\n\t lapAttr: "+ Race.Instance.Queue.Length);
		raceBar.SetActiveRecursively(true);
		cupBar.SetActiveRecursively(false);
		finalBar.SetActiveRecursively(false);
		raceStats.SetActiveRecursively(true);
		int index = 0;
		int enemyIndex = 0;
		foreach (LapView view in enemyViews) {
			view.gameObject.SetActiveRecursively(false);
		}
		// The ship with a HUD is drawn in the player view at its queue slot; every other ship
		// takes the next enemy view.
		foreach (LapAttribute lap in Race.Instance.Queue) {
			
			if(lap.ShipRef.HUD != null)
			{
				Vector3 lp = playerView.transform.localPosition;
				lp.y = positions[index];
				playerView.transform.localPosition = lp;
				setLapView(playerView, lap.ShipRef as IShip);
				playerView.points.text = "+ "+ lap.ShipRef.PointsAttr.getBonusPoints().ToString() +"$";
				playerView.totalPoints.text = "= "+ MenuModel.Instance.career.Money.ToString() +"$";
			}
			else
			{
				Vector3 lp = enemyViews[enemyIndex].transform.localPosition;
				lp.y = positions[index];
				enemyViews[enemyIndex].transform.localPosition = lp;
				setLapView(enemyViews[enemyIndex], lap.ShipRef as IShip);
				enemyIndex++;
			}
			index++;
		}
	}

	void setLapView(LapView view, IShip ship)
	{
		if(view is LapPlayerView)
		{
			// Player rows start with an NGUI colour tag; the text built after it is appended.
			view.shipName.text = "[ebfb93]";
		}
		else
		{
			view.shipName.text = string.Empty;
		}
		view.shipName.text += ship.LapAttr.getPlace() +". "+ ((Component)ship).transform.name.ToUpper();
		float cur_time = 0;
		if(ship.LapAttr.getPlace() <= Race.Instance.Player.LapAttr.getPlace())
		{
			for(int i=0; i < ship.LapAttr.LapTimes.Count; i++)
			{
				cur_time += ship.LapAttr.LapTimes[i];
			}
		}
		else
		{
			for(int i=0; i < Race.Instance.Player.LapAttr.LapTimes.Count; i++)
			{
				cur_time += Race.Instance.Player.LapAttr.LapTimes[i];
			}
			cur_time += 0.057f * (ship.LapAttr.MaxWaypoints - ship.LapAttr.CurrentWaypoint) + 0.001f * ship.LapAttr.getPlace();
		}
		// The time label is optional. When present, it shows the points for the ship's place
		// rather than a time.
		if(view.time)
		{
			if(view is LapPlayerView)
			{
				view.time.text = "[ebfb93]";
			}
			else
			{
				view.time.text = string.Empty;
			}
			view.time.text += getPoints(ship.LapAttr).ToString()+" PTS";
		}
		// Activation comes last because showRaceStats hides every enemy view before filling them.
		view.gameObject.SetActiveRecursively(true);
	}
	
	void showCupStats()
	{
		raceBar.SetActiveRecursively(false);
		// When RaceIndex has reached the cup's race count, the final bar shows instead of the cup
		// bar. For example, with 4 races RaceIndex is 4 after the fourth.
		if(MenuModel.Instance.career.getCurrentCup().RaceIndex == MenuModel.Instance.career.getCurrentCup().races.Count)
		{
			finalBar.SetActiveRecursively(true);
			cupBar.SetActiveRecursively(false);
		}
		else
		{
			cupBar.SetActiveRecursively(true);
			finalBar.SetActiveRecursively(false);	
		}
		cupStats.SetActiveRecursively(true);
		// checkPlace sorts the shared places list in place and returns it.
		List<ProfileModel> profiles = MenuModel.Instance.profiles.checkPlace();
		for(int i=0; i<profiles.Count; i++)
		{
			if(profiles[i].profileName == MenuModel.Instance.profiles.player.profileName)
			{
				table[i].profileName.text = "[ebfb93]";
				table[i].points.text = "[ebfb93]";
			}
			else
			{
				table[i].profileName.text = string.Empty;
				table[i].points.text = string.Empty;
			}
			table[i].profileName.text += profiles[i].profileName.ToUpper();
			table[i].points.text += profiles[i].CareerPoints.ToString() + " PTS";
			
			table[i].up.SetActiveRecursively(false);
			table[i].down.SetActiveRecursively(false);
			table[i].same.SetActiveRecursively(false);
			// A place of 0 shows no marker. Otherwise the stored place is compared with the new
			// position i+1; for example, stored 2 and now row 3 shows the down marker.
			if(profiles[i].place !=0)
			{
				if(i + 1 > profiles[i].place)
				{
					table[i].down.SetActiveRecursively(true);
				}
				else if(i + 1 < profiles[i].place)
				{
					table[i].up.SetActiveRecursively(true);
				}
				else
				{
					table[i].same.SetActiveRecursively(true);
				}
			}
		}
	}
	
	#region IMenu implementation
	/// <summary>
	/// btm is not reset here, so a second show starts from whatever step the screen was left on.
	/// </summary>
	public void show ()
	{
		slowMotion(true);
		cupStats.SetActiveRecursively(false);
		showRaceStats();
	}

	public void hide ()
	{
		slowMotion(false);
		this.gameObject.SetActiveRecursively(false);
	}

	#endregion

	public void backToMenu()
	{
		// Time is restored before the scene load so the loaded scene does not start in slow
		// motion.
		slowMotion(false);
		MenuModel.Instance.LoadMenu = true;
		Application.LoadLevel("Preloader");
	}
	
	/// <summary>
	/// Same place-to-points table as CareerRace, used here only for display.
	/// </summary>
	private int getPoints(LapAttribute attr)
	{
		switch (attr.getPlace())
		{
		case 1: return 10;
		case 2: return 7;
		case 3: return 5;
		case 4: return 3;
		default: return 0;
		}
	}
}
