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

    [Fact]
    public void ADragShapesTheArcAndTheContactsJudgeTheShot()
    {
        Env.Game("BT_ChallengeMode");
        Ball shot = Env.Shoot(80, 120);
        Vector3 start = shot.shootSpline.cvs[0], low = Env.Peak(shot);
        Env.Do("hit ball GoalCheck1", "hit ball GoalCheck2");
        Env.Frames(30);
        Assert.Equal("1", Env.Label(Main + "ScoreLabel"));
        Assert.Equal(1, Singleton<DataManager>.Instance.SkillPoint);
        Assert.Equal(1, Singleton<FileGameData>.Instance.challengeBestScore);

        shot = Env.Shoot(160, 200);
        Vector3 start2 = shot.shootSpline.cvs[0], high = Env.Peak(shot);
        Assert.True(high.y - start2.y > low.y - start.y + 100);
        Assert.True(Flat(high - start2) > Flat(low - start) + 100);
        Env.Do("hit ball Ring", "hit ball GoalCheck1", "hit ball GoalCheck2");
        Env.Frames(30);
        Assert.Equal("2", Env.Label(Main + "ScoreLabel"));
        Assert.Equal(2, Singleton<DataManager>.Instance.SkillPoint);
        Assert.Equal(2, Singleton<FileGameData>.Instance.challengeBestScore);
    }

    static float Flat(Vector3 v) { v.y = 0f; return v.magnitude; }
}
