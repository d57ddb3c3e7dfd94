/*
 * Runs the game from standard input as a text console. Main registers the scene builders, loads
 * the main menu and passes each line to Command until input ends or Engine.quit is set. Command
 * reads a verb and an optional trailing number, then calls a helper. The helpers act only through
 * shared state: they invoke the actions recorded in Scenes.buttons, set Input fields, call the
 * wheel's pointer handlers, advance frames through Engine, and read Scenes.made, Scenes.cars and
 * Scenes.score to print the screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start, doing the host's part: it registers the scenes, loads the main menu and reads the
/// player's commands, one a line, until input ends or the game quits.
/// </summary>
public static class Program
{
    const string Help = "Commands: click NAME, axis NAME VALUE, key NAME, tilt X, swipe DX, wheel [DEGREES], wait SECONDS, show";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        string line;
        // The quit flag is checked before each read, so a command that quits the game ends the
        // loop before another line is awaited.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float value = 0;
        // The number is always taken from the last word and parsed with the invariant culture, so
        // 0.5 needs a dot whatever the locale. Only click and key may end in a word that is not a
        // number, since their last word is a name. For example, axis Horizontal 0.5 gives 0.5,
        // while axis Horizontal prints the help.
        if (words.Length > 1 && !float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out value) && words[0] != "click" && words[0] != "key")
        {
            Console.WriteLine(Help);
            return;
        }
        switch (words[0])
        {
            case "click" when words.Length == 2: Click(words[1]); break;
            case "axis" when words.Length == 3: Input.SetAxis(words[1], value); break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key): Input.PressKey(key); break;
            case "tilt" when words.Length == 2: Input.acceleration = new Vector3(value, 0, 0); break;
            case "swipe" when words.Length == 2: Swipe(value); break;
            // With no number the wheel is let go; with more words the last one is the angle.
            case "wheel": Wheel(words.Length > 1 ? value : (float?)null); break;
            case "wait" when words.Length == 2: Engine.Run(value); break;
            case "show": Show(); break;
            default: Console.WriteLine(Help); break;
        }
    }

    /// <summary>A tap lasts a frame, so the scene has started before its first click.</summary>
    static void Click(string name)
    {
        Engine.Frame();
        // Several buttons can share a name on different holders, and the first whose holder is
        // active wins, so a name on a hidden panel is skipped. With no match, FirstOrDefault
        // returns the default tuple, whose click is null.
        var button = Scenes.buttons.FirstOrDefault(b => b.name == name && b.holder.activeInHierarchy);
        if (button.click == null) Console.WriteLine("No button " + name + " on screen.");
        else button.click();
    }

    /// <summary>One finger down, and up again dx pixels to the side in the next frame.</summary>
    static void Swipe(float dx)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(500, 300) } };
        Engine.Frame();
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(500 + dx, 300) } };
        Engine.Frame();
        // Emptying the touches keeps the ended touch from being read again in later frames.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Takes the wheel by its top mark where it stands now and drags it round to the angle, right
    /// positive, then holds it; with no angle it lets go.
    /// </summary>
    static void Wheel(float? degrees)
    {
        SteeringWheel wheel = Scenes.wheel;
        if (wheel == null || !wheel.gameObject.activeInHierarchy)
        {
            Console.WriteLine("No wheel on screen.");
            return;
        }
        var pointer = new PointerEventData();
        if (degrees == null)
        {
            wheel.OnPointerUp(pointer);
            return;
        }
        // SteeringWheel turns its image by -wheelAngle about z, which Unity reports from 0 to 360,
        // and this maps it back. A wheelAngle of 30 shows as z 330 and reads 30; a wheelAngle of
        // -30 shows as z 30 and reads -30.
        float z = wheel.transform.localEulerAngles.z, angle = z > 180 ? 360 - z : -z;
        Vector3 centre = wheel.transform.position;
        // Gives a point 100 units from the centre, clockwise from straight up, the same convention
        // as PointerAngle uses, so each rim point reads back as its own angle.
        Vector2 Rim(float a) => new Vector2(centre.x + 100 * MathF.Sin(a * Mathf.Deg2Rad), centre.y + 100 * MathF.Cos(a * Mathf.Deg2Rad));
        pointer.position = Rim(angle);
        wheel.OnPointerDown(pointer);
        // Steps of at most 30 degrees keep each sweep far below 180, so OnDrag never wraps a step
        // the wrong way round. MoveTowards lands exactly on the target, which ends the loop; from
        // 0 to 90 it drags at 30, 60 and 90. No pointer-up follows, so the wheel stays held.
        while (angle != degrees)
        {
            angle = Mathf.MoveTowards(angle, degrees.Value, 30f);
            pointer.position = Rim(angle);
            wheel.OnDrag(pointer);
        }
    }

    static void Show()
    {
        var text = CultureInfo.InvariantCulture;
        Console.WriteLine("Scene " + Application.loadedLevelName);
        foreach (GameObject g in Scenes.made.Where(g => g.activeInHierarchy))
        {
            Text label = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            if (label != null && label.enabled) Console.WriteLine("  text  " + g.name + ": " + label.text);
            if (image == null || !image.enabled) continue;
            Color c = image.color;
            Vector3 at = g.transform.position, scale = g.transform.localScale;
            Vector2 size = image.rectTransform.sizeDelta;
            Console.WriteLine(string.Format(text, "  image {0}: colour {1:0.##} {2:0.##} {3:0.##} {4:0.##}, angle {5:0}, at {6:0} {7:0}{8}{9}",
                g.name, c.r, c.g, c.b, c.a, g.transform.localEulerAngles.z, at.x, at.y,
                size.x > 0 ? string.Format(text, ", size {0:0}x{1:0}", size.x, size.y) : "",
                scale != Vector3.one ? string.Format(text, ", scale {0:0.00}", scale.x) : ""));
        }
        Console.WriteLine("  playing: " + string.Join(", ", Scenes.made.Where(g => g.GetComponent<AudioSource>()?.isPlaying == true).Select(g => g.name)));
        // Distinct lists a shared name once, such as StartGame on both garage buttons.
        Console.WriteLine("  buttons: " + string.Join(", ", Scenes.buttons.Where(b => b.holder.activeInHierarchy).Select(b => b.name).Distinct()));
        for (int i = 0; i < Scenes.cars.Count; i++)
        {
            VehicleController car = Scenes.cars[i];
            AIinputController ai = car.GetComponent<AIinputController>();
            bool player = car.GetComponent<PlayerInputController>().enabled;
            // The player's lap comes from the score manager and an AI's from its own count less
            // one. The text adds one back and clamps to 1..lapMax, so lapNum 0 shows lap 1.
            int lap = player ? Scenes.score.lapNum : ai.lapCount - 1;
            bool done = player ? Scenes.score.lapNum >= ScoreManeger.lapMax : ai.finish;
            // speed is in m/s, so 20 m/s shows as 72 km/h.
            Console.WriteLine(string.Format(text, "  Car {0}{1}: at {2:0} {3:0}, {4:0} km/h, {5}", i + 1, player ? " (you)" : "",
                car.transform.position.x, car.transform.position.z, car.speed * 3.6f,
                done ? "finished" : "lap " + Math.Clamp(lap + 1, 1, ScoreManeger.lapMax) + "/" + ScoreManeger.lapMax));
        }
    }
}
