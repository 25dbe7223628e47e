/*
 * Builds the menu scene in code: a shared music object, one TJManager, the 3D ship models, and a
 * Garage root carrying MenuGarage with every panel and popup stored in its fields. BuildGarage
 * calls one builder per panel in a fixed order, because later builders read what earlier ones
 * stored. CupPanel links into the career panel's cup views, and Options and Rivals add opener
 * buttons to the main and single-race panels. Playlist wires the button MenuButtons made. Once
 * everything exists, the panels, popups and cup panels are looked up by name under Garage and
 * hidden recursively, leaving MenuGarage to show them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The menu scene (garageHD and garageSD): MenuGarage on "Garage" with every panel it drives, one
/// method per panel. Panels start inactive; MenuGarage.Start shows the main menu. Paths read like
/// Garage/MainMenu/Single, Garage/SingleRace/Tracks/track01, Garage/Popup/Yes.
/// </summary>
public static partial class Scenes
{
    /// <summary>The cup panels MenuGarage holds; only the cups of the model have a button on the career panel.</summary>
    public static readonly string[] CupPanels = { "covox", "igition", "weldedex", "slope", "velocity", "vipo", "world" };

    /// <summary>
    /// Each item gets a button under Shop/Items with Selected, SelectedBottom and Owned sprites,
    /// and its view takes the same name as the button.
    /// </summary>
    public static readonly string[] ShopItems = { "FACEBOOK", "RATEME", "SIS", "TAPJOY", "money01", "money02", "money03", "tune01" };

    private static void BuildGarage()
    {
        MenuModel();

        // One music source: MenuGarage plays through Camera.mainCamera.audio, LevelMenu through "Music".
        var music = new GameObject("Music") { tag = "MainCamera" };
        music.AddComponent<Camera>();
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();
        music.AddComponent<LevelMenu>();

        // TJManager keeps itself across loads; a later visit of the menu finds it already there.
        if (GameObject.Find("TJManager") == null) new GameObject("TJManager").AddComponent<TJManager>();

        // Built before the Garage root so ShipGarage can be handed the selector.
        PlayerShipSelector selector = ShipModels();

        var root = new GameObject("Garage");
        MenuGarage menu = root.AddComponent<MenuGarage>();
        menu.money = NguiLabel(root.transform, "Money");
        // Popup and Notice come before the panels because CareerMode, CupPanel and ShipGarage copy
        // menu.popup, and CupPanel and ShipGarage also take the notice.
        menu.popup = Popup(root.transform, "Popup", true);
        PopupDialog notice = Popup(root.transform, "Notice", false);
        MenuButtons(menu);
        CareerInfo(menu);

        menu.mainMenu = MainMenu(menu);
        // CareerMode must run before the cup panels, because CupPanel searches menu.careerMode's
        // views to link each cup.
        menu.careerMode = CareerMode(menu);
        var cups = new Dictionary<string, APanelGarage>();
        // A name in CupPanels with no matching assignment below is still built and hidden, but
        // MenuGarage gets no reference to it.
        foreach (string cup in CupPanels) cups[cup] = CupPanel(menu, cup, notice);
        menu.covox = cups["covox"];
        menu.igition = cups["igition"];
        menu.weldedex = cups["weldedex"];
        menu.slope = cups["slope"];
        menu.velocity = cups["velocity"];
        menu.vipo = cups["vipo"];
        menu.world = cups["world"];
        // SingleRace runs before Rivals, and MainMenu before Options, because those two builders
        // add their opener buttons under the earlier panels.
        menu.singleRace = SingleRace(menu);
        menu.timeTrial = TimeTrial(menu);
        menu.options = Options(menu);
        menu.garage = ShipGarage(menu, notice, selector);
        menu.shop = Shop(menu);
        // Rivals, Playlist and Pushes set no MenuGarage field here; they hang off the menu's
        // transform and wire buttons built earlier.
        Rivals(menu);
        Playlist(menu);
        Pushes(menu, notice);

        // Panels and popups wait hidden (Unity 3: each object's own flag) until MenuGarage shows them.
        foreach (string name in new[] { "MainMenu", "CareerMode", "SingleRace", "TimeTrial", "Options", "ShipGarage", "Shop",
            "Rivals", "Playlist", "HowToPlay", "Popup", "Notice", "Prizes", "SumUp", "Standings" })
            root.transform.Find(name).gameObject.SetActiveRecursively(false);
        // Cup panels are hidden from CupPanels itself, so every listed cup is covered.
        foreach (string cup in CupPanels) root.transform.Find(cup).gameObject.SetActiveRecursively(false);
    }

    /// <summary>A yes/no dialog (Text, Yes, No); a notice has only Yes.</summary>
    private static PopupDialog Popup(Transform parent, string name, bool withNo)
    {
        PopupDialog popup = Add<PopupDialog>(parent, name);
        popup.text = NguiLabel(popup.transform, "Text");
        popup.yes = NguiButton(popup.transform, "Yes");
        // A notice leaves popup.no unset.
        if (withNo) popup.no = NguiButton(popup.transform, "No");
        return popup;
    }

    /// <summary>The buttons MenuGarage and the panels show and hide, and the news checker on the news button.</summary>
    private static void MenuButtons(MenuGarage menu)
    {
        Transform root = menu.transform;
        menu.garageButton = NguiButton(root, "GarageButton");
        menu.facebookButton = NguiButton(root, "Facebook");
        menu.shopButton = NguiButton(root, "ShopButton");
        menu.gameCenterButton = NguiButton(root, "GameCenter");
        // This tween is the one Pushes later hands to PopupControllerDataHelper.
        menu.gameCenterButton.gameObject.AddComponent<UITweener>();
        menu.jujuGamesButton = NguiButton(root, "Games");
        menu.jujuSiteButton = NguiButton(root, "News");
        menu.startButton = NguiButton(root, "Start");

        menu.newsChecker = menu.jujuSiteButton.gameObject.AddComponent<NewsChecker>();
        menu.newsChecker.tween = menu.jujuSiteButton.gameObject.AddComponent<UITweener>();
        string news = Engine.Setting("NEWS_FILE", Path.Combine(Path.GetTempPath(), "game-news.txt"));
        if (!File.Exists(news)) File.WriteAllText(news, "1");
        menu.newsChecker.newsFileURL = "file://" + news;
        // A plain node with no button component; Playlist wires its click messages later.
        menu.playListButton = Node(root, "PlaylistButton");
    }

    /// <summary>The career prizes, sum-up and standings shown beside the cup panels.</summary>
    private static void CareerInfo(MenuGarage menu)
    {
        PrizeLabelCareer prizes = Add<PrizeLabelCareer>(menu.transform, "Prizes");
        prizes.first = NguiLabel(prizes.transform, "First");
        prizes.second = NguiLabel(prizes.transform, "Second");
        prizes.third = NguiLabel(prizes.transform, "Third");
        prizes.first1 = NguiLabel(prizes.transform, "First1");
        prizes.second1 = NguiLabel(prizes.transform, "Second1");
        prizes.third1 = NguiLabel(prizes.transform, "Third1");
        menu.prizes = prizes;
        menu.sumUp = Node(menu.transform, "SumUp");

        StandingsCareer standings = Add<StandingsCareer>(menu.transform, "Standings");
        standings.title = NguiLabel(standings.transform, "Title");
        // One row label and one points label per ship, numbered from 1: with four ships, Row1 to
        // Row4 and Points1 to Points4.
        int rows = Ships.Length;
        standings.labels = new UILabel[rows];
        standings.labelsPts = new UILabel[rows];
        for (int i = 0; i < rows; i++)
        {
            standings.labels[i] = NguiLabel(standings.transform, "Row" + (i + 1));
            standings.labelsPts[i] = NguiLabel(standings.transform, "Points" + (i + 1));
        }
        menu.standings = standings;
    }

    private static MainGarage MainMenu(MenuGarage menu)
    {
        MainGarage main = Add<MainGarage>(menu.transform, "MainMenu");
        main.career = NguiButton(main.transform, "Career");
        main.single = NguiButton(main.transform, "Single");
        main.time = NguiButton(main.transform, "Time");
        return main;
    }

    /// <summary>A panel's back button.</summary>
    private static T Panel<T>(MenuGarage menu, string name) where T : APanelGarage
    {
        T panel = Add<T>(menu.transform, name);
        // Every panel made through this has a Back child, for example Garage/Options/Back.
        panel.back = NguiButton(panel.transform, "Back");
        return panel;
    }

    /// <summary>A button with the selection marks of a track or cup list.</summary>
    private static MyButtonNGUI ListItem(Transform parent, string name, int starCount, out UISprite locked, out UISprite selected, out UISprite selectedBottom, out UISprite[] stars)
    {
        MyButtonNGUI button = NguiButton(parent, name);
        locked = Add<UISprite>(button.transform, "Locked");
        selected = Add<UISprite>(button.transform, "Selected");
        selectedBottom = Add<UISprite>(button.transform, "SelectedBottom");
        // A star count of 0 gives an empty array, which the time trial list uses.
        stars = new UISprite[starCount];
        for (int i = 0; i < starCount; i++) stars[i] = Add<UISprite>(button.transform, "Star" + (i + 1));
        return button;
    }

    private static CareerGarage CareerMode(MenuGarage menu)
    {
        CareerGarage career = Panel<CareerGarage>(menu, "CareerMode");
        career.career = NguiLabel(career.transform, "Percent");
        career.popup = menu.popup;
        Transform list = Node(career.transform, "Cups").transform;
        // Only these two cups get a view here, and each view's panel is filled in later by
        // CupPanel. The other CupPanels entries end up with no view pointing at them.
        foreach (string cup in new[] { "covox", "igition" })
        {
            var view = new CareerGarage.CupView { dataCupName = cup };
            view.button = ListItem(list, cup, 3, out view.locked, out view.selected, out view.selectedBottom, out view.stars);
            career.subviews.Add(view);
        }
        return career;
    }

    /// <summary>A cup's panel; the views of the career panel point at theirs once both are built.</summary>
    private static CareerPanelGarage CupPanel(MenuGarage menu, string cup, PopupDialog notice)
    {
        CareerPanelGarage panel = Panel<CareerPanelGarage>(menu, cup);
        panel.career = NguiLabel(panel.transform, "Percent");
        panel.popup = menu.popup;
        panel.popup2 = notice;
        Transform races = Node(panel.transform, "Races").transform;
        // Every cup panel lists every track, each as a sprite named after the track.
        foreach (string track in Tracks)
            panel.races.Add(new CareerPanelGarage.RaceCup { levelName = track, image = Add<UISprite>(races, track) });
        // The cast holds because menu.careerMode was set from CareerMode before any cup panel is
        // built. A cup with no view, such as slope, links nothing.
        foreach (CareerGarage.CupView view in ((CareerGarage)menu.careerMode).subviews)
            if (view.dataCupName == cup) view.panel = panel;
        return panel;
    }

    private static SingleGarage SingleRace(MenuGarage menu)
    {
        SingleGarage single = Panel<SingleGarage>(menu, "SingleRace");
        Transform list = Node(single.transform, "Tracks").transform;
        foreach (string track in Tracks)
        {
            var view = new SingleGarage.SingleView { levelName = track };
            view.levelButton = ListItem(list, track, 3, out view.locked, out view.selected, out view.selectedBottom, out view.stars);
            single.subviews.Add(view);
        }
        single.lapsButton = NguiButton(single.transform, "Laps");
        // The laps button also carries a UILabel on its own object.
        single.lapsButton.gameObject.AddComponent<UILabel>();
        // Three difficulty buttons, named Difficulty0 to Difficulty2.
        single.diffs = new MyButtonNGUI[3];
        for (int i = 0; i < single.diffs.Length; i++) single.diffs[i] = NguiButton(single.transform, "Difficulty" + i);
        return single;
    }

    private static TimeGarage TimeTrial(MenuGarage menu)
    {
        TimeGarage time = Panel<TimeGarage>(menu, "TimeTrial");
        time.bestTimeLabel = NguiLabel(time.transform, "BestTime");
        time.bestLapTimeLabel = NguiLabel(time.transform, "BestLap");
        time.lapsLabel = NguiLabel(time.transform, "Laps");
        Transform list = Node(time.transform, "Tracks").transform;
        foreach (string track in Tracks)
        {
            var view = new TimeGarage.TimeView { levelName = track };
            UISprite[] stars;
            // Built with no stars; the empty out array goes unused, since TimeView is given no
            // stars.
            view.levelButton = ListItem(list, track, 0, out view.locked, out view.selected, out view.selectedBottom, out stars);
            time.subviews.Add(view);
        }
        return time;
    }

    /// <summary>The settings; no script opens them: the main menu's Options button sends show (and hides the menu).</summary>
    private static SettingsGarage Options(MenuGarage menu)
    {
        SettingsGarage options = Panel<SettingsGarage>(menu, "Options");
        Transform t = options.transform;
        options.controlls = new MyButtonNGUI[Controls.Length];
        // One button per Controls entry, named "Controls_" plus the entry, in the same index order
        // as the HowToPlay pages that Pushes builds.
        for (int i = 0; i < Controls.Length; i++) options.controlls[i] = NguiButton(t, "Controls_" + Controls[i]);
        options.quality = new MyButtonNGUI[3];
        for (int i = 0; i < options.quality.Length; i++) options.quality[i] = NguiButton(t, "Quality" + i);
        options.controlsSensitivity = Add<UISlider>(t, "Sensitivity");
        options.sound = Add<UISlider>(t, "SoundVolume");
        options.music = Add<UISlider>(t, "MusicVolume");
        options.equalizer = NguiButton(t, "Equalizer");
        options.sbs = NguiButton(t, "Mode3D");
        options.unlockButton = NguiButton(t, "UnlockAll");
        options.soundsButton = NguiButton(t, "Sounds");
        options.musicButton = NguiButton(t, "MusicOn");
        options.vibraButton = NguiButton(t, "Vibrations");
        options.vibraButton.gameObject.AddComponent<VibraHelper>();

        CreditsHelper credits = Add<CreditsHelper>(t, "Credits");
        credits.scale1 = Vector3.one;
        credits.scale2 = new Vector3(2f, 2f, 1f);
        // The credits object sends onClickReciever to itself when clicked; its two scales are 1
        // and 2 in x and y.
        OnClickSend(credits.gameObject, credits.gameObject, "onClickReciever");

        // The opener lives under the main menu panel at Garage/MainMenu/Options, so it is hidden
        // along with MainMenu at the end of BuildGarage.
        GameObject open = NguiButton(menu.mainMenu.transform, "Options").gameObject;
        OnClickSend(open, options.gameObject, "show");
        OnClickSend(open, menu.mainMenu.gameObject, "hide");
        return options;
    }

    /// <summary>The 3D ships of the garage, played by PlayerShipSelector; blank models that sway.</summary>
    private static PlayerShipSelector ShipModels()
    {
        PlayerShipSelector selector = new GameObject("Ships").AddComponent<PlayerShipSelector>();
        foreach (string ship in Ships)
        {
            // Each ship node gets Animation and RandomModelMove. selector.ships keeps the order of
            // Ships, and every entry names the same four appear and disappear clips.
            GameObject model = Node(selector.transform, ship);
            model.AddComponent<Animation>();
            model.AddComponent<RandomModelMove>();
            selector.ships.Add(new PlayerShipSelector.NameShipModel
            {
                name = ship, model = model.transform, leftAppearAnimName = "appearLeft", leftDisappearAnimName = "disappearLeft",
                rightAppearAnimName = "appearRight", rightDisappearAnimName = "disappearRight"
            });
        }
        return selector;
    }

    private static PlayerShipGarage ShipGarage(MenuGarage menu, PopupDialog notice, PlayerShipSelector selector)
    {
        PlayerShipGarage garage = Panel<PlayerShipGarage>(menu, "ShipGarage");
        Transform t = garage.transform;
        garage.leftSelectButton = NguiButton(t, "Left");
        garage.rightSelectButton = NguiButton(t, "Right");
        garage.buyButton = NguiButton(t, "Buy");
        garage.selectButton = NguiButton(t, "Select");
        garage.lockedSprite = Add<UISprite>(t, "Locked");
        garage.ptaszek = Add<UISprite>(t, "Selected");
        garage.shipSelector = selector;
        garage.popup = menu.popup;
        garage.popup2 = notice;
        // The list is created fresh here, so its views come only from Ships and Upgrades.
        garage.shipViews = new List<PlayerShipGarage.ShipView>();
        Transform ships = Node(t, "Ships").transform;
        foreach (string ship in Ships)
        {
            // Each ship's info node holds UpgradePrices and a Price label, for example
            // Garage/ShipGarage/Ships/<ship>/Price.
            GameObject info = Node(ships, ship);
            garage.shipViews.Add(new PlayerShipGarage.ShipView
            {
                shipName = ship, shipInfo = info, upgradesPrices = Node(info.transform, "UpgradePrices"), shipPrice = NguiLabel(info.transform, "Price")
            });
        }
        garage.views = new List<PlayerShipGarage.UpgradeView>();
        Transform upgrades = Node(t, "Upgrades").transform;
        foreach (string upgrade in Upgrades)
        {
            // Each upgrade button under Upgrades has its own Price label and Owned sprite as
            // children.
            MyButtonNGUI button = NguiButton(upgrades, upgrade);
            garage.views.Add(new PlayerShipGarage.UpgradeView
            {
                upgradeButton = button, upgradeName = upgrade, upgradePrice = NguiLabel(button.transform, "Price"), owned = Add<UISprite>(button.transform, "Owned")
            });
        }
        return garage;
    }

    private static ShopGarage Shop(MenuGarage menu)
    {
        ShopGarage shop = Panel<ShopGarage>(menu, "Shop");
        shop.buyButton = NguiButton(shop.transform, "Buy");
        Transform items = Node(shop.transform, "Items").transform;
        foreach (string item in ShopItems)
        {
            MyButtonNGUI button = NguiButton(items, item);
            shop.itemViews.Add(new ShopGarage.ShopItemView
            {
                name = item, button = button, selected = Add<UISprite>(button.transform, "Selected"),
                selectedBottom = Add<UISprite>(button.transform, "SelectedBottom"), owned = Add<UISprite>(button.transform, "Owned")
            });
        }
        return shop;
    }

    /// <summary>The rivals; no script opens them: the single race panel's Rivals button sends show (and hides that panel).</summary>
    private static EnemiesGarage Rivals(MenuGarage menu)
    {
        EnemiesGarage rivals = Panel<EnemiesGarage>(menu, "Rivals");
        Transform ships = Node(rivals.transform, "Ships").transform;
        // One button per ship under Rivals/Ships, in the order of Ships.
        foreach (string ship in Ships)
            rivals.views.Add(new EnemiesGarage.ShipButton { shipName = ship, shipButton = NguiButton(ships, ship) });

        // The opener sits under the single race panel at Garage/SingleRace/Rivals and is hidden
        // along with that panel.
        GameObject open = NguiButton(menu.singleRace.transform, "Rivals").gameObject;
        OnClickSend(open, rivals.gameObject, "show");
        OnClickSend(open, menu.singleRace.gameObject, "hide");
        return rivals;
    }

    /// <summary>The playlist, over the panel that shows the playlist button: that button sends show and
    /// checkPlaylist, its Close button freeMediaItems and hide.</summary>
    private static void Playlist(MenuGarage menu)
    {
        PlaylistGarage playlist = Add<PlaylistGarage>(menu.transform, "Playlist");
        PlaylistView view = playlist.gameObject.AddComponent<PlaylistView>();
        GameObject background = Node(playlist.transform, "Background");
        GameObject list = Node(playlist.transform, "List");
        list.AddComponent<UIPanel>();
        // The draggable panel and the selector are each assigned to both PlaylistView and
        // PlaylistGarage, so the two components share them.
        view.dragPanel = playlist.dragPanel = list.AddComponent<UIDraggablePanel>();
        // The sizer is pointed at the Background node made just above.
        list.AddComponent<MyPanelSizerNGUI>().sizeElement = background.transform;
        view.selector = playlist.selector = Add<UISlicedSprite>(playlist.transform, "Selector");
        view.selector.gameObject.AddComponent<PlaylistHelper>();
        playlist.prefabListElement = Engine.CreatePrefab("ListElement").AddComponent<UIButtonMessage>();

        GameObject item = Engine.CreatePrefab("MediaItem");
        MediaItem media = item.AddComponent<MediaItem>();
        // The media item prefab carries its checkbox on its own object and its label as a child.
        media.checkbox = item.AddComponent<UICheckbox>();
        media.label = NguiLabel(item.transform, "Label");
        view.mediaItemPrefab = item;

        // Two messages, show and checkPlaylist, are wired to the one playlist button.
        OnClickSend(menu.playListButton, playlist.gameObject, "show");
        OnClickSend(menu.playListButton, playlist.gameObject, "checkPlaylist");
        // Playlist is made with Add rather than Panel, so it has no Back child, and Close fills
        // the back field instead.
        playlist.back = NguiButton(playlist.transform, "Close");
        GameObject close = playlist.back.gameObject;
        OnClickSend(close, playlist.gameObject, "freeMediaItems");
        OnClickSend(close, playlist.gameObject, "hide");
    }

    /// <summary>The rate-me, Facebook and how-to-play pushes, the how-to-play pages (one per control
    /// scheme) and the popup that MenuModel shows achievements in.</summary>
    private static void Pushes(MenuGarage menu, PopupDialog notice)
    {
        GameObject root = menu.gameObject;
        // The three pushes sit on the Garage object itself and share menu.popup, each with its own
        // question text.
        RateMePush rate = root.AddComponent<RateMePush>();
        rate.popup = menu.popup;
        rate.text = "DO YOU LIKE THE GAME? RATE IT!";
        FacebookPush facebook = root.AddComponent<FacebookPush>();
        facebook.popup = menu.popup;
        facebook.text = "LIKE US ON FACEBOOK?";

        HowToPlay how = Add<HowToPlay>(menu.transform, "HowToPlay");
        MenuController pages = how.gameObject.AddComponent<MenuController>();
        pages.menuses = new GameObject[Controls.Length];
        for (int i = 0; i < Controls.Length; i++)
        {
            // Each page is named after its control scheme and given its index, so page i lines up
            // with button Controls_ i in Options.
            ControllerHelper page = Add<ControllerHelper>(how.transform, Controls[i]);
            page.controllerIndex = i;
            pages.menuses[i] = page.gameObject;
        }
        HowToPlayPush howPush = root.AddComponent<HowToPlayPush>();
        howPush.popup = menu.popup;
        howPush.text = "DO YOU WANT TO SEE HOW TO PLAY?";
        howPush.howtoplayGO = how.gameObject;

        PopupControllerDataHelper data = root.AddComponent<PopupControllerDataHelper>();
        data.popup = notice;
        // Reads the tween MenuButtons added to the game-center button. Without that earlier step,
        // GetComponent would give null here.
        data.gcTween = menu.gameCenterButton.GetComponent<UITweener>();
    }
}
