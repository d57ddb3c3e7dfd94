/*
 * Drives the garage scene with named clicks and swipes, and checks the car carousel, the track
 * page, the lap selector and the ways out of the garage. Selections are read from VehicleManager
 * and from the stored PlayerPrefs. Shown reports whether a named object's Image is enabled, which
 * is how locks and lap labels are read. Once StartGame has opened the track page, NextCar and
 * BackCar step through tracks instead of cars.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    /// <summary>
    /// Looked up again on each access, so it always reads from the scene currently loaded.
    /// </summary>
    static VehicleManager Manager => Find<VehicleManager>();

    /// <summary>
    /// Throws if no object of that name exists, because Obj uses First.
    /// </summary>
    static bool Shown(string name) => Obj(name).GetComponent<Image>().enabled;

    [Fact]
    public void CarsWrapBothWaysByButtonAndSwipeAndTheCarouselCentresTheChosenOne()
    {
        Load("Garage");
        // BackCar from the first car wraps to index 6, and NextCar wraps back to 0, so the
        // carousel holds indices 0 to 6.
        Do("wait 0.1", "click BackCar");
        Assert.Equal(6, Manager.SelectCar);
        Do("click NextCar");
        Assert.Equal(0, Manager.SelectCar);
        Do("swipe 100");
        Assert.Equal(1, Manager.SelectCar);
        // Two left swipes from car 1 go to 0 and then wrap round to 6.
        Do("swipe -100", "swipe -100");
        Assert.Equal(6, Manager.SelectCar);
        Do("swipe 40"); // shorter than a swipe
        Assert.Equal(6, Manager.SelectCar);
        // Once the carousel settles, the chosen car (index 6, object "Car 7") is 850 wide against
        // 750 for the others, and it is centred near x = 670.
        Do("wait 4");
        RectTransform chosen = Obj("Car 7").GetComponent<RectTransform>();
        Assert.Equal(850f, chosen.sizeDelta.x);
        Assert.Equal(750f, Obj("Car 1").GetComponent<RectTransform>().sizeDelta.x);
        Assert.InRange(chosen.position.x, 669f, 671f);
    }

    [Fact]
    public void StartGameOnTheCarPageStoresTheCarAndOpensTheTrackPage()
    {
        Load("Garage");
        // Two NextCar clicks from car 0 choose car 2. StartGame on the car page stores that choice
        // as SelectCar and swaps the pages.
        Do("click NextCar", "click NextCar", "click StartGame");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectCar"));
        Assert.True(Obj("TrackPage").activeSelf);
        Assert.False(Obj("CarPage").activeSelf);
    }

    [Fact]
    public void TracksWrapAndTheLockedOnesShowALock()
    {
        // With LevelOpen set to 1, tracks 0 and 1 are open, so only the third track shows its
        // lock.
        PlayerPrefs.SetInt("LevelOpen", 1);
        Load("Garage");
        // On the track page, BackCar from track 0 wraps to 2, so there are three tracks.
        Do("click StartGame", "wait 0.1", "click BackCar");
        Assert.Equal(2, Manager.SelLevel);
        Do("click NextCar");
        Assert.Equal(0, Manager.SelLevel);
        Assert.Equal(new[] { false, false, true }, new[] { "Lock 1", "Lock 2", "Lock 3" }.Select(Shown));
    }

    [Fact]
    public void LapStateCyclesOneToFiveLaps()
    {
        Load("Garage");
        Do("click StartGame");
        // Each LapState click moves the lap count on by one, going from 5 back to 1. Exactly one
        // of the five lap labels is shown each time.
        foreach (int laps in new[] { 2, 3, 4, 5, 1 })
        {
            Do("click LapState");
            Assert.Equal(Enumerable.Range(1, 5).Select(n => n == laps), Enumerable.Range(1, 5).Select(n => Shown(n + " Lap")));
        }
        // Back from the car page, the track page starts again on the one lap it shows.
        Do("click LapState", "click SelectorBack", "click StartGame", "click StartGame");
        // SelLap stores laps minus one, so one lap is stored as 0.
        Assert.True(Shown("1 Lap"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelLap"));
    }

    [Fact]
    public void OnlyAnUnlockedTrackStartsAndTheFadeLoadsIt()
    {
        PlayerPrefs.SetInt("LevelOpen", 1);
        Load("Garage");
        // BackCar from track 0 lands on the locked third track. StartGame there does nothing, and
        // the garage is still loaded a second later.
        Do("click StartGame", "click BackCar", "click StartGame", "wait 1");
        Assert.Equal("Garage", Application.loadedLevelName);
        // This steps forward to the open track 1 and clicks LapState twice for three laps, then
        // loads Level 2. SelLevel is stored as 1, and SelLap as 2, one less than lapMax 3.
        Do("click BackCar", "click LapState", "click LapState", "click StartGame", "wait 1");
        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("SelLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelLap"));
        Assert.Equal(3, ScoreManeger.lapMax);
    }

    [Fact]
    public void BackReturnsToTheCarPageAndThenFadesToTheMainMenu()
    {
        Load("Garage");
        Do("click StartGame", "click SelectorBack");
        Assert.True(Obj("CarPage").activeSelf);
        Assert.False(Obj("TrackPage").activeSelf);
        // The garage is still loaded 0.3 s after BackSelector and MainMenu has loaded by 0.6 s, so
        // the fade runs before the load.
        Do("wait 0.5", "click BackSelector", "wait 0.3");
        Assert.Equal("Garage", Application.loadedLevelName);
        Do("wait 0.3");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
