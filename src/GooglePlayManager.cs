/*
 * Wraps Google Play Games sign-in, leaderboard score reporting and achievement updates behind one
 * singleton. isLoading marks a single request in flight: it is set before each sign-in, score or
 * achievement call and cleared in the matching callback, and every public request returns early
 * while it is set. When the user is not signed in, a request records what to do in afterLogin.
 * Only the leaderboard and achievement board requests also start sign-in. Callback_Login reopens
 * the leaderboard or achievement board after success. Start must run first, because the casts to
 * PlayGamesPlatform rely on it being the active social platform.
 */
using UnityEngine;

using Talmeria.Up;

public class GooglePlayManager : Singleton<GooglePlayManager> 
{
    private const string challengeBoardId = "CHALLENGE_LEADERBOARD_ID";
    private const string timeAttackBoardId = "TIME_ATTACK_LEADERBOARD_ID";

    private string achievementID;
    private int achievementStep;
    private long sendScore;

    private enum AFTER_LOGIN
    {
        NONE,

        RANKING, 
        ACHIEVEMENT,
        ACHIEVEMENT_INCREASE,
        ACHIEVEMENT_BOARD,
    };

    /// <summary>
    /// Pending action to run after sign-in; only RANKING and ACHIEVEMENT_BOARD are acted on in
    /// Callback_Login, and any value is reset to NONE after a successful sign-in.
    /// </summary>
    private AFTER_LOGIN afterLogin;

    public bool isLoading { get; private set; }

    // Use this for initialization
    void Start ()
    {
        isLoading = false;

        // Makes Play Games the platform behind Unity's Social API, which the casts of
        // Social.Active below require.
        GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public override void ReleaseInstance()
    {
    }

    public string GetUserID()
    {
        return ((GooglePlayGames.PlayGamesPlatform)Social.Active).GetUserId();
    }

    public void Authenticate()
    {
        if (isLoading)
        {
            return;
        }

        Debug.Log("Authenticate 1");

        // Already signed in: nothing to do, and isLoading stays false.
        if (Social.localUser.authenticated)
        {
            return;
        }

        Debug.Log("Authenticate 2");

        // Stays true until Callback_Login runs, blocking all other requests meanwhile.
        isLoading = true;

        Social.localUser.Authenticate(Callback_Login);
    }

    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    void Callback_Login(bool success)
    {
        Debug.Log("Callback_Login : " + success);

        if (success == true)
        {
            // Saves a flag so sign-in can be attempted automatically on later launches.
            FileGameData.Instance.bAutoGoogleLogin = true;
            FileGameData.Instance.Save();

            MenuUIManager.Instance.googleUI.GoogleLogin(true);

            isLoading = false;

            // ACHIEVEMENT and ACHIEVEMENT_INCREASE have no case here, so those pending requests
            // are dropped by the reset below.
            switch (afterLogin)
            {
                case AFTER_LOGIN.RANKING:
                    Social.ShowLeaderboardUI();
                    break;

                case AFTER_LOGIN.ACHIEVEMENT_BOARD:
                    ShowAchievement();
                    break;
            }

            afterLogin = AFTER_LOGIN.NONE;
        }
        else
        {
            // On failure afterLogin is left as it was, so a later successful sign-in still replays
            // it.
            isLoading = false;
        }
    }

    void ReportScore(long score, string board)
    {
        isLoading = true;
        Social.ReportScore(score, board, Callback_ReportScore);
    }

    void Callback_ReportScore(bool success)
    {
        isLoading = false;
    }

    void ReportAchievementProgress(string achievementID)
    {
        isLoading = true;
        ReportProgress(achievementID, Callback_Achievement);
    }

    private void Callback_Achievement(bool success)
    {
        isLoading = false;

        // Forwards the result for both full-progress and incremental achievement reports.
        AchievementManager.Instance.OnReportResult(success);
    }

    void ReportAchievementIncrease(string achievementID, int step)
    {
        isLoading = true;
        IncrementAchievement(achievementID, step, Callback_Achievement);
    }

    void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }


    public void ChallengeSendScore(long score)
    {
        if (isLoading)
        {
            return;
        }

        sendScore = score;

        if (Social.localUser.authenticated)
        {
            ReportScore(sendScore, challengeBoardId);
        }
        else
        {
            // No sign-in is started here; the score is not sent, and a later sign-in opens the
            // leaderboard instead.
            afterLogin = AFTER_LOGIN.RANKING;
        }
    } 

    public void TimeAttackSendScore(long score)
    {
        if (isLoading)
        {
            return;
        }

        sendScore = score;

        if (Social.localUser.authenticated)
        {
            ReportScore(sendScore, timeAttackBoardId);
        }
        else
        {
            afterLogin = AFTER_LOGIN.RANKING;
        }
    }


    public void SendAchievementProgress(string achievID)
    {
        if (isLoading)
        {
            return;
        }

        achievementID = achievID;

        if (Social.localUser.authenticated)
        {
            ReportAchievementProgress(achievementID);
        }
        else
        {
            afterLogin = AFTER_LOGIN.ACHIEVEMENT;
        }
    }

    public void SendAchievementIncrease(string achievementID, int step)
    {
        if (isLoading)
        {
            return;
        }

        this.achievementID = achievementID;
        this.achievementStep = step;

        if (Social.localUser.authenticated)
        {
            ReportAchievementIncrease(achievementID, step);
        }
        else
        {
            afterLogin = AFTER_LOGIN.ACHIEVEMENT_INCREASE;
        }
    }

    public void ShowAchievementBoard()
    {
        Debug.Log("ShowAchievementBoard : " + isLoading);

        if (isLoading)
        {
            return;
        }

        if (Social.localUser.authenticated)
        {
            Debug.Log("ShowAchievement");
            ShowAchievement();
        }
        else
        {
            // Records the board as pending so Callback_Login opens it once sign-in succeeds.
            afterLogin = AFTER_LOGIN.ACHIEVEMENT_BOARD;
            Authenticate();
        }
    }



    public void ShowLeaderboard()
    {
        Debug.Log("ShowLeaderboard : " + isLoading);

        if (isLoading)
        {
            return;
        }

        if (Social.localUser.authenticated)
        {
            Debug.Log("ShowLeaderboardUI");
            Social.ShowLeaderboardUI();
        }
        else
        {
            afterLogin = AFTER_LOGIN.RANKING;
            Authenticate();
        }
    }

    public delegate void Callback(bool success);

    public static void SignOut()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
    }

    /// <summary>
    /// The default of 100 reports the achievement as fully completed; callback may be null.
    /// </summary>
    public static void ReportProgress(string achievementID, Callback callback, double progress = 100.0f)
    {
        Social.ReportProgress(achievementID, progress, success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// Adds steps to an incremental achievement through the Play Games API, which Unity's Social
    /// interface does not expose.
    /// </summary>
    public static void IncrementAchievement(string achievementID, int steps, Callback callback)
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement(achievementID, steps, success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }
}
