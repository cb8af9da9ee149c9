/*
 * Tests that table data loads into the table singletons, that Util.RandomSwitch picks indexes by
 * weight, and that TableLoader parses row count, column count and a tab-joined cell string.
 */
using System.IO;
using Talmeria.Up;
using Xunit;

public class TableTests
{
    [Fact]
    public void ConvertedRowsLoadFromTheBundleIntoTheTables()
    {
        Env.Menu();
        BallTableData balls = Singleton<BallTableData>.Instance;
        Assert.Equal("ball_003", balls.GetData(2).FILENAME);
        Assert.Equal(4, balls.OpenCount());
        Assert.Equal(new float[] { 40, 30, 20, 10 }, balls.PROBABILITY);
        Assert.Equal(new[] { "ball_003_and", "ball_004_and" }, balls.STORE_IDS);
        Assert.Equal(new[] { "ball_001" }, Singleton<BackgroundTableData>.Instance.GetData(1).NEEDBALL);
    }

    [Fact]
    public void RandomSwitchPicksByWeightAndNeverAZeroWeight()
    {
        int[] picks = new int[3];
        // With weights 3, 0 and 1, index 0 should win about 2250 of 3000 draws, hence the range,
        // and index 1 never.
        for (int i = 0; i < 3000; i++) picks[Util.RandomSwitch(new float[] { 3, 0, 1 })]++;
        Assert.Equal(0, picks[1]);
        Assert.InRange(picks[0], 2000, 2500);
    }

    [Fact]
    public void LoadTableReadsRowCountColumnCountAndOneEncryptedString()
    {
        // cell 0, then each row: a skipped first cell and col - 1 cells; row 0 holds the names
        string cells = string.Join("\t", "x", "#", "NAME", "COIN", "1", "ball\\none", "10", "2", "two", "20");
        string data = Env.Start();
        UtilFile.WriteStringToSaveFile("cells.txt", cells, true);
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        // Three rows are the name row plus two data rows, so GetLength reports 2.
        w.Write(3);
        w.Write(3);
        w.Write(File.ReadAllText(Path.Combine(data, "cells.txt")));
        w.Flush();

        Singleton<TableLoader>.Instance.LoadTable(ms.ToArray());

        Assert.Equal(2, Singleton<TableLoader>.Instance.GetLength());
        // The escaped backslash-n in the cell comes back as a real newline.
        Assert.Equal("ball\none", Singleton<TableLoader>.Instance.GetString("NAME", 0));
        Assert.Equal(20, Singleton<TableLoader>.Instance.GetInt("COIN", 1));
    }
}
