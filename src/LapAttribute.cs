/*
 * Holds a ship's race progress, namely lap, place, waypoint, distance from start, lap times and
 * several record flags, and mirrors parts of it to the ship's HUD. Most members are plain
 * accessors. The setters for best lap, current lap, place and offroad push updates to the HUD,
 * each behind a null-HUD check, so a ship without a HUD only stores the values.
 */
using System.Collections.Generic;
using UnityEngine;

public class LapAttribute : IAttribute
{
    public int currentLap = 1;
    private int maxLap = 0;
    private int maxPlayers = 1;
    private int place = 0;
    private float distanceFromStart;

    private List<float> lapTimes = new List<float>();

    /// <summary>
    /// This is an index into lapTimes, not a time.
    /// </summary>
    private int bestLapTime;

    public int BestLapTime
    {
        get { return bestLapTime; }
        set
        {
            bestLapTime = value;
            if (ship.HUD != null)
                if (bestLapTime >= 0 && bestLapTime < lapTimes.Count)
                {
                    ship.HUD.setBestLapTime(lapTimes[bestLapTime]);
                }
        }
    }

    public List<float> LapTimes
    {
        get { return lapTimes; }
        set { lapTimes = value; }
    }

    public float DistanceFromStart
    {
        get { return distanceFromStart; }
        set { distanceFromStart = value; }
    }

    private bool timeRecord;

    public bool TimeRecord
    {
        get { return timeRecord; }
        set { timeRecord = value; }
    }

    private int maxWaypoints;

    public int MaxWaypoints
    {
        get { return maxWaypoints; }
        set { maxWaypoints = value; }
    }

    private int currentWaypoint;

    public int CurrentWaypoint
    {
        get { return currentWaypoint; }
        set { currentWaypoint = value; }
    }

    private bool lapTimeRecord;

    public bool LapTimeRecord
    {
        get { return lapTimeRecord; }
        set { lapTimeRecord = value; }
    }

    private bool metaAchieved;

    public bool MetaAchieved
    {
        get { return metaAchieved; }
        set { metaAchieved = value; }
    }

    private bool offroad;
    public bool Offroad
    {
        get { return offroad; }
        set
        {
            // Only a real change reacts: going offroad shows the timer if hidden, and coming back
            // hides it unless time-trial mode keeps it on.
            if (value != offroad)
            {
                offroad = value;
                if (ship.HUD != null)
                {
                    if (offroad && !ship.HUD.isTimeShowed())
                    {
                        ship.HUD.setShowTime(true);
                    }
                    else if (!offroad && !ship.HUD.isTimeTrialMode())
                        ship.HUD.setShowTime(false);
                }
            }
        }
    }

    public int getCurrentLap()
    {
        return currentLap;
    }

    public void setCurrentLap(int lap)
    {
        currentLap = lap;
        if (ship.HUD != null)
        {
            ship.HUD.setCurrentLap(currentLap);
            // The final-lap notice appears on reaching maxLap but never in a one-lap race: maxLap
            // 3 at lap 3 shows it, and maxLap 1 never does.
            if (currentLap == maxLap && maxLap != 1)
                ship.HUD.finalLapInfo();
        }
    }

    public void setPlace(int place)
    {
        // The HUD is updated only when the place actually changes.
        if (this.place != place)
        {
            this.place = place;
            if (ship.HUD != null)
                ship.HUD.setPlace(place);
        }
    }

    public int getPlace()
    {
        return place;
    }

    public void setMaxLap(int laps)
    {
        maxLap = laps;
    }

    public int getMaxLap()
    {
        return maxLap;
    }

    public void setMaxPlayers(int players)
    {
        maxPlayers = players;
    }

    public int getMaxPlayers()
    {
        return maxPlayers;
    }
}
