// The editor's part: converts the table rows with the game's own converters, packs the bundle and writes
// the version files that the patch server serves.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Builds the patch output in three steps: it converts the tables, packs them with the asset
/// folders into one zip bundle, and then writes the version files.
/// </summary>
public static class PatchBuilder
{
    public const string BundleName = "data.unity3d";

    public static void Build(string outDir)
    {
        // The path is made absolute so that dataPath and every derived folder hold full paths.
        outDir = Path.GetFullPath(outDir);
        Engine.Reset();
        Engine.AssetsPath = Player.AssetsRoot;
        Application.dataPath = outDir + "/Assets";
        string tables = Path.Combine(outDir, "Assets", "BundleData", "DataTable");
        Directory.CreateDirectory(tables);

        BallConverter ball = new BallConverter();
        // Each table is converted in turn, in this fixed order, by its own converter instance.
        Convert<BallConverter.Data>("Ball", ball.SetData, ball.Save);
        ChaConverter cha = new ChaConverter();
        Convert<ChaConverter.Data>("Character", cha.SetData, cha.Save);
        BackgroundConverter background = new BackgroundConverter();
        Convert<BackgroundConverter.Data>("Background", background.SetData, background.Save);
        LanguageConverter language = new LanguageConverter();
        Convert<LanguageConverter.Data>("Language", language.SetData, language.Save);
        GiftCoinConverter giftCoin = new GiftCoinConverter();
        Convert<GiftCoinConverter.Data>("GiftCoin", giftCoin.SetData, giftCoin.Save);
        SkillChaConverter skillCha = new SkillChaConverter();
        Convert<SkillChaConverter.Data>("SkillCharacter", skillCha.SetData, skillCha.Save);

        string patch = Path.Combine(outDir, "patch");
        Directory.CreateDirectory(patch);
        string bundle = Path.Combine(patch, BundleName);
        using (FileStream file = File.Create(bundle))
        using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
        {
            Pack(zip, Path.Combine(Player.AssetsRoot, "BundleData"), "assets/BundleData/");
            Pack(zip, Path.Combine(Player.AssetsRoot, "Graphic_Data"), "assets/Graphic_Data/");
            Pack(zip, tables, "assets/BundleData/DataTable/");
        }
        byte[] bytes = File.ReadAllBytes(bundle);
        // This gives the 32-character lowercase hex MD5 of the finished bundle, with the dashes
        // removed.
        string md5 = BitConverter.ToString(MD5.HashData(bytes)).Replace("-", "").ToLowerInvariant();
        // Writes the single line md5|data.unity3d|byte length, followed by a newline.
        File.WriteAllText(Path.Combine(patch, "version.html"), md5 + "|" + BundleName + "|" + bytes.Length + "\n");
        File.WriteAllText(Path.Combine(patch, "marketversion.html"), AndroidJavaObject.VersionName);
        Debug.Log("patch built: " + bundle + " (" + bytes.Length + " bytes)");
    }

    static void Convert<T>(string table, Action<T> setData, Action save)
    {
        // Rows come from Assets/DataTable/{table}.json as a JSON array; each row is passed to
        // setData in file order, and save runs once after all rows.
        string json = File.ReadAllText(Path.Combine(Player.AssetsRoot, "DataTable", table + ".json"));
        foreach (T row in JsonConvert.DeserializeObject<List<T>>(json)) setData(row);
        save();
    }

    static void Pack(ZipArchive zip, string folder, string prefix)
    {
        // A missing folder is skipped, so the bundle simply lacks its entries.
        if (!Directory.Exists(folder)) return;
        string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            // Backslashes become slashes, so a file at x\y.png under the folder is stored as
            // prefix + x/y.png.
            ZipArchiveEntry entry = zip.CreateEntry(prefix + Path.GetRelativePath(folder, file).Replace('\\', '/'));
            entry.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
            using (Stream s = entry.Open()) s.Write(File.ReadAllBytes(file));
        }
    }
}
