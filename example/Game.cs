// The start: does what the Unity player would. It builds the scenes (Scenes.cs), loads the menu
// and plays the game from commands read one a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    // Each info bar's age; its animation event ends it after one second.
    static readonly Dictionary<InfoBar, float> bars = new Dictionary<InfoBar, float>();

    /// <summary>
    /// Sets UTF-8 output so the non-ASCII info bar texts print intact, boots the player, then runs
    /// each line of standard input as one command.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Boot(args);
        string line;
        // ReadLine returns null only at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Starts the player: the prefab assets, the three scenes, then scene 0.</summary>
    public static void Boot(params string[] args)
    {
        Host.Boot(args);
        // Boot can run again, so ages kept from an earlier run are dropped and the new run's bars
        // are printed afresh.
        bars.Clear();
        Scenes.MakeAssets();
        Host.AddScene(0, "menu", Scenes.Menu);
        Host.AddScene(1, "game", Scenes.Game);
        Host.AddScene(2, "over", Scenes.Over);
        Host.LoadFirstScene();
    }

    public static void Run(string line)
    {
        // Repeated spaces give no empty words. A blank line returns without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Everything after the command, joined by single spaces, so "show Main Camera" looks up
        // "Main Camera".
        string name = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "click":
                    Host.Tap(TileOnScreen(words[1], words[2]));
                    // One frame lets the tap start the walk before Walking is checked. The walk
                    // then gets at most 3600 more frames.
                    Frame();
                    // The tap's walk plays out before the next command.
                    for (int i = 0; i < 3600 && Walking(); i++) Frame();
                    break;
                case "press":
                    // Only an active object is pressed. Every click handler on it gets a click at
                    // its own position.
                    GameObject button = Shown(name);
                    if (button != null)
                        foreach (IPointerClickHandler handler in button.GetComponents<IPointerClickHandler>())
                            handler.OnPointerClick(new PointerEventData(EventSystem.current) { position = button.transform.position });
                    Frame();
                    break;
                case "drag":
                    // The name is every word between the command and the last two. "drag
                    // SecretBook 3 4" takes 5 words, Take(1) gives "SecretBook", and the tile is
                    // (3, 4).
                    Drag(string.Join(" ", words.Skip(1).Take(words.Length - 3)), TileOnScreen(words[words.Length - 2], words[words.Length - 1]));
                    Frame();
                    break;
                case "key":
                    KeyCode key;
                    // The word must be a KeyCode member name. An unknown key still costs a frame.
                    if (Enum.TryParse(words[1], out key)) Host.PressKey(key);
                    else Console.WriteLine("unknown key " + words[1]);
                    Frame();
                    break;
                case "wait":
                    // Seconds become whole frames, at least one. With a frame time of 0.02 s,
                    // "wait 0.5" gives 25 frames. The invariant culture makes "0.5" parse in any
                    // locale.
                    int frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Host.FrameTime));
                    for (int i = 0; i < frames; i++) Frame();
                    break;
                case "show":
                    // One frame runs first, so the report shows the state after that frame's
                    // updates.
                    Frame();
                    GameObject go = Host.Find(name);
                    if (go == null)
                    {
                        Console.WriteLine(name + " not found");
                        break;
                    }
                    Text text = go.GetComponentInChildren<Text>();
                    // Prints e.g. `Hp: shown "..."`. Carriage returns are removed from the text.
                    Console.WriteLine(name + ": " + (go.activeInHierarchy ? "shown" : "hidden") + " \"" + (text != null ? text.text.Replace("\r", "") : "") + "\"");
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0] + " (click X Y, press NAME, drag NAME X Y, key K, wait S, show NAME)");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // A missing word or an unparsable number lands here. A number too large for int throws
            // OverflowException, which goes to the catch below.
            Console.WriteLine("bad command: " + line);
        }
        catch (Exception e)
        {
            // As the Unity player logs a script's exception and plays on.
            Console.WriteLine("[error] " + e);
        }
    }

    /// <summary>One frame, then the info bars: a new one is printed, one shown for a second ends.</summary>
    static void Frame()
    {
        // A bar seen for the first time gets age 0 and has its text printed. Later frames add the
        // frame time. The 1e-4 slack lets frame times that sum just under 1 still end the bar at
        // one second.
        Host.Frame();
        foreach (InfoBar bar in Host.FindObjectsOfType<InfoBar>())
        {
            if (!bars.ContainsKey(bar))
            {
                bars[bar] = 0;
                Console.WriteLine("[info] " + bar.GetComponentInChildren<Text>().text);
            }
            else if ((bars[bar] += Time.deltaTime) >= 1 - 1e-4f)
            {
                // Ends the bar as its animation event would, and drops its age so the dictionary
                // holds only live bars.
                bar.DestroyBar();
                bars.Remove(bar);
            }
        }
    }

    /// <summary>
    /// True while a Player-tagged object exists and its FrameAnimation is not stopped.
    /// PlayerController stops it when its walk ends.
    /// </summary>
    static bool Walking()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        return player != null && !player.GetComponent<FrameAnimation>().stop;
    }

    static Vector2 TileOnScreen(string x, string y)
    {
        // The tile's centre, matching where Scenes.Floor places tiles: "click 5 1" aims at world
        // point (5.5, 1.5).
        Vector3 world = new Vector3(int.Parse(x) + 0.5f, int.Parse(y) + 0.5f, 0);
        return Camera.main.WorldToScreenPoint(world);
    }

    static GameObject Shown(string name)
    {
        // Prints why and returns null when the object is missing or inactive in the hierarchy.
        GameObject go = Host.Find(name);
        if (go == null) Console.WriteLine(name + " not found");
        else if (!go.activeInHierarchy) Console.WriteLine(name + " is not shown");
        else return go;
        return null;
    }

    /// <summary>Begin, drag and end drag at the tile, then the panel's layout puts the object back.</summary>
    static void Drag(string name, Vector2 screenPoint)
    {
        GameObject go = Shown(name);
        if (go == null) return;
        // The position is saved here and restored after end drag, as the panel's layout would do.
        Vector3 home = go.transform.position;
        PointerEventData data = new PointerEventData(EventSystem.current) { position = screenPoint };
        // Begin, drag and end drag run in that order, sharing one event data at the tile's screen
        // point.
        foreach (IBeginDragHandler handler in go.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        foreach (IDragHandler handler in go.GetComponents<IDragHandler>()) handler.OnDrag(data);
        foreach (IEndDragHandler handler in go.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        go.transform.position = home;
    }
}
