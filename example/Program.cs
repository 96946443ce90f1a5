/*
 * Drives the game from standard input. It registers the scenes, loads scene 0, runs one frame and
 * prints the screen. For every later line, Execute turns the typed command into input through the
 * Input stub and advances the host frames. When Execute returns null, Screen prints what is in
 * play: each UI piece or game object on one line, then the beams and the playing sounds. Details
 * adds the state of the player, doors, enemies and rooms.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the menu, then plays one typed command a line and prints the screen after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs Awake and Start on the menu's scripts before the first screen is printed.
        Host.RunFrame();
        Console.WriteLine(Screen());
        string line;
        // Play ends at end of input, or once a script calls Application.Quit, which sets
        // Host.quitRequested.
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Execute returns text only for a rejected line or a quit; otherwise the new screen is
            // printed.
            Console.WriteLine(Execute(line) ?? Screen());
        }
    }

    /// <summary>
    /// Gives one command's input and runs its frames: one, or a wait's worth of 0.02 s. Returns
    /// why a line can't be used, else null.
    /// </summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped, so "wait  1" still has two words. rest joins everything after
        // the command with single spaces, so tags such as "Damage Stat" still match.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        int frames = 1;
        float x = 0, y = 0;
        // numbers needs three words whose last one parses. For axis, words[1] is a name, so the
        // short circuit skips parsing it. "mouse 400 300" gives x 400 and y 300; "axis Horizontal
        // 1" leaves x at 0 and sets y to 1.
        bool numbers = words.Length == 3 && Number(words[2], out y) && (words[0] == "axis" || Number(words[1], out x));
        switch (words.FirstOrDefault())
        {
            case "click":
                // If no object carries the tag, target is null and both lookups give null, so the
                // error below is returned and no frame runs.
                GameObject target = GameObject.FindGameObjectWithTag(rest);
                Button button = target?.GetComponent<Button>();
                Toggle toggle = target?.GetComponent<Toggle>();
                // A button wins over a toggle on the same object.
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                }
                else
                {
                    return "No button or toggle tagged '" + rest + "' is on screen.";
                }
                break;
            case "key":
                if (!Enum.TryParse(rest, out KeyCode key))
                {
                    return "No key named '" + rest + "'.";
                }
                // GetKeyDown sees the press only during the frame that follows, because RunFrame
                // clears pressed keys at its end.
                Input.PressKey(key);
                break;
            case "axis" when numbers:
                Input.SetAxis(words[1], y);
                break;
            // Both commands share one body: words[0] decides whether the button is added or
            // removed. An empty name falls through to the default.
            case "hold" when rest != "":
            case "release" when rest != "":
                Input.SetButton(rest, words[0] == "hold");
                break;
            case "mouse" when numbers:
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            // Negative or unparsed seconds fall through to the default. "wait 1" gives 1 / 0.02 =
            // 50 frames, and "wait 0" runs no frame at all.
            case "wait" when words.Length == 2 && Number(words[1], out x) && x >= 0:
                frames = (int)Math.Round(x / 0.02);
                break;
            default:
                return "Can't use '" + line + "': click TAG, key NAME, axis NAME VALUE, hold NAME, release NAME, mouse X Y or wait SECONDS.";
        }
        // The loop stops early once quit is requested, so the rest of a wait is dropped.
        for (int i = 0; i < frames && !Host.quitRequested; i++)
        {
            Host.RunFrame();
        }
        return Host.quitRequested ? "Quit." : null;
    }

    static bool Number(string word, out float value)
    {
        // The invariant culture makes a dot the decimal separator whatever the machine's locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// What the screen shows: time, UI on screen, objects in play, the beam and the sound.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2} s, time scale {1}, cursor {2}",
            Time.time, Time.timeScale, Cursor.visible ? "shown" : "hidden"));
        // Host.Objects holds only active objects that are still in the scene, in creation order,
        // so templates and inactive children are left out.
        foreach (GameObject o in Host.Objects)
        {
            string line = o.tag == "Untagged" ? o.name : o.tag;
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            Slider slider = o.GetComponent<Slider>();
            Toggle toggle = o.GetComponent<Toggle>();
            Graphic graphic = o.GetComponent<Graphic>();
            // Anything with a Graphic, Slider, Toggle or Button is shown in brackets and lists
            // only the parts it has.
            if (graphic != null || slider != null || toggle != null || o.GetComponent<Button>() != null)
            {
                line = "  [" + line + "]" + (text != null ? " \"" + text.text + "\"" : "") +
                    (slider != null ? " " + slider.value + " of " + slider.maxValue : "") +
                    (image != null ? " fill " + Format(image.fillAmount) : "") +
                    (toggle != null ? (toggle.isOn ? " on" : " off") : "") +
                    (graphic != null ? " alpha " + Format(graphic.canvasRenderer.GetAlpha()) : "");
            }
            else if ((o.tag != "Untagged" && o.tag != "Wall" && o.tag != "Door") || o.GetComponent<DoorController>() != null ||
                o.GetComponent<PowerupController>() != null || o.GetComponent<HRIController>() != null)
            {
                // Other objects reach this branch when they have a tag other than Wall or Door, or
                // carry a door, powerup or pickup script. Walls, door panels and untagged helpers
                // such as spawners are skipped.
                line = "  " + line + " at " + o.transform.position + Details(o);
            }
            else if (o.GetComponent<BackgroundController>() != null)
            {
                line = "  " + line + " texture offset " + o.GetComponent<Renderer>().material.mainTextureOffset;
            }
            else
            {
                continue;
            }
            screen.AppendLine(line);
        }
        // Only line renderers with at least one point are listed, because positions[0] needs one.
        foreach (LineRenderer beam in Host.Objects.Select(o => o.GetComponent<LineRenderer>()).Where(b => b != null && b.positions.Length > 0))
        {
            screen.AppendLine("  beam from " + beam.positions[0] + " to " + beam.positions.Last() + ", " + beam.positions.Length +
                " points, width " + Format(beam.startWidth) + ", colour " + beam.startColor);
        }
        // Sources that play with no clip are left out, since the clip's name is printed.
        var playing = Host.Objects.SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying && s.clip != null);
        screen.Append("  playing: " + string.Join(", ", playing.Select(s => s.clip.name)) + "; volume " + Format(AudioListener.volume));
        return screen.ToString();
    }

    static string Details(GameObject o)
    {
        PlayerController player = o.GetComponent<PlayerController>();
        if (player != null)
        {
            return ", facing " + o.transform.forward + ", health " + Format(player.health) + ", heat " + Format(player.cooldown) +
                ", kills " + player.enemiesKilled + " of " + player.totalEnemies;
        }
        DoorController door = o.GetComponent<DoorController>();
        if (door != null)
        {
            // The Animator is read without a null check, so every DoorController needs an Animator
            // on its object.
            return ", colour " + door.material.color + (door.locked ? ", locked" : "") + (door.doorOpen ? ", open" : "") +
                ", last trigger " + (o.GetComponent<Animator>().lastTrigger ?? "none");
        }
        AIController_Melee melee = o.GetComponent<AIController_Melee>();
        AIController_Ranged ranged = o.GetComponent<AIController_Ranged>();
        AIController_Boss boss = o.GetComponent<AIController_Boss>();
        if (melee != null || ranged != null || boss != null)
        {
            // The ?? chain takes the first controller in the order melee, ranged, boss. The if
            // above ensures boss is set when both others are null, and only a boss adds its stage.
            return ", health " + (melee?.health ?? ranged?.health ?? boss.health) + ", " + (melee?.currentState.ToString() ??
                ranged?.currentState.ToString() ?? boss.currentState + ", stage " + boss.stage);
        }
        RoomController room = o.GetComponent<RoomController>();
        return room != null ? ", enemies " + room.enemyCount : "";
    }

    static string Format(float value)
    {
        // Up to two decimals with trailing zeros dropped: 0.5 gives "0.5" and 100 gives "100".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
