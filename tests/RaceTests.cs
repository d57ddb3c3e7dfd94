/*
 * Plays races on the level scenes and checks the countdown, cameras, player controls, AI driving,
 * engine sound, gauges and fuel, the timer, laps, the finish menu, obstacles, pause, restart and
 * level progression. Most tests call Race, wait out the countdown of about 4.2 s, and then drive
 * car 0 with axis, key, click, wheel and tilt commands. Lamp, Shown and Music read the traffic
 * lights, text labels and background music by object name. CrossTheLineAfterALap sets the score
 * object's flags directly to reach the finish without driving a lap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
    static bool Lamp(int n) => Obj("TrafficLight " + n).GetComponent<Image>().enabled;

    static string Shown(string name) => Obj(name).GetComponent<Text>().text;

    static AudioSource Music => Obj("BackGroundSound").GetComponent<AudioSource>();

    /// <summary>What Finish and the checkpoints report when the player crosses the line after a lap.</summary>
    static void CrossTheLineAfterALap()
    {
        Scenes.score.pointMarker = 6;
        Scenes.score.nextLap = true;
        // With the frame time of 0.01 that the base constructor sets, this wait gives the scripts
        // two frames to act on the flags.
        Do("wait 0.02");
    }

    [Fact]
    public void TheCountdownLightsTheLampsThenStartsTheRaceWithTheSelectedCar()
    {
        Race(car: 2);
        // At 1.25 s only the second lamp is lit.
        Do("wait 1.25");
        Assert.Equal(new[] { false, true, false, false }, new[] { 1, 2, 3, 4 }.Select(Lamp));
        // At 4.15 s the race has not started yet. The loop then steps single frames, so the checks
        // below run in the exact frame in which start turns true.
        Do("wait 2.9");
        Assert.False(Timer.start);
        while (!Timer.start) Engine.Frame();
        // The start's own frame, before any Update can start the music.
        Assert.True(Music.isPlaying);
        // At the start, ctrl is 1 and every lamp is off. Only car 2 takes player input, with its
        // AI disabled, and the AI of the six other cars has started.
        Assert.Equal(1, VehicleLevelManager.ctrl);
        Assert.DoesNotContain(true, new[] { 1, 2, 3, 4 }.Select(Lamp));
        Assert.True(Car(2).GetComponent<PlayerInputController>().startRace);
        Assert.False(Car(2).GetComponent<AIinputController>().enabled);
        Assert.All(new[] { 0, 1, 3, 4, 5, 6 }, i => Assert.True(Car(i).GetComponent<AIinputController>().startRace));
        // The chase camera and the speedometer are bound to the selected car.
        Assert.Same(Car(2).transform, Find<MotorCamera>().target);
        Assert.Same(Car(2), Find<Speedometr>().CarControl);
    }

    [Fact]
    public void OnlyTheSelectedCarsCameraStaysAndTheChaseCameraSwitchesViewsAndPullsInBeforeAWall()
    {
        Race(car: 1);
        Do("wait 1");
        // Only the camera of car 1 stays active, and it is named "Camera 2" because the names
        // count from 1.
        Assert.Equal(new[] { "Camera 2" }, Scenes.made.Where(g => g.name.StartsWith("Camera ") && g.activeInHierarchy).Select(g => g.name));
        Transform camera = Find<MotorCamera>().transform, car = Car(1).transform;
        Vector3 above = car.position + Vector3.up * 5;
        // The chase camera sits 5 units from the point 5 above the car, and more than 4 units
        // behind the car along its forward axis.
        Assert.Equal(5f, (camera.position - above).magnitude, 2);
        Assert.True(Vector3.Dot(camera.position - car.position, car.forward) < -4);
        // Key C cycles through View 1, View 2 and back to the chase position, which the camera
        // regains within 2 s.
        Do("key C", "wait 0.05");
        Assert.Equal(Obj("View 1").transform.position, camera.position);
        Do("key C", "wait 0.05");
        Assert.Equal(Obj("View 2").transform.position, camera.position);
        Do("key C", "wait 2");
        Assert.Equal(5f, (camera.position - above).magnitude, 2);
        // A wall on layer 9, placed 3 units behind the point above the car, blocks the chase line.
        // The camera then pulls in to between 2 and 3 units from that point.
        var wall = new GameObject("Wall") { layer = 9 };
        wall.transform.position = above - car.forward * 3;
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        Do("wait 0.05");
        Assert.InRange((camera.position - above).magnitude, 2f, 3f);
    }

    [Fact]
    public void TheKeyboardDrivesTheCarAndReverseBrakesBeforeItBacksUp()
    {
        Race();
        VehicleController car = Car(0);
        // Holding Vertical at 1 after the countdown brings car 0 to maxSpeedForward within 4 s.
        Do("wait 4.3", "axis Vertical 1", "wait 4");
        Assert.Equal(car.maxSpeedForward, car.speed, 3);
        float heading = car.transform.eulerAngles.y;
        Do("axis Horizontal 1", "wait 0.5");
        // The change is taken mod 360, so a right turn reads between 10 and 180 degrees even when
        // it crosses north.
        Assert.InRange((car.transform.eulerAngles.y - heading + 360) % 360, 10f, 180f);
        // Pulling back while still moving forward brakes first, with throttle 0. Three seconds
        // later the car is backing up at below -1.
        Do("axis Horizontal 0", "axis Vertical -1", "wait 0.02");
        Assert.Equal(1f, car.brakeInput);
        Assert.Equal(0f, car.throttleInput);
        Do("wait 3");
        Assert.True(car.speed < -1f);
        // Jump holds the handbrake.
        Do("axis Jump 1", "wait 0.02");
        Assert.Equal(1f, car.handbrakeInput);
    }

    [Fact]
    public void PedalsTheWheelAndTiltDriveTheCar()
    {
        Race();
        VehicleController car = Car(0);
        // accelForward gives a speed of 5 to 10 after one second.
        Do("wait 4.3", "click accelForward", "wait 1");
        Assert.InRange(car.speed, 5f, 10f);
        // A wheel drag of 100 becomes a steer of 0.5 on the car.
        Do("wheel 100", "wait 0.02");
        Assert.Equal(0.5f, car.steerInput, 3);
        Do("wheel", "click BrakeOn", "wait 0.02");
        Assert.Equal(1f, car.handbrakeInput);
        // While moving forward, accelBack releases the handbrake and brakes at 1. Only after 2 s
        // does it give a reverse throttle of -1.
        Do("click BrakeOff", "click accelBack", "wait 0.02");
        Assert.Equal(0f, car.handbrakeInput);
        Assert.Equal(1f, car.brakeInput);
        Do("wait 2");
        Assert.Equal(-1f, car.throttleInput);
        Do("click accelOff", "wait 0.02");
        Assert.Equal(0f, car.throttleInput);

        // With the wheel switched off in the options, tilting steers.
        PlayerPrefs.SetInt("control", 0);
        // Reloading with control at 0 hides the SteeringWheel, and a tilt of 0.3 becomes a steer
        // of 0.3.
        Load("Level 1");
        Do("wait 4.3", "tilt 0.3", "wait 0.02");
        Assert.False(Obj("SteeringWheel").activeSelf);
        Assert.Equal(0.3f, Car(0).steerInput, 3);
    }

    [Fact]
    public void AWholeOneLapRaceFromTheGarageEndsWithEveryCarFinished()
    {
        Load("MainMenu");
        // Play, then StartGame on the car page and StartGame on the track page, which races the
        // initial selections: Level 1 with one lap.
        Do("click Play", "wait 1", "click StartGame", "click StartGame", "wait 1");
        Assert.Equal("Level 1", Application.loadedLevelName);
        // Steady throttle with a quarter steer to the right is expected to carry car 0 to the
        // finish within 25 s.
        Do("wait 3.5", "axis Vertical 1", "axis Horizontal 0.25", "wait 25");
        Assert.True(Obj("FinishMenu").activeSelf);
        Assert.Equal(Shown("Timer"), Shown("YourTime"));
        // The time shown on finishing is the timer's, and it is stored as the best time under
        // BestScore0 for track 0.
        Assert.Equal(Timer.timeScore, PlayerPrefs.GetInt("BestScore0"));
        for (int i = 1; i < 7; i++)
        {
            AIinputController ai = Car(i).GetComponent<AIinputController>();
            Assert.True(ai.finish);
            // Every AI car ends with finish set, lapCount 2 in this one-lap race, and speed 0.
            Assert.Equal(2, ai.lapCount);
            Assert.Equal(0f, Car(i).speed);
        }
    }

    [Fact]
    public void AnAICarLatchesItsFinishOnce()
    {
        Race();
        Do("wait 0.1");
        AIinputController ai = Car(1).GetComponent<AIinputController>();
        // Pushing lapCount past lapMax latches finish. The extra lap that follows must not count
        // the car again, so lapEndCar stays at 2.
        ai.lapCount = ScoreManeger.lapMax + 1;
        Do("wait 0.1");
        ai.lapCount++;
        Do("wait 0.1");
        Assert.True(ai.finish);
        Assert.Equal(2, ScoreManeger.lapEndCar);
    }

    [Fact]
    public void AnAICarRightsItselfAndBacksOutWhenStuck()
    {
        Race();
        VehicleController car = Car(1);
        AIinputController ai = car.GetComponent<AIinputController>();
        // Car 1 is rolled 90 degrees onto its side and is upright within 2.1 s. (z + 1) % 360 in
        // [0, 2] accepts z within a degree of 0 either way: for example, 359.5 gives 0.5.
        car.transform.localEulerAngles = new Vector3(0, 0, 90);
        Do("wait 2.1");
        Assert.InRange((car.transform.localEulerAngles.z + 1) % 360, 0f, 2f);
        // Stuck in front of a block.
        car.maxSpeedForward = 0;
        var block = new GameObject("Block") { layer = 8 };
        block.transform.position = car.transform.position + car.transform.forward * 5;
        block.AddComponent<BoxCollider>();
        Do("wait 4");
        Assert.True(ai.reversing);
        Assert.Equal(-1f, car.throttleInput);
        Do("wait 1");
        Assert.True(car.speed < 0);
    }

    [Fact]
    public void AnAICarSteersAwayFromWhatItsRaysHitAndBrakesAsHardAsItSteers()
    {
        Race();
        Do("wait 6");
        VehicleController car = Car(1);
        AIinputController ai = car.GetComponent<AIinputController>();
        // The race has started by now. The car is put at the origin and turned to its navigator's
        // desired velocity, with yaw = atan2(x, z) since Unity's forward is +z, so the steer is
        // near 0.
        car.transform.position = new Vector3(0, 0.5f, 0);
        Vector3 way = ai.navigator.desiredVelocity;
        car.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg, 0);
        Do("wait 0.02");
        Assert.InRange(ai.inputSteer, -0.1f, 0.1f);
        var block = new GameObject("Block") { layer = 8 };
        // A block 5 units ahead and 25 degrees to the right of forward pushes the steer to between
        // -0.9 and -0.6, to the left. The brake then equals the steer's size.
        block.transform.position = car.transform.position + Quaternion.AngleAxis(25, Vector3.up) * car.transform.forward * 5;
        block.AddComponent<BoxCollider>();
        Do("wait 0.02");
        Assert.InRange(ai.inputSteer, -0.9f, -0.6f);
        Assert.Equal(-ai.inputSteer, car.brakeInput, 3);
    }

    [Fact]
    public void EngineSoundPitchesByRPMAndFollowsPauseAndTheSoundSetting()
    {
        Race();
        AudioSource engine = Car(0).GetComponent<AudioSource>();
        Do("wait 4.3", "axis Vertical 1", "wait 1");
        Assert.True(engine.isPlaying);
        // Pitch is RPM / 1500 clamped to [0.7, 1.5]. For example, 1200 RPM gives 0.8, while 800
        // would give 0.53 and so clamps to 0.7.
        Assert.Equal(Mathf.Clamp(Car(0).RPM / 1500, 0.7f, 1.5f), engine.pitch, 3);
        Do("click PauseOn", "wait 0.1");
        Assert.False(engine.isPlaying);
        Do("click PauseOff", "wait 0.1");
        Assert.True(engine.isPlaying);
        // Storing sound off in mid-race stops the engine within 0.1 s, with no reload.
        PlayerPrefs.SetInt("sound", 0);
        Do("wait 0.1");
        Assert.False(engine.isPlaying);
    }

    [Fact]
    public void TheNeedlesFollowTheCarAndFuelBurnsWithSpeed()
    {
        Race();
        VehicleController car = Car(0);
        Do("wait 4.3", "axis Vertical 1", "wait 2");
        // Each needle reads 360 minus its gauge value: speed × 3.14, RPM / 20, and fuel. For
        // example, speed 10 puts the speed needle at 360 - 31.4 = 328.6.
        Assert.Equal(360 - car.speed * 3.14f, Obj("SpeedNeedle").transform.localEulerAngles.z, 1);
        Assert.Equal(360 - car.RPM / 20, Obj("RPMNeedle").transform.localEulerAngles.z, 1);
        Assert.Equal(360 - Speedometr.fuel, Obj("FuelNeedle").transform.localEulerAngles.z, 1);
        // After two seconds of full throttle, fuel lies between 250 and 271.
        Assert.InRange(Speedometr.fuel, 250f, 271f);
    }

    [Fact]
    public void AnEmptyTankSlowsTheCarToAStopAndStopsTheTimer()
    {
        Race();
        Do("wait 4.3", "axis Vertical 1", "wait 2");
        // An empty tank stops the timer and lights FuelLight at once. The car coasts on at above
        // 10 and stops within 3 s.
        Speedometr.fuel = 0;
        Do("wait 0.02");
        Assert.False(Timer.start);
        Assert.True(Obj("FuelLight").activeSelf);
        Assert.True(Car(0).speed > 10);
        Do("wait 3");
        Assert.Equal(0f, Car(0).speed);
    }

    [Fact]
    public void TheFuelStationFillsOnlyATankBelowAHundred()
    {
        Race();
        Do("wait 0.1");
        VehicleController car = Car(0);
        Vector3 station = Obj("Fuel").transform.position + Vector3.up * 0.5f;
        Speedometr.fuel = 150;
        car.transform.position = station;
        Do("wait 0.02");
        // A tank at 150 is left unchanged and fullFuel stays false.
        Assert.Equal(150f, Speedometr.fuel);
        Assert.False(car.fullFuel);
        // The car is moved off the station and back, so it enters the station again.
        car.transform.position = Vector3.up * 0.5f;
        Do("wait 0.02");
        Speedometr.fuel = 50;
        car.transform.position = station;
        Do("wait 0.02");
        // A tank at 50 fills to 272, and the speedometer's sound plays.
        Assert.Equal(272f, Speedometr.fuel);
        Assert.True(Obj("Speedometer").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheTimerCountsHundredthsFromTheStartAsMinutesSecondsAndHundredths()
    {
        Race();
        Do("wait 4.2");
        // At 4.2 s nothing has been counted. One second later the timer reads 100 hundredths,
        // shown as 00:01:00.
        Assert.Equal(0, Timer.timeScore);
        Do("wait 1");
        Assert.Equal(100, Timer.timeScore);
        Assert.Equal("00:01:00", Shown("Timer"));
        // 7249 hundredths is 1 min 12.49 s. After the 0.01 s step it is 7250, shown as 01:12:50.
        Timer.timeScore = 7249;
        Do("wait 0.01");
        Assert.Equal("01:12:50", Shown("Timer"));
        // At 60 frames a second, a tick at most each frame, a second still counts 100 hundredths.
        Engine.frameTime = 1 / 60f;
        Do("wait 1");
        // Allows one hundredth either side of 7350.
        Assert.InRange(Timer.timeScore, 7349, 7351);
    }

    [Fact]
    public void ALapCountsAtTheFinishOnlyAfterCheckpointFiveAndTheArrowShowsTheWrongWay()
    {
        Race(laps: 2);
        Image wrongWay = Obj("WrongWay").GetComponent<Image>();
        Transform car = Car(0).transform;
        // Turned 180 degrees, the car shows WrongWay within 0.6 s, and turning it back hides the
        // arrow.
        car.rotation = car.rotation * Quaternion.Euler(0, 180, 0);
        Do("wait 0.6");
        Assert.True(wrongWay.enabled);
        car.rotation = car.rotation * Quaternion.Euler(0, 180, 0);
        Do("wait 0.6");
        Assert.False(wrongWay.enabled);
        Do("wait 3", "axis Vertical 1", "axis Horizontal 0.25", "wait 2");
        Assert.Equal(0, Scenes.score.lapNum); // the start's crossing
        // With two laps, the label reads "1 / 2 Lap" and the banner uses the start texture.
        Assert.Equal("1 / 2 Lap", Shown("LapText"));
        Assert.Same(Scenes.score.textureStart, Scenes.score.StartFinish.mainTexture);
        // Nine more seconds complete a lap. lapNum becomes 1, the label reads "2/2 Lap", and the
        // banner shows the finish texture.
        Do("wait 9");
        Assert.Equal(1, Scenes.score.lapNum);
        Assert.Equal("2/2 Lap", Shown("LapText"));
        Assert.InRange(Speedometr.fuel, 260f, 272f); // refilled
        Assert.Same(Scenes.score.textureFinish, Scenes.score.StartFinish.mainTexture); // the last lap
    }

    [Fact]
    public void BehindOtherCarsTheFinishShowsThePlaceWithoutNextLevelAndStopsThePlayer()
    {
        Race();
        Do("wait 5");
        ScoreManeger.lapEndCar = 3; // two AI cars are in
        CrossTheLineAfterALap();
        // Finishing third hides the HUD, shows place 3 without NextLevelButton, stops the timer
        // and the player's input, and holds the brake at 0.3.
        Assert.True(Obj("FinishMenu").activeSelf);
        Assert.False(Obj("HUD").activeSelf);
        Assert.Equal("3", Shown("YourPlace"));
        Assert.False(Obj("NextLevelButton").activeSelf);
        Assert.False(Timer.start);
        Assert.False(Car(0).GetComponent<PlayerInputController>().startRace);
        Assert.Equal(0.3f, Car(0).brakeInput);
    }

    [Fact]
    public void ABestTimeIsStoredOnlyWhenBetter()
    {
        // A stored best of 50 beats this race's time, so 50 stays and is shown as 00:00:50.
        PlayerPrefs.SetInt("BestScore0", 50);
        Race();
        Do("wait 5");
        CrossTheLineAfterALap();
        Assert.Equal(50, PlayerPrefs.GetInt("BestScore0"));
        Assert.Equal("00:00:50", Shown("BestTime"));
        // With 0 stored, the race time is stored as the new best.
        PlayerPrefs.SetInt("BestScore0", 0);
        Race();
        Do("wait 5");
        CrossTheLineAfterALap();
        Assert.Equal("08:20:00", Shown("BestTime"));
        Assert.Equal(Timer.timeScore, PlayerPrefs.GetInt("BestScore0"));
    }

    [Fact]
    public void ACarKnocksAnObstacleFlyingAndItGoesOnceFallen()
    {
        Race();
        Do("wait 0.1");
        GameObject block = Obj("Obstacle 1");
        VehicleController car = Car(3);
        // Car 3 at speed 10, moved onto Obstacle 1, knocks it: the body turns non-kinematic, flies
        // up and forward and plays its sound. Three seconds later the obstacle is inactive.
        car.speed = 10;
        Do("wait 0.02");
        car.transform.position = block.transform.position;
        Do("wait 0.05");
        Rigidbody body = block.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Assert.True(body.velocity.y > 1 && Vector3.Dot(body.velocity, car.transform.forward) > 5);
        Assert.True(block.GetComponent<AudioSource>().isPlaying);
        Do("wait 3");
        Assert.False(block.activeSelf);
    }

    [Fact]
    public void PauseFreezesTheGameAndTheMusicUntilResumed()
    {
        Race();
        Do("wait 5", "click PauseOn");
        int time = Timer.timeScore;
        Vector3 at = Car(1).transform.position;
        Do("wait 1");
        // Pause sets timeScale to 0, so for that second the timer and the AI cars stand still and
        // the music stops.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, Timer.timeScore);
        Assert.Equal(at, Car(1).transform.position);
        Assert.False(Music.isPlaying);
        Assert.True(Obj("PauseMenu").activeSelf);
        Do("click PauseOff", "wait 0.5");
        // Half a second after resuming, about 50 hundredths have been counted.
        Assert.InRange(Timer.timeScore - time, 48, 52);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void RestartReloadsTheLevelWithTheTimerResetAndExitFadesToTheMainMenu()
    {
        Race(level: "Level 3");
        // restart reloads Level 3 with the timer at 0 and timeScale back at 1.
        Do("wait 5", "click PauseOn", "click restart");
        Assert.Equal("Level 3", Application.loadedLevelName);
        Assert.Equal(0, Timer.timeScore);
        Assert.Equal(1f, Time.timeScale);
        // ExitMenu fades first: Level 3 is still loaded after 0.3 s, and MainMenu has loaded by
        // 0.6 s.
        Do("wait 1", "click PauseOn", "click ExitMenu", "wait 0.3");
        Assert.Equal("Level 3", Application.loadedLevelName);
        Do("wait 0.3");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void NextLevelUnlocksAndLoadsTheNextTrackAndAfterTheThirdTheFirst()
    {
        Race();
        Do("wait 5");
        CrossTheLineAfterALap();
        // Finishing track 0 and pressing NextLevelNum opens track 1, stores it as SelLevel and
        // loads Level 2.
        Do("click NextLevelNum");
        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelLevel"));
        // After the third track the next one is the first: SelLevel wraps to 0 and LevelOpen
        // becomes 2.
        PlayerPrefs.SetInt("SelLevel", 2);
        Race(level: "Level 3");
        Do("wait 5");
        CrossTheLineAfterALap();
        Do("click NextLevelNum");
        Assert.Equal("Level 1", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("SelLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOpen"));
    }

    [Fact]
    public void WaypointGizmosDrawOpaque()
    {
        Race();
        PointGizmos[] gizmos = Scenes.made.Select(g => g.GetComponent<PointGizmos>()).Where(p => p != null).ToArray();
        Assert.Equal(12, gizmos.Length);
        // OnDrawGizmos is not public, so reflection calls it on the first of the twelve waypoint
        // gizmos.
        typeof(PointGizmos).GetMethod("OnDrawGizmos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(gizmos[0], null);
        Assert.Equal(255f, Gizmos.color.a);
    }

    [Fact]
    public void GroundMaterialsAreFoundByTheirPhysicMaterialOrNull()
    {
        Race();
        GroundMaterialManager grounds = Find<GroundMaterialManager>();
        // The Ground collider's physic material finds the first ground material, while a new
        // PhysicMaterial matches none and returns null.
        Assert.Same(grounds.groundMaterials[0], grounds.GetGroundMaterial(Obj("Ground").GetComponent<BoxCollider>().sharedMaterial));
        Assert.Null(grounds.GetGroundMaterial(new PhysicMaterial()));
    }
}
