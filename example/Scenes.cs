/*
 * Builds every scene in code. Register maps scene names to builders, and each builder first calls
 * Begin to clear the shared state. Each builder then creates objects through Make, Ui and Label,
 * adds components and fills their fields directly or by name through Set. Clicks are not attached
 * to objects: Button records a name, a holder and an action in buttons, and the console's click
 * command invokes them. The race builder lays the track out on a circle through Place and leaves
 * cars, wheel and score set for the console to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files: each builder makes the objects of a scene, with their
/// components and the fields a scene file sets, and the buttons it wires.
/// </summary>
public static class Scenes
{
    /// <summary>The loaded scene's buttons: a name, the object that shows it, and what a click calls.</summary>
    public static readonly List<(string name, GameObject holder, Action click)> buttons = new List<(string, GameObject, Action)>();
    /// <summary>
    /// Holds every object Make created for the current scene, in creation order, which the
    /// console's show walks.
    /// </summary>
    public static readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// Holds one controller per race car in grid order, so index 0 is Car 1.
    /// </summary>
    public static readonly List<VehicleController> cars = new List<VehicleController>();
    public static SteeringWheel wheel;
    public static ScoreManeger score;

    /// <summary>
    /// The radius of the track's centre line; Place measures outward from it.
    /// </summary>
    public const float Radius = 30f;
    /// <summary>
    /// Obstacles go on ObstacleLayer, which the AI raycasts against; the bridge goes on WallLayer,
    /// which is the camera's line-of-sight mask.
    /// </summary>
    const int ObstacleLayer = 8, WallLayer = 9;

    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Garage", Garage);
        // All three levels share one builder, which takes its level from the last character of the
        // scene name.
        for (int n = 1; n <= 3; n++) SceneManager.Register("Level " + n, Race);
    }

    static void MainMenu()
    {
        Begin();
        // The short click sound is shared with the options panel built below.
        AudioSource click = Sound(Make("Sound"), 0.2f);
        Sound(Make("BackGroundSound"), 60f, true);
        fading fad = Fading("Garage");
        GameObject menu = Make("Menu"), main = Ui("MainPanel", menu.transform);
        var mainMenu = main.AddComponent<MainMenu>();
        mainMenu.fad = fad;

        GameObject play = Ui("PlayButton", main.transform, 0, 100);
        var scale = play.AddComponent<ButtonScaleAnim>();
        scale.speedScale = 10f;
        scale.scaleButton = new Vector2(1.2f, 1.2f);
        // Pressed, it scales up; released, back; the click fades to the garage.
        Button("Play", play, () => { scale.toscale(); Engine.Frame(); scale.fromscale(); mainMenu.SelectCar(); });

        GameObject options = Ui("OptionsButton", main.transform, 0, 0);
        var off = options.AddComponent<ButtonOff>();
        off.ForeGraund = Ui("OptionsForeground", options.transform).GetComponent<Image>();
        off.sound = click;
        OptionsMenu optionsMenu = Options(menu, main, click);
        // The options button drops its foreground for a frame, then opens the options panel, which
        // Options builds hidden under the menu root.
        Button("Options", options, () => { off.ForeGraundOff(); Engine.Frame(); off.ForeGraundOn(); optionsMenu.ActivOptions(); });

        GameObject board = Ui("LeaderboardButton", main.transform, 0, -100);
        var leaderBoard = board.AddComponent<LeaderBoardGooglePlay>();
        leaderBoard.leaderBoardID = "best_time";
        Button("Leaderboard", board, leaderBoard.LeaderShow);
        Button("Exit", Ui("ExitButton", main.transform, 0, -200), mainMenu.exitgame);
    }

    /// <summary>The options panel, hidden, with its On/Off images and buttons; OptionsMenu goes on root.</summary>
    static OptionsMenu Options(GameObject root, GameObject shown, AudioSource click)
    {
        GameObject panel = Ui("OptionsPanel", root.transform);
        var menu = root.AddComponent<OptionsMenu>();
        menu.MainMenu = shown;
        menu.OptionMenu = panel;
        menu.sound = click;
        // Each setting pairs a lower-case name with the OptionsMenu method that toggles it; the
        // name also forms the object and field names.
        foreach ((string setting, Action flip) in new (string, Action)[] { ("music", menu.musicState), ("sound", menu.soundState), ("control", menu.controlState) })
        {
            // For example, music becomes Music, giving the objects MusicButton, MusicOn and
            // MusicOff and the click name Music.
            string title = char.ToUpper(setting[0]) + setting.Substring(1);
            GameObject row = Ui(title + "Button", panel.transform);
            // Set matches fields by exact name, so OptionsMenu must have public fields Onmusic,
            // Offmusic, Onsound and so on, with that casing.
            Set(menu, "On" + setting, Ui(title + "On", row.transform).GetComponent<Image>());
            Set(menu, "Off" + setting, Ui(title + "Off", row.transform).GetComponent<Image>());
            Button(title, row, flip);
        }
        Button("Back", Ui("BackButton", panel.transform), menu.deactivateOptions);
        // The panel starts hidden, so Click skips its buttons until something activates it.
        panel.SetActive(false);
        return menu;
    }

    static void Garage()
    {
        Begin();
        var manager = Make("VehicleManager").AddComponent<VehicleManager>();
        manager.btnClickSound = Sound(Make("Sound"), 0.2f);
        manager.camera = Make("Camera", null, 0, 1, -10);
        manager.fad = Fading("MainMenu");
        manager.fad.garage = true;
        manager.minSwipeDistX = 50f;

        manager.selCarObj = Ui("CarPage");
        // Seven stops, from 0 down to -1200, one per car in the carousel.
        manager.selCar = Strip("CarStrip", manager.selCarObj, 7, out manager.CarImagePosition);
        // Items 1 to 7 fill carImg1..carImg7, carImgs1..carImgs7 and carImage1..carImage7.
        Carousel(manager, manager.selCarObj, "CarCarousel", "carImg", "carImgs", "carImage", 7);
        manager.buton1 = Ui("SelectCarButton");
        Button("BackSelector", Ui("MenuButton", manager.selCarObj.transform), manager.BackSelector);

        manager.selLevelObj = Ui("TrackPage");
        manager.selLevel = Strip("TrackStrip", manager.selLevelObj, 3, out manager.LevelImagePosition);
        GameObject[] tracks = Carousel(manager, manager.selLevelObj, "TrackCarousel", "LevelImg", "LevelImgs", "LevelImage", 3);
        // Each track gets a lock image and a zero-based level number, so Track 1 is level 0.
        for (int i = 0; i < 3; i++)
        {
            var closed = tracks[i].AddComponent<CloseEnabled>();
            closed.levelNum = i;
            closed.close = Ui("Lock " + (i + 1), closed.transform).GetComponent<Image>();
        }
        manager.buton2 = Ui("StartRaceButton");
        Button("SelectorBack", Ui("BackButton", manager.selLevelObj.transform), manager.SelectorBack);

        manager.selLapObj = Ui("LapPage");
        manager.selLap = Strip("LapStrip", manager.selLapObj, 5, out manager.LapImagePosition);
        // The fields Lap1 to Lap5 take the images named 1 Lap to 5 Lap.
        for (int i = 1; i <= 5; i++) Set(manager, "Lap" + i, Ui(i + " Lap", manager.selLapObj.transform).GetComponent<Image>());
        // The whole lap page is the holder, so LapState can be clicked whenever the page is shown.
        Button("LapState", manager.selLapObj, manager.LapState);

        // Both start buttons share one name, and Click uses the first whose holder is active.
        Button("StartGame", manager.buton1, manager.StartGame);
        Button("StartGame", manager.buton2, manager.StartGame);
        GameObject arrows = Ui("Arrows");
        Button("NextCar", arrows, manager.NextCar);
        Button("BackCar", arrows, manager.BackCar);
    }

    /// <summary>The strip that slides to the selected item, one stop every 200 units to the left.</summary>
    static RectTransform Strip(string name, GameObject page, int count, out float[] stops)
    {
        stops = new float[count];
        // Stop i moves the strip left by i items of 200, which matches the carousel spacing: a
        // count of 3 gives 0, -200 and -400.
        for (int i = 0; i < count; i++) stops[i] = -200f * i;
        return Ui(name, page.transform).GetComponent<RectTransform>();
    }

    /// <summary>The numbered images of a carousel, set on the manager's numbered fields as a scene file does.</summary>
    static GameObject[] Carousel(VehicleManager manager, GameObject page, string name, string objects, string rects, string images, int count)
    {
        Transform carousel = Ui(name, page.transform).transform;
        var items = new GameObject[count];
        for (int i = 1; i <= count; i++)
        {
            // Items sit 200 apart starting at x 200 and take their name from the carousel's, so
            // CarCarousel gives Car 1, Car 2 and so on.
            GameObject item = items[i - 1] = Ui(name.Replace("Carousel", " ") + i, carousel, 200f * i, 375f);
            Set(manager, objects + i, item);
            Set(manager, rects + i, item.GetComponent<RectTransform>());
            Set(manager, images + i, item.GetComponent<Image>());
        }
        return items;
    }

    static void Race()
    {
        Begin();
        // Level 1 gives 0 and Level 3 gives 2; the level shifts the ground drag and the obstacle
        // positions.
        int level = Application.loadedLevelName[^1] - '1';
        AudioSource click = Sound(Make("Sound"), 0.2f), music = Sound(Make("BackGroundSound"), 60f, true);
        fading fad = Fading("MainMenu");

        GameObject ground = Make("Ground");
        var asphalt = new PhysicMaterial { name = "Asphalt" };
        var groundBox = ground.AddComponent<BoxCollider>();
        groundBox.center = new Vector3(0, -0.5f, 0);
        // A 300 by 300 slab whose top face lies at y 0, under the whole circle.
        groundBox.size = new Vector3(300, 1, 300);
        // The collider shares the one material the manager lists, so each car's downward raycast
        // maps this ground to its grip and to drag 0.02 on level 0 or 0.06 on level 2.
        groundBox.sharedMaterial = asphalt;
        var grounds = ground.AddComponent<GroundMaterialManager>();
        // Each track's asphalt drags a little more.
        grounds.groundMaterials = new[] { new GroundMaterial { physicMaterial = asphalt, grip = 1f, drag = 0.02f + 0.02f * level } };

        var waypoints = new List<Transform>();
        GameObject path = Make("Waypoints");
        for (int i = 0; i < 12; i++)
        {
            // Twelve waypoints, one every 30 degrees from 15 to 345, so none stands on the finish
            // line at 0.
            GameObject point = Place("Waypoint " + (i + 1), path.transform, 15 + 30 * i);
            point.AddComponent<PointGizmos>();
            waypoints.Add(point.transform);
        }
        Transform finishPoint = Place("WaypointsFinish", null, 60).transform;

        GameObject hud = Ui("HUD");
        var timer = Label("Timer", hud.transform).gameObject.AddComponent<Timer>();
        timer.textTimer = timer.GetComponent<Text>();
        GameObject meter = Ui("Speedometer", hud.transform);
        var speedometr = meter.AddComponent<Speedometr>();
        Sound(meter, 1f);
        speedometr.speedFuelDown = 0.3f;
        speedometr.ArowSpeed = Ui("SpeedNeedle", meter.transform).GetComponent<RectTransform>();
        speedometr.ArowRPM = Ui("RPMNeedle", meter.transform).GetComponent<RectTransform>();
        speedometr.ArowFuel = Ui("FuelNeedle", meter.transform).GetComponent<RectTransform>();
        speedometr.fuelOff = Ui("FuelLight", meter.transform);
        // The wheel is kept in the shared field for the console's wheel command and handed to
        // every car below.
        wheel = Ui("SteeringWheel", hud.transform, 150, 150).AddComponent<SteeringWheel>();
        var lights = new Image[4];
        for (int i = 0; i < 4; i++) lights[i] = Ui("TrafficLight " + (i + 1), hud.transform).GetComponent<Image>();

        var carTransforms = new Transform[7];
        var players = new PlayerInputController[7];
        var ais = new AIinputController[7];
        for (int i = 0; i < 7; i++)
        {
            // Two abreast on the grid behind the finish line, the last alone.
            GameObject car = Place("Car " + (i + 1), null, -5 - 7 * (i / 2), i % 2 == 0 ? -2.5f : 2.5f, 0.5f);
            // Cars 1 and 2 stand at -5 degrees, 3 and 4 at -12, 5 and 6 at -19 and 7 at -26. Even
            // indices sit 2.5 inside the centre line and odd ones 2.5 outside. All stand 0.5 up,
            // so the 2-unit ground raycast reaches y 0. VehicleController writes the velocity
            // along the heading each physics step.
            car.AddComponent<Rigidbody>().useGravity = false;
            car.AddComponent<BoxCollider>().size = new Vector3(2.4f, 1.4f, 2.4f);
            Sound(car, 1f, true);
            car.AddComponent<EngineAudio>();
            var control = car.AddComponent<VehicleController>();
            control.groundMaterialManager = grounds;
            // Mask 1 is layer 0 alone, where the ground was made.
            control.groundLayers = 1;
            var ai = car.AddComponent<AIinputController>();
            ai.CarControl = control;
            ai.waypoints = waypoints;
            ai.waypointsFinish = finishPoint;
            ai.nextWaypointPassRadius = 8;
            // Mask 256 covers the obstacle layer only.
            ai.raycastLayers = 1 << ObstacleLayer;
            ai.navigator = Make("Navigator", car.transform).AddComponent<NavMeshAgent>();
            // Every car carries both controllers. The console tells the player's car by whether
            // its PlayerInputController is enabled.
            var player = car.AddComponent<PlayerInputController>();
            player.CarControl = control;
            player.AIinput = ai;
            player.Steerwheel = wheel.gameObject;
            player.steerwheel = wheel;
            // Each chase camera sits 2 up and 5 behind its car and is numbered by grid index.
            Make("Camera " + (i + 1), car.transform, 0, 2, -5).AddComponent<CameraActiv>().NumCar = i;
            cars.Add(control);
            carTransforms[i] = car.transform;
            players[i] = player;
            ais[i] = ai;
        }

        // The pedals are wired to every car's PlayerInputController; only the player's reads them.
        GameObject gas = Ui("GasPedal", hud.transform), reverse = Ui("ReversePedal", hud.transform), brake = Ui("BrakePedal", hud.transform);
        Button("accelForward", gas, () => Array.ForEach(players, p => p.accelForward()));
        Button("accelBack", reverse, () => Array.ForEach(players, p => p.accelBack()));
        // The gas and brake pedals each carry a press action and a release action under different
        // names, so click accelForward then click accelOff presses and lets go.
        Button("accelOff", gas, () => Array.ForEach(players, p => p.accelOff()));
        Button("BrakeOn", brake, () => Array.ForEach(players, p => p.BrakeOn()));
        Button("BrakeOff", brake, () => Array.ForEach(players, p => p.BrakeOff()));

        score = Make("ScoreManeger").AddComponent<ScoreManeger>();
        // Checkpoints in track order, the first well after the finish line, the last just before it.
        for (int i = 0; i < 8; i++) Place("Point " + (i + 1), score.transform, 30 + 44 * i).AddComponent<PointRank>().pleyerCar = carTransforms;
        // The finish line stands at 0 degrees; its trigger is 16 wide across the track, from
        // radius 22 to 38, and rests on the ground.
        GameObject line = Place("Finish", score.transform, 0);
        Trigger(line, new Vector3(16, 4, 1));
        line.AddComponent<Finish>();
        score.car = players;
        score.lapText = Label("LapText", hud.transform);
        score.forv = Ui("WrongWay", hud.transform).GetComponent<Image>();
        score.GameMenu = new[] { hud };
        score.electric = Make("Electric");
        score.StartFinish = new Material { name = "StartFinish" };
        score.textureStart = new Texture2D(1, 1) { name = "Start" };
        score.textureFinish = new Texture2D(1, 1) { name = "Finish" };

        var camera = Make("MainCamera").AddComponent<MotorCamera>();
        // Mask 512 is the wall layer, which only the bridge uses here.
        camera.lineOfSightMask = 1 << WallLayer;
        // View 1 stands 15 outside the finish line, looking inward and 20 degrees down. View 2
        // looks straight down on the whole circle from 40 up.
        GameObject view1 = Make("View 1", null, -Radius - 15, 10, 0), view2 = Make("View 2", null, 0, 40, 0);
        view1.transform.rotation = Quaternion.Euler(20, 90, 0);
        view2.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.cameraSwitchView = new[] { view1.transform, view2.transform };
        // A bridge over the track, on the camera's line-of-sight layer.
        GameObject bridge = Make("Bridge", null, 0, 7, -Radius);
        bridge.layer = WallLayer;
        // The bridge stands at 270 degrees round the track, where its 16-unit length runs across
        // the track from radius 22 to 38.
        bridge.AddComponent<BoxCollider>().size = new Vector3(4, 2, 16);

        GameObject manager = Make("LevelManager");
        Sound(manager, 0.5f);
        var levelManager = manager.AddComponent<VehicleLevelManager>();
        levelManager.Vehicle = carTransforms;
        levelManager.VehicleAi = ais;
        levelManager.VehiclePlayer = players;
        levelManager.vehicleControll = cars.ToArray();
        levelManager.camera = camera;
        levelManager.speedometr = speedometr;
        // CamView and the camera share the same view array.
        levelManager.CamView = camera.cameraSwitchView;
        levelManager.trafficLight = lights;
        levelManager.SoundCount = new AudioClip("Count", 0.5f);
        levelManager.SoundStart = new AudioClip("Start", 1f);
        levelManager.BackGround = music;

        // The obstacles stand a little further round on each track.
        for (int i = 0; i < 2; i++)
        {
            // Level 0 puts the obstacles at 100 and 220 degrees, and level 2 at 160 and 280, each
            // 2 outside the centre line.
            GameObject block = Place("Obstacle " + (i + 1), null, 100 + 120 * i + 30 * level, 2f, 0.5f);
            // On this layer the AI raycasts can see them.
            block.layer = ObstacleLayer;
            block.AddComponent<Rigidbody>();
            Sound(block, 1f);
            var obstacle = block.AddComponent<Obstacle>();
            obstacle.collider = Trigger(block, new Vector3(1.5f, 1.5f, 1.5f));
            obstacle.deActivePos = -3f;
        }
        GameObject fuel = Place("Fuel", null, 180);
        // VehicleController's trigger check matches this tag to raise fullFuel.
        fuel.tag = "Fuel";
        // At 180 degrees this trigger spans the track, like the finish line.
        Trigger(fuel, new Vector3(16, 4, 2));

        GameObject pause = Make("Pause");
        var pauseScript = pause.AddComponent<Pause>();
        GameObject pauseMenu = Ui("PauseMenu", pause.transform), pauseButtons = Ui("PauseButtons", pauseMenu.transform);
        pauseScript.pauseMenu = pauseMenu;
        pauseScript.gameMenu = new[] { hud };
        pauseScript.fad = fad;
        pauseScript.rectPanels = hud.GetComponent<RectTransform>();
        Button("PauseOn", Ui("PauseButton", hud.transform), pauseScript.PauseOn);
        Button("PauseOff", Ui("ResumeButton", pauseButtons.transform), pauseScript.PauseOff);
        Button("ExitMenu", Ui("ExitButton", pauseButtons.transform), pauseScript.ExitMenu);
        Button("restart", Ui("RestartButton", pauseButtons.transform), pauseScript.restart);
        GameObject optionsButton = Ui("OptionsButton", pauseButtons.transform);
        // In the race the options panel hangs on Pause and returns to the pause buttons.
        OptionsMenu options = Options(pause, pauseButtons, click);
        Button("Options", optionsButton, options.ActivOptions);
        // Hidden after building, so Click ignores its buttons until the menu is shown.
        pauseMenu.SetActive(false);

        GameObject finishMenu = Ui("FinishMenu");
        score.FinishMenu = finishMenu;
        score.yourScore = Label("YourTime", finishMenu.transform);
        score.BestScore = Label("BestTime", finishMenu.transform);
        score.YouPos = Label("YourPlace", finishMenu.transform);
        score.nextLevelButton = Ui("NextLevelButton", finishMenu.transform);
        Button("NextLevelNum", score.nextLevelButton, score.nextLevelButton.AddComponent<NextLevel>().NextLevelNum);
        // restart and ExitMenu are also registered earlier on the pause menu. Click takes the
        // first with an active holder, so while the pause menu is hidden these finish-menu buttons
        // are used.
        Button("restart", Ui("RestartButton", finishMenu.transform), pauseScript.restart);
        Button("ExitMenu", Ui("ExitButton", finishMenu.transform), pauseScript.ExitMenu);
    }

    /// <summary>The track is a circle round the origin, driven clockwise from the finish line at 0 degrees.</summary>
    static GameObject Place(string name, Transform parent, float degrees, float outward = 0, float height = 0)
    {
        // Degrees grow clockwise seen from above: 0 is at (-30, 0, 0) and 90 at (0, 0, 30). A yaw
        // equal to degrees points the local forward along the direction of travel, so at 90 it
        // faces +x.
        float r = Radius + outward, a = degrees * Mathf.Deg2Rad;
        GameObject g = Make(name, parent);
        g.transform.position = new Vector3(-r * MathF.Cos(a), height, r * MathF.Sin(a));
        g.transform.rotation = Quaternion.Euler(0, degrees, 0);
        return g;
    }

    static BoxCollider Trigger(GameObject g, Vector3 size)
    {
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Raising the centre by half the height puts the box's bottom at the object's origin.
        box.center = new Vector3(0, size.y / 2, 0);
        box.size = size;
        return box;
    }

    static void Begin()
    {
        // Clearing first drops the previous scene's objects, buttons and cars. A scene without a
        // wheel leaves it null, which the wheel command reports. Outside a race the cars list is
        // empty, so show lists no cars.
        buttons.Clear();
        made.Clear();
        cars.Clear();
        wheel = null;
        score = null;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, params Type[] components)
    {
        // The components go to the constructor. SetParent with false keeps the local values, so x,
        // y and z are relative to the parent, or world coordinates when there is none.
        var g = new GameObject(name, components);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        made.Add(g);
        return g;
    }

    static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0) =>
        Make(name, parent, x, y, 0, typeof(RectTransform), typeof(Image));

    static Text Label(string name, Transform parent) => Make(name, parent, 0, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

    static AudioSource Sound(GameObject g, float seconds, bool loop = false)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip(g.name, seconds);
        source.loop = loop;
        return source;
    }

    static fading Fading(string levelName)
    {
        var fade = Ui("Fading").AddComponent<fading>();
        fade.image = fade.GetComponent<Image>();
        fade.image.color = Color.black;
        fade.speedFading = 2f;
        fade.LevelName = levelName;
        return fade;
    }

    /// <summary>
    /// Only records the action; nothing is attached to the holder, and the console's click invokes
    /// it.
    /// </summary>
    static void Button(string name, GameObject holder, Action click) => buttons.Add((name, holder, click));

    /// <summary>Sets a public field by its name, as a scene file does.</summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);
}
