/*
 * Boots the player against a patch server and checks three ways the patch stage can end. A fresh
 * data folder downloads the bundle and reaches the menu, and a second boot from that folder reuses
 * it. A bundle whose bytes differ from the listed one is not saved, and the boot stays in the
 * patch scene. A changed market version shows the market popup. The latter two tests serve a
 * private copy of the built patch folder so their edits do not affect other tests.
 */
using System.IO;
using Talmeria.Up;
using UnityEngine;
using Xunit;

public class PatchTests
{
    [Fact]
    public void PatchDownloadsTheBundleOnceAndLoadsTheMenu()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            // A GUID-named folder guarantees that no earlier download exists for the first boot.
            string data = Path.Combine(Path.GetTempPath(), "game-play-" + System.Guid.NewGuid().ToString("N"));
            Player.Start(data);
            Player.Boot(20f);
            Assert.Equal("Menu", Application.loadedLevelName);
            Env.Frames(2);
            Assert.Equal(4, Singleton<BallTableData>.Instance.Count());

            // Second boot from the same data folder; the single bundle line in the server log
            // shows the saved bundle was reused.
            Player.Start(data);
            Player.Boot(20f);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Single(server.Log(), l => l.Contains(PatchBuilder.BundleName));
        }
    }

    /// <summary>A copy of the built patch folder, to be changed by a test.</summary>
    static string CopyOfPatch()
    {
        // Only the top-level files are copied, since `GetFiles` does not recurse.
        string patch = Path.Combine(Path.GetTempPath(), "game-patch-copy-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(patch);
        foreach (string f in Directory.GetFiles(Env.Patch())) File.Copy(f, Path.Combine(patch, Path.GetFileName(f)));
        return patch;
    }

    [Fact]
    public void ABundleThatIsNotTheListedOneIsNotSavedAndThePatchStops()
    {
        string patch = CopyOfPatch(), bundle = Path.Combine(patch, PatchBuilder.BundleName);
        byte[] bytes = File.ReadAllBytes(bundle);
        // Flipping every bit of the middle byte changes the content but keeps the size. Example:
        // for 1000 bytes, byte 500 is changed.
        bytes[bytes.Length / 2] ^= 0xff;
        File.WriteAllBytes(bundle, bytes);
        using (new ServerProcess(patch))
        {
            Player.Start(Path.Combine(patch, "data"));
            Player.Boot(3f);
            Assert.Equal("Patch", Application.loadedLevelName);
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, PatchBuilder.BundleName)));
            Assert.Equal("Got nothing\nelse to load.", GameObject.Find("UI Root/ExitPopup/notice").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void AnotherMarketVersionShowsTheMarketPopup()
    {
        string patch = CopyOfPatch();
        // Replaces the served market version so that it no longer matches the game's.
        File.WriteAllText(Path.Combine(patch, "marketversion.html"), "1.45");
        using (new ServerProcess(patch))
        {
            Player.Start(Path.Combine(patch, "data"));
            Player.Boot(3f);
            Assert.Equal("Patch", Application.loadedLevelName);
            Assert.Contains("new version", GameObject.Find("UI Root/marketPopup(Clone)/notice").GetComponent<UILabel>().text);
        }
    }
}
