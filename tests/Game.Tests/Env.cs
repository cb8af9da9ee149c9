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

    public static string Start()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "persistent"));
        Engine.Reset();
        Engine.AssetsPath = Path.Combine(Root, "Assets");
        Application.dataPath = data + "/Assets";
        Application.persistentDataPath = data + "/persistent";
        Application.temporaryCachePath = data + "/cache";
        SystemInfo.deviceUniqueIdentifier = "test-device";
        return data;
    }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
}
