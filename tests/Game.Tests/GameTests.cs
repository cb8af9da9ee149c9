using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;

// The jobs of the Game scene, each played from the Menu's buttons with host commands.
public class GameTests
{
    const string Main = "UI Root_Game/Panel_Main/";

    [Fact]
    public void ChallengeStartsFromTheMenuAndTheCharacterDribbles()
    {
        Env.Game("BT_ChallengeMode");
        Assert.Equal(GameMode.Challenge, Singleton<DataManager>.Instance.GetGameMode());
        Assert.True(Singleton<ChaManager>.Instance.IsDribble());
        Assert.Equal("0", Env.Label(Main + "ScoreLabel"));
        Assert.True(Env.Shown("UI Root_Game/ChallengePanel(Clone)/Dunkgage"));
        Assert.False(Env.Shown("UI Root_Game/ChallengeEndPanel(Clone)"));
        Assert.False(Env.Shown(Main + "Time"));
    }
}
