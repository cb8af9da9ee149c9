using System.IO;
using Talmeria.Up;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void VersionDataIsReadBackOnlyOnTheSameDeviceAndUnaltered()
    {
        string data = Env.Start();
        Singleton<VersionData>.Instance.Load();
        Singleton<VersionData>.Instance.UpdateFile("abc", "bundle.zip", 3);
        Singleton<VersionData>.Instance.Save();

        Engine.Reset();
        Singleton<VersionData>.Instance.Load();
        Assert.True(Singleton<VersionData>.Instance.FileListCheck("abc", "bundle.zip", 3));

        SystemInfo.deviceUniqueIdentifier = "another-device";
        Engine.Reset();
        Singleton<VersionData>.Instance.Load();
        Assert.False(Singleton<VersionData>.Instance.FileListCheck("abc", "bundle.zip", 3));

        SystemInfo.deviceUniqueIdentifier = "test-device";
        Singleton<VersionData>.Instance.UpdateFile("abc", "bundle.zip", 3);
        Singleton<VersionData>.Instance.Save();
        string path = Path.Combine(data, "VersionData.sav");
        string text = File.ReadAllText(path);
        File.WriteAllText(path, text.Substring(0, 40) + (text[40] == 'A' ? 'B' : 'A') + text.Substring(41));
        Engine.Reset();
        Singleton<VersionData>.Instance.Load();
        Assert.False(Singleton<VersionData>.Instance.FileListCheck("abc", "bundle.zip", 3));
    }
}
