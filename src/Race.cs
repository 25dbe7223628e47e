/*
 * Sets up and runs a race scene as a singleton reachable through Race.Instance. Start wires the
 * camera audio to MusicManager, builds the RaceType and calls initRace. initRace spawns rivals and
 * the player from shipPrefabs, collects their LapAttribute components into queue and gives each AI
 * the player's transform. startIntro then either plays the intro camera animation or calls
 * startRace directly. startRace releases physics, enables driving and lap tracking, and starts
 * checkingPlace, which re-sorts places four times a second through RaceTimeChecker. endRace hides
 * the HUD and hands the player's ship to an AI driver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Race : MonoBehaviour, ISideChanger
{
    private static Race _instance = null;
    private LapAttribute[] queue;
    [SerializeField]
    private List<IShip> shipsList = new List<IShip>();
    private Transform shipContainer;
    /// <summary>
    /// Index into MusicManager.soundPool for the sound played when the race starts.
    /// </summary>
    private int sIndex = 16;
    public string aiMainNodeName = "AI_main_waypoints";

    [Serializable]
    public class ShipPair
    {
        public string shipName;
        public GameObject shipPrefab;
    }
    public ShipPair[] shipPrefabs;
    public GameObject[] weaponsPrefabs;
    private IShip player;

    public static Race Instance
    {
        get { return _instance; }
    }

    public IShip Player
    {
        get { return player; }
        set { player = value; }
    }

    public LapAttribute[] Queue
    {
        get { return queue; }
        set { queue = value; }
    }

    public List<IShip> ShipsList
    {
        set { shipsList = value; }
        get { return shipsList; }
    }

    public RaceType race;
    public List<IDiffSwitchable> diffs = new List<IDiffSwitchable>();
    public List<ISideChangeable> side = new List<ISideChangeable>();

    public RaceTimeChecker raceTimer = new RaceTimeChecker();

   

    public float startTime;

    void Start()
    {
        
        useGUILayout = false;

        MusicManager.Instance.setMusicSource(CameraControl.mainCamera.audio);
        MusicManager.Instance.setInterruptSoundsSource(CameraControl.subAudio1);
        MusicManager.Instance.setContinueSoundsSource(CameraControl.subAudio2);
        MusicManager.Instance.registerAudioSource(audio);
        // Instance is only assigned here, so scripts reading Race.Instance before this Start runs
        // get null.
        _instance = this;

        race = RaceType.raceFactory();
        race.init();
        


        
        shipsList.Clear();
        shipContainer = GameObject.Find("Ships").transform;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        initRace();
    }

    private IEnumerator checkingPlace()
    {
        while (!raceTimer.isPlayerEndedRace)
        {
            raceTimer.checkPlace();
            yield return new WaitForSeconds(0.25f);
        }
    }

    private void initRace()
    {

        //setup rivals
        int i = 0;
        // Rivals take spawn children 0, 1, 2 and so on in EnemiesNames order, and the player takes
        // child RivalsCount - 1; for example, RivalsCount 4 puts the player at child 3.
        foreach (KeyValuePair<string, string> rivalShip in race.EnemiesNames)
            setupRival(rivalShip, i++);

        //setup player
        setupPlayer(race.PlayerName, race.RivalsCount - 1);

        // Starting places are numbered from 1 in the hierarchy order of the ships under the
        // container; checkingPlace replaces them once the race runs.
        queue = shipContainer.GetComponentsInChildren<LapAttribute>();

        int place = 1;
        foreach (LapAttribute l in queue)
        {
            l.setMaxLap(race.Laps);
            l.setMaxPlayers(queue.Length);
            l.setPlace(place++);
        }

        if (MenuModel.Instance)
            race.setDifficultLevel();


        foreach(IShip sh in shipsList)
        {
            // Each ship with an AI attribute receives the player's transform, so its
            // rubber-banding can compare places with the player.
            if(sh.AiAttr)
            {
                sh.AiAttr.setPlayer(player.transform);
                sh.getEngineParticles().SetupQuality();
            }
        }
      
        StartCoroutine(startIntro());


    }

    IEnumerator startIntro()
    {
        // yield return null resumes on the next frame, after this frame's remaining Start calls
        // have run.
        yield return null;
        if (ResolutionManager._instance && ResolutionManager._instance.getCameraAnimation() && ResolutionManager._instance.getCameraAnimation().startAnimation)
            ResolutionManager._instance.getCameraAnimation().startAnimation.playAnimation();
        else
            startRace();
    }

    /// <summary>
    /// Instantiates the prefab whose shipName matches the pair's Value at spawn child position and
    /// names it after the Key; if no name matches, nothing is spawned and player is left as it was.
    /// The player ship gets the chase camera and AlphaTarget and loses its MarkTarget, health bar
    /// and AI attribute.
    /// </summary>
    public void setupPlayer(KeyValuePair<string, string> playerShip, int position)
    {
        GameObject ship = null;

        foreach (ShipPair sh in shipPrefabs)
        {
            if (sh.shipName == playerShip.Value)
            {
                ship = Instantiate(sh.shipPrefab, transform.GetChild(position).position, transform.GetChild(position).rotation) as GameObject;
                break;
            }
        }

        if(ship)
        {
            ship.transform.parent = shipContainer;
            ship.name = playerShip.Key;
            player = ship.GetComponent<IShip>();


            player.shipViewer.gameObject.AddComponent<WipeoutCamera>();
            player.shipViewer.gameObject.GetComponent<WipeoutCamera>().shipScript = player;


           
            player.target = player.GetComponentInChildren <AlphaTarget>();
            Destroy(player.GetComponentInChildren<MarkTarget>());

            if (player.EnergyAttr)
                Destroy(player.EnergyAttr.healthBar);

            if (player.AiAttr)
                Destroy(player.AiAttr);

            if (MenuModel.Instance)
                player.gameObject.AddComponent<MovementAttribute>();

            player.UseVibra = MenuModel.Instance.properties.Vibrations;
            shipsList.Add(player);
            diffs.Add(player.EnergyAttr);
        }
    }

    /// <summary>
    /// Uses the same prefab lookup as setupPlayer. Rivals lose their autopilot, nitro and
    /// bonus-points attributes and keep MarkTarget instead of AlphaTarget. Their AI attribute is
    /// registered in diffs for difficulty changes.
    /// </summary>
    public void setupRival(KeyValuePair<string, string> rivalShip, int position)
    {
        GameObject ship = null;

        foreach (ShipPair sh in shipPrefabs)
        {
            if (sh.shipName == rivalShip.Value)
            {
                ship = Instantiate(sh.shipPrefab, transform.GetChild(position).position, transform.GetChild(position).rotation) as GameObject;
                break;
            }
        }




        if(ship)
        {
            IShip sh = ship.GetComponent<IShip>();

            Destroy(sh.AutoAttr);
            Destroy(sh.NitroAttr);
            Destroy(sh.PointsAttr);

            ship.transform.parent = shipContainer;
            ship.name = rivalShip.Key;
            sh.target = ship.GetComponentInChildren<MarkTarget>();
            Destroy(ship.GetComponentInChildren<AlphaTarget>());

            shipsList.Add(sh);
            diffs.Add(sh.AiAttr);
        }
    }

    public void startRace()
    {
        MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[sIndex]);

        if (ResolutionManager._instance)
        {
            if (ResolutionManager._instance.getCameraAnimation())
                ResolutionManager._instance.getCameraAnimation().startAnimation.free();


            IHUD hud =ResolutionManager._instance.getCurrentHUD();

            if (hud != null)
            {
                player.HUD = hud;

                if (ResolutionManager._instance.getQuickMenu())
                    ResolutionManager._instance.getQuickMenu().setHUD(hud);

                foreach (ISideChangeable sidecg in hud.getSideChangeable())
                    addSideChangeableObject(sidecg);
            }

        }



        // Places are re-sorted from here on until raceTimer reports that the player has finished.
        StartCoroutine(checkingPlace());
        race.startRace();

        startTime = Time.timeSinceLevelLoad;

        // Applies the selected control scheme's left or right layout to every registered
        // ISideChangeable, including the HUD parts added just above.
        changeSide(MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].leftSide);

        foreach(IShip sh in shipsList)
        {
            sh.rigidbody.isKinematic = false;


            // Only the player's MovementAttribute and the rivals' AiMovementAttribute are switched
            // on here; for rivals this starts their driving coroutine.
            foreach (IAttribute attr in sh.GetComponents<IAttribute>())
            {
                if (attr is MovementAttribute || attr is AiMovementAttribute)
                    attr.setEnabled(true);
            }


            if (sh.HUD != null)
            {
                sh.HUD.setPlace(sh.LapAttr.getPlace());
                sh.HUD.setRacersCount(race.RivalsCount);
                sh.HUD.setCurrentLap(1);
                sh.HUD.setMaxLap(race.Laps);
                sh.HUD.show();
                sh.HUD.showLastLight(1f);
            }

            sh.LapAttr.setEnabled(true);

            sh.EnergyAttr.setCurrentEnergy(100);
        }
    }

    public void endRace(IShip collidedShip)
    {
        raceTimer.checkPlace();

        if (player.HUD != null)
        {
            player.HUD.hide();
            player.MoveAttr.setEnabled(false);
            // Only when the player has a HUD, manual movement is turned off and a newly added
            // AiMovementAttribute with precision 10 drives the ship on after the finish.
            player.AiAttr = player.gameObject.AddComponent<AiMovementAttribute>();

            if (player.AiAttr)
            {
                player.AiAttr.precisionAi = 10f;
                player.AiAttr.setEnabled(true);
                player.AiAttr.maxAiAcceleration = -10;
                player.AiAttr.minAiAcceleration = -10;
            }

        }

        if(ResolutionManager._instance != null)
        {
            ResolutionManager._instance.getQuickMenu().hide();
            ResolutionManager._instance.getCameraAnimation().endAnimation.playAnimation();
            ResolutionManager._instance.getCurrentHUD().hide();
        }

        if(Instance.Player.MoveAttr != null)
            Instance.Player.MoveAttr.setEnabled(false);

        
        race.endRace();
    }

    public void changeSide(bool left)
    {
        foreach (ISideChangeable sidecg in side)
            sidecg.setSide(left);
    }

    public void addSideChangeableObject(ISideChangeable obj)
    {
        side.Add(obj);
    }
}

/// <summary>
/// Recomputes places by sorting Race.Instance.Queue in place with compareLaps and numbering the
/// result from 1; Race calls it every 0.25 s during the race and once more in endRace.
/// </summary>
public class RaceTimeChecker
{
    public bool isPlayerEndedRace = false;

    public void checkPlace()
    {
        Array.Sort(Race.Instance.Queue, compareLaps);

        for (int i = 0; i < Race.Instance.Queue.Length; i++)
            Race.Instance.Queue[i].setPlace(i + 1);
    }

    /// <summary>
    /// Orders leaders first. Finished ships come before unfinished ones, and among finished ships
    /// the lower sum of LapTimes wins. Among unfinished ships the higher current lap wins, then
    /// on-track beats offroad, then the greater DistanceFromStart wins. The previous place is the
    /// final tie-break, which keeps equal ships from swapping. For example, two ships on lap 3,
    /// both on track, at distances 420 and 380: the one at 420 sorts first.
    /// </summary>
    private static int compareLaps(LapAttribute x, LapAttribute y)
    {
        if (x.MetaAchieved && !y.MetaAchieved)
            return -1;
        else if (!x.MetaAchieved && y.MetaAchieved)
            return 1;
        else if (x.MetaAchieved && y.MetaAchieved)
        {
            float timeTraveledX = 0;
            float timeTraveledY = 0;

            foreach (float t in x.LapTimes)
                timeTraveledX += t;

            foreach (float t in y.LapTimes)
                timeTraveledY += t;

            if (timeTraveledX < timeTraveledY)
                return -1;//sorting by time, if player has passed amount of laps
            else if (timeTraveledX > timeTraveledY)
                return 1;
            else
                return 0;
        }
        else if (x.getCurrentLap() < y.getCurrentLap())
            return 1;
        else if (x.getCurrentLap() > y.getCurrentLap())
            return -1;
        else if (!x.Offroad && y.Offroad)
            return -1;
        else if (x.Offroad && !y.Offroad)
            return 1;
        else if (x.DistanceFromStart > y.DistanceFromStart)
            return -1;
        else if (x.DistanceFromStart < y.DistanceFromStart)
            return 1;
        else if (x.getPlace() < y.getPlace())
            return -1;
        else if (x.getPlace() > y.getPlace())
            return 1;

        return 0;

    }
}
