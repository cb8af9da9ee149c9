/*
 * Checks that save files read back correctly. The version file is rejected after the device id
 * changes or after one character is altered. Game data and options load unchanged under a culture
 * that writes decimal commas. A truncated option file falls back to defaults and is rewritten.
 * Each case saves, resets the engine, and loads again before asserting.
 */
using System.Globalization;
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

        // Changing the device id alone must make the saved version data unusable.
        SystemInfo.deviceUniqueIdentifier = "another-device";
        Engine.Reset();
        Singleton<VersionData>.Instance.Load();
        Assert.False(Singleton<VersionData>.Instance.FileListCheck("abc", "bundle.zip", 3));

        // The id is restored and the file saved again, so the tamper step below starts from a file
        // that would pass.
        SystemInfo.deviceUniqueIdentifier = "test-device";
        Singleton<VersionData>.Instance.UpdateFile("abc", "bundle.zip", 3);
        Singleton<VersionData>.Instance.Save();
        string path = Path.Combine(data, "VersionData.sav");
        string text = File.ReadAllText(path);
        // Swaps the character at index 40 for 'A', or for 'B' if it already is 'A', so exactly one
        // character changes and the length stays the same.
        File.WriteAllText(path, text.Substring(0, 40) + (text[40] == 'A' ? 'B' : 'A') + text.Substring(41));
        Engine.Reset();
        Singleton<VersionData>.Instance.Load();
        Assert.False(Singleton<VersionData>.Instance.FileListCheck("abc", "bundle.zip", 3));
    }

    [Fact]
    public void SavesAreReadBackUnchangedWhereTheDeviceWritesDecimalCommas()
    {
        Env.Start();
        FileGameData game = Singleton<FileGameData>.Instance;
        game.Load();
        game.ownSkillCount["center_male"] = 3;
        game.CanTutorialView["Buff"] = false;
        game.Save();
        Singleton<FileOption>.Instance.Load();
        Singleton<FileOption>.Instance.language = "KOREAN";
        Singleton<FileOption>.Instance.Save();

        // The commas culture is a clone of the invariant culture, since the invariant one cannot
        // be edited. The files were saved before the switch, so loading under it tests reading
        // across cultures.
        CultureInfo culture = CultureInfo.CurrentCulture, commas = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        commas.NumberFormat.NumberDecimalSeparator = ",";
        commas.NumberFormat.NumberGroupSeparator = " ";
        CultureInfo.CurrentCulture = commas;
        try
        {
            Engine.Reset();
            Singleton<FileGameData>.Instance.Load();
            Singleton<FileOption>.Instance.Load();
        }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(3, Env.Saved().ownSkillCount["center_male"]);
        Assert.False(Env.Saved().CanTutorialView["Buff"]);
        Assert.Equal("KOREAN", Singleton<FileOption>.Instance.language);
    }

    [Fact]
    public void ATruncatedOptionFileGivesTheDefaultsAndIsWrittenAgain()
    {
        Env.Start();
        // JSON cut off before its closing brace, so it cannot be parsed.
        UtilFile.WriteStringToSaveFile("Option.sav", "{\"ver\":1.4", false);
        Singleton<FileOption>.Instance.Load();
        Assert.Equal("ENGLISH", Singleton<FileOption>.Instance.language);
        // The file on disk now contains the default language, so loading also wrote it back.
        Assert.Contains("ENGLISH", UtilFile.ReadStringFromSaveFile("Option.sav", "", false));
    }
}
