using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the example: nothing stored, time running, no input held,
/// and plays through the same commands that the example reads.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Engine.frameTime = 0.01f;
        Engine.quit = false;
        foreach (string axis in new[] { "Horizontal", "Vertical", "Jump" }) Input.SetAxis(axis, 0);
        Input.acceleration = Vector3.zero;
        Timer.resetTimer();
        fading.contGarage = 0;
        VehicleManager.lapControl = 0;
        VehicleLevelManager.ctrl = 0;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    protected static void Load(string scene) => SceneManager.LoadScene(scene);

    protected static GameObject Obj(string name) => Scenes.made.First(g => g.name == name);

    protected static T Find<T>() => Scenes.made.Select(g => g.GetComponent<T>()).First(c => c != null);

    /// <summary>A race as the garage leaves it: first launch's settings, the car and the laps chosen.</summary>
    protected static void Race(int car = 0, int laps = 1, string level = "Level 1")
    {
        Load("MainMenu");
        PlayerPrefs.SetInt("SelectCar", car);
        VehicleManager.lapControl = laps - 1;
        Load(level);
    }

    protected static VehicleController Car(int i) => Scenes.cars[i];

    protected static string Output(Action act)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }
}
