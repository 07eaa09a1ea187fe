// The start: loads the scene and plays it from a script, one command a line, printing what the
// player would see.
//   dotnet run --project example -- SCRIPT [--data DIR] [--seed N] [--mode ModeNormal|ModeRecord|ModeForcePlayRecord] [--frame SECONDS]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game without a screen. Main reads its options, loads the scene through Scene.Load with
/// the data folder, seed and auto-play mode, then passes each script line that is not blank and
/// does not start with # to Run. It stops at the end of the script, on quit, or when
/// EngineHost.QuitRequested turns true. Run turns each command into EngineHost input calls followed
/// by frames of Step seconds, so every command except pause, show, quit and an unknown one moves
/// game time forward. Status and Show read back the runner's position and the visible UI. Click
/// reaches Buttons or public game methods by reflection.
/// </summary>
public static class Program
{
    /// <summary>The time of one frame: 1/60 s, or what --frame sets (a slow phone).</summary>
    public static float Step = 1f / 60f;

    public static int Main(string[] args)
    {
        string script = null;
        string data = Path.Combine(Path.GetTempPath(), "skyrunner-data");
        int seed = 1;
        AutoPlayAction.enumDesignMode mode = AutoPlayAction.enumDesignMode.ModeNormal;
        // Any argument that is not an option followed by a value becomes the script path, so a
        // later bare word replaces an earlier one. An option given last without a value is also
        // taken as the script; for example, "--seed" at the end sets script to "--seed".
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
            else if (args[i] == "--mode" && i + 1 < args.Length) mode = Enum.Parse<AutoPlayAction.enumDesignMode>(args[++i]);
            else if (args[i] == "--frame" && i + 1 < args.Length) Step = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else script = args[i];
        }
        TextReader reader = script == null || script == "-" ? Console.In : new StreamReader(script);
        Console.WriteLine("data folder: " + Path.GetFullPath(data));
        Scene.Load(Path.GetFullPath(data), seed, mode);
        string line;
        // The quit check runs before each line is read, so a game-side quit stops the script after
        // the command that caused it.
        while ((line = reader.ReadLine()) != null && !EngineHost.QuitRequested)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // Run returns false only for quit; 0 is returned whether the script ended or quit.
            if (!Run(line, Console.Out))
            {
                break;
            }
        }
        return 0;
    }

    /// <summary>Runs one script command; false on quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        // An empty or all-space line gives no parts, so parts[0] throws. Main never passes one,
        // because it skips blank lines first.
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "wait":
                // "wait 1.5" runs 1.5 s of frames at Step each and then prints one Status line. A
                // missing or non-numeric seconds word throws.
                EngineHost.Run(float.Parse(parts[1], CultureInfo.InvariantCulture), Step);
                output.WriteLine(Status());
                return true;
            case "touch":
                // "touch right" puts finger 1 at three quarters of the width. Any other form puts
                // finger 0 at one quarter. Both are at half height and stay down until a matching
                // release.
                EngineHost.TouchBegin(Finger(parts), Side(parts));
                EngineHost.Frame(Step);
                return true;
            case "release":
                EngineHost.TouchEnd(Finger(parts));
                EngineHost.Frame(Step);
                return true;
            case "jump":
                // Each finger event more than one physics step (0.02 s) after the last, both
                // fingers down within TouchControl's 0.2 s, so record mode keeps each touch and release.
                EngineHost.TouchBegin(0, new Vector2(Screen.width * 0.25f, Screen.height * 0.5f));
                EngineHost.Run(0.03f, Step);
                EngineHost.TouchBegin(1, new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
                EngineHost.Run(0.1f, Step);
                // With these spans, finger 0 goes down first, finger 1 follows about 0.03 s later,
                // and the releases come at about 0.13 s and 0.16 s.
                EngineHost.TouchEnd(0);
                EngineHost.Run(0.03f, Step);
                EngineHost.TouchEnd(1);
                EngineHost.Frame(Step);
                return true;
            case "key":
                // Enum.Parse matches KeyCode names case-sensitively. An unknown name throws
                // ArgumentException.
                EngineHost.KeyDown(Enum.Parse<KeyCode>(parts[1]));
                EngineHost.Frame(Step);
                return true;
            case "click":
                Click(parts, output);
                EngineHost.Frame(Step);
                return true;
            case "pause":
                // Pause advances no frame; resume does, so the game sees the resume before the
                // next command.
                EngineHost.ApplicationPause(true);
                return true;
            case "resume":
                EngineHost.ApplicationPause(false);
                EngineHost.Frame(Step);
                return true;
            case "show":
                output.Write(Show());
                return true;
            case "quit":
                return false;
            default:
                // An unknown command is reported and the script goes on.
                output.WriteLine("unknown command: " + line);
                return true;
        }
    }

    static int Finger(string[] parts)
    {
        // Only the word "right" gives finger 1. "left", any other word, or no word gives finger 0.
        return parts.Length > 1 && parts[1] == "right" ? 1 : 0;
    }

    static Vector2 Side(string[] parts)
    {
        // On a 1080 by 1920 screen, the right finger lands at (810, 960) and the left at (270,
        // 960).
        return new Vector2(Screen.width * (Finger(parts) == 1 ? 0.75f : 0.25f), Screen.height * 0.5f);
    }

    /// <summary>Presses the Button of that name, or calls the public method of that name on a
    /// scene component, as a UI OnClick would.</summary>
    static void Click(string[] parts, TextWriter output)
    {
        string name = parts.Length > 1 ? parts[1] : "";
        // First pass: the first active Button whose object name matches exactly wins, in the order
        // AllObjects yields them.
        foreach (GameObject go in EngineHost.AllObjects())
        {
            Button b = go.GetComponent<Button>();
            if (b != null && go.name == name && go.activeInHierarchy)
            {
                b.onClick.Invoke();
                return;
            }
        }
        // Second pass, used only when no Button matched: a public instance method on an active
        // object's component.
        foreach (GameObject go in EngineHost.AllObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // The method must have the given name and take one parameter per word after
                    // the name. It must also be declared in the game's own assembly (the one
                    // holding HudManager), which leaves out public UnityEngine methods. Among
                    // overloads, the first one with the right count in GetMethods order is used.
                    if (m.Name != name || ps.Length != parts.Length - 2 || m.DeclaringType.Assembly != typeof(HudManager).Assembly)
                    {
                        continue;
                    }
                    object[] values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        Type t = ps[i].ParameterType;
                        // Enums parse by member name. Other types go through Convert.ChangeType,
                        // so "click SetSpeed 2.5" gives a float 2.5. A word that does not convert
                        // throws here, outside the try below, and is not caught in this method.
                        values[i] = t.IsEnum ? Enum.Parse(t, parts[i + 2]) : Convert.ChangeType(parts[i + 2], t, CultureInfo.InvariantCulture);
                    }
                    try
                    {
                        m.Invoke(c, values);
                    }
                    catch (TargetInvocationException e)
                    {
                        output.WriteLine("exception: " + e.InnerException);
                    }
                    return;
                }
            }
        }
        output.WriteLine("nothing to click: " + name);
    }

    /// <summary>Where the runner is and its run speed, as a line.</summary>
    public static string Status()
    {
        // MainCharacter._this must already be set by the scene; when it is null, this line throws.
        MainCharacter main = MainCharacter._this;
        Vector3 p = main.transform.position;
        // Gives, for example, "t=1.50 runner (0.0, 1.2, 30.5) speed 8.0 timeScale 1".
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} runner ({1:0.0}, {2:0.0}, {3:0.0}) speed {4:0.0} timeScale {5}",
            Time.time, p.x, p.y, p.z, main._currentSpeedMove, Time.timeScale);
    }

    /// <summary>Every visible text, the panels and images that the code shows and are shown, and
    /// how far the sky has turned.</summary>
    public static string Show()
    {
        StringBuilder panels = new StringBuilder();
        StringBuilder images = new StringBuilder();
        StringBuilder texts = new StringBuilder();
        foreach (GameObject go in EngineHost.AllObjects())
        {
            // Skips objects that are inactive or whose combined CanvasGroup alpha is 0.01 or less.
            // For example, a parent at 0.5 and a child at 0.01 combine to 0.005, so the child is
            // skipped.
            if (!go.activeInHierarchy || Alpha(go.transform) <= 0.01f)
            {
                continue;
            }
            CanvasGroup g = go.GetComponent<CanvasGroup>();
            // An object counts as a panel only when it has its own visible CanvasGroup and
            // Scene.IsSwitchedPanel accepts its name. A null from ShownChildren drops it from the
            // list.
            if (g != null && g.alpha > 0.01f && Scene.IsSwitchedPanel(go.name))
            {
                string parts = ShownChildren(go.transform);
                if (parts != null)
                {
                    panels.Append(panels.Length == 0 ? "" : ", ").Append(go.name).Append(parts);
                }
            }
            Image image = go.GetComponent<Image>();
            // An image is listed only when it has no CanvasGroup of its own, is not a Button, is
            // enabled with visible color, and its name is a switched panel. It is written as
            // parent/name with the sprite name in brackets.
            if (g == null && image != null && go.GetComponent<Button>() == null && image.enabled && image.color.a > 0.01f && Scene.IsSwitchedPanel(go.name))
            {
                images.Append(images.Length == 0 ? "" : ", ").Append(go.transform.parent == null ? "" : go.transform.parent.name + "/").Append(go.name)
                    .Append(image.sprite == null ? "" : " (" + image.sprite.name + ")");
            }
            Text t = go.GetComponent<Text>();
            // Every visible, non-empty Text is listed, with its line breaks shown as " / ".
            if (t != null && t.enabled && t.text.Length > 0 && t.color.a > 0.01f)
            {
                texts.Append("  ").Append(go.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
            }
        }
        // Camera.main must carry a Skybox, whose material's _Rotation float is the sky angle
        // reported.
        Skybox sky = Camera.main.GetComponent<Skybox>();
        return "panels: " + panels + "\nimages: " + images + "\n" + texts
            + string.Format(CultureInfo.InvariantCulture, "sky: turned {0:0.0} degrees\n", sky.material.GetFloat("_Rotation"));
    }

    /// <summary>For a panel that shows one of its parts at a time (the intro captions), the
    /// parts that are shown; null for an empty container with every part hidden.</summary>
    static string ShownChildren(Transform panel)
    {
        List<string> shown = new List<string>();
        bool anyHidden = false;
        // Only direct children that have a CanvasGroup are counted; others are ignored.
        foreach (Transform child in panel)
        {
            CanvasGroup g = child.GetComponent<CanvasGroup>();
            if (g == null)
            {
                continue;
            }
            // A child counts as shown by its own activeSelf and its own alpha, not by its parents.
            if (child.gameObject.activeSelf && g.alpha > 0.01f)
            {
                shown.Add(child.name);
            }
            else
            {
                anyHidden = true;
            }
        }
        // The panel is dropped only when some part is hidden, none is shown, and the panel has no
        // Graphic of its own to display. With children A shown and B hidden the result is " [A]".
        // With all shown, or none having a CanvasGroup, it is "", which names just the panel.
        if (anyHidden && shown.Count == 0 && panel.GetComponent<Graphic>() == null)
        {
            return null;
        }
        return anyHidden && shown.Count > 0 ? " [" + string.Join(", ", shown) + "]" : "";
    }

    static float Alpha(Transform t)
    {
        // Multiplies every CanvasGroup alpha from t up to the root, starting at 1 when there are
        // none. For example, 0.5 and 0.4 give 0.2.
        float a = 1f;
        for (; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null)
            {
                a *= g.alpha;
            }
        }
        return a;
    }
}
