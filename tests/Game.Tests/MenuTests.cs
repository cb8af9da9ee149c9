using Talmeria.Up;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuStartLoadsTheTables()
    {
        Env.Menu();
        Assert.Equal(4, Singleton<BallTableData>.Instance.Count());
    }
}
