using System.Globalization;
using Stubs;
using UnityEngine;

/// <summary>
/// Runs a file of timed input, one event a line: "&lt;seconds&gt; &lt;action&gt;". Frames run on simulated
/// time at 60 a second until "end".
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- FILE");
            return 2;
        }
        using (Player player = new Player())
            player.Run(File.ReadAllLines(args[0]), Console.Out);
        return 0;
    }
}

/// <summary>The host's part of a Unity player: scenes, input, frames and the screen.</summary>
public sealed class Player : IDisposable
{
    public const float FrameTime = 1 / 60f;
    public const string SecretKey = "stand-in secret";

    private GameServer server;
    private int frames;

    /// <summary>The game-server stand-in, started when a scene first needs it.</summary>
    public GameServer Server
    {
        get { return server = server ?? new GameServer(Path.Combine(AppContext.BaseDirectory, "accounts.txt"), SecretKey); }
    }

    /// <summary>The other player's machine in a two-player race; null otherwise.</summary>
    public Peer Peer { get; private set; }

    public float Seconds { get { return frames * FrameTime; } }

    public void Dispose()
    {
        server?.Dispose();
    }

    /// <summary>Runs the events, each before the first frame that ends at or after its time;
    /// screen prints after that frame.</summary>
    public void Run(IEnumerable<string> lines, TextWriter output)
    {
        Queue<(float Time, string[] Words)> events = new Queue<(float, string[])>(lines
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split(' ', 2)).Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), p[1].Split(' ')))
            .OrderBy(e => e.Item1));
        while (events.Count > 0)
        {
            bool screen = false, end = false;
            while (events.Count > 0 && events.Peek().Time <= Seconds + FrameTime + 1e-4f)
            {
                string[] words = events.Dequeue().Words;
                screen |= words[0] == "screen";
                end |= words[0] == "end";
                Apply(words);
            }
            if (end)
                return;
            Frame();
            if (screen)
                PrintScreen(output);
        }
    }

    public void Apply(string[] words)
    {
        switch (words[0])
        {
            case "key":
                Host.SetKey(Enum.Parse<KeyCode>(words[1], true), words[2] == "down");
                break;
            case "mouse":
                Host.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                break;
            case "move":
                Host.MoveMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "type":
                Host.Type(string.Join(" ", words.Skip(1)));
                break;
            case "load":
                Load(words.Skip(1).ToArray());
                break;
            case "opponent":
                Peer.Apply(words.Skip(1).ToArray());
                break;
            case "screen":
            case "end":
                break;
            default:
                throw new FormatException("unknown action: " + string.Join(" ", words));
        }
    }

    /// <summary>"garage", or "race TreeType Left|Right [opponent]": the scene before is destroyed,
    /// as Unity does; the statics carry over.</summary>
    public void Load(params string[] scene)
    {
        Host.Clear();
        Peer = null;
        if (scene[0] == "garage")
        {
            Scenes.Garage(Server.Url, SecretKey);
            return;
        }
        string opponent = scene.Length > 3 ? scene[3] : null;
        CarCamera carCamera = Scenes.Race(scene[1], scene[2], opponent, opponent == null ? null : Server.Accounts[opponent].CarId);
        if (opponent != null)
            Peer = new Peer(carCamera);
    }

    /// <summary>One frame; the peer first fills in what the network would bring.</summary>
    public void Frame()
    {
        Peer?.Fill();
        Host.Frame(FrameTime);
        frames++;
    }

    public void PrintScreen(TextWriter output)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        output.WriteLine(string.Format(c, "--- screen at {0:0.00} s ---", Seconds));
        foreach (GUIControl control in Host.Screen)
        {
            Rect r = control.Rect;
            output.WriteLine(string.Format(c, "{0,-16} ({1}, {2}, {3}x{4}) {5,-16} \"{6}\"{7}", control.Kind, r.x, r.y, r.width, r.height,
                control.Style, control.Text, control.Angle != 0 ? string.Format(c, " angle {0:0.0}", control.Angle) : string.Empty));
        }
        Camera camera = Camera.main;
        output.WriteLine(string.Format(c, "camera at {0} fov {1:0.0}", camera.transform.position, camera.fieldOfView));
        foreach (GameObject thing in Host.Objects.Where(o => o.rigidbody || o.name == "Base"))
        {
            string parts = string.Join(", ", thing.transform.Cast<Transform>().Select(t => t.name).Where(n => !n.StartsWith("Wheel") && n != "Stage"));
            output.WriteLine(string.Format(c, "{0} at {1} speed {2:0.0} parts: {3}", thing.name, thing.transform.position,
                thing.rigidbody ? thing.rigidbody.velocity.magnitude : 0, parts));
        }
    }
}
