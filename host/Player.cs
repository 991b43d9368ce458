// The console player: runs frames and reads commands from standard input, one per line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

/// <summary>
/// Runs commands against the running engine: each command drives its own frames, and the gamepad
/// that "pad connect" adds is kept between commands.
/// </summary>
public class Player
{
    readonly TextReader input;
    readonly TextWriter output;
    /// <summary>
    /// This stays null until "pad connect"; while it is null, "stick" and every pad command except
    /// connect throw.
    /// </summary>
    Gamepad pad;

    public Player(TextReader input, TextWriter output) { this.input = input; this.output = output; }

    /// <summary>
    /// Reads until the input ends or a "quit" line; blank lines and lines starting with # are
    /// skipped. A failing command prints "error: " and its message, and reading goes on. The loop
    /// also stops once the application has asked to quit, and it returns 0 in every case.
    /// </summary>
    public int Run()
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w[0] == "quit") break;
            // rest is the line after the command word, so a path that contains spaces stays whole:
            // "click Canvas/Continue Panel" gives rest "Canvas/Continue Panel".
            try { Do(w, line.Substring(w[0].Length).Trim()); }
            catch (Exception e) { output.WriteLine("error: " + e.Message); }
            if (Application.quitRequested) break;
        }
        output.Flush();
        return 0;
    }

    void Do(string[] w, string rest)
    {
        switch (w[0])
        {
            // Seconds are turned into frames and rounded: with a FrameLength of 0.02, "wait 0.5"
            // runs 25 frames.
            case "wait": Frames((int)Math.Round(Number(w, 1) / Time.FrameLength)); break;
            // The cast truncates, so "frames 2.7" runs 2 frames.
            case "frames": Frames((int)Number(w, 1)); break;
            // A click is sent straight to the object; the pointer's position and press state are
            // left as they were.
            case "click": { GameObject g = Find(rest); PointerDispatch.Click(g, ScreenPoint(g)); Frames(1); break; }
            // The pointer is moved and marked pressed before Down is sent, so Game.MUpdate, which
            // reads Pointer.current.press.isPressed, sees the press on the next frame.
            case "press":
                {
                    GameObject g = Find(rest);
                    Vector2 point = MoveTo(g);
                    Pointer.current.press.SetPressed(true);
                    PointerDispatch.Down(g, point);
                    Frames(1);
                    break;
                }
            // The pointer moves onto another object, and its press state stays unchanged, so after
            // "press" this continues a drag.
            case "drag": MoveTo(Find(rest)); Frames(1); break;
            case "release":
                // Up goes to whatever PointerDispatch holds as hovered, not to an object named in
                // the command, followed by an Exit at the current position.
                Pointer.current.press.SetPressed(false);
                PointerDispatch.Up(PointerDispatch.Hovered, Pointer.current.position.ReadValue());
                PointerDispatch.Exit(Pointer.current.position.ReadValue());
                Frames(1);
                break;
            // A key name that names no button control fails the cast, and Run reports this as an
            // error.
            case "key": Tap((ButtonControl)Keyboard.current[Arg(w, 1)]); break;
            case "pad": Pad(w); break;
            case "stick":
                if (pad == null) throw new InvalidOperationException("no gamepad connected (pad connect)");
                ((Vector2Control)pad["leftStick"]).SetValue(new Vector2(Number(w, 1), Number(w, 2)));
                Frames(1);
                break;
            case "dump": Dump(rest.Length == 0 ? null : Find(rest)); break;
            // An unknown word prints a message rather than throwing, so it is not reported as an
            // error.
            default: output.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>pad connect / disconnect, pad BUTTON (a press and release), pad hold BUTTON and pad release
    /// BUTTON (the button stays down in between).</summary>
    void Pad(string[] w)
    {
        string what = Arg(w, 1);
        // A second "connect" adds no device and only runs a frame.
        if (what == "connect") { if (pad == null) InputSystem.AddDevice(pad = new UnityEngine.InputSystem.XInput.XInputController()); Frames(1); return; }
        if (pad == null) throw new InvalidOperationException("no gamepad connected (pad connect)");
        if (what == "disconnect") { InputSystem.RemoveDevice(pad); pad = null; Frames(1); return; }
        // "hold" sets the button down and "release" sets it up, with no tap; the state lasts
        // across later commands.
        if (what == "hold" || what == "release") { PadButton(Arg(w, 2)).SetPressed(what == "hold"); Frames(1); return; }
        Tap(PadButton(what));
    }

    ButtonControl PadButton(string name)
    {
        // Aliases map by index, so "south" becomes buttonSouth; any other name is used as the
        // control name as given, for example "start".
        string[] names = { "buttonSouth", "buttonEast", "buttonNorth", "buttonWest" };
        string[] aliases = { "south", "east", "north", "west" };
        int i = Array.IndexOf(aliases, name);
        return (ButtonControl)pad[i >= 0 ? names[i] : name];
    }

    /// <summary>
    /// The button is down for one frame and up on the next, so a single tap is visible to the game
    /// for exactly one frame.
    /// </summary>
    void Tap(ButtonControl b)
    {
        b.SetPressed(true);
        Frames(1);
        b.SetPressed(false);
        Frames(1);
    }

    static void Frames(int n)
    {
        // This stops early once a quit is requested, so a long "wait" ends with the application.
        for (int i = 0; i < n && !Application.quitRequested; i++) Engine.RunFrame();
    }

    static string Arg(string[] w, int i)
    {
        if (w.Length <= i) throw new ArgumentException("missing argument");
        return w[i];
    }
    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string[] w, int i) { return float.Parse(Arg(w, i), CultureInfo.InvariantCulture); }

    /// <summary>The pointer moves onto the object: its screen point.</summary>
    static Vector2 MoveTo(GameObject g)
    {
        Vector2 point = ScreenPoint(g);
        Pointer.current.position.SetValue(point);
        PointerDispatch.Enter(g, point);
        return point;
    }

    static Vector2 ScreenPoint(GameObject g)
    {
        // The first camera found maps the object's world position to screen space; with no camera,
        // the world position is used as the screen point.
        Camera cam = UnityEngine.Object.FindObjectOfType<Camera>();
        return cam != null ? (Vector2)cam.WorldToScreenPoint(g.transform.position) : (Vector2)g.transform.position;
    }

    /// <summary>The active object at a hierarchy path such as "Canvas/Panel/Button".</summary>
    public static GameObject Find(string path)
    {
        // At each level the first active object with the matching name is taken, so duplicate
        // names resolve to the earliest one; "a//b" fails because no object has an empty name.
        if (path.Length == 0) throw new ArgumentException("missing path");
        string[] parts = path.Split('/');
        Transform t = Engine.RootObjects.Where(g => g.activeInHierarchy && g.name == parts[0]).Select(g => g.transform).FirstOrDefault();
        for (int i = 1; i < parts.Length && t != null; i++)
            t = t.Cast<Transform>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.name == parts[i]);
        if (t == null) throw new ArgumentException("no active object at " + path);
        return t.gameObject;
    }

    void Dump(GameObject from)
    {
        if (from == null) output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        IEnumerable<GameObject> roots = from != null ? new[] { from } : Engine.RootObjects.Where(g => g.activeInHierarchy);
        foreach (GameObject g in roots) Dump(g.transform, 0);
    }

    void Dump(Transform t, int depth)
    {
        // Every component except the Transform is listed with its state after the object's name,
        // indented two spaces per level.
        string states = string.Join(", ", t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(State));
        output.WriteLine(new string(' ', depth * 2) + t.name + (states.Length > 0 ? " [" + states + "]" : ""));
        // A child is skipped, together with its whole subtree, when it is itself inactive; the
        // roots are filtered by activeInHierarchy instead.
        foreach (Transform c in t) if (c.gameObject.activeSelf) Dump(c, depth + 1);
    }

    static string State(Component c)
    {
        string s = c.GetType().Name;
        if (c is Behaviour b && !b.enabled) s += " disabled";
        switch (c)
        {
            case Text x: s += " \"" + x.text + "\""; break;
            case Toggle x: s += x.isOn ? " on" : " off"; break;
            // Only the first matching case applies: an Image with fill below 1 shows its fill, and
            // its alpha is not shown.
            case Image x when x.fillAmount < 1f: s += " fill=" + F(x.fillAmount); break;
            case Image x when x.color.a < 1f: s += " alpha=" + F(x.color.a); break;
            case Slider x: s += " value=" + F(x.value); break;
            case CanvasGroup x: s += " alpha=" + F(x.alpha); break;
            case Animator x:
                s += string.Concat(x.parameters.Select(p => " " + p.Key + "=" + p.Value));
                if (x.currentState != null) s += " state=" + x.currentState;
                break;
            case AudioSource x:
                if (x.isPlaying) s += " playing=" + (x.clip != null ? x.clip.name : "none") + (x.volume < 1f ? " volume=" + F(x.volume) : "");
                break;
            case ParticleSystem x: if (x.isPlaying) s += " playing"; break;
            // A cell shows the colour of the seed it holds (and the star flower on it), the board the next seed's.
            case XBackground x when x._GridCell != null && x._X_ != null:
                s += " seed=" + x._X_.colourX + (x._X_.GetComponentInChildren<FlowerStar>() != null ? " star" : "");
                break;
            case XManager x when x.TheNextX != null: s += " next=" + x.TheNextX.colourX; break;
        }
        // This is appended after the switch, so a disabled-looking button can show both its own
        // state and " not-interactable".
        if (c is Selectable sel && !sel.IsInteractable()) s += " not-interactable";
        return s;
    }

    /// <summary>
    /// At most two decimals are printed, and trailing zeros are dropped: 0.5 gives "0.5", 1/3 gives
    /// "0.33", and 1 gives "1".
    /// </summary>
    static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
}
