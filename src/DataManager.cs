/*
 * Holds the in-session state of a shooting game and updates it as each shot finishes, with
 * separate rules for the TimeAttack, Challenge and Match modes. SetMode must run at the start of
 * every game. It zeroes the score, shot, miss and skill counters, clears both collection
 * dictionaries and rebuilds only the one for the chosen mode. UpdateGoalPoint then scores each
 * finished ball by mode, while SetCleanShoot and ResetCleanShoot drive the time-attack fever
 * streak. TimeAttack keeps its deadline on Unity's Time.time clock and Match keeps its deadline in
 * wall-clock DateTime, and best scores are saved through FileGameData only when they are beaten.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Talmeria.Up;

public class DataManager : Singleton<DataManager> {

    /// <summary>
    /// Time-attack settings and run state. currentPlayTime is an absolute deadline on the Time.time
    /// clock, not a remaining duration, so remaining time comes from TimeAttackPlayRemainTime.
    /// </summary>
    public class TimeAttackData
    {
        /// <summary>
        /// Points for a clean shot during fever; a clean shot outside fever is worth
        /// GoalSuccessPoint (1) instead.
        /// </summary>
        public int FeverGoalSuccessPoint = 5;
        /// <summary>
        /// Subtracted on a miss in every mode except Challenge and Match, with no floor, so a score
        /// of 0 becomes -1.
        /// </summary>
        public int GoalFailPoint = 1;
        public float PlayTime = 60.0f;
        /// <summary>
        /// Seconds added to the deadline by a clean shot outside fever in TimeAttack; clean shots
        /// during fever add FeverAddTime instead.
        /// </summary>
        public float cleanShootAddTime = 3.0f;
        public float FeverAddTime = 5.0f;
        public float currentPlayTime;
        public int NextGiftTime = 10;
        public bool bFeverMode;
        public int cleanShootCount;
        /// <summary>
        /// SetMode puts this back to Ready, and UpdateGoalPoint can return it to Play from a
        /// last-shot wait.
        /// </summary>
        public TimeAttackState state = TimeAttackState.Ready;

        /// <summary>
        /// SetMode sets all five flags back to true when it enters TimeAttack.
        /// </summary>
        public bool CanCountDownSound5 = true;
        public bool CanCountDownSound4 = true;
        public bool CanCountDownSound3 = true;
        public bool CanCountDownSound2 = true;
        public bool CanCountDownSound1 = true;
    }

    /// <summary>
    /// Challenge collection state. dunkCollectionDic maps each of seven letter keys to whether that
    /// letter is collected, and getCollectList keeps every AddCollection argument in call order,
    /// repeats included.
    /// </summary>
    public class ChallengeData
    {
        public bool play = false;
        public bool dunkActive = false;
        public Dictionary<string, bool> dunkCollectionDic = new Dictionary<string, bool>();
        public List<string> getCollectList = new List<string>();
    }

    public class MatchData
    {
        public bool play = false;
        public bool dunkActive = false;
        public float PlayTime = 60.0f;
        /// <summary>
        /// Wall-clock deadline written by SetMatchTime; until then it holds the time this object
        /// was created.
        /// </summary>
        public DateTime currentPlayTime = DateTime.Now;
        public Dictionary<string, bool> dunkCollectionDic = new Dictionary<string, bool>();
        public List<string> getCollectList = new List<string>();
        public TargetInfo targetInfo = new TargetInfo();

        /// <summary>
        /// SetMode sets all eight start and last count flags back to true when it enters Match.
        /// </summary>
        public bool CanStartCount3 = true;
        public bool CanStartCount2 = true;
        public bool CanStartCount1 = true;
        public bool CanStartCount0 = true;

        public bool CanLastCount3 = true;
        public bool CanLastCount2 = true;
        public bool CanLastCount1 = true;
        public bool CanLastCount0 = true;

        public MatchState state = MatchState.Ready;
        /// <summary>
        /// SetMode zeroes this when it enters Match.
        /// </summary>
        public int addCoin;
    }



    /// <summary>
    /// Raised with the current clean-shot count whenever SetCleanShoot or ResetCleanShoot changes
    /// it, in TimeAttack only.
    /// </summary>
    public delegate void OnCleanShootCountDelegate(int iCount);
    public event OnCleanShootCountDelegate cleanShootCountEvent;

    public UIAtlas uiAtlas;

    /// <summary>
    /// Score of the current game. SetMode resets it to 0, and after that it changes only through
    /// UpdateGoalPoint.
    /// </summary>
    int CurrentGoalPoint = 0;
    private int ShootCount = 0;
    /// <summary>
    /// Stored skill uses, capped at 2 by SkillPointUpdate; SkillPoint is the progress toward the
    /// next use.
    /// </summary>
    public int CanUseSkillCount = 0;
    public int SkillPoint = 0;

    public int MissCount;
    public bool bBallSelectSave;
    public bool bCharacterSelectSave;
    public bool bBackgroundSelectSave;

    public TimeAttackData timeAttackData = new TimeAttackData();
    public ChallengeData challengeData = new ChallengeData();
    public MatchData matchData = new MatchData();

    /// <summary>
    /// A clean shot in Match scores 3; every other scoring case except time-attack fever uses
    /// GoalSuccessPoint.
    /// </summary>
    private int MatchCleanGoalPoint = 3;
    private int GoalSuccessPoint = 1;

    /// <summary>
    /// Not reassigned anywhere in this class, so AddCoin always returns 1.
    /// </summary>
    private int coinAdd = 1;
    public int AddCoin { get { return coinAdd; } }

    private GameMode mode = GameMode.None;

	// Use this for initialization
	void Start () {
        uiAtlas = Resources.Load<UIAtlas>("Atlas/menu_atlas2");
        // Gives the deadline a starting value; SetMode recomputes it from the current time when
        // TimeAttack begins.
        timeAttackData.currentPlayTime = Time.time + timeAttackData.PlayTime;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public int GetGoalPoint()
    {
        return CurrentGoalPoint;
    }

    public void SaveCheckDefault()
    {
        bBallSelectSave = false;
        bCharacterSelectSave = false;
        bBackgroundSelectSave = false;
    }

    /// <summary>
    /// Sets the match deadline AddSecond seconds from now. With 60, MatchRemainTime reads about 45
    /// fifteen seconds later and goes negative once the deadline passes.
    /// </summary>
    public void SetMatchTime(int AddSecond)
    {
        matchData.currentPlayTime = DateTime.Now.AddSeconds(AddSecond);
    }

    public double MatchRemainTime()
    {
        return (matchData.currentPlayTime - DateTime.Now).TotalSeconds;
    }

    /// <summary>
    /// Deadline minus the current Time.time. A deadline of 70 read at Time.time 25 gives 45, and
    /// the result turns negative after the deadline.
    /// </summary>
    public float TimeAttackPlayRemainTime()
    {
        return timeAttackData.currentPlayTime - Time.time;
    }

    /// <summary>
    /// Adds the given amount whatever the mode, and notifies AchievementManager with an empty
    /// string as every scoring branch below does.
    /// </summary>
    public int UpdateGoalPoint(int AddPoint)
    {
        CurrentGoalPoint += AddPoint;
        AchievementManager.Instance.SetAchievement(string.Empty);
        return CurrentGoalPoint;
    }

    /// <summary>
    /// Scores a finished ball and returns the new total. Each miss costs one skill point and each
    /// scored ball gives one, whatever the mode. In TimeAttack, clean shots also push the deadline
    /// back.
    /// </summary>
    public int UpdateGoalPoint(BallFinishType type)
    {
        switch (type)
        {
            case BallFinishType.Miss:
                Singleton<DataManager>.Instance.SkillPointUpdate(-1);

                if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge ||
                        Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
                {
                    // Challenge and Match lose no points on a miss; only the skill point drops.
                    return CurrentGoalPoint;
                }

                CurrentGoalPoint -= timeAttackData.GoalFailPoint;
                // A miss while the last shot is pending opens the end window.
                if (GamePlayManager.Instance.IsLastShotEndWait())
                {
                    GamePlayManager.Instance.EndWindowOpen();
                }
                break;

            case BallFinishType.Normal:
                Singleton<DataManager>.Instance.SkillPointUpdate(1);

                // A normal goal is worth 1 in every mode, but only TimeAttack opens the end window
                // after it.
                CurrentGoalPoint += GoalSuccessPoint;
                AchievementManager.Instance.SetAchievement(string.Empty);

                if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack &&
                        GamePlayManager.Instance.IsLastShotEndWait())
                {
                    GamePlayManager.Instance.EndWindowOpen();
                }
                
                break;

            // Clean shot value depends on the mode. Challenge gives 1 and Match gives 3. Other
            // modes give 5 in fever, with 5 seconds added, or 1 otherwise, with 3 seconds added.
            // Time is added only in TimeAttack.
            case BallFinishType.Clean:
                Singleton<DataManager>.Instance.SkillPointUpdate(1);

                if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
                {
                    CurrentGoalPoint += GoalSuccessPoint;
                    AchievementManager.Instance.SetAchievement(string.Empty);
                }
                else if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
                {
                    CurrentGoalPoint += MatchCleanGoalPoint;
                    AchievementManager.Instance.SetAchievement(string.Empty);
                }
                else if (IsFeverMode())
                {
                    CurrentGoalPoint += timeAttackData.FeverGoalSuccessPoint;
                    AchievementManager.Instance.SetAchievement(string.Empty);

                    if (mode == GameMode.TimeAttack)
                    {
                        // Extends the running deadline, so 70 becomes 75.
                        timeAttackData.currentPlayTime += timeAttackData.FeverAddTime;

                        // While the last shot is pending, the bonus counts from now instead and
                        // the state returns to Play. A clean last shot at Time.time 72 sets the
                        // deadline to 77 and play continues.
                        if (GamePlayManager.Instance.IsLastShotEndWait())
                        {
                            timeAttackData.currentPlayTime = Time.time + timeAttackData.FeverAddTime;
                            timeAttackData.state = TimeAttackState.Play;
                        }
                    }
                }
                else
                {
                    CurrentGoalPoint += GoalSuccessPoint;
                    AchievementManager.Instance.SetAchievement(string.Empty);
                    if (mode == GameMode.TimeAttack)
                    {
                        timeAttackData.currentPlayTime += timeAttackData.cleanShootAddTime;

                        if (GamePlayManager.Instance.IsLastShotEndWait())
                        {
                            timeAttackData.currentPlayTime = Time.time + timeAttackData.cleanShootAddTime;
                            timeAttackData.state = TimeAttackState.Play;
                        }
                    }
                }

                

                break;
        }

        return CurrentGoalPoint;
    }

    /// <summary>
    /// Resets all per-game state and then sets up the chosen mode. The generic resets run first, so
    /// after entering TimeAttack both collection dictionaries stay empty; only Challenge or Match
    /// refills its own dictionary.
    /// </summary>
    public void SetMode(GameMode mode_)
    {
        mode = mode_;
        CurrentGoalPoint = 0;
        BackgroundManager.Instance.FeverFxActive(false);
        MissCount = 0;
        ShootCount = 0;

        challengeData.getCollectList.Clear();
        challengeData.dunkCollectionDic.Clear();
        matchData.getCollectList.Clear();
        matchData.dunkCollectionDic.Clear();

        CanUseSkillCount = 0;
        SkillPoint = 0;
        GameUIManager.Instance.SkillChaUIDefault();

        if (WindManager.CheckInstance())
            WindManager.Instance.SetDefault();


        switch (mode_)
        {
            case GameMode.Challenge:
                if (GameUIManager.CheckInstance())
                {
                    GameUIManager.Instance.BestScoreActive(true);
                    // Draws the score that was just zeroed.
                    GameUIManager.Instance.ScoreDraw(CurrentGoalPoint);
                }
                ChallengeCollectionReset();
                break;
            case GameMode.TimeAttack:
                if (GameUIManager.CheckInstance())
                {
                    GameUIManager.Instance.BestScoreActive(true);
                    GameUIManager.Instance.ScoreDraw(CurrentGoalPoint);
                }
                timeAttackData.bFeverMode = false;
                timeAttackData.cleanShootCount = 0;
                timeAttackData.CanCountDownSound5 = true;
                timeAttackData.CanCountDownSound4 = true;
                timeAttackData.CanCountDownSound3 = true;
                timeAttackData.CanCountDownSound2 = true;
                timeAttackData.CanCountDownSound1 = true;
                // The deadline is PlayTime seconds from now, so Time.time 10 gives 70.
                timeAttackData.currentPlayTime = Time.time + timeAttackData.PlayTime;
                timeAttackData.state = TimeAttackState.Ready;
                break;
            case GameMode.Match:
                matchData.CanStartCount3 = true;
                matchData.CanStartCount2 = true;
                matchData.CanStartCount1 = true;
                matchData.CanStartCount0 = true;

                matchData.CanLastCount3 = true;
                matchData.CanLastCount2 = true;
                matchData.CanLastCount1 = true;
                matchData.CanLastCount0 = true;
                matchData.state = MatchState.Ready;
                matchData.addCoin = 0;

                MatchCollectionReset();
                break;
        }

        if (GameUIManager.CheckInstance())
            GameUIManager.Instance.BestScoreUpdate();

        if (ChaManager.CheckInstance())
        {
            ChaManager.Instance.attachDunkCamera = false;
            ChaManager.Instance.attachSkillDunkCamera = false;
            ChaManager.Instance.SetRandPos();
        }


        if (BackgroundManager.CheckInstance())
            BackgroundManager.Instance.BallStandRandomMove();

    }


    public void SetLastShot()
    {
        timeAttackData.state = TimeAttackState.LastShot;
    }

    public void SetLastShotEndWait()
    {
        timeAttackData.state = TimeAttackState.LastShotEndWait;
    }

    /// <summary>
    /// Marks the run ended and shows the score. The score is saved and passed to GooglePlayManager
    /// only if it is strictly greater than the stored best, so a tie keeps the old record. The best
    /// is shown after that check, so it includes any new record.
    /// </summary>
    public void TimeAttackEnd()
    {
        timeAttackData.state = TimeAttackState.End;
        GameUIManager.Instance.SetTimeAttackScore(CurrentGoalPoint);
        if (CurrentGoalPoint > FileGameData.Instance.timeAttackBestScore)
        {
            FileGameData.Instance.timeAttackBestScore = CurrentGoalPoint;
            FileGameData.Instance.Save();

            GooglePlayManager.Instance.TimeAttackSendScore(CurrentGoalPoint);
        }
        GameUIManager.Instance.SetTimeAttackBestScore(FileGameData.Instance.timeAttackBestScore);
    }

    /// <summary>
    /// Uses the same strict best-score check for Challenge and does nothing in other modes.
    /// </summary>
    public void ChallengeBestScoreSave()
    {
        if (GetGameMode() == GameMode.Challenge)
        {
            if (CurrentGoalPoint > FileGameData.Instance.challengeBestScore)
            {
                FileGameData.Instance.challengeBestScore = CurrentGoalPoint;
                FileGameData.Instance.Save();

                GooglePlayManager.Instance.ChallengeSendScore(CurrentGoalPoint);
            }
        }
    }

    public GameMode GetGameMode()
    {
        return mode;
    }

    public bool IsFeverMode()
    {
        return timeAttackData.bFeverMode;
    }
    
    /// <summary>
    /// Counts clean shots in TimeAttack only. The third turns on the fever effect and plays the
    /// fever sound, and from the fourth on bFeverMode is set. Whether that fourth shot itself
    /// scores fever points depends on whether callers run this before UpdateGoalPoint.
    /// </summary>
    public void SetCleanShoot()
    {
        if (mode == GameMode.TimeAttack)
        {
            timeAttackData.cleanShootCount++;
            cleanShootCountEvent(timeAttackData.cleanShootCount);
            if (timeAttackData.cleanShootCount > 3)
            {
                timeAttackData.bFeverMode = true;
            }
            else if (timeAttackData.cleanShootCount == 3)
            {
                BackgroundManager.Instance.FeverFxActive(true);
                Sound.Instance.PlayOnce(GamePlayManager.Instance.audioFever, 1f);
            }
        }
    }

    /// <summary>
    /// The shot counter is zeroed by SetMode and ResetShootCount.
    /// </summary>
    public void AddShootCount()
    {
        ShootCount++;
    }

    public void ResetShootCount()
    {
        ShootCount = 0;
    }

    public int GetShootCount()
    {
        return ShootCount;
    }

    /// <summary>
    /// Ends the streak in TimeAttack. The fever effect and fever mode are turned off, the count
    /// goes to 0, and listeners are told 0.
    /// </summary>
    public void ResetCleanShoot()
    {
        if (mode == GameMode.TimeAttack)
        {
            BackgroundManager.Instance.FeverFxActive(false);
            timeAttackData.bFeverMode = false;
            timeAttackData.cleanShootCount = 0;
            cleanShootCountEvent(timeAttackData.cleanShootCount);
        }
    }

    /// <summary>
    /// Writes both the option file and the game data file.
    /// </summary>
    public void FileSave()
    {
        FileOption.Instance.Save();
        FileGameData.Instance.Save();
    }


    /// <summary>
    /// Lists the letters not yet collected in the current mode, always in the order H1, I, G, H2,
    /// A, R, C. Outside Match and Challenge it reads a new empty dictionary, so all seven letters
    /// are returned. A missing key reads as false and counts as remaining, so with H1 and G
    /// collected the result is I, H2, A, R, C.
    /// </summary>
    public List<string> RemainCollection()
    {
        List<string> remainList = new List<string>();

        bool bCollection = false;
        Dictionary<string, bool> collectDic = new Dictionary<string, bool>();

        if (GetGameMode() == GameMode.Match)
        {
            collectDic = matchData.dunkCollectionDic;
        }
        else if (GetGameMode() == GameMode.Challenge)
        {
            collectDic = challengeData.dunkCollectionDic;
        }

        collectDic.TryGetValue("H1", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("H1");
        }

        collectDic.TryGetValue("I", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("I");
        }

        collectDic.TryGetValue("G", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("G");
        }

        collectDic.TryGetValue("H2", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("H2");
        }

        collectDic.TryGetValue("A", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("A");
        }

        collectDic.TryGetValue("R", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("R");
        }

        collectDic.TryGetValue("C", out bCollection);
        if (false == bCollection)
        {
            remainList.Add("C");
        }

        return remainList;
    }

    /// <summary>
    /// Clear has to come before the Adds, because Dictionary.Add throws on a key that already
    /// exists. This also sets play to true and dunkActive to false.
    /// </summary>
    public void ChallengeCollectionReset()
    {
        challengeData.dunkActive = false;
        challengeData.play = true;
        challengeData.dunkCollectionDic.Clear();
        challengeData.dunkCollectionDic.Add("H1", false);
        challengeData.dunkCollectionDic.Add("I", false);
        challengeData.dunkCollectionDic.Add("G", false);
        challengeData.dunkCollectionDic.Add("H2", false);
        challengeData.dunkCollectionDic.Add("A", false);
        challengeData.dunkCollectionDic.Add("R", false);
        challengeData.dunkCollectionDic.Add("C", false);
        challengeData.getCollectList.Clear();
    }

    /// <summary>
    /// Match version of ChallengeCollectionReset, with the same seven keys.
    /// </summary>
    public void MatchCollectionReset()
    {
        matchData.dunkActive = false;
        matchData.play = true;
        matchData.dunkCollectionDic.Clear();
        matchData.dunkCollectionDic.Add("H1", false);
        matchData.dunkCollectionDic.Add("I", false);
        matchData.dunkCollectionDic.Add("G", false);
        matchData.dunkCollectionDic.Add("H2", false);
        matchData.dunkCollectionDic.Add("A", false);
        matchData.dunkCollectionDic.Add("R", false);
        matchData.dunkCollectionDic.Add("C", false);
        matchData.getCollectList.Clear();
    }

    /// <summary>
    /// Records a collected letter for Match or Challenge; other modes ignore it. An unknown key is
    /// added as true, so it never blocks completion. Once no value is false, dunkActive is set and
    /// the saved dunkCount rises by one, and this repeats on every later call until the dictionary
    /// is reset.
    /// </summary>
    public void AddCollection(string str)
    {
        if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            Singleton<DataManager>.Instance.matchData.getCollectList.Add(str);
            if (false == matchData.dunkCollectionDic.ContainsKey(str))
            {
                matchData.dunkCollectionDic.Add(str, true);
            }
            else
            {
                matchData.dunkCollectionDic[str] = true;
            }

            if (false == matchData.dunkCollectionDic.ContainsValue(false))
            {
                matchData.dunkActive = true;
                FileGameData.Instance.dunkCount += 1;
                AchievementManager.Instance.SetAchievement(string.Empty);
            }
        }
        else if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
        {
            Debug.Log("c1 : " + str);
            Singleton<DataManager>.Instance.challengeData.getCollectList.Add(str);
            if (false == challengeData.dunkCollectionDic.ContainsKey(str))
            {
                Debug.Log("c2");
                challengeData.dunkCollectionDic.Add(str, true);
            }
            else
            {
                Debug.Log("c3");
                challengeData.dunkCollectionDic[str] = true;
            }

            if (false == challengeData.dunkCollectionDic.ContainsValue(false))
            {
                Debug.Log("c4");
                challengeData.dunkActive = true;
                FileGameData.Instance.dunkCount += 1;
                AchievementManager.Instance.SetAchievement(string.Empty);
            }

        }
    }

    /// <summary>
    /// Returns false in any mode other than Match and Challenge.
    /// </summary>
    public bool IsDunkActive()
    {
        if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            return matchData.dunkActive;
        }
        else if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
        {
            return challengeData.dunkActive;
        }

        return false;
    }

    //콤보바

    #region 콤보바 기능
    public void SkillPointUpdate(int point)
    {
        // Adds the change and clamps at 0, so a miss at 0 stays 0. Reaching 4 while fewer than 2
        // uses are stored turns the points into one use and restarts at 0; for example 3 plus 1
        // gives one more use and 0 points. With 2 uses stored, points keep climbing past 4.
        SkillPoint += point;

        if (SkillPoint <= 0)
        {
            SkillPoint=0;
        }
        else if (SkillPoint >= 4 && CanUseSkillCount < 2)
        {
            CanUseSkillCount++;
            SkillPoint=0;
        }
        // The skill UI is refreshed after every change, clamped ones included.
        GameUIManager.Instance.gameSkillChaUI.SkillPointUpdate();
    }
    #endregion
}
