// The player's part: loads scene Patch under a data folder, runs frames and plays the commands it reads,
// one a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Player
{
    public static readonly string AssetsRoot = FindAssets();

    static string FindAssets()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
                if (Directory.Exists(Path.Combine(dir, "Assets", "Scenes"))) return Path.Combine(dir, "Assets");
        throw new DirectoryNotFoundException("no Assets/Scenes folder above " + Directory.GetCurrentDirectory());
    }

    /// <summary>A fresh player whose files live under data; the Patch scene is loaded.</summary>
    public static void Start(string data)
    {
        data = Path.GetFullPath(data);
        Engine.Reset();
        Engine.AssetsPath = AssetsRoot;
        Application.dataPath = data + "/Assets";
        Application.persistentDataPath = data + "/persistent";
        Application.temporaryCachePath = data + "/cache";
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.temporaryCachePath);
        Engine.LoadLevelNow("Patch");
    }

    /// <summary>Runs frames until the patch has left the Patch scene (at most the given game seconds), then a
    /// few more so that the next scene has started.</summary>
    public static void Boot(float seconds)
    {
        for (float t = 0f; t < seconds && Application.loadedLevelName == "Patch" && !Engine.QuitRequested; t += Engine.FrameStep) Engine.Frame();
        if (Application.loadedLevelName != "Patch") Frames(10);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>Runs frames for the given seconds at the pace of the wall clock, which the match's clock follows.</summary>
    static void Wait(float seconds)
    {
        DateTime start = DateTime.Now;
        for (int i = 1; i <= (int)Math.Ceiling(seconds / Engine.FrameStep) && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            TimeSpan ahead = start.AddSeconds(i * Engine.FrameStep) - DateTime.Now;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
    }

    /// <summary>Plays one command line; false once the game should end.</summary>
    public static bool Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        CultureInfo inv = CultureInfo.InvariantCulture;
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1], inv)); break;
            case "wait": Wait(float.Parse(w[1], inv)); break;
            case "tap":
                GameObject target = Find(Rest(line, 1));
                if (target != null) { target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); Frames(1); }
                break;
            case "swipe":
                // NGUI's press, drag and release on an object: swipe PATH DX DY
                string heldPath = Rest(line, 1);
                GameObject held = Find(heldPath.Substring(0, heldPath.LastIndexOf(' ', heldPath.LastIndexOf(' ') - 1)).TrimEnd());
                if (held != null)
                {
                    held.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    held.SendMessage("OnDrag", new Vector2(float.Parse(w[^2], inv), float.Parse(w[^1], inv)), SendMessageOptions.DontRequireReceiver);
                    held.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    Frames(1);
                }
                break;
            case "press": Input.SetMouse(true, float.Parse(w[1], inv), float.Parse(w[2], inv)); Frames(1); break;
            case "drag": Input.SetMouse(true, float.Parse(w[1], inv), float.Parse(w[2], inv)); Frames(1); break;
            case "release":
                // the ball in the hand now is the one this release shoots
                lastShot = BallManager.CheckInstance() ? BallManager.Instance.GetShootReadyBall()?.GetComponent<Ball>() : null;
                Input.SetMouse(false, float.Parse(w[1], inv), float.Parse(w[2], inv)); Frames(1); break;
            case "key": Input.TapKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(2); break;
            case "type":
                // the path is the longest run of words that names an active object; the rest is the text
                for (int k = w.Length; k > 1; k--)
                {
                    GameObject field = GameObject.Find(string.Join(" ", w, 1, k - 1));
                    if (field == null) continue;
                    field.GetComponent<UILabel>().text = string.Join(" ", w, k, w.Length - k);
                    break;
                }
                break;
            case "hit":
                GameObject ball = w[1] == "ball" ? FlyingBall() : Find(w[1]);
                Collider other = Find(w[2])?.GetComponent<Collider>();
                if (ball != null && other != null) { Physics.Contact(ball, other); Frames(1); }
                else Console.WriteLine("hit: no " + (ball == null ? w[1] : w[2]));
                break;
            case "opponent": Opponent(w); Frames(1); break;
            case "show": Show(w.Length > 1 ? Rest(line, 1) : null); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return !Engine.QuitRequested;
    }

    static string Rest(string line, int words)
    {
        string s = line.Trim();
        for (int i = 0; i < words; i++) s = s.Substring(s.IndexOf(' ') + 1).TrimStart();
        return s;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("no active object " + path);
        return go;
    }

    static Ball lastShot;

    /// <summary>The ball of the player's last shot while it flies, else the first ball that flies, else the first ball.</summary>
    static GameObject FlyingBall()
    {
        if (lastShot != null && lastShot.state_ == BallState.Shoot) return lastShot.gameObject;
        Ball[] balls = UnityEngine.Object.FindObjectsOfType<Ball>();
        return (balls.FirstOrDefault(b => b.state_ == BallState.Shoot) ?? balls.FirstOrDefault())?.gameObject;
    }

    static void Opponent(string[] w)
    {
        switch (w[1])
        {
            case "join": PhotonOpponent.Join(w[2], int.Parse(w[3], CultureInfo.InvariantCulture)); break;
            case "score": PhotonOpponent.Score(int.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "dunk": PhotonOpponent.Dunk(); break;
            case "clean": PhotonOpponent.Clean(); break;
            case "leave": PhotonOpponent.Leave(); break;
        }
    }

    /// <summary>Prints the active objects under path (or every root) with their label texts: the screen.</summary>
    public static void Show(string path)
    {
        if (path != null) { GameObject go = Find(path); if (go != null) Show(go.transform, 0); return; }
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
            Show(root.transform, 0);
    }

    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        UILabel label = t.GetComponent<UILabel>();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (label != null ? " \"" + label.text + "\"" : ""));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }

    /// <summary>Boots, then plays the commands; an interactive terminal keeps the frames running between them.</summary>
    public static void Run(string data, TextReader input, bool redirected)
    {
        Start(data);
        Boot(20f);
        if (redirected)
        {
            string line;
            while ((line = input.ReadLine()) != null && Command(line)) { }
            return;
        }
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out string line, (int)(Engine.FrameStep * 1000))) { if (!Command(line)) return; }
            else { Engine.Frame(); if (Engine.QuitRequested) return; }
        }
    }
}
