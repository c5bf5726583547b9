using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the host's part for the game's scripts: registers the scenes, boots the first one, runs the
/// player loop and turns typed commands (one a line) into the player's input.
/// </summary>
public static class Program
{
    private static int recordsShown;
    private static AchievementCenter watchedCenter;

    public static void Main(string[] args)
    {
        string dataFolder = "playerprefs";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                dataFolder = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                UnityEngine.Random.seed = int.Parse(args[i + 1]);
            }
        }
        Start(dataFolder);
        Console.WriteLine("Booted. Commands: wait S | press OBJECT METHOD [ARG] | swipe X1 Y1 X2 Y2 [S] | key KEYCODE | focus on|off | native OBJECT METHOD ARG | load SCENE | show | prefs | quit");

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.WriteLine(Run(line.Trim()));
            }
            catch (FormatException)
            {
                Console.WriteLine("error: bad number in '" + line.Trim() + "'");
            }
        }
        Quit();
        Console.WriteLine("PlayerPrefs saved to " + Path.GetFullPath(dataFolder) + ". Bye.");
    }

    /// <summary>Leaving the app takes its focus, which saves the options and statistics, as on a device; then PlayerPrefs are written.</summary>
    public static void Quit()
    {
        EngineHost.SetFocus(false);
        PlayerPrefs.Save();
    }

    /// <summary>An Android phone: registers the scenes, keeps PlayerPrefs in the folder and loads "Boot".</summary>
    public static void Start(string dataFolder)
    {
        EngineHost.Platform = RuntimePlatform.Android;
        Screen.SetResolution(480, 800, true);
        PlayerPrefs.UseFolder(dataFolder);
        Scenes.Register();
        Application.LoadLevel("Boot");
        EngineHost.Step();
    }

    public static string Run(string line)
    {
        WatchAchievements();
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(words, 1));
                return "waited " + words[1] + " s";
            case "press":
            case "native":
                return Send(words);
            case "swipe":
                return Swipe(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), words.Length > 5 ? Number(words, 5) : 0.2f);
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, out key))
                {
                    return "error: unknown key " + rest;
                }
                Input.PressKey(key);
                EngineHost.Step();
                return "pressed key " + key;
            case "focus":
                EngineHost.SetFocus(rest == "on");
                EngineHost.Step();
                return "focus " + rest;
            case "load":
                Application.LoadLevel(rest);
                EngineHost.Step();
                return "loaded " + string.Join(", ", EngineHost.LoadedScenes);
            case "show":
                return Show();
            case "prefs":
                return string.Join(Environment.NewLine, PlayerPrefs.All.Select(pair => pair.Key + " = " + pair.Value));
            default:
                return "error: unknown command " + words[0];
        }
    }

    // Completions are recorded as they happen, once the main menu has loaded the achievement center.
    private static void WatchAchievements()
    {
        if (AchievementCenter.DefaultCenterCreated && watchedCenter != AchievementCenter.defaultCenter)
        {
            watchedCenter = AchievementCenter.defaultCenter;
            watchedCenter.AchievementCompleted += achievement => EngineHost.Record("Achievement completed: " + achievement.Config.Title);
        }
    }

    private static float Number(string[] words, int index)
    {
        if (index >= words.Length)
        {
            throw new FormatException();
        }
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    // What a bound button or the Java side does: a message, with its argument if any, to a named object.
    private static string Send(string[] words)
    {
        if (words.Length < 3)
        {
            return "error: usage: " + words[0] + " OBJECT METHOD [ARG]";
        }
        // A name may hold spaces and a path below a named object ("Colors/01 Cell"): the longest run of words naming one.
        int nameLength = words.Length - 2;
        GameObject target;
        while ((target = Find(string.Join(" ", words, 1, nameLength))) == null && nameLength > 1)
        {
            nameLength--;
        }
        if (target == null)
        {
            return "error: no active object named " + string.Join(" ", words, 1, words.Length - 2);
        }
        string method = words[1 + nameLength];
        string argument = string.Join(" ", words.Skip(2 + nameLength));
        int errors = EngineHost.Errors.Count;
        if (argument.Length > 0)
        {
            target.SendMessage(method, argument);
        }
        else
        {
            target.SendMessage(method);
        }
        EngineHost.Step();
        return EngineHost.Errors.Count > errors ? "error: " + EngineHost.Errors.Last() : (words[0] == "press" ? "pressed " : "sent ") + target.name + "." + method;
    }

    /// <summary>The active object of that name, or a path below it ("Colors/01 Cell").</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split(new[] { '/' }, 2);
        GameObject found = GameObject.Find(names[0]);
        Transform child = found != null && names.Length > 1 ? found.transform.Find(names[1]) : null;
        return names.Length == 1 ? found : child != null ? child.gameObject : null;
    }

    // One finger moves in steps over the given seconds, then lifts.
    private static string Swipe(float x1, float y1, float x2, float y2, float seconds)
    {
        int steps = Math.Max(2, (int)Math.Round(seconds / EngineHost.FixedStep));
        for (int i = 0; i <= steps; i++)
        {
            float t = (float)i / steps;
            Input.SetTouch(new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t));
            EngineHost.Step();
        }
        Input.SetTouch(null);
        EngineHost.Step();
        EngineHost.Step();
        return "swiped (" + x1 + ", " + y1 + ") -> (" + x2 + ", " + y2 + ")";
    }

    /// <summary>The screen as text: scenes, active labels and textures, then what the stand-ins recorded since the last show.</summary>
    public static string Show()
    {
        var screen = new System.Text.StringBuilder("scenes: " + string.Join(", ", EngineHost.LoadedScenes));
        foreach (GameObject gameObject in EngineHost.Objects.Where(gameObject => gameObject.activeInHierarchy))
        {
            foreach (UIWidget widget in gameObject.GetComponents<UIWidget>())
            {
                string shown = widget is UILabel ? "\"" + ((UILabel)widget).text + "\"" + (((UILabel)widget).effectStyle == UILabel.Effect.None ? "" : " (selected)")
                    : widget is UITexture ? "texture " + (((UITexture)widget).mainTexture == null ? "none" : ((UITexture)widget).mainTexture.name)
                    : widget is UISprite && ((UISprite)widget).fillAmount < 1f ? "sprite " + ((UISprite)widget).spriteName + " filled " + ((UISprite)widget).fillAmount.ToString("0%")
                    : null;
                if (shown != null && widget.color.a > 0f)
                {
                    screen.AppendLine().Append("  " + gameObject.name + ": " + shown);
                }
            }
            foreach (Renderer renderer in gameObject.GetComponents<Renderer>().Where(renderer => renderer.material.mainTexture != null))
            {
                screen.AppendLine().Append("  " + gameObject.name + ": " + renderer.material.mainTexture.name + " in " + renderer.material.color);
            }
        }
        screen.Append(MatchScenes.ScreenPositions());
        if (AchievementCenter.DefaultCenterCreated)
        {
            foreach (AchievementController achievement in AchievementCenter.DefaultCenter.Achievements)
            {
                screen.AppendLine().Append("  achievement " + achievement.Config.Title + ": " + achievement.Progress.ToString("0%"));
            }
        }
        recordsShown = Math.Min(recordsShown, EngineHost.Records.Count);
        foreach (string record in EngineHost.Records.Skip(recordsShown))
        {
            screen.AppendLine().Append("  > " + record);
        }
        recordsShown = EngineHost.Records.Count;
        return screen.ToString();
    }
}
