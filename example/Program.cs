using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Starts the scene named as the argument, or the splash, and reads commands until the input ends or
// the game quits.
Console.WriteLine(Host.Start(args.Length > 0 ? args[0] : "Splash"));
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
    Console.WriteLine(Host.Run(line));

/// <summary>
/// The host's part: runs the frame loop at 60 frames a second of game time and delivers typed input.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60f;

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static string Start(string scene)
    {
        Scenes.Register();
        Engine.Load(scene);
        Frames(1);
        return Status();
    }

    /// <summary>Runs one command and answers with what the screen would show.</summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return Status();
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "click":
                GameObject button = GameObject.Find(string.Join(" ", words.Skip(1)));
                if (button == null)
                    return "nothing to click named " + string.Join(" ", words.Skip(1));
                button.SendMessage("OnClick");
                Frames(1);
                break;
            case "touch":
                for (int i = 0; i < Math.Max(1, Mathf.RoundToInt(Number(3) / FrameTime)); i++)
                    Touch(Number(1), Number(2), i == 0 ? TouchPhase.Began : TouchPhase.Stationary, 1);
                Frames(1);
                break;
            case "tap":
                Touch(Number(1), Number(2), TouchPhase.Began, 1);
                Frames(1);
                Touch(Number(1), Number(2), TouchPhase.Began, 2);
                Frames(1);
                break;
            case "key":
                Input.keys.Add(words[1]);
                Frames(1);
                Input.keys.Clear();
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(1), Number(2), 0f);
                Input.buttonsDown.Add("Fire1");
                Frames(1);
                Input.buttonsDown.Clear();
                break;
            case "wait":
                Frames(Mathf.RoundToInt(Number(1) / FrameTime));
                break;
            case "look":
                return Look();
            default:
                return "commands: click NAME, touch X Y SECONDS, tap X Y, key NAME, mouse X Y, wait SECONDS, look";
        }
        return Status();
    }

    static void Touch(float x, float y, TouchPhase phase, int tapCount)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase, tapCount = tapCount } };
        Frames(1);
        Input.touches = new Touch[0];
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
            Engine.Frame(FrameTime);
    }

    /// <summary>The scene, the active panels, the texts of the labels that show, the player and the camera.</summary>
    public static string Status()
    {
        string panels = string.Join(", ", UnityEngine.Object.FindObjectsOfType<UIPanel>().Select(p => p.name));
        string labels = string.Join(", ", UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.alpha > 0f).Select(l => l.name + " " + l.text));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Camera camera = Camera.main;
        return "[" + Engine.scene + "] panels: " + panels + " | labels: " + labels + " | player " + player?.transform.position
            + " | camera " + camera?.transform.position + (Engine.quit ? " | quit" : "");
    }

    /// <summary>Each active object with a renderer inside the camera's view, by name and position.</summary>
    static string Look()
    {
        Camera camera = Camera.main;
        float height = camera.orthographicSize * 2f;
        var view = new Bounds(camera.transform.position, new Vector3(height * Screen.width / Screen.height, height, 1000f));
        return string.Join("; ", UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.bounds.Intersects(view))
            .Select(r => r.name + " " + r.transform.position));
    }
}
