/*
 * Race type with empty setup and end steps; it only applies the current difficulty level and uses
 * stats menu 9.
 */
using UnityEngine;

public class ChallengeRace : RaceType
{
	public override void init()
	{
	}
	
	public override void startRace()
	{
	}
	
	public override void endRace()
	{
	}
	
	public override void setDifficultLevel ()
	{
		foreach(IDiffSwitchable diff in Race.Instance.diffs)
		{
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.getCurrentDifficultLevel());
		}
	}
	
	public override int getStatsMenuIndex ()
	{
		return 9;
	}
}
