using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A track scene (each TrackModel's trackLoadName): a flat ground, a circle of waypoints run
/// clockwise from the start line (the first waypoint) between two walls, the race with its spawn
/// points and ship prefabs, the managers, the main camera, and the HUD, quick menu and results
/// screens that ResolutionManager instantiates.
/// </summary>
public static partial class Scenes
{
    public const float TrackRadius = 100f;
    public const int TrackWaypoints = 16;
    public const float TrackHalfWidth = 9f;

    public static void Track(string name)
    {
        bool fresh = global::MenuModel.Instance == null;
        var model = MenuModel();
        if (fresh)
        {
            // Started straight from the host: the race is a time trial (menu mode -1) on this track.
            model.time.CurrentRaceName = name;
            model.single.CurrentRaceName = name;
        }

        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        for (int i = 0; i < 20; i++) music.soundPool.Add(Clip("sound" + i, 1f));
        // One shader group: the shaders the ground material has at each quality (ShaderSwitcher swaps them).
        new GameObject("ShadersManager").AddComponent<ShadersManager>().shaderGroups = new[] {
            new ShadersManager.ShaderGroup { lowQualityShaderName = "Mobile/Unlit (Supports Lightmap)", mediumQualityShaderName = "Mobile/Unlit (Supports Lightmap)", highQualityShaderName = "Mobile/Diffuse" } };
        new GameObject("TextureManager").AddComponent<TextureManager>();
        var quality = new GameObject("QualityManager").AddComponent<QualityManager>();
        quality.highQlPrefabs = quality.lowQlPrefabs = new GameObject[0];
        new GameObject("LodManager").AddComponent<LodManager>();
        var hits = new GameObject("ParticlesManager").AddComponent<ParticlesManager>();
        hits.machingunParticle = Effect("GunHit");
        hits.rocketParticle = Effect("RocketHit");
        hits.rocketSmallParticle = Effect("RocketSmallHit");
        new GameObject("CameraManager").AddComponent<CameraManager>().ProcessGroups = new CameraManager.ProcessGroup[0];

        GameObject cam = RaceCamera();
        Ground();
        // A sign beside the start line that keeps facing the camera.
        GameObject sign = new GameObject("Sign");
        sign.transform.position = new Vector3(20f, 6f, TrackRadius + 20f);
        sign.AddComponent<Renderer>();
        sign.AddComponent<Billboard>();

        // Waypoint i sits on the circle; its trigger is a spoke from the centre to 30 beyond the
        // circle, so every ship that goes round crosses it. Layer 2 keeps raycasts off it.
        GameObject waypoints = new GameObject("AI_main_waypoints");
        for (int i = 0; i < TrackWaypoints; i++)
        {
            float a = 360f * i / TrackWaypoints;
            GameObject w = Child(waypoints, "WP" + i);
            w.layer = 2;
            w.transform.position = OnCircle(a, 1.5f);
            w.transform.rotation = Quaternion.Euler(0f, a + 90f, 0f);
            var spoke = w.AddComponent<BoxCollider>();
            spoke.isTrigger = true;
            spoke.size = new Vector3(TrackRadius + 30f, 20f, 4f);
            spoke.center = new Vector3((TrackRadius - 30f) / 2f, 0f, 0f);
            w.AddComponent<WaypointTrigger>();
        }

        // Walls tagged "Track" along both edges of the circuit, close enough either side of the
        // circle that a ship anywhere between them passes within the 10 units that count a waypoint reached.
        GameObject walls = new GameObject("Walls");
        foreach (float radius in new[] { TrackRadius - TrackHalfWidth, TrackRadius + TrackHalfWidth })
            for (int i = 0; i < 36; i++)
            {
                GameObject wall = Child(walls, "Wall");
                wall.tag = "Track";
                wall.transform.position = OnCircle(10f * i, 0f) * (radius / TrackRadius) + Vector3.up * 3f;
                wall.transform.rotation = Quaternion.Euler(0f, 10f * i, 0f);
                wall.AddComponent<BoxCollider>().size = new Vector3(radius * 0.18f, 6f, 1f);
            }

        new GameObject("Ships");
        GameObject raceObject = new GameObject("Race");
        raceObject.AddComponent<AudioSource>();
        // Spawn points behind the start line, in two rows; child order is the grid order.
        for (int i = 0; i < 5; i++)
        {
            GameObject spawn = Child(raceObject, "Spawn" + i);
            spawn.transform.position = new Vector3(-6f - 8f * (i / 2), 1.5f, TrackRadius + (i % 2 == 0 ? 4f : -4f));
            spawn.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        }
        Race race = raceObject.AddComponent<Race>();
        var pairs = new List<Race.ShipPair>();
        foreach (string ship in Ships) pairs.Add(new Race.ShipPair { shipName = ship, shipPrefab = ShipPrefab(ship) });
        race.shipPrefabs = pairs.ToArray();
        race.weaponsPrefabs = new[] { WeaponPrefab("Rockets", true), WeaponPrefab("Gun", false) };
        RaceQuality(quality, cam);

        var resolution = new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
        // The developer console (OnGUI): its "Console" button pauses and opens the tuning menus.
        new GameObject("Console").AddComponent<global::Console>();
        ResolutionSets(resolution);
        GameObject career = CareerStatsPrefab(), single = SingleStatsPrefab(), time = TimeStatsPrefab();
        resolution.statsMenuses = new[] { career, career, single, single, time, time };
    }

    /// <summary>A point of the circle at the given angle (degrees clockwise from +z).</summary>
    public static Vector3 OnCircle(float degrees, float y)
    {
        float r = degrees * Mathf.Deg2Rad;
        return new Vector3(TrackRadius * Mathf.Sin(r), y, TrackRadius * Mathf.Cos(r));
    }

    private static GameObject Child(GameObject parent, string name) { return Node(parent.transform, name); }

    private static T Child<T>(GameObject parent, string name) where T : Component { return Add<T>(parent.transform, name); }

    /// <summary>A ship: the Ship, its attributes and the children they look up.</summary>
    private static GameObject ShipPrefab(string name)
    {
        GameObject root = Engine.CreatePrefab(name);
        root.layer = 4;
        var body = root.AddComponent<Rigidbody>();
        body.isKinematic = true;
        root.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);

        GameObject viewer = Child(root, "Viewer");
        GameObject anim = Child(Child(viewer, "modificator"), "animation");
        Child(anim, "Model").AddComponent<Renderer>();
        // The hover and wall-bounce clips Ship cross-fades (blank, a second long).
        Animation clips = anim.AddComponent<Animation>();
        foreach (string c in new[] { "high_hover", "low_hover", "low_down", "left_bounce01", "left_bounce02", "right_bounce01", "right_bounce02", "flickering" })
            clips.AddClip(Cut(c, 1f), c);
        GameObject engine = Child(anim, "Engine");
        Child<ParticleSystem>(engine, "Nitro");
        GameObject trails = Child(engine, "SpeedUp");
        Child<TrailRenderer>(trails, "Trail0");
        Child<TrailRenderer>(trails, "Trail1");
        GameObject normal = Child(engine, "Normal");
        normal.AddComponent<ParticleEmitter>();
        normal.AddComponent<ParticleRenderer>();
        Child<ParticleSystem>(engine, "Ring");
        var particles = engine.AddComponent<EngineParticles>();
        particles.nitroContainer = "Nitro";
        particles.speedUpContainer = "SpeedUp";
        particles.normalContainer = "Normal";
        particles.addonRingContainer = "Ring";
        for (int i = 0; i < 3; i++)
            particles.ParticleSetup.Add(new ParticleData { MinSize = i, MaxSize = i + 1, LengthScale = i });
        GameObject cannon = Child(viewer, "Cannon");
        cannon.transform.localPosition = new Vector3(0f, 0.5f, 3f);
        GameObject shot = Child(cannon, "Shot");
        shot.AddComponent<Renderer>();

        GameObject mark = Child(viewer, "MarkTarget");
        var markTarget = mark.AddComponent<MarkTarget>();
        markTarget.target = Child(mark, "Locked");
        markTarget.mark = Child<Renderer>(mark, "Mark");
        markTarget.healthBar = Child<Renderer>(mark, "HealthBar");
        var alpha = Child<AlphaTarget>(viewer, "AlphaTarget");
        alpha.target = Child(alpha.gameObject, "Flash");
        alpha.target.AddComponent<Renderer>().material = new Material(Shader.Find("Decal"));
        // The lock markers, hidden until shown (off the viewer, which initShip shows whole); the
        // player-lock one fades through its decal's _alpha.
        var targets = Child<TargetShip>(root, "TargetShip");
        targets.aiTarget = Child(targets.gameObject, "AiTarget");
        targets.lockedTarget = Child(targets.gameObject, "LockedTarget");
        targets.lockedPlayer = Child(targets.gameObject, "LockedPlayer");
        targets.lockedPlayer.AddComponent<Renderer>().material = new Material(Shader.Find("Decal"));
        targets.aiTarget.active = targets.lockedTarget.active = targets.lockedPlayer.active = false;

        Ship ship = root.AddComponent<Ship>();
        ship.shipViewer = viewer.transform;
        ship.animations = anim.transform;
        ship.cannon = cannon.transform;
        ship.particles = particles;
        ship.shot = shot.AddComponent<ShotEffect>();
        ship.rotation = 90f;
        ship.destroyDistance = 150f;
        // Strong enough to hold the ship up against gravity (about 1.3 above the ground).
        ship.heightForceMultiplier = 40f;
        // Auto-correct looks as far ahead as this small circuit allows.
        ship.correctionDistance = 40f;

        root.AddComponent<LapAttribute>();
        var energy = root.AddComponent<EnergyAttribute>();
        energy.healthBar = markTarget.healthBar.gameObject.AddComponent<AtlasHealthBar>();
        energy.healthBar.tiling = new Vector2(1f, 0.25f);
        GameObject flash = Child(viewer, "HitFlash");
        flash.AddComponent<Renderer>();
        energy.flash = flash.AddComponent<HitFlash>();
        energy.explosionEffect = Effect("Explosion").transform;
        energy.explosionEffect.gameObject.AddComponent<Burst>();
        var weapons = root.AddComponent<WeaponAttribute>();
        weapons.cannon = cannon.transform;
        // The timed shield after a respawn: shown and heard while it runs.
        GameObject shield = Child(root, "Shield");
        AudioSource hum = shield.AddComponent<AudioSource>();
        hum.clip = Clip("shield", 1f);
        hum.loop = true;
        energy.shieldModel = shield.AddComponent<Renderer>();
        GameObject gun = Child(root, "Weapon");
        gun.AddComponent<AudioSource>();
        weapons.currentWeapon = gun.AddComponent<Weapon>();
        weapons.currentWeapon.currentAmmoAmount = 5;
        root.AddComponent<NitroAttribute>();
        root.AddComponent<AutopilotAttribute>();
        root.AddComponent<BonusPointsAttribute>();
        root.AddComponent<AiMovementAttribute>().precisionAi = 10f;
        return root;
    }

    /// <summary>What a particle effect's autodestruct does in Unity: the object goes after a second.</summary>
    private class Burst : MonoBehaviour
    {
        void Start() { Destroy(gameObject, 1f); }
    }

    /// <summary>A blank effect with the sound the game plays on it.</summary>
    private static GameObject Effect(string name)
    {
        GameObject go = Engine.CreatePrefab(name);
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>Race.weaponsPrefabs: [0] the rocket launcher, [1] the machine gun.</summary>
    private static GameObject WeaponPrefab(string name, bool rockets)
    {
        GameObject go = Engine.CreatePrefab(name);
        go.AddComponent<AudioSource>();
        Weapon w = rockets ? go.AddComponent<ProjectileWeapon>() : go.AddComponent<Weapon>();
        w.currentAmmoAmount = w.maxAmmoAmount = rockets ? 3 : 20;
        w.reloadTime = rockets ? 1f : 0.2f;
        return go;
    }

    /// <summary>The HUD: MainView and the children it looks up by name.</summary>
    private static MainView MainViewPrefab()
    {
        GameObject hud = Engine.CreatePrefab("HUD");
        // The buttons keep clear of the arrows shown with them: the standard set between the corner
        // arrows, the "_C" set two either side of the centre arrows; 200 wide, or a quarter of the
        // width the arrows leave.
        float size = Mathf.Min(200f, (Screen.width - 400f) / 4f);
        foreach (string suffix in new[] { "", "_C" })
        {
            Func<int, float> x = i => suffix == "" ? 200f + size * i : i < 2 ? size * i : Screen.width / 2f + 200f + size * (i - 2);
            ScreenButton(Animated(hud, "1SLOT_ANIMATION" + suffix), "AUTOPILOT_BUTTON", x(0), false, size);
            ScreenButton(Animated(hud, "2SLOT_ANIMATION" + suffix), "NITRO_BUTTON", x(1), false, size);
            GameObject slot3 = Animated(hud, "3SLOT_ANIMATION" + suffix);
            ScreenButton(slot3, "GUN_BUTTON", x(2), true, size);
            ScreenButton(slot3, "ROCKETS_BUTTON", x(2), true, size);
            Child<GUIText>(slot3, "AMMO_TEXT");
            // A held brake brakes while held (canDrag keeps it pressed).
            ScreenButton(Child(hud, "BREAK" + suffix), "BREAK_BUTTON", x(3), true, size);
        }
        // Steering buttons: the bottom corners, or the middle of the screen for "buttonssides".
        GameObject steering = Child(hud, "STEERING_ARROWS");
        ScreenButton(steering, "LEFT", 0f, true);
        ScreenButton(steering, "RIGHT", Screen.width - 200f, true);
        GameObject center = Child(hud, "CENTER_ARROWS");
        ScreenButton(center, "LEFT", Screen.width / 2f - 200f, true);
        ScreenButton(center, "RIGHT", Screen.width / 2f, true);
        Child<GUITexture>(Child(hud, "START_RACE"), "4");
        GameObject time = Animated(hud, "TIME_ANIMATION");
        foreach (string t in new[] { "LAP_TIME_TEXT", "RACE_TIME_TEXT", "TIME_TEXT", "PLACE_TEXT", "LAP_TIME", "RACE_TIME" })
            Child<GUIText>(time, t);
        Child<GUITexture>(time, "PLACE_ICON");
        Child<GUITexture>(time, "TIME_ICON");
        Child<GUIText>(Animated(hud, "LAP_ANIMATION"), "LAP_TEXT");
        Child<GUIText>(Animated(hud, "POINTS_ANIMATION"), "POINTS_TEXT");
        // The kill "take": the icon shows on the third of four frames on its ICON child and fades out.
        GameObject take = Animated(hud, "TAKE_ANIMATION", 4);
        GameObject icon = Child(take, "ICON");
        icon.AddComponent<GUITexture>().enabled = false;
        Fade fade = icon.AddComponent<Fade>();
        fade.fadeAfterTime = 0.05f;
        fade.fadeValue = 15;
        GameObject options = Child(hud, "OPTIONS");
        options.AddComponent<Button>();
        GameObject finalLap = Child(hud, "FINAL_LAP");
        // The lap counter moves to the side away from the controls.
        var side = Child<GUITexture>(Child(hud, "LAP_SIDE"), "LAP_ICON").gameObject.AddComponent<LeftRightHUDTexture>();
        side.leftSide = new Rect(10f, -60f, 50f, 50f);
        side.rightSide = new Rect(-60f, -60f, 50f, 50f);
        side.rightTransform = new Vector3(1f, 1f, 0f);
        side.leftTransform = new Vector3(0f, 1f, 0f);
        var sideText = hud.transform.Find("LAP_ANIMATION/LAP_TEXT").gameObject.AddComponent<LeftRightHUDText>();
        sideText.leftTransform = side.leftTransform;
        sideText.rightTransform = side.rightTransform;

        MainView view = hud.AddComponent<MainView>();
        // The pause button: 100x100 in the top right corner.
        view.optionsButton = options.AddComponent<GUITexture>();
        options.guiTexture.pixelInset = new Rect(Screen.width - 100f, Screen.height - 100f, 100f, 100f);
        view.finalLap = finalLap.AddComponent<GUITexture>();
        view.flashBars = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        // The speed and energy bars: 300x20 each, left and right of the screen's middle, 40 px from the top.
        view.speedBar = new Texture2D(1, 1) { name = "speedBar" };
        view.energyBar = new Texture2D(1, 1) { name = "energyBar" };
        view.speedPixelInset = new Rect(-320f, -60f, 300f, 20f);
        view.energyPixelInset = new Rect(20f, -60f, 300f, 20f);
        // The "take" icons shown on a kill; Bullet.takeIndexIcon picks [3].
        view.icons = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        return view;
    }

    private static GameObject Animated(GameObject parent, string name, int frames = 1)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<GUITexture>();
        var sprites = new Animation2D.AnimationSprite[frames];
        for (int i = 0; i < frames; i++) sprites[i] = new Animation2D.AnimationSprite { sprite = new Texture2D(1, 1), time = 0.1f };
        go.AddComponent<Animation2D>().sprites = sprites;
        return go;
    }

    /// <summary>A square screen button (200 wide unless given) at the bottom of the screen, x pixels from the left.</summary>
    private static void ScreenButton(GameObject parent, string name, float x, bool canDrag, float size = 200f)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<GUITexture>().pixelInset = new Rect(x, 0f, size, size);
        go.AddComponent<Button>().canDrag = canDrag;
    }

    /// <summary>The cutscenes: the start one flies by (its caption shown by showLabelEvent) and
    /// starts the race through its last clip's startRaceEvent; the end one follows the player with
    /// a caption at once (the results screen slows time 40 times meanwhile). Clips are blank: they
    /// last their length and send their events.</summary>
    private static CameraAnimation CameraAnimationPrefab()
    {
        GameObject go = Engine.CreatePrefab("CameraAnimation");
        CameraAnimation anim = go.AddComponent<CameraAnimation>();
        anim.startAnimation = Director(go, "StartCamera", "flyby", 2f, new AnimationEvent { time = 0.5f, functionName = "showLabelEvent" });
        anim.startAnimation.animations.Add(new DirectorTool.Clip { animation = Cut("start", 1f, new AnimationEvent { time = 1f, functionName = "startRaceEvent" }), fullAnim = true, skipable = false, uniqueName = "start" });
        anim.endAnimation = Director(go, "EndCamera", "finish", 5f, new AnimationEvent { functionName = "parentToPlayer" }, new AnimationEvent { time = 0.02f, functionName = "showLabelEvent" });
        return anim;
    }

    private static AnimationClip Cut(string name, float length, params AnimationEvent[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (AnimationEvent e in events) clip.AddEvent(e);
        return clip;
    }

    /// <summary>A cutscene camera with its first clip and one caption (a GUITexture shown for a second).</summary>
    private static DirectorTool Director(GameObject parent, string name, string clip, float length, params AnimationEvent[] events)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Camera>();
        go.AddComponent<CameraControl>().cameraPrefab = Engine.CreatePrefab("EyeCamera").AddComponent<Camera>();
        go.AddComponent<Animation>();
        DirectorTool director = go.AddComponent<DirectorTool>();
        director.animations.Add(new DirectorTool.Clip { animation = Cut(clip, length, events), fullAnim = true, uniqueName = clip });
        director.labels.Add(new DirectorTool.Label { label = Child<GUITexture>(go, "Caption"), time = 1f });
        return director;
    }

    private static MyButtonNGUI NButton(GameObject parent, string name) { return NguiButton(parent.transform, name); }

    private static UILabel Label(GameObject parent, string name) { return NguiLabel(parent.transform, name); }

    /// <summary>The pause menu: QuickMenu on its settings panel, so its OnEnable runs each time the
    /// panel shows; Resume and the leave-race popup inside the panel.</summary>
    private static GameObject QuickMenuPrefab()
    {
        GameObject panel = Engine.CreatePrefab("QuickMenu");
        QuickMenu menu = panel.AddComponent<QuickMenu>();
        menu.settingsPanel = panel;
        var controls = new List<MyButtonNGUI>();
        foreach (string c in Controls) controls.Add(NButton(panel, c));
        menu.controlls = controls.ToArray();
        menu.controlsSensitivity = Child<UISlider>(panel, "Sensitivity");
        menu.sound = Child<UISlider>(panel, "SoundVolume");
        menu.music = Child<UISlider>(panel, "MusicVolume");
        menu.soundButton = NButton(panel, "Sound");
        menu.musicButton = NButton(panel, "Music");
        menu.equalizer = NButton(panel, "Equalizer");
        menu.vibraButton = NButton(panel, "Vibra");
        menu.menuBackButton = NButton(panel, "BackToMenu");
        menu.resumeButton = NButton(panel, "Resume");
        GameObject popup = Child(panel, "Popup");
        menu.popup = popup.AddComponent<PopupDialogQuickMenu>();
        menu.popup.yes = NButton(popup, "Yes");
        menu.popup.no = NButton(popup, "No");
        menu.popup.text = NguiLabel(popup.transform, "Text", "ARE YOU SURE YOU WANT TO LEAVE THE RACE?");
        return panel;
    }

    private static T Row<T>(GameObject parent, string name) where T : LapView
    {
        T row = Child<T>(parent, name);
        row.shipName = Label(row.gameObject, "Name");
        row.time = Label(row.gameObject, "Time");
        row.icon = Child<UISprite>(row.gameObject, "Icon");
        return row;
    }

    /// <summary>The player's result row; the single race's has its three stars, the career's none.</summary>
    private static LapPlayerView PlayerRow(GameObject parent, bool stars)
    {
        LapPlayerView row = Row<LapPlayerView>(parent, "Player");
        row.points = Label(row.gameObject, "Points");
        row.totalPoints = Label(row.gameObject, "TotalPoints");
        row.stars = stars ? new[] { Child<UISprite>(row.gameObject, "Star1"), Child<UISprite>(row.gameObject, "Star2"), Child<UISprite>(row.gameObject, "Star3") } : new UISprite[0];
        return row;
    }

    private static LapView[] EnemyRows(GameObject parent)
    {
        var rows = new LapView[4];
        for (int i = 0; i < rows.Length; i++) rows[i] = Row<LapView>(parent, "Rival" + (i + 1));
        return rows;
    }

    private static readonly float[] RowPositions = { 100f, 60f, 20f, -20f, -60f };

    private static GameObject SingleStatsPrefab()
    {
        GameObject go = Engine.CreatePrefab("SingleRaceStats");
        go.active = false;
        SingleRaceStats stats = go.AddComponent<SingleRaceStats>();
        stats.positions = RowPositions;
        stats.enemyViews = EnemyRows(go);
        stats.playerView = PlayerRow(go, true);
        stats.continueButton = NButton(go, "Continue");
        return go;
    }

    private static GameObject TimeStatsPrefab()
    {
        GameObject go = Engine.CreatePrefab("TimeStats");
        go.active = false;
        TimeStats stats = go.AddComponent<TimeStats>();
        foreach (string f in new[] { "totalTimeValue", "bestTimeLabel", "bestTimeValue", "bestLapTimeLabel", "bestLapTimeValue", "racePoints", "totalPoints" })
            typeof(TimeStats).GetField(f).SetValue(stats, Label(go, f));
        stats.laps = new TimeLapView[5];
        for (int i = 0; i < stats.laps.Length; i++)
        {
            stats.laps[i] = Child<TimeLapView>(go, "Lap" + (i + 1));
            stats.laps[i].lapLabel = Label(stats.laps[i].gameObject, "Label");
            stats.laps[i].bestLapValue = Label(stats.laps[i].gameObject, "Value");
        }
        stats.continueButton = NButton(go, "Continue");
        return go;
    }

    private static GameObject CareerStatsPrefab()
    {
        // Active as made: CareerStats.show does not activate its own object, and its Update reads Continue.
        GameObject go = Engine.CreatePrefab("CareerStats");
        CareerStats stats = go.AddComponent<CareerStats>();
        stats.raceStats = Child(go, "RaceStats");
        stats.positions = RowPositions;
        stats.enemyViews = EnemyRows(stats.raceStats);
        stats.playerView = PlayerRow(stats.raceStats, false);
        stats.continueButton = NButton(go, "Continue");
        stats.cupStats = Child(go, "CupStats");
        stats.table = new List<CareerStats.TableView>();
        for (int i = 0; i < Ships.Length; i++)
        {
            GameObject row = Child(stats.cupStats, "Row" + (i + 1));
            stats.table.Add(new CareerStats.TableView { profileName = Label(row, "Name"), points = Label(row, "Points"), up = Child(row, "Up"), down = Child(row, "Down"), same = Child(row, "Same") });
        }
        stats.raceBar = Child(go, "RaceBar");
        stats.cupBar = Child(go, "CupBar");
        stats.finalBar = Child(go, "FinalBar");
        return go;
    }
}

public static partial class Scenes
{
    /// <summary>The main camera of a race, with CameraControl and its two audio children.</summary>
    private static GameObject RaceCamera()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        Child(cam, "Audio1").AddComponent<AudioSource>();
        Child(cam, "Audio2").AddComponent<AudioSource>();
        cam.AddComponent<CameraControl>();
        return cam;
    }

    /// <summary>Flat ground under the circuit.</summary>
    private static void Ground()
    {
        GameObject ground = new GameObject("Ground") { tag = "Ground", layer = 10 };
        var box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(1000f, 2f, 1000f);
        box.center = new Vector3(0f, -1f, 0f);
    }
}
