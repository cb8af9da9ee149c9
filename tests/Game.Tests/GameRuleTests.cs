/*
 * Checks the Game scene's scoring and timing rules by driving the scene through Env. Each test
 * enters a mode, feeds ball contacts in a chosen order, advances frames, then reads labels, shown
 * objects and the DataManager and FileGameData singletons. Those singletons carry state between
 * steps, so each test enters a scene with Env.Game, Env.Menu or Env.Play before it reads them.
 */
using Talmeria.Up;
using UnityEngine;
using Xunit;

// The rules the Game scene's jobs rest on that their own tests do not reach.
public class GameRuleTests
{
    /// <summary>
    /// Hierarchy path prefix of the main game panel; each label path below is appended to it.
    /// </summary>
    const string Main = "UI Root_Game/Panel_Main/";

    [Fact]
    public void AShotIsAGoalOnlyThroughGoalCheck1ThenGoalCheck2()
    {
        Env.Game("BT_TimeAttackMode");
        // The reverse order costs a point, taking the label from 0 to -1. The next shot through
        // both checks, with a Ring touch between them, adds one and brings it back to 0. Because
        // that shot touched the ring, the clean-shot count stays at zero.
        Env.Score("GoalCheck2", "GoalCheck1");
        Assert.Equal("-1", Env.Label(Main + "ScoreLabel"));
        Env.Score("GoalCheck1", "Ring", "GoalCheck2");
        Assert.Equal("0", Env.Label(Main + "ScoreLabel"));
        Assert.Equal(0, Singleton<DataManager>.Instance.timeAttackData.cleanShootCount);
    }

    [Fact]
    public void ContactsWithCollidersOfShortNamesAreRecorded()
    {
        Env.Game("BT_ChallengeMode");
        // Bare colliders named Rim and Pad give the contact commands something to hit.
        foreach (string name in new[] { "Rim", "Pad" }) new GameObject(name).AddComponent<BoxCollider>();
        Ball ball = Env.Shoot(100, 160);
        Env.Peak(ball);
        // the first contact comes as a trigger and hands the ball to physics; the second as a collision
        Env.Do("hit ball Rim", "hit ball Pad");
        Assert.Equal(new[] { "Rim", "Pad" }, ball.collisionName);
    }

    [Fact]
    public void AShotThatTouchesNothingEndsOnTheEndOfItsCurve()
    {
        Env.Game("BT_ChallengeMode");
        Ball ball = Env.Shoot(40, 40);
        Env.Frames(120);
        // With nothing touched, the ball follows its spline for 120 frames and rests on the last
        // control point, cvs[2].
        Assert.Equal(ball.shootSpline.cvs[2], ball.transform.position);
    }

    [Fact]
    public void TimeAttackFeverAddsFiveSecondsAMissEndsItAndALastShotGoesOnOnlyWhenClean()
    {
        Env.Game("BT_TimeAttackMode");
        DataManager.TimeAttackData data = Singleton<DataManager>.Instance.timeAttackData;
        // Three clean goals build the run. The fourth is the fever goal, which must push the
        // deadline out by exactly five seconds.
        for (int i = 0; i < 3; i++) Env.Score("GoalCheck1", "GoalCheck2");
        float deadline = data.currentPlayTime;
        Env.Score("GoalCheck1", "GoalCheck2");
        Assert.Equal(deadline + 5f, data.currentPlayTime);
        Env.Score("GoalCheck2", "GoalCheck1");
        // A fever goal scores 5, so 1+1+1+5 = 8. The reverse-order shot then takes one off,
        // leaving 7, and ends fever along with its effect and the clean-shot counter.
        Assert.Equal(7, Singleton<DataManager>.Instance.GetGoalPoint());
        Assert.False(Singleton<DataManager>.Instance.IsFeverMode());
        Assert.False(Env.Shown("ballstand_01/Fever_Fx"));
        Assert.False(Env.Shown(Main + "CleanShotCount"));

        foreach (bool clean in new[] { true, false })
        {
            // Runs until the clock leaves Play, capped at 3000 frames. The first pass scores a
            // clean last shot, which goes back to Play with 2.5 to 3 seconds left. The second pass
            // misses, which ends the round.
            for (int i = 0; i < 3000 && data.state == TimeAttackState.Play; i++) Env.Frames(1);
            Assert.Equal(TimeAttackState.LastShot, data.state);
            if (clean) Env.Score("GoalCheck1", "GoalCheck2"); else Env.Score("GoalCheck2", "GoalCheck1");
            Assert.Equal(clean ? TimeAttackState.Play : TimeAttackState.End, data.state);
            if (clean) Assert.InRange(Singleton<DataManager>.Instance.TimeAttackPlayRemainTime(), 2.5f, 3f);
        }
        Assert.Equal("7", Env.Label("UI Root_Game/Panel_TimeAttackEnd/Score/ScoreText"));
    }

    [Fact]
    public void TheChallengeBestScoreIsKeptUntilBeaten()
    {
        Env.Menu();
        // Set between Env.Menu and Env.Play so the Game scene starts with a best of 2.
        Singleton<FileGameData>.Instance.challengeBestScore = 2;
        Env.Play("BT_ChallengeMode");
        Assert.Equal("2", Env.Label(Main + "BestScore/Label"));
        // The first two goals only reach 1 and 2, so the best of 2 holds; the third makes 3 and
        // replaces it.
        foreach (int best in new[] { 2, 2, 3 })
        {
            Env.Score("GoalCheck1", "GoalCheck2");
            Assert.Equal(best, Singleton<FileGameData>.Instance.challengeBestScore);
        }
        // Reloading from the save shows the new best was written to the file, not only held in
        // memory.
        Singleton<FileGameData>.Instance.Load();
        Assert.Equal(3, Singleton<FileGameData>.Instance.challengeBestScore);
    }
}
