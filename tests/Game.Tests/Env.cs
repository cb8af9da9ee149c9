using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh player for each test: engine state dropped, paths under a new temporary folder.
static class Env
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>A fresh player; given a data folder, one started again on the files left there.</summary>
    public static string Start(string data = null)
    {
        data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "persistent"));
        Engine.Reset();
        PhotonNetwork.ResetForTests();
        Prime31.GoogleIAB.ClearForTest();
        UnityEngine.Advertisements.Advertisement.ready = true;
        Supersonic.Agent.closedEarlyForTest = false;
        // a fresh launch: the plug-ins' static events lose the managers of earlier ones
        foreach (Type t in new[] { typeof(SupersonicEvents), typeof(Prime31.GoogleIABManager) })
            foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Engine.AssetsPath = Path.Combine(Root, "Assets");
        Application.dataPath = data + "/Assets";
        Application.persistentDataPath = data + "/persistent";
        Application.temporaryCachePath = data + "/cache";
        SystemInfo.deviceUniqueIdentifier = "test-device";
        return data;
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    static string patch;

    /// <summary>The patch that host build-patch makes, built once for the test run.</summary>
    public static string Patch()
    {
        if (patch == null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-patch-" + Guid.NewGuid().ToString("N"));
            PatchBuilder.Build(dir);
            patch = Path.Combine(dir, "patch");
        }
        return patch;
    }

    /// <summary>A fresh player holding the patched bundle (as a finished patch leaves it), in the Menu scene; given the
    /// data folder of an earlier one, that player started again (the app relaunched).</summary>
    public static string Menu(string again = null)
    {
        string built = Patch();
        string data = Start(again);
        Talmeria.Up.Singleton<VersionData>.Instance.Load();
        if (again == null)
        {
            File.Copy(Path.Combine(built, PatchBuilder.BundleName), Path.Combine(Application.persistentDataPath, PatchBuilder.BundleName));
            string[] record = File.ReadAllText(Path.Combine(built, "version.html")).TrimEnd('\n').Split('|');
            Talmeria.Up.Singleton<VersionData>.Instance.UpdateFile(record[0], record[1], int.Parse(record[2]));
            Talmeria.Up.Singleton<VersionData>.Instance.Save();
        }
        Assert.True(Talmeria.Up.Singleton<AssetBundleManager>.Instance.LoadBundle());
        Engine.LoadLevelNow("Menu");
        Frames(3);
        return data;
    }

    /// <summary>Plays host commands (tap, press, key, show...) as the host does.</summary>
    public static void Do(params string[] commands) { foreach (string c in commands) Player.Command(c); }

    // ---- the Game scene

    /// <summary>A fresh player who has started a round from the Menu's button.</summary>
    public static void Game(string button)
    {
        Menu();
        Play(button);
    }

    /// <summary>From the Menu: taps a mode's button; the Game scene is built.</summary>
    public static void Play(string button)
    {
        Do("tap UI Root_Menu/Panel_Menu/" + button);
        Frames(3);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    /// <summary>SaveData.sav as written on disk.</summary>
    public static FileGameData.Data Saved() { return Newtonsoft.Json.JsonConvert.DeserializeObject<FileGameData.Data>(UtilFile.ReadStringFromSaveFile("SaveData.sav", "", true)); }

    public static string Label(string path) { return GameObject.Find(path)?.GetComponent<UILabel>()?.text; }
    public static bool Shown(string path) { return GameObject.Find(path) != null; }

    static Ball Flying() { return Object.FindObjectsOfType<Ball>().FirstOrDefault(b => b.state_ == BallState.Shoot); }

    /// <summary>Waits for the dribble (and for the last ball to come back), presses, waits for the ball in the
    /// hand, drags dx toward the rim as the screen shows it and dy up, releases: the flying ball.</summary>
    public static Ball Shoot(float dx, float dy)
    {
        for (int i = 0; i < 300 && (Flying() != null || !Singleton<ChaManager>.Instance.IsDribble()); i++) Frames(1);
        Do("press 640 200");
        for (int i = 0; i < 10 && !Singleton<InputManager>.Instance.CanShot; i++) Frames(1);
        Vector3 hand = Singleton<ChaManager>.Instance.GetBallPos(), rim = Singleton<BackgroundManager>.Instance.rimnetObj.transform.position;
        rim.y = hand.y;
        float sign = UnityEngine.Camera.main.WorldToScreenPoint(rim).x > UnityEngine.Camera.main.WorldToScreenPoint(hand).x ? 1f : -1f;
        string to = (640 + sign * dx).ToString(CultureInfo.InvariantCulture) + " " + (200 + dy).ToString(CultureInfo.InvariantCulture);
        Do("drag " + to, "release " + to);
        return Flying();
    }

    /// <summary>Runs frames until the ball starts to fall: its highest point.</summary>
    public static Vector3 Peak(Ball ball)
    {
        Vector3 top = ball.transform.position;
        for (int i = 0; i < 150 && ball.transform.position.y >= top.y; i++) { top = ball.transform.position; Frames(1); }
        return top;
    }

    /// <summary>A shot that reaches over the rim, the contacts given in order near its top, then the frames
    /// until it falls below the judging height.</summary>
    public static void Score(params string[] contacts)
    {
        Ball ball = Shoot(100, 160);
        Peak(ball);
        foreach (string c in contacts) Do("hit ball " + c);
        for (int i = 0; i < 90 && ball.transform.position.y >= 200f; i++) Frames(1);
        Frames(1);
    }

    /// <summary>A shot that touches nothing: judged a miss when it comes back after 5 s.</summary>
    public static void AirBall()
    {
        Ball ball = Shoot(40, 40);
        for (int i = 0; i < 200 && ball.state_ == BallState.Shoot; i++) Frames(1);
    }
}
