/*
 * Builds a MenuModel component on a new object and fills each of its models with fixed data:
 * control schemes, difficulty levels, a playlist, ships with upgrades, rival profiles, tracks for
 * three race modes, and two career cups. The static arrays drive the loops, so adding a ship or a
 * track here extends every list built from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data, as the inspector would hold it on the MenuModel object: the same in every
/// scene that needs it. The first MenuModel survives loads; later copies destroy themselves.
/// </summary>
public static partial class Scenes
{
    public static readonly string[] Tracks = { "track01", "track02" };
    public static readonly string[] Ships = { "FALCON", "VIPER", "HORNET", "RAPTOR" };
    public static readonly string[] Controls = { "keyboard", "accelerometr", "virtualjoyleft", "buttonsleft", "buttonsright", "buttonssides" };
    public static readonly string[] Upgrades = { "Ammo", "Nitro", "Autopilot", "Rockets", "Gun", "Armor" };

    public static MenuModel MenuModel()
    {
        GameObject go = new GameObject("MenuModel");
        MenuModel m = go.AddComponent<MenuModel>();

        m.properties = new PropertiesModel();
        // leftSide is true only for virtualjoyleft and buttonsleft; the other four schemes get
        // false.
        foreach (string c in Controls)
            m.properties.controls.Add(new ControllType { name = c, leftSide = c == "virtualjoyleft" || c == "buttonsleft" });

        m.difficultModel = new DifficultModel();
        // The levels sit at indexes 0 to 2, which diffLevelsIndexes and each cup's difficultLevel
        // refer to. The increase multiplier rises by 0.01 per level, the decrease multiplier falls
        // by 0.01, and damage goes 0.5, 1, 1.5.
        m.difficultModel.diffLevels.Add(new DifficultLevel { name = "EASY", increaseSpeedMultipier = 0.01f, decreaseSpeedMultipier = 0.03f, damageMultiplier = 0.5f });
        m.difficultModel.diffLevels.Add(new DifficultLevel { name = "MEDIUM", increaseSpeedMultipier = 0.02f, decreaseSpeedMultipier = 0.02f, damageMultiplier = 1f });
        m.difficultModel.diffLevels.Add(new DifficultLevel { name = "HARD", increaseSpeedMultipier = 0.03f, decreaseSpeedMultipier = 0.01f, damageMultiplier = 1.5f });

        m.playlist = new PlaylistModel();
        foreach (string song in new[] { "SONG ONE", "SONG TWO", "SONG THREE" })
            m.playlist.queue.Add(new PlaylistModel.PlaylistItem { resource = Clip(song, 120f), trackTitle = song, isEnabled = true });
        // A song of the tune01 music pack: locked until the pack is bought in the shop.
        m.playlist.queue.Add(new PlaylistModel.PlaylistItem { resource = Clip("BEATS DROP", 120f), trackTitle = "BEATS DROP" });

        m.ships = new ShipsModel();
        for (int i = 0; i < Ships.Length; i++)
        {
            // Only the first two ships are unlocked, and only the first is bought. Price and
            // levelDecrease grow with the index: RAPTOR at i = 3 costs 60000 with levelDecrease 3.
            var ship = new ShipModel { shipName = Ships[i], unlocked = i < 2, bought = i == 0, price = i * 20000, levelDecrease = i, upgrades = new List<ShipModel.Upgrade>() };
            // Upgrade prices step by 1000 in array order, from Ammo at 1000 to Armor at 6000, and
            // are the same for every ship.
            for (int u = 0; u < Upgrades.Length; u++)
                ship.upgrades.Add(new ShipModel.Upgrade { name = Upgrades[u], price = 1000 * (u + 1) });
            m.ships.ships.Add(ship);
        }

        m.profiles = new ProfilesModel { player = new PlayerProfileModel { profileName = "Player", shipName = Ships[0] }, profiles = new List<ProfileModel>() };
        // The player takes Ships[0], and RIVAL1 to RIVAL3 take the remaining ships, one each.
        for (int i = 1; i < Ships.Length; i++)
            m.profiles.profiles.Add(new ProfileModel { profileName = "RIVAL" + i, shipName = Ships[i] });

        m.races = new RacesModel { races = new List<TrackModel>() };
        m.single = new SingleRaceModel { races = new List<SingleRaceModel.SingleTrack>(), diffLevelsIndexes = new[] { 0, 1, 2 } };
        m.time = new TimeRaceModel { races = new List<TimeRaceModel.TimeTrack>() };
        // Each track goes in at the same index in all three race lists; only the first is
        // unlocked.
        for (int i = 0; i < Tracks.Length; i++)
        {
            m.races.races.Add(new TrackModel { trackLoadName = Tracks[i], trackName = "TRACK " + (i + 1), unlocked = i == 0 });
            m.single.races.Add(new SingleRaceModel.SingleTrack { trackLevelName = Tracks[i] });
            m.time.races.Add(new TimeRaceModel.TimeTrack { trackLevelName = Tracks[i], laps = 3 });
        }

        m.career = new CareerModel { modeID = 0 };
        // The cups unlock the two ships that start locked: COVOX (open, difficulty 0) gives
        // HORNET, and IGITION (locked, difficulty 1) gives RAPTOR.
        m.career.cups.Add(Cup("covox", "COVOX CUP", true, 0, new[] { 5000, 3000, 1000 }, Ships[2]));
        m.career.cups.Add(Cup("igition", "IGITION CUP", false, 1, new[] { 10000, 6000, 2000 }, Ships[3]));
        return m;
    }

    private static CupModel Cup(string name, string label, bool unlocked, int difficulty, int[] money, string unlocksShip)
    {
        var cup = new CupModel { name = name, labelName = label, unlocked = unlocked, difficultLevel = difficulty, moneyForPlace = money, races = new List<CupModel.CupRace>() };
        foreach (string t in Tracks) cup.races.Add(new CupModel.CupRace { trackLevelName = t, laps = 1 });
        cup.unlockShipsList.Add(unlocksShip);
        return cup;
    }

    /// <summary>A silent placeholder for a sound or song.</summary>
    public static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }
}
