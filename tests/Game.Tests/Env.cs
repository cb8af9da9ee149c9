using System;
using System.IO;
using UnityEngine;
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
}
