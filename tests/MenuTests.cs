/*
 * Checks the main menu: the first-launch settings, the fade into the garage, quitting, the options
 * panel with its music toggle, the leaderboard printout and the button press effects. Each test
 * loads MainMenu, drives it with named clicks through Do, and reads back PlayerPrefs, active
 * panels, image colours and audio state. Watch is attached to a button to record what it shows
 * during the click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchStoresTheSettingsOnlyOnce()
    {
        Load("MainMenu");
        // Loading the menu on an empty store writes 1 for Start, music, sound and control.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "Start", "music", "sound", "control" }.Select(PlayerPrefs.GetInt));
        // A second load after music is set to 0 keeps that 0, so the defaults are not written over
        // stored values.
        PlayerPrefs.SetInt("music", 0);
        Load("MainMenu");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void PlayFadesOutIntoTheGarageWhichFadesIn()
    {
        Load("MainMenu");
        // 0.3 s after Play the menu is still loaded, with the fade image part opaque. By 0.6 s the
        // garage has loaded, and 0.2 s later its own fade is partway in.
        Do("wait 1", "click Play", "wait 0.3");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.InRange(Find<fading>().image.color.a, 0.4f, 0.9f);
        Do("wait 0.3");
        Assert.Equal("Garage", Application.loadedLevelName);
        Do("wait 0.2");
        Assert.InRange(Find<fading>().image.color.a, 0.1f, 0.9f);
    }

    [Fact]
    public void ExitQuits()
    {
        Load("MainMenu");
        Do("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OptionsFlipTheStoredSettingsAndTheMusicFollows()
    {
        // As after a race, when the menu plays its music.
        VehicleLevelManager.ctrl = 1;
        // Both statics are set before Load so the menu sees them from its first frame. The base
        // constructor resets ctrl to 0 for other tests but leaves musicCont alone.
        Pause.musicCont = 1;
        Load("MainMenu");
        AudioSource music = Obj("BackGroundSound").GetComponent<AudioSource>();
        Do("wait 0.1");
        Assert.True(music.isPlaying);
        Do("click Options");
        Assert.True(Obj("OptionsPanel").activeSelf);
        Assert.False(Obj("MainPanel").activeSelf);
        // Each toggle flips its stored setting from 1 to 0. With music off, the source stops, the
        // On image dims to red 0.5 and the Off image shows at 1.
        Do("click Music", "click Sound", "click Control", "wait 0.1");
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "music", "sound", "control" }.Select(PlayerPrefs.GetInt));
        Assert.False(music.isPlaying);
        Assert.Equal(0.5f, Obj("MusicOn").GetComponent<Image>().color.r);
        Assert.Equal(1f, Obj("MusicOff").GetComponent<Image>().color.r);
        // A second Music click stores it on again, and the source plays again within 0.1 s.
        Do("click Music", "wait 0.1");
        Assert.True(music.isPlaying);
        Do("click Back");
        Assert.True(Obj("MainPanel").activeSelf);
        Assert.False(Obj("OptionsPanel").activeSelf);
    }

    [Fact]
    public void LeaderboardShowsTheSelectedLevelsBestTime()
    {
        PlayerPrefs.SetInt("SelLevel", 2);
        PlayerPrefs.SetInt("BestScore2", 4321);
        Load("MainMenu");
        Do("wait 0.1");
        // The leaderboard click writes to the console, and Output captures that text. The text
        // must hold the value stored under BestScore2, because SelLevel is 2 and the key ends in
        // the level index.
        Assert.Contains("  4321", Output(() => Do("click Leaderboard")));
    }

    [Fact]
    public void ButtonsHideTheirForegroundOrScaleUpAndBack()
    {
        Load("MainMenu");
        // Added before the click, so its Update runs in the frames that the press and release
        // span.
        var pressed = Obj("OptionsButton").AddComponent<Watch>();
        Do("wait 0.1", "click Options");
        // Seen in the frame between the press and the release.
        Assert.Equal(0f, pressed.alpha);
        Assert.True(pressed.clicked);
        // After the release the foreground is fully opaque again.
        Assert.Equal(1f, pressed.GetComponent<ButtonOff>().ForeGraund.color.a);
        Do("click Back", "wait 1", "click Play");
        // Play scales its button above 1, and within 0.4 s it is back at 1.
        Assert.True(Obj("PlayButton").transform.localScale.x > 1f);
        Do("wait 0.4");
        Assert.InRange(Obj("PlayButton").transform.localScale.x, 1f, 1.001f);
    }

    /// <summary>What the pressed button shows in a frame: its foreground's alpha and whether it clicked.</summary>
    class Watch : MonoBehaviour
    {
        /// <summary>
        /// Starts at 1, so a reading of 0 can only come from Update seeing a hidden foreground.
        /// </summary>
        public float alpha = 1;
        /// <summary>
        /// Taken from whether the button's sound is playing.
        /// </summary>
        public bool clicked;

        /// <summary>
        /// Both fields are overwritten every frame, so they hold the latest frame's values only.
        /// </summary>
        void Update()
        {
            alpha = GetComponent<ButtonOff>().ForeGraund.color.a;
            clicked = GetComponent<ButtonOff>().sound.isPlaying;
        }
    }
}
