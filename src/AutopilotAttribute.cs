/*
 * Provides a player-triggered autopilot that drives the ship for a fixed time. Start shows the HUD
 * button if the attribute is enabled and loads the waypoints. It also keeps checkWaypoints running
 * every frame, so the index follows the ship even while the player drives. start toggles: when
 * enabled and idle it runs startAutopilot, and when running it calls stopAutopilot. startAutopilot
 * marks the attribute running, disables it and the movement attribute, locks control, and drives
 * with autoMove for autopilotLengthTime seconds.
 */
using UnityEngine;
using System.Collections;

public class AutopilotAttribute: AutoMoveAttribute, IStartable
{
    private bool autopilotStarted = false;
    public float autopilotLengthTime = 15f;
    public float autopilotPrecision = 10f;
    public int startIndexSound = 14;
    public int stopIndexSound = 15;

    public override void Start()
    {
        base.Start();

        if (ship.HUD != null)
        {
            if (isEnable)
                ship.HUD.enableAutopilot(true);
            else
                ship.HUD.enableAutopilot(false);
        }

        if(waypointsObjects != null)
        {
            waypoints = TagWaypoints.getWaypoints(waypointsObjects);
        }
        else
        {
            setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
        }


        StartCoroutine(checkingWaiypoints());
    }

    /// <summary>
    /// The HUD button shows only while the attribute is enabled and not running; the
    /// setEnabled(false) call in startAutopilot hides it as soon as the autopilot begins.
    /// </summary>
    public void setEnabled(bool enable)
    {
        isEnable = enable;

        if (ship.HUD != null)
        {
            if (!isRunning() && isEnable)
                ship.HUD.enableAutopilot(true);
            else
                ship.HUD.enableAutopilot(false);
        }
    }

    private IEnumerator checkingWaiypoints()
    {
        while (true)
        {
            checkWaypoints();
           
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator autopiloting()
    {
        while(autopilotStarted)
        {
            ship.moveForward(1f);

            autoMove(autopilotPrecision);

            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator startAutopilot()
    {
        if (MusicManager.Instance)
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[startIndexSound]);

        setRunning(true);
        setEnabled(false);

        if (ship.MoveAttr)
            ship.MoveAttr.enabled = false;

        ship.disableControl(true);

        if (ship.HUD != null)
            ship.HUD.enableDeactivateAutopilot(true);

        autopilotStarted = true;
        StartCoroutine(autopiloting());

        // Either the timer or a manual start() call ends the run, whichever comes first; the later
        // call to stopAutopilot does nothing because autopilotStarted is already false.
        yield return new WaitForSeconds(autopilotLengthTime);
        StartCoroutine(stopAutopilot());
    }

    private IEnumerator stopAutopilot()
    {
        if (autopilotStarted)
        {
            // The flag is cleared before stop() because stop() only acts when autopilotStarted is
            // false; clearing it also ends the autopiloting loop on its next frame.
            autopilotStarted = false;
            stop();
        }

        yield return null;
    }

    public void start()
    {
        if (isEnabled() && !isRunning()  )
            StartCoroutine(startAutopilot());
        else if (isRunning())
            StartCoroutine(stopAutopilot());
    }

    public void stop()
    {
        if (isRunning() && !autopilotStarted)
        {
            setRunning(false);
            ship.disableControl(false);

            // The stop sound is skipped when the ship has no energy left.
            if (MusicManager.Instance && ship.EnergyAttr.getCurrentEnergy() > 0)
                MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[stopIndexSound]);

            if (ship.HUD != null)
                ship.HUD.enableDeactivateAutopilot(false);
        }
    }

    public bool AutopilotStarted
    {
        get { return autopilotStarted; }
        set { autopilotStarted = value; }
    }
}
