/*
 * Drives a headless run of the game from text commands, read one per line from standard input.
 * Main calls Start, then passes each line to Execute. Execute steps frames through Engine, feeds
 * simulated input, fakes NGUI taps and prints scene state to Out. Start must run first: it resets
 * Engine, the purchase stub and PlayerPrefs, and installs Scenes.Build as the scene builder before
 * any level loads. Find and Child resolve slash paths downward from root objects. Show walks the
 * found subtree, printing one line per object through Shown and N.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scenes (Scenes), runs frames and carries out the typed commands.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Every printed result and error goes here. It is a public writable field, so callers can
    /// redirect output, while Main still reads commands from the console.
    /// </summary>
    public static TextWriter Out = System.Console.Out;

    /// <summary>Forgets the last run and loads the first scene.</summary>
    public static void Start(string scene)
    {
        // Clears the previous run's engine, purchase and prefs state before anything is
        // registered, so a restart begins from nothing.
        Engine.Reset();
        GoogleIAB.reset();
        PlayerPrefs.Reload();
        Scenes.RegisterResources();
        // The builder is installed before LoadLevelNow so the first load already has Scenes.Build
        // to call.
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadLevelNow(scene);
    }

    public static void Frames(int n)
    {
        // Stops early once a quit is requested, so n is only an upper bound; an n of zero or less
        // steps nothing.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
    }

    /// <summary>
    /// Converts seconds to whole frames, rounding up and never fewer than one. With a FrameTime of
    /// 0.5, 1.2 s gives ceil(2.4) = 3 frames, and 0 or negative seconds still give 1.
    /// </summary>
    public static void Seconds(float s) { Frames(Math.Max(1, (int)Math.Ceiling(s / Engine.FrameTime))); }

    /// <summary>Any object of the scene by its path, active or not; NAME#N is the N-th child of that name (from 1).</summary>
    public static GameObject Find(string path)
    {
        // Outer slashes are ignored, so "/Garage/Popup/" and "Garage/Popup" resolve the same way.
        string[] parts = path.Trim('/').Split('/');
        // Several roots may share the first name; each is tried in turn and the first whose whole
        // path resolves wins.
        foreach (GameObject go in Engine.SceneObjects.Where(g => g.transform.parent == null && g.name == parts[0]))
        {
            Transform t = go.transform;
            // A missing segment makes t null and ends the walk, and the loop moves on to the next
            // root of that name.
            for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    private static Transform Child(Transform t, string name)
    {
        // Without a #N suffix, or with a suffix that is not a number, the whole segment goes to
        // Transform.Find, so a name that itself contains # still matches plainly.
        int hash = name.LastIndexOf('#'), n;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n)) return t.Find(name);
        name = name.Substring(0, hash);
        // Counts n down over same-named children in order. For Row#2, the first Row leaves n at 1
        // and the second reaches 0 and is returned. An n of zero or less never reaches 0, so the
        // result is null.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).name == name && --n == 0) return t.GetChild(i);
        return null;
    }

    /// <summary>What NGUI's camera does on a tap: OnPress(true), then on release OnPress(false) and OnClick.</summary>
    public static bool Click(string path)
    {
        GameObject go = Find(path);
        // Inactive objects are refused like missing ones: nothing is sent and false comes back.
        if (go == null || !go.active)
        {
            Out.WriteLine("no active object " + path);
            return false;
        }
        // Press, release and click are all sent before any frame runs. A single frame then lets
        // handlers that act in Update respond.
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        Frames(1);
        return true;
    }

    /// <summary>Carries out one typed command; false when the host should stop.</summary>
    public static bool Execute(string line)
    {
        // Words are split on spaces with empties dropped. rest keeps everything after the command
        // word, inner spacing included, so paths and labels containing spaces survive. A blank
        // line is a no-op that keeps the host running.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); break;
            case "seconds": Seconds(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "click": Click(rest); break;
            case "slide":
                // The value is the last word and the path is everything before the last space.
                // "slide Garage/Options/MusicVolume 0.5" sets 0.5 on that object's UISlider. With
                // fewer than three words the slider counts as missing.
                UISlider slider = w.Length > 2 ? Find(rest.Substring(0, rest.LastIndexOf(' ')))?.GetComponent<UISlider>() : null;
                if (slider == null) Out.WriteLine("no slider " + rest);
                else { slider.sliderValue = F(w[w.Length - 1]); Frames(1); }
                break;
            case "key":
                // The key is held for exactly one frame, the one stepped next.
                Input.HoldKey(ParseKey(w[1]), 1);
                Frames(1);
                break;
            case "hold":
                Hold(w[1], int.Parse(w[2]));
                break;
            case "tilt":
                // Only sets the accelerometer value; no frame runs until a later command steps
                // one.
                Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3]));
                break;
            case "touch":
                // The third word is the frame count, and with six or more words the last two form
                // an extra vector. One more frame than the count runs, so "touch 10 20 3" steps 4
                // frames.
                if (w.Length > 5) Input.SetTouch(F(w[1]), F(w[2]), int.Parse(w[3]), new Vector2(F(w[4]), F(w[5])));
                else Input.SetTouch(F(w[1]), F(w[2]), int.Parse(w[3]));
                Frames(int.Parse(w[3]) + 1);
                break;
            case "gui":
                // Text after " @ " becomes a second argument to Press. Without it, the whole rest
                // is passed alone.
                int at = rest.IndexOf(" @ ", StringComparison.Ordinal);
                if (at < 0) GUI.Press(rest); else GUI.Press(rest.Substring(0, at), rest.Substring(at + 3));
                Frames(1);
                break;
            case "show":
                // "show gui" prints the lines of the last GUI pass; any other argument is treated
                // as a scene path.
                if (rest == "gui") foreach (string s in GUI.LastPass) Out.WriteLine(s);
                else Show(rest);
                break;
            case "prefs":
                foreach (string s in PlayerPrefs.Dump()) Out.WriteLine(s);
                break;
            case "scene": Out.WriteLine(Engine.LoadedLevel); break;
            case "focus":
                // Only the word "1" sends true; any other word sends false. A missing word throws
                // and Main reports it.
                Engine.Broadcast("OnApplicationFocus", w[1] == "1");
                Frames(1);
                break;
            case "quit":
                // Both the application and the engine quit paths are taken, and false ends Main's
                // loop at once.
                Application.Quit();
                Engine.Quit();
                return false;
            default:
                Out.WriteLine("unknown command: " + w[0]);
                break;
        }
        // Any other command can still end the run if a script requested a quit during the frames
        // it stepped.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Key names match KeyCode members ignoring case, so "space" and "Space" both work. An unknown
    /// name throws, and Main prints the error.
    /// </summary>
    private static KeyCode ParseKey(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    /// <summary>Holds a key, or an axis given as NAME=VALUE, for n frames.</summary>
    private static void Hold(string name, int n)
    {
        // eq > 0 requires a name before "=". "Horizontal=-1" holds that axis at -1, while a
        // leading "=" or no "=" at all is parsed as a key name.
        int eq = name.IndexOf('=');
        if (eq > 0) Input.HoldAxis(name.Substring(0, eq), F(name.Substring(eq + 1)), n);
        else Input.HoldKey(ParseKey(name), n);
        // Then steps exactly the n frames the hold lasts.
        Frames(n);
    }

    /// <summary>Prints each object under the path on a line: its active flag, what its components
    /// show or play, the disabled behaviours (off) and its world position.</summary>
    public static void Show(string path)
    {
        GameObject go = Find(path);
        if (go == null) { Out.WriteLine("no object " + path); return; }
        // The top line shows the path as typed, with outer slashes trimmed and any #N kept. Lines
        // below it extend the path with plain child names.
        Show(go.transform, path.Trim('/'), 0);
    }

    private static void Show(Transform t, string path, int depth)
    {
        // A disabled behaviour is always listed, by its shown text or its type name plus "(off)".
        // An enabled component that shows nothing is left out.
        var parts = new List<string> { path, t.gameObject.active ? "active" : "inactive" };
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            string shown = Shown(c);
            if (c is Behaviour b && !b.enabled) parts.Add((shown ?? c.GetType().Name) + " (off)");
            else if (shown != null) parts.Add(shown);
        }
        parts.Add("at " + N(t.position.x, t.position.y, t.position.z));
        // Two spaces of indent per depth level make the tree shape visible.
        Out.WriteLine(new string(' ', depth * 2) + string.Join(" ", parts));
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), path + "/" + t.GetChild(i).name, depth + 1);
    }

    /// <summary>What a component shows or plays; null for one that shows nothing.</summary>
    private static string Shown(Component c)
    {
        // The checks run in order and the first matching type decides the text.
        if (c is UILabel l) return "text=\"" + l.text + "\"";
        if (c is UISprite s) return "sprite=" + s.spriteName;
        if (c is UISlider sl) return "slider=" + sl.sliderValue.ToString(CultureInfo.InvariantCulture);
        if (c is UICheckbox cb) return "checked=" + cb.isChecked;
        if (c is UITweener) return "tween";
        if (c is GUIText gt) return "guiText=\"" + gt.text + "\"";
        if (c is GUITexture gx) return "guiTexture=" + gx.texture?.name + " inset=" + N(gx.pixelInset.x, gx.pixelInset.y, gx.pixelInset.width, gx.pixelInset.height);
        if (c is Camera cam) return "camera fov=" + N(cam.fieldOfView) + " far=" + N(cam.farClipPlane);
        if (c is AudioSource a) return "audio=" + a.clip?.name + " volume=" + N(a.volume) + (a.mute ? " muted" : "") + (a.isPlaying ? " playing" : "");
        // A renderer reports its own enabled state in its text. Each non-null shared material then
        // appends a bracketed part built by the Material overload.
        if (c is Renderer r) return "renderer" + (r.enabled ? "" : " (off)") + string.Concat(r.sharedMaterials.Where(m => m != null).Select(Shown));
        return null;
    }

    private static string Shown(Material m)
    {
        Color c = m.color;
        // A missing shader or texture prints as nothing, since the null-conditional result
        // concatenates as empty. Each named float follows as key=value.
        return " [shader=\"" + m.shader?.name + "\" lod=" + m.shader?.maximumLOD + " texture=" + m.mainTexture?.name
            + " color=" + N(c.r, c.g, c.b, c.a) + string.Concat(m.Floats.Select(f => " " + f.Key + "=" + N(f.Value))) + "]";
    }

    /// <summary>Numbers rounded to two decimals (no -0); several as (a,b,c).</summary>
    private static string N(params float[] v)
    {
        // Adding 0.0 turns a rounded -0 into +0, so -0.001 prints as 0. 1.234 prints as 1.23, and
        // three values print as (a,b,c).
        string s = string.Join(",", v.Select(x => (Math.Round(x, 2) + 0.0).ToString(CultureInfo.InvariantCulture)));
        return v.Length == 1 ? s : "(" + s + ")";
    }

    public static int Main(string[] args)
    {
        // The first argument names the start scene; without one, Scenes.First is loaded.
        Start(args.Length > 0 ? args[0] : Scenes.First);
        string line;
        // Stops at end of input, or when a script raised a quit between commands.
        while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
        {
            // A failing command, such as one with a missing argument or a bad number, is reported
            // and the loop goes on to the next line.
            try
            {
                if (!Execute(line)) break;
            }
            catch (Exception ex)
            {
                Out.WriteLine("error: " + ex.Message);
            }
        }
        // Quits the engine again even after a quit command, then shuts the network down. The exit
        // code is 0 in every case.
        Engine.Quit();
        Network.Shutdown();
        return 0;
    }
}
