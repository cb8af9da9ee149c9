/*
 * Plays each job of the Game scene through Env: a test enters a mode, shoots with drag sizes,
 * sends named contacts, presses, taps and keys, advances frames, then checks labels, shown objects
 * and the singletons. A shot is a Ball whose shootSpline control points give its start (cvs[0])
 * and landing point (cvs[2]); Flat and Reach turn these into horizontal distances. A few tests
 * build bare objects after Env.Start to exercise HeadLook and Fader on their own. FadeChain starts
 * new fades from inside the fade callbacks.
 */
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
        // Challenge mode shows its dunk gauge and no clock.
        Assert.True(Env.Shown("UI Root_Game/ChallengePanel(Clone)/Dunkgage"));
        Assert.False(Env.Shown("UI Root_Game/ChallengeEndPanel(Clone)"));
        Assert.False(Env.Shown(Main + "Time"));
    }

    [Fact]
    public void ADragShapesTheArcAndTheContactsJudgeTheShot()
    {
        Env.Game("BT_ChallengeMode");
        Ball shot = Env.Shoot(80, 120);
        // The value Env.Peak returns is taken as the top of the arc, and it is compared with the
        // start point.
        Vector3 start = shot.shootSpline.cvs[0], low = Env.Peak(shot);
        Env.Do("hit ball GoalCheck1", "hit ball GoalCheck2");
        Env.Frames(30);
        Assert.Equal("1", Env.Label(Main + "ScoreLabel"));
        Assert.Equal(1, Singleton<DataManager>.Instance.SkillPoint);
        Assert.Equal(1, Singleton<FileGameData>.Instance.challengeBestScore);

        shot = Env.Shoot(160, 200);
        Vector3 start2 = shot.shootSpline.cvs[0], high = Env.Peak(shot);
        // The larger drag (160,200 against 80,120) must raise the peak and carry it farther flat,
        // each by more than 100 units.
        Assert.True(high.y - start2.y > low.y - start.y + 100);
        Assert.True(Flat(high - start2) > Flat(low - start) + 100);
        // A Ring touch before both checks still scores a goal, adding one to the score, the skill
        // points and the best.
        Env.Do("hit ball Ring", "hit ball GoalCheck1", "hit ball GoalCheck2");
        Env.Frames(30);
        Assert.Equal("2", Env.Label(Main + "ScoreLabel"));
        Assert.Equal(2, Singleton<DataManager>.Instance.SkillPoint);
        Assert.Equal(2, Singleton<FileGameData>.Instance.challengeBestScore);
    }

    /// <summary>
    /// Length of a vector with its height dropped.
    /// </summary>
    static float Flat(Vector3 v) { v.y = 0f; return v.magnitude; }

    [Fact]
    public void ASmoothLookAtTurnsTheCameraAndItsOffTurnsItBack()
    {
        Env.Game("BT_ChallengeMode");
        Transform cam = UnityEngine.Camera.main.transform;
        Quaternion start = cam.rotation;
        // Aims 100 units to the camera's right, so the rotation must change within 10 frames.
        // Turning the look-at off restores the start rotation at once, with no frame between.
        Singleton<Talmeria.Up.Camera>.Instance.SmoothLookAt(cam.position + cam.right * 100f, 5f);
        Env.Frames(10);
        Assert.True(cam.rotation != start);
        Singleton<Talmeria.Up.Camera>.Instance.SmoothLookAtOff();
        Assert.True(cam.rotation == start);
    }

    [Fact]
    public void AHeadLookTurnsItsLaterSegmentsWhileTheFirstIsHeldStill()
    {
        Env.Start();
        // Neck, eye and nub hang under one body; the nub one unit forward gives the head its
        // facing.
        Transform body = new GameObject("body").transform, neck = new GameObject("neck").transform, eye = new GameObject("eye").transform, nub = new GameObject("nub").transform;
        neck.parent = eye.parent = nub.parent = body;
        nub.position = Vector3.forward;
        HeadLook look = body.gameObject.AddComponent<HeadLook>();
        look.headNub = nub;
        look.target = new Vector3(100f, 0f, 100f);
        look.segments = new[] { new BendingSegment { firstTransform = neck, lastTransform = neck }, new BendingSegment { firstTransform = eye, lastTransform = eye } };
        // With both blending angles at zero, the first segment must stay at identity. The eye must
        // turn toward the target at x=100, z=100, so its forward gains positive x.
        look.SetMaxBlendingAngle(0f, 0f);
        Env.Frames(30);
        Assert.True(neck.rotation == Quaternion.identity);
        Assert.True(eye.forward.x > 0.1f);
    }

    /// <summary>
    /// Each fade-in end starts a white fade-out, and only the first fade-out end starts another. A
    /// chain that runs to completion therefore counts exactly two fade-outs.
    /// </summary>
    class FadeChain : IFaderEvent
    {
        public int outs;
        public void OnFadeIn(object p) { Singleton<Fader>.Instance.StartFadeOut(this, null, 0.2f, Fader.ColorType.WHITE); }
        public void OnFadeOut(object p) { if (++outs == 1) Singleton<Fader>.Instance.StartFadeOut(this, null, 0.2f); }
    }

    [Fact]
    public void AFadeStartedAsAFadeEndsRunsToItsOwnEnd()
    {
        Env.Start();
        FadeChain chain = new FadeChain();
        Singleton<Fader>.Instance.StartFadeIn(chain, null, 0.2f);
        Env.Frames(60);
        // Two means both the fade started from OnFadeIn and the one started from OnFadeOut reached
        // their ends.
        Assert.Equal(2, chain.outs);
    }

    [Fact]
    public void CoinsPayAndSevenLettersMakeTheNextTouchADunk()
    {
        Env.Game("BT_ChallengeMode");
        const string Gauge = "UI Root_Game/ChallengePanel(Clone)/Dunkgage/";
        int coins = 0;
        // Shoots up to 30 times, stopping once the dunk is armed. At the peak, each shot is sent
        // through every Coin and Collection object before it scores.
        for (int shot = 0; shot < 30 && !Singleton<DataManager>.Instance.IsDunkActive(); shot++)
        {
            Ball ball = Env.Shoot(100, 160);
            Env.Peak(ball);
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("Coin").Concat(GameObject.FindGameObjectsWithTag("Collection")))
            {
                Env.Do("hit ball " + item.name);
                if (!item.CompareTag("Coin")) continue;
                // Each coin pays 1, or 2 while the buff is held. The buff is set only after the
                // first coin, so three coins pay 1+2+2 = 5.
                coins += Singleton<FileGameData>.Instance.coinIncreaseBuff ? 2 : 1;
                Assert.Equal(coins.ToString(), Env.Label(Main + "Coin/Label"));
                // From here on the coin buff (a Menu ad's reward) is held.
                Singleton<FileGameData>.Instance.coinIncreaseBuffTime = System.DateTime.Now.AddMinutes(5);
                Singleton<FileGameData>.Instance.coinIncreaseBuff = true;
            }
            Env.Do("hit ball GoalCheck1", "hit ball GoalCheck2");
            // Waits up to 150 frames for the ball to drop below height 200, then 60 more, before
            // the gauge is counted.
            for (int i = 0; i < 150 && ball.transform.position.y >= 200f; i++) Env.Frames(1);
            Env.Frames(60);
            // The shown gauge letters must equal 7 minus the collections still left; with two
            // left, five letters show.
            Assert.Equal(7 - Singleton<DataManager>.Instance.RemainCollection().Count, Enumerable.Range(1, 7).Count(i => Env.Shown(Gauge + i)));
        }
        Assert.True(coins >= 3, "a coin before and after the buff");
        Assert.True(Enumerable.Range(1, 7).All(i => Env.Shown(Gauge + i)));

        int score = Singleton<DataManager>.Instance.GetGoalPoint();
        // A press and release at screen point 640,200 starts the armed dunk.
        Env.Do("press 640 200", "release 640 200");
        Env.Frames(30);
        Assert.True(Env.Shown("UI Root_Game/DunkTextFx"));
        // The dunk reward is not paid at 30 frames but is by 60: 20 coins and 2 points. The gauge
        // is then emptied and the character dribbles again.
        Assert.Equal(coins, Singleton<FileGameData>.Instance.coin);
        Env.Frames(30);
        Assert.Equal(coins + 20, Singleton<FileGameData>.Instance.coin);
        Assert.Equal((score + 2).ToString(), Env.Label(Main + "ScoreLabel"));
        Assert.False(Env.Shown(Gauge + 1));
        Assert.True(Singleton<ChaManager>.Instance.IsDribble());
    }

    [Fact]
    public void AWindAfterTheThirdTimeAttackShotChangesTheNextReachAndShowsItsArrows()
    {
        Env.Game("BT_TimeAttackMode");
        Wind wind = Singleton<WindManager>.Instance.GetWindInfo();
        int shots = 0;
        // Shoots while no wind has come, capped at 20 shots. Each windless 100,160 drag must reach
        // 400 units, within 1.
        for (; shots < 20 && wind.step == 0; shots++)
        {
            Ball ball = Env.Shoot(100, 160);
            Assert.Equal(400f, Reach(ball), 1);
            Env.Peak(ball);
            Env.Do("hit ball GoalCheck1", "hit ball GoalCheck2");
            Env.Frames(60);
        }
        Assert.True(shots >= 3);
        Transform arrows = GameObject.Find(Main + "WindBackSprite").transform;
        // Arrow i is on when i is at most the wind step and off otherwise. The off arrows point up
        // for a front wind and down for a back wind.
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(i <= wind.step, arrows.Find("Wind" + i + "_On").gameObject.activeSelf);
            Assert.Equal(i > wind.step, arrows.Find("Wind" + i + "_Off").gameObject.activeSelf);
            Assert.Equal(wind.bFront ? 1f : -1f, arrows.Find("Wind" + i + "_Off").up.y, 3);
        }
        // Wind power is 100 per step. It shortens a front shot and lengthens a back one: step 2 in
        // front gives 400 - 200 = 200.
        Assert.Equal(100f * wind.step, wind.windPower);
        Assert.Equal(wind.bFront ? 400f - wind.windPower : 400f + wind.windPower, Reach(Env.Shoot(100, 160)), 1);
    }

    /// <summary>
    /// Flat distance from the spline's start to its landing point.
    /// </summary>
    static float Reach(Ball ball) { return Flat(ball.shootSpline.cvs[2] - ball.shootSpline.cvs[0]); }

    [Fact]
    public void AChallengeMissEndsTheRoundWithItsPanelThenReplayAndMenu()
    {
        Env.Game("BT_ChallengeMode");
        const string End = "UI Root_Game/ChallengeEndPanel(Clone)/";
        Env.Score("GoalCheck1", "GoalCheck2");
        Assert.False(Env.Shown(End));
        // An air ball ends the round; the end panel shows the score of 1 and the best of 1 that
        // this round set.
        Env.AirBall();
        Assert.Equal("1", Env.Label(End + "Score/ScoreText"));
        Assert.Equal("1", Env.Label(End + "Score/BestText"));

        // Retry restarts the score at 0, and a scoreless round leaves the best at 1.
        Env.Do("tap " + End + "BT_Retry");
        Assert.False(Env.Shown(End));
        Assert.Equal("0", Env.Label(Main + "ScoreLabel"));
        Env.AirBall();
        Assert.Equal("0", Env.Label(End + "Score/ScoreText"));
        Assert.Equal("1", Env.Label(End + "Score/BestText"));

        Env.Do("tap " + End + "BT_Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Env.Shown("UI Root_Menu/Panel_Menu/BT_ChallengeMode"));
    }

    [Fact]
    public void TheTablesDunkTimesReachClipsThatAlreadyHoldDunkEvents()
    {
        Env.Menu();
        // the clips (assets shared by every copy) already hold the dunk events, at other times
        AssetBundleManager bundle = Singleton<AssetBundleManager>.Instance;
        Animation cha = bundle.AssetInstantiate("character", "character_001").GetComponent<Animation>();
        Animation helper = bundle.AssetInstantiate("skillcharacter", "center_male").GetComponent<Animation>();
        string[] chaClips = { "shot_dunk01", "shot_dunk02", "shot_dunk03" }, helperClips = { "alley-oop_01", "alley-oop_02" };
        // Before the Game scene loads, each clip gets an effect event at 0.5 s and an end event at
        // 2 s. After loading, the first two events of each character clip must sit at 0.8 and 1.5
        // s, and each helper clip must hold exactly two events, at 0.9 and 1.6 s.
        foreach (string c in chaClips) cha[c].clip.events = Events("DunkEnd");
        foreach (string c in helperClips) helper[c].clip.events = Events("SkillDunkEnd");
        Env.Play("BT_ChallengeMode");
        foreach (string c in chaClips) Assert.Equal(new[] { 0.8f, 1.5f }, cha[c].clip.events.Take(2).Select(e => e.time));
        foreach (string c in helperClips) Assert.Equal(new[] { 0.9f, 1.6f }, helper[c].clip.events.Select(e => e.time));
    }

    static AnimationEvent[] Events(string end)
    {
        return new[] { new AnimationEvent { time = 0.5f, functionName = "DunkEffect" }, new AnimationEvent { time = 2f, functionName = end } };
    }

    [Fact]
    public void TimeAttackRunsSixtySecondsFromTheFirstTouchToItsLastShot()
    {
        Env.Game("BT_TimeAttackMode");
        DataManager.TimeAttackData data = Singleton<DataManager>.Instance.timeAttackData;
        // After 90 frames with no touch, the clock is still in Ready showing 60.
        Env.Frames(90);
        Assert.Equal("60", Env.Label(Main + "Time/Label"));
        Assert.Equal(TimeAttackState.Ready, data.state);

        float firstTouch = Time.time;
        // Three clean goals score 1 each; the fourth is the fever goal, worth 5, so 3 + 5 = 8.
        int[] scores = { 1, 2, 3, 8 };
        foreach (int score in scores)
        {
            Env.Score("GoalCheck1", "GoalCheck2");
            Assert.Equal(score, Singleton<DataManager>.Instance.GetGoalPoint());
        }
        Assert.Equal("4", Env.Label(Main + "CleanShotCount/Label"));
        Assert.True(Singleton<DataManager>.Instance.IsFeverMode());
        Assert.True(Env.Shown("ballstand_01/Fever_Fx"));

        for (int i = 0; i < 3000 && data.state == TimeAttackState.Play; i++) Env.Frames(1);
        Assert.Equal(TimeAttackState.LastShot, data.state);
        Assert.Equal("0", Env.Label(Main + "Time/Label"));
        // By the time the label reads 0, every countdown-sound flag has been cleared.
        Assert.False(data.CanCountDownSound5 || data.CanCountDownSound4 || data.CanCountDownSound3 || data.CanCountDownSound2 || data.CanCountDownSound1);
        // The elapsed time must cover 60 s plus what the goals added: 3 s for each of the first
        // three and 5 s for the fever goal. Less half a second of slack, that is 73.5 s.
        Assert.True(Time.time > firstTouch + 60 + 3 + 3 + 3 + 5 - 0.5f);

        // The last shot, with a Ring touch, still scores 8 + 1 = 9, ends the round and is saved as
        // the best.
        Env.Score("Ring", "GoalCheck1", "GoalCheck2");
        Assert.True(Env.Shown(Main + "LastShot"));
        Assert.Equal(TimeAttackState.End, data.state);
        Assert.Equal("9", Env.Label("UI Root_Game/Panel_TimeAttackEnd/Score/ScoreText"));
        Assert.Equal("9", Env.Label("UI Root_Game/Panel_TimeAttackEnd/Score/BestText"));
        Singleton<FileGameData>.Instance.Load();
        Assert.Equal(9, Singleton<FileGameData>.Instance.timeAttackBestScore);
    }

    [Fact]
    public void PauseResumesAfterATwoSecondCountdownAndTheBackKeyPausesOrLeavesAnEndPanel()
    {
        Env.Game("BT_ChallengeMode");
        const string Count = "UI Root_Game/Panel_PauseCountDown/Label";
        // The same pause and resume runs twice, once through the buttons and once with the Escape
        // key.
        foreach (string[] pauseResume in new[] { new[] { "tap " + Main + "BT_Pause", "tap UI Root_Game/Panel_Pause/BT_PauseResume" }, new[] { "key Escape", "key Escape" } })
        {
            Env.Do(pauseResume[0]);
            Assert.True(Env.Shown("UI Root_Game/Panel_Pause"));
            float paused = Time.time;
            Env.Frames(60);
            Assert.Equal(paused, Time.time);
            Env.Do(pauseResume[1]);
            Assert.False(Env.Shown("UI Root_Game/Panel_Pause"));
            // At 30 frames a second, the countdown reads 2, then 1 a second later with timeScale
            // still 0. After two seconds time runs again and the label hides.
            Assert.Equal("2", Env.Label(Count));
            Env.Frames(30);
            Assert.Equal("1", Env.Label(Count));
            Assert.Equal(0f, Time.timeScale);
            Env.Frames(30);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Env.Shown(Count));
        }

        Env.AirBall();
        Assert.True(Env.Shown("UI Root_Game/ChallengeEndPanel(Clone)"));
        Env.Do("key Escape");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void AResumeCountdownThatALongFrameSkipsStillResumes()
    {
        Env.Game("BT_ChallengeMode");
        // the frame after the resume tap comes 1.5 s or 3 s late (the app was in the background)
        foreach (float late in new[] { 1.5f, 3f })
        {
            Env.Do("tap " + Main + "BT_Pause");
            // FrameStep sets the length of the frame that the resume tap lands on; it is then set
            // back to 1/30 s.
            Engine.FrameStep = late;
            Env.Do("tap UI Root_Game/Panel_Pause/BT_PauseResume");
            Engine.FrameStep = 1f / 30f;
            // Forty frames, over a second, must still finish the countdown even though the long
            // frame jumped past part or all of it.
            Env.Frames(40);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Env.Shown("UI Root_Game/Panel_PauseCountDown"));
        }
    }

    [Fact]
    public void SkillPointsEarnAHelperAlleyOopThatPays()
    {
        Env.Game("BT_ChallengeMode");
        const string Skill = "UI Root_Game/SkillChaPanel/";
        GameObject helper = Singleton<ChaManager>.Instance.skillChaObj;
        Assert.Equal("center_male", helper.name);
        // Four goals fill the skill. Its icon stays hidden before each of them, and the skill
        // points drop to 0 once it shows.
        for (int goal = 1; goal <= 4; goal++)
        {
            Assert.False(Env.Shown(Skill + "skill1"));
            Env.Score("GoalCheck1", "GoalCheck2");
        }
        Assert.True(Env.Shown(Skill + "skill1"));
        Assert.Equal(0, Singleton<DataManager>.Instance.SkillPoint);

        Ball ball = Env.Shoot(160, 200);
        // Waits up to 60 frames for the dunk button, then requires the ball to be at least 100
        // units above the rim.
        for (int i = 0; i < 60 && !Env.Shown(Skill + "bt_dunk"); i++) Env.Frames(1);
        Assert.True(ball.transform.position.y >= Singleton<BackgroundManager>.Instance.rimnetObj.transform.position.y + 100);
        int coins = Singleton<FileGameData>.Instance.coin;
        // The tap hides the ball and plays one of the two alley-oop clips. The 10 coins are paid
        // between 30 and 60 frames later, and the score goes from 4 to 6.
        Env.Do("tap " + Skill + "bt_dunk");
        Assert.False(ball.gameObject.activeSelf);
        Assert.True(helper.GetComponent<Animation>().IsPlaying("alley-oop_01") || helper.GetComponent<Animation>().IsPlaying("alley-oop_02"));
        Assert.False(Env.Shown(Skill + "skill1"));
        Assert.False(Env.Shown(Skill + "bt_dunk"));
        Env.Frames(30);
        Assert.Equal(coins, Singleton<FileGameData>.Instance.coin);
        Env.Frames(30);
        Assert.Equal(coins + 10, Singleton<FileGameData>.Instance.coin);
        Assert.Equal("6", Env.Label(Main + "ScoreLabel"));
        // The helper is back at its place and the player dribbles again.
        Assert.Equal(new Vector3(180, 0, 560), helper.transform.position);
        Assert.True(Singleton<ChaManager>.Instance.IsDribble());
    }

    [Fact]
    public void APrizeBoxFromTheEndPanelCosts100CoinsAndItsDrawnBallCanBeEquipped()
    {
        Env.Menu();
        // Set before the Game scene so the round starts with 150 coins: one box at 100 leaves 50,
        // too few for the retry button.
        Singleton<FileGameData>.Instance.coin = 150;
        Env.Play("BT_ChallengeMode");
        const string End = "UI Root_Game/ChallengeEndPanel(Clone)/", Prize = "UI Root_Game/Panel_Prize/";
        Env.AirBall();
        Env.Do("tap " + End + "SpriteBar2");
        Assert.False(Env.Shown(End));
        Env.Do("tap " + Prize + "SelectPanel/BT_BallBox");
        Assert.True(Env.Shown(Prize + "BallRandomBoxPanel"));
        Env.Frames(80);
        Assert.False(Env.Shown(Prize + "BallRandomBoxPanel"));
        BallTableData table = Singleton<BallTableData>.Instance;
        // Finds the table row whose NAME matches the result label; Single throws if no row or more
        // than one row matches.
        BallTableData.Data drawn = Enumerable.Range(0, table.Count()).Select(i => table.GetData(i)).Single(d => d.NAME == Env.Label(Prize + "BallResultPanel/Label"));
        Assert.Equal(50, Singleton<FileGameData>.Instance.coin);
        Assert.Contains(drawn.FILENAME, Singleton<FileGameData>.Instance.ownBallList);
        Assert.False(Env.Shown(Prize + "BallResultPanel/ReTry/BT_ReTry"));

        Env.Do("tap " + Prize + "BallResultPanel/BT_Select");
        Assert.False(Env.Shown("UI Root_Game/Panel_Prize"));
        Assert.True(Env.Shown(End + "Score"));
        Assert.False(Env.Shown(End + "SpriteBar2"));
        // Select equips the drawn ball on the character's ball bone and saves it as the current
        // ball.
        Assert.Equal(drawn.FILENAME, Singleton<ChaManager>.Instance.ballAniBone.transform.GetChild(0).name);
        Singleton<FileGameData>.Instance.Load();
        Assert.Equal(drawn.FILENAME, Singleton<FileGameData>.Instance.currentBall);

        // coins earned again: the next box leaves 100 and its retry shows again
        Singleton<FileGameData>.Instance.coin = 200;
        Env.Frames(1);
        Env.Do("tap " + End + "SpriteBar2", "tap " + Prize + "SelectPanel/BT_BallBox");
        Env.Frames(80);
        Assert.True(Env.Shown(Prize + "BallResultPanel/ReTry/BT_ReTry"));
    }

    [Fact]
    public void TheFreeGiftPaysATableAmountAndSetsTheNextGiftTime()
    {
        Env.Game("BT_ChallengeMode");
        const string End = "UI Root_Game/ChallengeEndPanel(Clone)/", Gift = "UI Root_Game/Panel_FreeGift/";
        Env.AirBall();
        // The next-gift bar stays hidden while a gift is ready.
        Assert.False(Env.Shown(End + "SpriteBar1"));
        Env.Do("tap " + End + "SpriteBar3", "tap " + Gift + "FreeGiftBox");
        Assert.Equal(0, Singleton<FileGameData>.Instance.coin);
        Env.Frames(20);
        // The gift is paid 20 frames after the box is tapped, as 10, 30 or 100 coins, and the coin
        // label follows.
        Assert.Contains(Singleton<FileGameData>.Instance.coin, new[] { 10, 30, 100 });
        Assert.Equal(Singleton<FileGameData>.Instance.coin.ToString(), Env.Label(Main + "Coin/Label"));
        // The next gift is about 10 minutes away, so the bar reads 9 minutes and fifty-odd
        // seconds.
        Assert.InRange(Singleton<FileGameData>.Instance.GetNextGiftRemainTime().TotalMinutes, 9.9, 10);

        Env.Do("tap " + Gift + "BT_Back");
        Assert.False(Env.Shown(End + "SpriteBar3"));
        Assert.StartsWith("NEXT GIFT IN 9:5", Env.Label(End + "SpriteBar1/Label"));
    }

    [Fact]
    public void TheBuddySkillAdGrantsTwoHelperUses()
    {
        Env.Menu();
        // The default helper has no uses left before the round.
        Singleton<FileGameData>.Instance.ownSkillCount["center_male"] = 0;
        Env.Play("BT_ChallengeMode");
        const string End = "UI Root_Game/ChallengeEndPanel(Clone)/";
        Env.AirBall();
        Env.Do("tap " + End + "SpriteBar4");
        Assert.True(Env.Shown("UI Root_Game/Panel_BuddySkillAdsMain"));
        Env.Do("tap UI Root_Game/Panel_BuddySkillAds/BT_Play");
        Assert.False(Env.Shown("UI Root_Game/Panel_BuddySkillAds"));
        string helper = Singleton<FileGameData>.Instance.selectSkillCha;
        // The reply panel shown matches the selected helper: Man for center_male, Woman for any
        // other.
        Assert.True(Env.Shown("UI Root_Game/Panel_ReplyBuddySkillAds" + (helper == "center_male" ? "Man" : "Woman")));
        Assert.False(Env.Shown(End + "SpriteBar4"));
        Singleton<FileGameData>.Instance.Load();
        // The ad grants 2 uses to the selected helper, and both the uses and the selection survive
        // a reload.
        Assert.Equal(2, Singleton<FileGameData>.Instance.ownSkillCount[helper]);
        Assert.Equal(helper, Singleton<FileGameData>.Instance.selectSkillCha);
    }
}
