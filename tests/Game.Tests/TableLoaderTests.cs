using System.IO;
using Talmeria.Up;
using Xunit;

public class TableLoaderTests
{
    [Fact]
    public void LoadTableReadsRowCountColumnCountAndOneEncryptedString()
    {
        // cell 0, then each row: a skipped first cell and col - 1 cells; row 0 holds the names
        string cells = string.Join("\t", "x", "#", "NAME", "COIN", "1", "ball\\none", "10", "2", "two", "20");
        string data = Env.Start();
        UtilFile.WriteStringToSaveFile("cells.txt", cells, true);
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(3);
        w.Write(3);
        w.Write(File.ReadAllText(Path.Combine(data, "cells.txt")));
        w.Flush();

        Singleton<TableLoader>.Instance.LoadTable(ms.ToArray());

        Assert.Equal(2, Singleton<TableLoader>.Instance.GetLength());
        Assert.Equal("ball\none", Singleton<TableLoader>.Instance.GetString("NAME", 0));
        Assert.Equal(20, Singleton<TableLoader>.Instance.GetInt("COIN", 1));
    }
}
