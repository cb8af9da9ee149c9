/*
 * Exercises purchases, ads, sign-in, achievements and leaderboards through the plug-in classes,
 * driving the menu with `Env` taps and reading both the live game data and the saved copy. Tests
 * set test switches such as `MarkPaidForTest`, `closedEarlyForTest` and `Advertisement.ready`
 * before the taps that depend on them. Grants are checked for being applied once, saved and
 * restored.
 */
using System.Linq;
using GooglePlayGames;
using Talmeria.Up;
using UnityEngine;
using Xunit;

// Purchases, ads, sign-in and achievements through the plug-in stand-ins.
public class ServiceTests
{
    /// <summary>
    /// Reads the singleton on each use, so it always returns the current instance.
    /// </summary>
    static FileGameData Game { get { return Singleton<FileGameData>.Instance; } }

    static void OpenBall3()
    {
        // Opens the ball slide and swipes it 200 units left from `ball_001`; the Buy button must
        // then be shown.
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Ball", "swipe UI Root_Menu/Panel_BallSlide/Scroll View/UIWrap Width/ball_001 -200 0");
        Assert.True(GameObject.Find("UI Root_Menu/Panel_BallSlide/BT_Buy") != null);
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothingAndTheBallCanBeBoughtAgain()
    {
        Env.Menu();
        OpenBall3();
        // No product is marked paid yet, so this purchase must grant nothing, either in memory or
        // in the save.
        Env.Do("tap UI Root_Menu/Panel_BallSlide/BT_Buy");
        Assert.DoesNotContain("ball_003", Game.ownBallList);
        Assert.DoesNotContain("ball_003", Env.Saved().ownBallList);

        Prime31.GoogleIAB.MarkPaidForTest("ball_003_and");
        Env.Do("tap UI Root_Menu/Panel_BallSlide/BT_Buy");
        Assert.Contains("ball_003", Game.ownBallList);
    }

    [Fact]
    public void APaidBallIsGrantedOnceSavedShownAndRestored()
    {
        Env.Menu();
        OpenBall3();
        Prime31.GoogleIAB.MarkPaidForTest("ball_003_and");
        Env.Do("tap UI Root_Menu/Panel_BallSlide/BT_Buy");
        // Counting entries, not just checking presence, catches a grant applied twice.
        Assert.Equal(1, Env.Saved().ownBallList.Count(b => b == "ball_003"));
        Assert.Contains("ball_003", Env.Saved().buyBallList);
        Assert.Equal("2/4", GameObject.Find("UI Root_Menu/Panel_BallSlide/SP_Back1/Label").GetComponent<UILabel>().text);
        Assert.True(GameObject.Find("UI Root_Menu/Panel_BallSlide/BT_Play") != null);

        // the store owns it now: buying again answers "already owned" and grants nothing twice
        Singleton<IAPManager>.Instance.RequestBuy("ball_003_and");
        Assert.Equal(1, Game.ownBallList.Count(b => b == "ball_003"));

        // a save that lost it gets it back from the store's inventory
        Game.ownBallList.Remove("ball_003");
        Game.buyBallList.Remove("ball_003");
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Option", "tap UI Root_Menu/Panel_Option/BT_Restore");
        Assert.Contains("ball_003", Env.Saved().ownBallList);
    }

    [Fact]
    public void AnAchievementReachedIsReportedOnceAndSavedAsDone()
    {
        Env.Menu();
        Game.ownBackgroundList.Add("background_002");
        // Owning `background_002` is what makes an achievement reachable here. `Assert.Single`
        // yields the one reported id for the saved-state check.
        Singleton<AchievementManager>.Instance.SetAchievement("");
        Env.Frames(5);
        string id = Assert.Single(PlayGamesPlatform.Instance.Reported);
        Assert.True(Env.Saved().SuccessAchievement[id]);

        // A second check with nothing new must not report again.
        Singleton<AchievementManager>.Instance.SetAchievement("");
        Env.Frames(5);
        Assert.Single(PlayGamesPlatform.Instance.Reported);
    }

    [Fact]
    public void AnAchievementLeftWaitingSignedOutIsSentOnceByTheNextCheck()
    {
        Env.Menu();
        // Signed out, the achievement below can be reached but not reported, so it is left
        // waiting.
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_GoogleLogout");
        Game.ownBackgroundList.Add("background_002");
        Singleton<AchievementManager>.Instance.SetAchievement("");
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Ranking");
        Game.ownBackgroundList.Add("background_003");
        // Console output is captured to confirm that sending the waiting achievement logs no
        // exception; `finally` restores the console even if the check throws.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try { Singleton<AchievementManager>.Instance.SetAchievement(""); Env.Frames(5); }
        finally { System.Console.SetOut(console); }
        // Two reports: the waiting achievement and the new one from `background_003`, each sent
        // once.
        Assert.Equal(2, PlayGamesPlatform.Instance.Reported.Count);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void WithoutAUnityAdTheSupersonicVideoGivesTheBuff()
    {
        Env.Menu();
        // With no Unity ad ready the Supersonic video is used; the first one is closed early.
        UnityEngine.Advertisements.Advertisement.ready = false;
        Supersonic.Agent.closedEarlyForTest = true;
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Ads/Ball", "tap UI Root_Menu/Panel_AdPopupAll/BT_Play");
        Assert.False(Game.coinIncreaseBuff || Game.windBreakBuff);

        // a video closed before its end gives nothing, and the next one can still be shown
        Supersonic.Agent.closedEarlyForTest = false;
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Ads/Ball", "tap UI Root_Menu/Panel_AdPopupAll/BT_Play");
        Assert.True(Game.coinIncreaseBuff || Game.windBreakBuff);
        Assert.True(Env.Saved().coinIncreaseBuff || Env.Saved().windBreakBuff);
    }

    [Fact]
    public void SignOutThenABoardSignsInFirst()
    {
        Env.Menu();
        // A signed-out user id reads "0", so anything else means signed in.
        Assert.NotEqual("0", Singleton<GooglePlayManager>.Instance.GetUserID());
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_GoogleLogout");
        Assert.Equal("0", Singleton<GooglePlayManager>.Instance.GetUserID());
        Assert.False(Env.Saved().bAutoGoogleLogin);
        Assert.True(GameObject.Find("UI Root_Menu/Panel_Menu/BT_GoogleLogin") != null);

        // Tapping the board while signed out must sign in again and turn auto sign-in back on.
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_Ranking");
        Assert.NotEqual("0", Singleton<GooglePlayManager>.Instance.GetUserID());
        Assert.True(GameObject.Find("UI Root_Menu/Panel_Menu/BT_GoogleLogout") != null);
        Assert.True(Env.Saved().bAutoGoogleLogin);
    }

    [Fact]
    public void ANewChallengeBestIsReportedToItsLeaderboard()
    {
        Env.Game("BT_ChallengeMode");
        Env.Score("GoalCheck1", "GoalCheck2");
        Env.Score("GoalCheck1", "GoalCheck2");
        // `Single` also requires that exactly one leaderboard received a best score, which is 2
        // after two goals.
        Assert.Equal(2, PlayGamesPlatform.Instance.bestScores.Single().Value);
    }
}
