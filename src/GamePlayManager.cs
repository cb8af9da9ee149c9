/*
 * Runs the game session as a singleton component, judged by what it drives. At startup it loads
 * the sound clips and starts the menu music loop. Each frame, Update advances the resume
 * countdown, reopens the scroll-sound gate, and then dispatches to ChallengeProcess,
 * TimeAttackProcess or MatchProcess according to the mode DataManager reports. Other code calls in
 * to enter or end rounds, credit coins and goal points, pause and resume, and react to menu list
 * selections by toggling MenuUIManager buttons. Several pieces of state are shared between
 * methods: CanPause and CanCountDown link Pause to PauseCountDown, CanAudioScrollPlay and
 * audioScrollPlayTime link the select callbacks to ScrollSoundDelay and Update, and stageSoundKey
 * links PlayStageSound to Pause.
 */
using UnityEngine;
using System.Collections;

public class GamePlayManager : Talmeria.Up.Singleton<GamePlayManager>
{

    /// <summary>
    /// Handlers receive the player's saved coin total after it has already been increased.
    /// </summary>
    public delegate void onCoinUpdateDelegate(int iCoin);
    /// <summary>
    /// Both UpdateCoin overloads invoke this event directly, so a handler has to be attached before
    /// either overload is called.
    /// </summary>
    public event onCoinUpdateDelegate coinUpdateEvent = null;

    /// <summary>
    /// Set by PlayStageSound from the key that PlayLoop returns; Pause passes it to StopLoop to
    /// silence the current stage loop.
    /// </summary>
    public string stageSoundKey{get; private set;}

    /// <summary>
    /// Real-time deadline for the resume countdown, written by Pause and compared against
    /// RealTime.time in PauseCountDown.
    /// </summary>
    private float countDownTime = 0.0f;
    /// <summary>
    /// True when the next Pause call should freeze the game; false while it is frozen, so the next
    /// call resumes it (Match) or starts the countdown (other modes).
    /// </summary>
    private bool CanPause = true;
    /// <summary>
    /// False while the resume countdown runs. Update only calls PauseCountDown in that state, and
    /// Pause checks this flag so that repeated taps cannot restart a countdown that is already
    /// running.
    /// </summary>
    private bool CanCountDown = true;

    /// <summary>
    /// These two flags make the "2" and "1" digits of the resume countdown each get handled once;
    /// Pause sets both back to true whenever a countdown starts.
    /// </summary>
    private bool CanCountDown2 = true;
    private bool CanCountDown1 = true;

    // Sound
    public AudioClip audioScroll;
    /// <summary>
    /// Each clip is filled in by AudioLoad when the component starts, so any value assigned in the
    /// inspector is replaced.
    /// </summary>
    public AudioClip audioGetCoin;
    public AudioClip audioGetCoins;
    public AudioClip audioGetItem;
    public AudioClip audioShotClean;
    public AudioClip audioFever;
    public AudioClip audioNet;
    public AudioClip audioBound;
    public AudioClip audioClick;
    public AudioClip audioStage01;
    public AudioClip audioStage02;
    public AudioClip audioStage03;
    public AudioClip audioStage04;
    public AudioClip audioResult;
    public AudioClip audioMenu;
    public AudioClip audioDunk;
    public AudioClip audioFreeGift;
    public AudioClip audioGetCh;
    public AudioClip audioLastCount;
    public AudioClip audioZeroCount;

    /// <summary>
    /// Read by AddBuff: the value "coin" grants the coin buff, and any other value, including null,
    /// grants the wind buff.
    /// </summary>
    public string buffType = null;

    /// <summary>
    /// Chooses which skill character AddBuddySkill rewards: true picks "center_male", false picks
    /// "center_female".
    /// </summary>
    public bool buddySkillAdsRewardMan = false;
    /// <summary>
    /// Key of the menu loop that AudioLoad starts; PlayStageSound hands it to StopLoop when the
    /// stage music takes over.
    /// </summary>
    public string menuSoundKey = null;
    /// <summary>
    /// Starts false and only becomes true in Update after audioScrollPlayTime has been set to a
    /// nonzero time that has passed. Until ScrollSoundDelay sets such a time, the select callbacks
    /// stay silent.
    /// </summary>
    bool CanAudioScrollPlay = false;
    float audioScrollPlayTime = 0.0f;

    /// <summary>
    /// Set by InGame and cleared by ChallengeGameEnd, EndWindowOpen and the end branches of
    /// LastCount; OnApplicationPause checks it through IsGamePlay.
    /// </summary>
    private bool bGamePlay = false;

    public float LineRenderPersent = 0.6f;

    void Start()
    {
        // Loading happens in Start rather than on first use, so the clips and the menu loop exist
        // before any menu or game callback runs.
        AudioLoad();
    }

    /// <summary>
    /// Loads every clip from Resources/Sound. Several fields share one file: audioResult and
    /// audioClick both load click, audioMenu and audioStage03 both load stage03, audioGetCh and
    /// audioGetItem both load get_item, and audioLastCount and audioGetCoin both load get_coin.
    /// </summary>
    void AudioLoad()
    {
        audioScroll = Resources.Load<AudioClip>("Sound/scroll");
        audioGetCoin = Resources.Load<AudioClip>("Sound/get_coin");
        audioGetCoins = Resources.Load<AudioClip>("Sound/get_coins");
        audioGetItem = Resources.Load<AudioClip>("Sound/get_item");
        audioShotClean = Resources.Load<AudioClip>("Sound/shot_clean");
        audioFever = Resources.Load<AudioClip>("Sound/fever");
        audioNet = Resources.Load<AudioClip>("Sound/net");
        audioBound = Resources.Load<AudioClip>("Sound/bound01");
        audioClick = Resources.Load<AudioClip>("Sound/click");
        audioStage01 = Resources.Load<AudioClip>("Sound/stage01");
        audioStage02 = Resources.Load<AudioClip>("Sound/stage02");
        audioStage03 = Resources.Load<AudioClip>("Sound/stage03");
        audioStage04 = Resources.Load<AudioClip>("Sound/stage04");
        audioResult = Resources.Load<AudioClip>("Sound/click");

        audioMenu = Resources.Load<AudioClip>("Sound/stage03");
        audioDunk = Resources.Load<AudioClip>("Sound/dunk");
        audioFreeGift = Resources.Load<AudioClip>("Sound/free_gift");
        audioGetCh = Resources.Load<AudioClip>("Sound/get_item");

        audioLastCount = Resources.Load<AudioClip>("Sound/get_coin");
        audioZeroCount = Resources.Load<AudioClip>("Sound/sport-buzzer-arena");

        // The menu loop keeps playing from here until PlayStageSound stops it through this key.
        menuSoundKey = Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayLoop(audioMenu, 0.5f, 0.0f);
        // The saved mute option is applied to the sound player, and the menu's sound-off control
        // is set to match it.
        Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.Mute = Talmeria.Up.Singleton<FileOption>.Instance.isMute;
        Talmeria.Up.Singleton<MenuUIManager>.Instance.SoundOffActive(Talmeria.Up.Singleton<FileOption>.Instance.isMute);
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background. The handler only acts in
    /// scenes whose name contains "Game".
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && Application.loadedLevelName.Contains("Game"))
        {
            // A Match is abandoned rather than paused: the Photon connection is dropped and the
            // Menu scene is loaded.
            if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
            {
                Talmeria.Up.Singleton<PhotonManager>.Instance.DisConnect();
                Application.LoadLevel("Menu");
            }
            else
            {
                // Pause toggles between paused and resuming, so it is only called when the game is
                // not already paused. It is also skipped when no round is in play, such as on an
                // end panel.
                if (!IsPause() && IsGamePlay())
                {
                    Pause();
                }
            }
        }
    }

    /// <summary>
    /// Steps run in this order each frame: resume countdown, scroll-sound gate, then the per-mode
    /// logic. The mode step is skipped until DataManager exists, and GameMode.None matches no case,
    /// so nothing runs for it.
    /// </summary>
    void Update()
    {
        if (!CanCountDown)
        {
            PauseCountDown();
        }

        if (!CanAudioScrollPlay)
        {
            // A value of 0 means no deadline is set, so the gate stays shut. For example, with
            // audioScrollPlayTime at 5.0 the gate stays shut at a real time of 4.2 and opens on
            // the first frame after 5.0.
            if (audioScrollPlayTime != 0.0f && audioScrollPlayTime - RealTime.time < 0.0f)
            {
                CanAudioScrollPlay = true;
            }
        }

        if (!Talmeria.Up.Singleton<DataManager>.CheckInstance())
        {
            return;
        }

        switch (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode()){
            case GameMode.Challenge:
                ChallengeProcess();
                break;
            case GameMode.TimeAttack:
                TimeAttackProcess();
                break;
            case GameMode.Match:
                MatchProcess();
                break;
        }
    }

    /// <summary>
    /// Clears the pause flags so the new round starts unpaused with no countdown pending, marks
    /// play as active and hides every ball. Only after that does it record the mode, which decides
    /// what Update dispatches to.
    /// </summary>
    public void InGame(GameMode mode)
    {
        CanPause = true;
        CanCountDown = true;

        bGamePlay = true;
        Talmeria.Up.Singleton<BallManager>.Instance.AllDisable();
        Talmeria.Up.Singleton<DataManager>.Instance.SetMode(mode);
    }

    /// <summary>
    /// The deadline uses scaled Time.time. For example, at Time.time 30 with a PlayTime of 60,
    /// currentPlayTime becomes 90. Switching the state to Play lets TimeAttackProcess start its
    /// per-second countdown.
    /// </summary>
    public void TimeAttackPlay()
    {
        Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.currentPlayTime = Time.time + Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.PlayTime;
        Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state = TimeAttackState.Play;
    }

    /// <summary>
    /// Fills the Challenge end panel with this round's goal points and the saved best score, then
    /// shows it.
    /// </summary>
    public void ChallengeGameEnd()
    {
        bGamePlay = false;

        Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.lbEndScoreText.text = Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint().ToString();
        Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.lbEndBestScoreText.text = Talmeria.Up.Singleton<FileGameData>.Instance.challengeBestScore.ToString();
            
        Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.lbEndScoreText.ProcessText();
        Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.lbEndBestScoreText.ProcessText();

        Talmeria.Up.Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);

        // With play false, IsEndWindowOpen reports true for Challenge mode.
        Talmeria.Up.Singleton<DataManager>.Instance.challengeData.play = false;
    }

    public void LastShot()
    {
        // TimeAttackProcess calls this on each Play frame once the rounded remaining time reaches
        // zero or less.
        Talmeria.Up.Singleton<DataManager>.Instance.SetLastShot();
    }

    public void LastShotEndWait()
    {
        Talmeria.Up.Singleton<DataManager>.Instance.SetLastShotEndWait();
    }

    /// <summary>
    /// Closes a Time Attack round: it clears the play flag, lets DataManager end the round, hides
    /// the play balls, shows the character's ball animation and opens the end panel.
    /// </summary>
    public void EndWindowOpen()
    {
        bGamePlay = false;

        Talmeria.Up.Singleton<DataManager>.Instance.TimeAttackEnd();

        Talmeria.Up.Singleton<BallManager>.Instance.AllDisable();
        Talmeria.Up.Singleton<ChaManager>.Instance.AniBallActive(true);

        Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(true);
    }

    /// <summary>
    /// Adds DataManager.AddCoin to the saved coins, doubled while the coin buff is active; for
    /// example, an AddCoin of 3 credits 6 under the buff. Nothing is credited when the mode is
    /// None. In Match mode the same amount is also tallied in matchData.addCoin. The total is saved
    /// before the event fires, so handlers see the persisted value.
    /// </summary>
    public void UpdateCoin()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.None)
            return;

        int addCoin = Talmeria.Up.Singleton<DataManager>.Instance.AddCoin;
        if (Talmeria.Up.Singleton<FileGameData>.Instance.coinIncreaseBuff == true)
            addCoin = Talmeria.Up.Singleton<DataManager>.Instance.AddCoin*2;

        Talmeria.Up.Singleton<FileGameData>.Instance.coin += addCoin;
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.addCoin += addCoin;
        Talmeria.Up.Singleton<FileGameData>.Instance.Save();

        coinUpdateEvent(Talmeria.Up.Singleton<FileGameData>.Instance.coin);
    }

    /// <summary>
    /// Adds the given amount as-is, without the buff doubling or the None-mode check that the other
    /// overload has. Match mode still tallies it in matchData.addCoin, and the total is saved
    /// before the event fires.
    /// </summary>
    public void UpdateCoin(int coin)
    {
        Talmeria.Up.Singleton<FileGameData>.Instance.coin += coin;
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.addCoin += coin;
        Talmeria.Up.Singleton<FileGameData>.Instance.Save();

        coinUpdateEvent(Talmeria.Up.Singleton<FileGameData>.Instance.coin);
    }

    /// <summary>
    /// Ignored when the mode is None. Otherwise DataManager scores the finish type and returns the
    /// new total, the best score is saved, and the goal sprite and score are redrawn.
    /// </summary>
    public void UpdateGoalPoint(BallFinishType type)
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.None)
            return;

        int score = Talmeria.Up.Singleton<DataManager>.Instance.UpdateGoalPoint(type);

        // This runs after every scored goal, whatever the mode.
        Talmeria.Up.Singleton<DataManager>.Instance.ChallengeBestScoreSave();

        Talmeria.Up.Singleton<GameUIManager>.Instance.GoalSpriteDraw(type);
        Talmeria.Up.Singleton<GameUIManager>.Instance.ScoreDraw(score);
    }

    /// <summary>
    /// This helper and the three below it return true only when the mode is TimeAttack and
    /// timeAttackData.state equals the state each one is named for.
    /// </summary>
    public bool IsTimeAttackReady()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state == TimeAttackState.Ready)
            return true;
        else
            return false;
    }

    public bool IsTimeAttackPlay()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state == TimeAttackState.Play)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Reads matchData.state without checking the current mode.
    /// </summary>
    public MatchState GetMatchState()
    {
        return Talmeria.Up.Singleton<DataManager>.Instance.matchData.state;
    }

    public bool IsLastShot()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state == TimeAttackState.LastShot)
            return true;
        else
            return false;
    }

    public bool IsLastShotEndWait()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state == TimeAttackState.LastShotEndWait)
            return true;
        else
            return false;
    }
  
    /// <summary>
    /// Each mode has its own end condition: Challenge ends when play is false, TimeAttack when the
    /// state is End, and Match when the state is End. Mode None always returns false.
    /// </summary>
    public bool IsEndWindowOpen()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
        {
            if (Talmeria.Up.Singleton<DataManager>.Instance.challengeData.play == false)
                return true;
        }
        else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
        {
            if (Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.state == TimeAttackState.End)
                return true;
        }
        else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            if (Talmeria.Up.Singleton<DataManager>.Instance.matchData.state == MatchState.End)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The selected object's name serves as the ball id. The Play button is enabled only when that
    /// name is in ownBallList.
    /// </summary>
    public void OnBallSelectCallBack(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.Log("gameObject == null");
            return;
        }

        // Playing the scroll sound closes the gate for one real-time second. For example, a
        // selection at 10.0 sets the next allowed time to 11.0, and Update reopens the gate only
        // after that.
        if (CanAudioScrollPlay)
        {
            audioScrollPlayTime = RealTime.time + 1.0f;
            CanAudioScrollPlay = false;

            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(this.audioScroll, 1.0f);
        }

        Talmeria.Up.Singleton<DataManager>.Instance.bBallSelectSave = true;

        if (!Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains(gameObject.name))
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.BallPlayButtonActive(false, gameObject.name);
        }
        else
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.BallPlayButtonActive(true, gameObject.name);
        }
    }

 
    /// <summary>
    /// Rebuilds the icons for the balls this background needs, then leaves exactly one of three
    /// buttons visible: the lock count, Play or Open.
    /// </summary>
    public void OnBackgroundSelectCallBack(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.Log("OnBackgroundSelectCallBack gameObject == null");
            return;
        }

        if (CanAudioScrollPlay)
        {
            audioScrollPlayTime = RealTime.time + 1.0f;
            CanAudioScrollPlay = false;

            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(this.audioScroll, 1.0f);
        }

        if (Talmeria.Up.Singleton<DataManager>.Instance.bBackgroundSelectSave)
        {
            BackgroundItem background = Talmeria.Up.Singleton<MenuUIManager>.Instance.GetBackgroundItem(gameObject.name);
            if (background != null)
            {
            }
        }

        int ownCount = 0;
        int needCount = 0;

        Talmeria.Up.Singleton<DataManager>.Instance.bBackgroundSelectSave = true;

        
        // ownCount counts the required balls owned and needCount the number required. If both
        // are 0, because the table has no data or an empty list, the background counts as unlocked.
        BackgroundTableData.Data info = Talmeria.Up.Singleton<BackgroundTableData>.Instance.GetData(gameObject.name);
        if (info != null)
        {
            // The old icons are destroyed before the rebuild, so icons from a previously selected
            // background do not pile up.
            NGUITools.DestroyChildren(Talmeria.Up.Singleton<MenuUIManager>.Instance.GetNeedBallObj().transform);
            for (int i = 0; i < info.NEEDBALL.Count; ++i)
            {
                bool bOwn = Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains(info.NEEDBALL[i]);

                if (bOwn)
                {
                    ++ownCount;
                }

                needCount = info.NEEDBALL.Count;
                Talmeria.Up.Singleton<MenuUIManager>.Instance.NeedBallCreate(info.NEEDBALL[i], i, info.NEEDBALL.Count, bOwn);
            }
        }
        
        
        // All three buttons are hidden first, so that only the branch chosen below shows one.
        Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundPlayBTActive(false);
        Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundOpenBTActive(false);
        Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundLockCountBTActive(false, ownCount, needCount);


       
        // Missing required balls take precedence over ownership. For example, owning 2 of 3
        // required balls shows the lock button with 2 and 3. When all required balls are owned,
        // the Play button shows if the background is owned, and the Open button shows otherwise.
        if (ownCount != needCount)
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundLockCountBTActive(true, ownCount, needCount);
        }
        else if (Talmeria.Up.Singleton<FileGameData>.Instance.ownBackgroundList.Contains(gameObject.name))
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundPlayBTActive(true);
        }
        else
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.BackgroundOpenBTActive(true);
        }
        
        
    }

    /// <summary>
    /// Enables the Play button only when the selected name is in ownCharacterList.
    /// </summary>
    public void OnCharacterSelectCallBack(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.Log("gameObject == null");
            return;
        }

        if (CanAudioScrollPlay)
        {
            audioScrollPlayTime = RealTime.time + 1.0f;
            CanAudioScrollPlay = false;

            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(this.audioScroll, 1.0f);
        }

        Talmeria.Up.Singleton<DataManager>.Instance.bCharacterSelectSave = true;

        if (!Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Contains(gameObject.name))
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.CharacterPlayButtonActive(false);
        }
        else
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.CharacterPlayButtonActive(true);
        }
    }

    /// <summary>
    /// A name missing from ownSkillCount leaves both buttons as they are. A count above 0 shows
    /// Play and hides Buy; a count of 0 or less does the reverse.
    /// </summary>
    public void OnSkillCharacterSelectCallBack(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.Log("gameObject == null");
            return;
        }

        if (CanAudioScrollPlay)
        {
            audioScrollPlayTime = RealTime.time + 1.0f;
            CanAudioScrollPlay = false;

            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(this.audioScroll, 1.0f);
        }

        if(Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount.ContainsKey(gameObject.name))
        {
            if (Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount[gameObject.name] > 0){
                Talmeria.Up.Singleton<MenuUIManager>.Instance.SkillCharacterPlayButtonActive(true);
                Talmeria.Up.Singleton<MenuUIManager>.Instance.SkillCharacterBuyButtonActive(false, gameObject.name);
            }
            else
            {
                Talmeria.Up.Singleton<MenuUIManager>.Instance.SkillCharacterPlayButtonActive(false);
                Talmeria.Up.Singleton<MenuUIManager>.Instance.SkillCharacterBuyButtonActive(true, gameObject.name);
            }
        }
    }

    /// <summary>
    /// The coroutine is started by its string name so that CollectionTweenStop can stop it with the
    /// matching StopCoroutine(string) call.
    /// </summary>
    public void CollectionTweenPlay()
    {
        StartCoroutine("TweenPlay");
    }

    /// <summary>
    /// Puts the seven tweened objects back at their from positions and starts them 0.1 seconds
    /// apart, so the last one starts 0.6 seconds after the first. WaitForSeconds uses scaled time,
    /// so the stagger halts while Time.timeScale is 0.
    /// </summary>
    IEnumerator TweenPlay()
    {
        TweenPosition tweenH1 = Talmeria.Up.Singleton<GameUIManager>.Instance.H1Obj.GetComponent<TweenPosition>();
        TweenPosition tweenI = Talmeria.Up.Singleton<GameUIManager>.Instance.IObj.GetComponent<TweenPosition>();
        TweenPosition tweenG = Talmeria.Up.Singleton<GameUIManager>.Instance.GObj.GetComponent<TweenPosition>();
        TweenPosition tweenH2 = Talmeria.Up.Singleton<GameUIManager>.Instance.H2Obj.GetComponent<TweenPosition>();
        TweenPosition tweenA = Talmeria.Up.Singleton<GameUIManager>.Instance.AObj.GetComponent<TweenPosition>();
        TweenPosition tweenR = Talmeria.Up.Singleton<GameUIManager>.Instance.RObj.GetComponent<TweenPosition>();
        TweenPosition tweenC = Talmeria.Up.Singleton<GameUIManager>.Instance.CObj.GetComponent<TweenPosition>();

        // The tweens are disabled first so that any tween still running cannot move an object
        // after it has been reset.
        tweenH1.enabled = false;
        tweenI.enabled = false;
        tweenG.enabled = false;
        tweenH2.enabled = false;
        tweenA.enabled = false;
        tweenR.enabled = false;
        tweenC.enabled = false;

        tweenH1.tweenFactor = 0;
        tweenI.tweenFactor = 0;
        tweenG.tweenFactor = 0;
        tweenH2.tweenFactor = 0;
        tweenA.tweenFactor = 0;
        tweenR.tweenFactor = 0;
        tweenC.tweenFactor = 0;

        Talmeria.Up.Singleton<GameUIManager>.Instance.H1Obj.transform.position = tweenH1.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.IObj.transform.position = tweenI.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.GObj.transform.position = tweenG.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.H2Obj.transform.position = tweenH2.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.AObj.transform.position = tweenA.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.RObj.transform.position = tweenR.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.CObj.transform.position = tweenC.from;

        tweenH1.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenI.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenG.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenH2.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenA.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenR.PlayForward();
        yield return new WaitForSeconds(0.1f);

        tweenC.PlayForward();
    }

    /// <summary>
    /// The coroutine is stopped first so that none of its pending PlayForward calls fire after the
    /// reset below.
    /// </summary>
    public void CollectionTweenStop()
    {
        StopCoroutine("TweenPlay");

        TweenPosition tweenH1 = Talmeria.Up.Singleton<GameUIManager>.Instance.H1Obj.GetComponent<TweenPosition>();
        TweenPosition tweenI = Talmeria.Up.Singleton<GameUIManager>.Instance.IObj.GetComponent<TweenPosition>();
        TweenPosition tweenG = Talmeria.Up.Singleton<GameUIManager>.Instance.GObj.GetComponent<TweenPosition>();
        TweenPosition tweenH2 = Talmeria.Up.Singleton<GameUIManager>.Instance.H2Obj.GetComponent<TweenPosition>();
        TweenPosition tweenA = Talmeria.Up.Singleton<GameUIManager>.Instance.AObj.GetComponent<TweenPosition>();
        TweenPosition tweenR = Talmeria.Up.Singleton<GameUIManager>.Instance.RObj.GetComponent<TweenPosition>();
        TweenPosition tweenC = Talmeria.Up.Singleton<GameUIManager>.Instance.CObj.GetComponent<TweenPosition>();

        tweenH1.enabled = false;
        tweenI.enabled = false;
        tweenG.enabled = false;
        tweenH2.enabled = false;
        tweenA.enabled = false;
        tweenR.enabled = false;
        tweenC.enabled = false;

        // Each tween is sent back to its start, its factor is set to 0 and its object is placed at
        // from, the same starting state TweenPlay sets up.
        tweenH1.ResetToBeginning();
        tweenI.ResetToBeginning();
        tweenG.ResetToBeginning();
        tweenH2.ResetToBeginning();
        tweenA.ResetToBeginning();
        tweenR.ResetToBeginning();
        tweenC.ResetToBeginning();

        tweenH1.tweenFactor = 0;
        tweenI.tweenFactor = 0;
        tweenG.tweenFactor = 0;
        tweenH2.tweenFactor = 0;
        tweenA.tweenFactor = 0;
        tweenR.tweenFactor = 0;
        tweenC.tweenFactor = 0;

        Talmeria.Up.Singleton<GameUIManager>.Instance.H1Obj.transform.position = tweenH1.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.IObj.transform.position = tweenI.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.GObj.transform.position = tweenG.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.H2Obj.transform.position = tweenH2.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.AObj.transform.position = tweenA.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.RObj.transform.position = tweenR.from;
        Talmeria.Up.Singleton<GameUIManager>.Instance.CObj.transform.position = tweenC.from;
    }

    /// <summary>
    /// Lights all seven dunk gauges, marks all seven keys as collected and turns dunk on. Match
    /// uses matchUI and matchData; every other mode uses challengeUI and challengeData.
    /// </summary>
    public void DunkCheat()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            for (int i=0; i<7; ++i)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.dunkGages[i].SetActive(true);
            }

            // Clear has to come first, because Dictionary.Add throws when a key is already
            // present.
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Clear();
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("H1", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("I", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("G", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("H2", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("A", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("R", true);
            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkCollectionDic.Add("C", true);

            Talmeria.Up.Singleton<DataManager>.Instance.matchData.dunkActive = true;
        }
        else
        {
            for (int i = 0; i < 7; ++i)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.dunkGages[i].SetActive(true);
            }

            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Clear();
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("H1", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("I", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("G", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("H2", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("A", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("R", true);
            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkCollectionDic.Add("C", true);

            Talmeria.Up.Singleton<DataManager>.Instance.challengeData.dunkActive = true;
        }
        // Applies to every mode, after either branch.
        Talmeria.Up.Singleton<DataManager>.Instance.CanUseSkillCount = 99;
    }
    
    /// <summary>
    /// Works as a toggle. In Match, each call freezes or unfreezes right away and stops or restarts
    /// the stage music. In other modes a call freezes right away, but the next call starts a
    /// real-time countdown, and PauseCountDown resumes play once it runs out.
    /// </summary>
    public void Pause()
    {
        if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            if (CanPause)
            {
                Time.timeScale = 0.0f;
                CanPause = false;
                Talmeria.Up.Singleton<GameUIManager>.Instance.MatchPauseUIActive(true);

                Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.StopLoop(stageSoundKey, 0.0f);
            }
            else
            {
                Time.timeScale = 1.0f;
                CanPause = true;
                Talmeria.Up.Singleton<GameUIManager>.Instance.MatchPauseUIActive(false);

                PlayStageSound();
            }
        }
        else
        {
            if (CanPause)
            {
                Time.timeScale = 0.0f;
                CanPause = false;
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseActive(true, false);

                Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.StopLoop(stageSoundKey, 0.0f);
            }
            else
            {
                // Only starts a countdown when none is running, so taps during the countdown are
                // ignored.
                if (CanCountDown)
                {
                    Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioClick, 1.0f);

                    CanCountDown = false;
                    CanCountDown2 = true;
                    CanCountDown1 = true;
                    // RealTime.time is used because Time.timeScale is 0 here, so scaled time would
                    // never advance. With a start of 10.0 the deadline is 12.0: "2" shows while
                    // more than 1s is left, "1" shows at 1s or less, and play resumes once it is
                    // past 12.0.
                    countDownTime = RealTime.time + 2.0f;
                }
            }
        }
    }

    /// <summary>
    /// Looks only at the global Time.timeScale, so anything else that sets it to 0 also counts as
    /// paused here.
    /// </summary>
    public bool IsPause()
    {
        if(Time.timeScale == 0.0f)
            return true;

        return false;
    }

    /// <summary>
    /// Runs each frame in Challenge mode. While the end panel is visible it updates the next-gift
    /// timer and the buddy-skill ad button; the prize bar is refreshed outside that check.
    /// </summary>
    void ChallengeProcess()
    {
        if (null != Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.pnEndObj && Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.pnEndObj.activeSelf)
        {
            System.TimeSpan time = Talmeria.Up.Singleton<FileGameData>.Instance.GetNextGiftRemainTime();
            if (time.TotalSeconds > 0)
            {
                // Seconds are zero-padded and minutes are not, so 2 minutes 7 seconds shows "NEXT
                // GIFT IN 2:07" and 2 minutes 15 seconds shows "2:15". Only the Minutes and
                // Seconds components are shown, so whole hours do not appear.
                if (time.Seconds < 10)
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.EndNextGiftTime = "NEXT GIFT IN " + time.Minutes + ":0" + time.Seconds;
                }
                else
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.EndNextGiftTime = "NEXT GIFT IN " + time.Minutes + ":" + time.Seconds;
                }
            }
            else
            {
                // The activeSelf check makes the swap from the timer bar to the ready-gift bar
                // happen once rather than on every frame.
                if(Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndNextGiftTimeBar.activeSelf)
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndNextGiftTimeBar.SetActive(false);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndNextGiftBar.SetActive(true);
                }
            }

            // The dictionary indexer throws if either key is absent, so both keys must already
            // exist. The ad button shows only when both skill counts are used up and either a
            // rewarded video is available or the "addBuddySkill" ad is ready on a supported
            // platform.
            if (Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_male"] <= 0 && Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_female"] <= 0)
            {
                if (Supersonic.Agent.isRewardedVideoAvailable() || (Talmeria.Up.Singleton<UnityAdsManager>.Instance.IsReady("addBuddySkill") && Talmeria.Up.Singleton<UnityAdsManager>.Instance.IsSupported()))
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.buddySkillAds.SetActive(true);
                }
                else
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.buddySkillAds.SetActive(false);
                }
            }
            else
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.buddySkillAds.SetActive(false);
            }
        }

        if (null != Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndPrizeBar)
        {
            // The prize bar visibility is refreshed every frame from the current coin total, using
            // the prize box's price as the threshold.
            if (Talmeria.Up.Singleton<FileGameData>.Instance.coin >= GameUIManager.PrizeCoin)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndPrizeBar.SetActive(true);
            }
            else
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.challengeUI.spEndPrizeBar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does the same end-panel upkeep as ChallengeProcess, using the Time Attack fields on
    /// GameUIManager. Beyond that it only counts down while the state is Play.
    /// </summary>
    void TimeAttackProcess()
    {
        
        // The implicit bool conversion of a Unity object is false for both null and destroyed
        // objects.
        if (Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndPrizeBar)
        {
            if (Talmeria.Up.Singleton<FileGameData>.Instance.coin >= GameUIManager.PrizeCoin)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndPrizeBar.SetActive(true);
            }
            else
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndPrizeBar.SetActive(false);
            }
        }
        
        if (Talmeria.Up.Singleton<GameUIManager>.Instance.pnTimeAttackEndObj && Talmeria.Up.Singleton<GameUIManager>.Instance.pnTimeAttackEndObj.activeSelf)
        {
            System.TimeSpan time = Talmeria.Up.Singleton<FileGameData>.Instance.GetNextGiftRemainTime();
            if (time.TotalSeconds > 0)
            {
                if (time.Seconds < 10)
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndNextGiftTime = "NEXT GIFT IN " + time.Minutes + ":0" + time.Seconds;
                }
                else
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndNextGiftTime = "NEXT GIFT IN " + time.Minutes + ":" + time.Seconds;
                }
            }
            else
            {
                if(Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndNextGiftTimeBar.activeSelf)
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndNextGiftTimeBar.SetActive(false);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.spTimeAttackEndNextGiftBar.SetActive(true);
                }
            }

            if (Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_male"] <= 0 && Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_female"] <= 0)
            {
                if (Supersonic.Agent.isRewardedVideoAvailable() || (Talmeria.Up.Singleton<UnityAdsManager>.Instance.IsReady("addBuddySkill") && Talmeria.Up.Singleton<UnityAdsManager>.Instance.IsSupported()))
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndbuddySkillAds.SetActive(true);
                }
                else
                {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndbuddySkillAds.SetActive(false);
                }
            }
            else
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackEndbuddySkillAds.SetActive(false);
            }
        }

        if (!Talmeria.Up.Singleton<GamePlayManager>.Instance.IsTimeAttackPlay())
            return;

        // If the remaining time is fractional, Convert.ToInt32 rounds to the nearest integer with
        // halves going to even, so 4.6 gives 5 and 4.5 gives 4.
        int remainSecond = System.Convert.ToInt32(Talmeria.Up.Singleton<DataManager>.Instance.TimeAttackPlayRemainTime());
        // A rounded value holds for many frames, so each flag is cleared on its first beep; this
        // gives one beep for each of 5, 4, 3, 2 and 1.
        if (remainSecond == 5 && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound5)
        {
            Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound5 = false;
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
        }
        else if (remainSecond == 4 && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound4)
        {
            Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound4 = false;
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
        }
        else if (remainSecond == 3 && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound3)
        {
            Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound3 = false;
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
        }
        else if (remainSecond == 2 && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound2)
        {
            Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound2 = false;
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
        }
        else if (remainSecond == 1 && Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound1)
        {
            Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.CanCountDownSound1 = false;
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
        }

        // LastShot is requested on every Play frame whose rounded remaining time is zero or less;
        // this block stops running once the state leaves Play.
        Talmeria.Up.Singleton<GameUIManager>.Instance.TimeAttackTimeText = remainSecond.ToString();

        if (remainSecond <= 0)
        {
            Talmeria.Up.Singleton<GamePlayManager>.Instance.LastShot();
        }
    }

    /// <summary>
    /// Runs each frame in Match mode. It fills in the opponent nickname once, refreshes the
    /// opponent score, and then steps through the match states: StartCount counts down 3, 2, 1,
    /// Play shows the timer, and LastCount counts 3, 2, 1, 0 before LastCount(0) ends the match.
    /// </summary>
    void MatchProcess()
    {
        
        // The nickname is copied only while the label is empty and the data has a value, so it is
        // set once, when the opponent info arrives.
        if(string.IsNullOrEmpty(Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.TargetNicknameText) && !string.IsNullOrEmpty(Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Nickname))
        {
            Debug.Log("MatchProcess1 : " + Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Nickname);
            Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.TargetNicknameText = Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Nickname;
            Debug.Log("MatchProcess2 : " + Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.TargetNicknameText);
        }
        
        Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.TargetScoreText = Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Score.ToString();
        

        switch (Talmeria.Up.Singleton<GamePlayManager>.Instance.GetMatchState())
        {
            case MatchState.Ready:
                break;
            case MatchState.StartCount:
                int startSecond = System.Convert.ToInt32(Talmeria.Up.Singleton<DataManager>.Instance.MatchRemainTime());
                if (startSecond == 3 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount3)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount3 = false;
                    
                    Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(true);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDown(3);
                }
                else if (startSecond == 2 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount2)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount2 = false;
                    Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(true);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDown(2);
                }
                else if (startSecond == 1 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount1)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount1 = false;
                    Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(true);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDown(1);
                }
                else if (startSecond == 0 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount0)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanStartCount0 = false;
                    // The play deadline is wall-clock time, so it keeps running while
                    // Time.timeScale is 0.
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.currentPlayTime = System.DateTime.Now.AddSeconds(Talmeria.Up.Singleton<DataManager>.Instance.matchData.PlayTime);
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.state = MatchState.Play;
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(false);
                }
                break;
            case MatchState.Play:
                int time = System.Convert.ToInt32(Talmeria.Up.Singleton<DataManager>.Instance.MatchRemainTime());
                Talmeria.Up.Singleton<GameUIManager>.Instance.matchUI.MatchTimeText = time.ToString();

                // Once play time runs out, the match gets a short extra count in LastCount state
                // rather than ending right away.
                if (time <= 0)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.state = MatchState.LastCount;
                    Talmeria.Up.Singleton<DataManager>.Instance.SetMatchTime(4); // 4s
                }
                break;
            case MatchState.LastCount:
                int remainSecond = System.Convert.ToInt32(Talmeria.Up.Singleton<DataManager>.Instance.MatchRemainTime());
                // As in the start count, each flag lets its second's beep and digit happen once
                // even though the rounded value holds across many frames.
                if (remainSecond == 3 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount3)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount3 = false;
                    LastCount(3);
                }
                else if (remainSecond == 2 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount2)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount2 = false;
                    LastCount(2);
                }
                else if (remainSecond == 1 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount1)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount1 = false;
                    LastCount(1);
                }
                else if (remainSecond == 0 && Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount0)
                {
                    Talmeria.Up.Singleton<DataManager>.Instance.matchData.CanLastCount0 = false;
                    LastCount(0);
                }
                break;
            case MatchState.End:
                break;
        }
    }

    /// <summary>
    /// 0 ends the match on a score comparison, -1 ends it as result 0 without comparing scores, and
    /// any other value beeps and shows that digit. Both end branches check for End first, so the
    /// result is reported and the end UI shown only once.
    /// </summary>
    public void LastCount(int remainSecond)
    {
        if (remainSecond == 0)
        {
            // The buzzer plays on every call with 0, even if the match has already ended.
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioZeroCount, 2.0f);

            if (Talmeria.Up.Singleton<DataManager>.Instance.matchData.state != MatchState.End)
            {
                bGamePlay = false;

                Talmeria.Up.Singleton<DataManager>.Instance.matchData.state = MatchState.End;
                Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(false);
                Talmeria.Up.Singleton<GameUIManager>.Instance.SetMatchEndInfo();
                // Own goal points above the opponent's send rank 1 and show result 0. Fewer points
                // send rank 0 and show result 1. A tie sends rank 0 and shows result 2.
                if (Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint() > Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Score)
                {
                    Talmeria.Up.Singleton<HttpManager>.Instance.SetRankSend(1);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchEndUIActive(true, 0);
                }
                else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint() < Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Score)
                {
                    Talmeria.Up.Singleton<HttpManager>.Instance.SetRankSend(0);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchEndUIActive(true, 1);
                }
                else
                {
                    Talmeria.Up.Singleton<HttpManager>.Instance.SetRankSend(0);
                    Talmeria.Up.Singleton<GameUIManager>.Instance.MatchEndUIActive(true, 2);
                }
            }
        }
        else if (remainSecond == -1)
        {
            Debug.Log("MatchEnd : " + Talmeria.Up.Singleton<DataManager>.Instance.matchData.state);

            if (Talmeria.Up.Singleton<DataManager>.Instance.matchData.state != MatchState.End)
            {
                bGamePlay = false;

                Talmeria.Up.Singleton<HttpManager>.Instance.SetRankSend(1);

                Talmeria.Up.Singleton<DataManager>.Instance.matchData.state = MatchState.End;
                Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(false);
                Talmeria.Up.Singleton<GameUIManager>.Instance.SetMatchEndInfo();
                Talmeria.Up.Singleton<GameUIManager>.Instance.MatchEndUIActive(true, 0);
            }
        }
        else
        {
            Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioLastCount, 1.0f);
            Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDownActive(true);
            Talmeria.Up.Singleton<GameUIManager>.Instance.MatchCountDown(remainSecond);
        }
    }
     
    void PauseCountDown()
    {
        // Stage one handles the "2" once, stage two waits for the "1", and stage three waits until
        // the deadline has passed.
        if (CanCountDown2)
        {
            // A first frame that arrives with 1s or less left (the app was in the background)
            // skips the "2" and goes on to the "1".
            if (countDownTime - RealTime.time > 1.0f)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseActive(false, true);
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseCountDown("2");
            }
            CanCountDown2 = false;
        }
        else if (CanCountDown1)
        {
            if (countDownTime - RealTime.time <= 1.0f)
            {
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseActive(false, true);
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseCountDown("1");
               
                CanCountDown1 = false;
            }
        }
        else
        {
            // Once the deadline has passed, this undoes everything Pause did: the time scale, both
            // flags, the pause UI and the stage music.
            if (countDownTime - RealTime.time < 0.0f)
            {
                Time.timeScale = 1.0f;
                CanPause = true;
                CanCountDown = true;
                Talmeria.Up.Singleton<GameUIManager>.Instance.PauseActive(false, false);

                PlayStageSound();
            }
        }
    }

    /// <summary>
    /// A time of -1000 sets the deadline to 0, which Update treats as no deadline, so the scroll
    /// sound stays blocked until a later call. Any other value blocks it for that many real-time
    /// seconds; for example, 0.5 at a real time of 10.0 blocks it until just after 10.5.
    /// </summary>
    public void ScrollSoundDelay(float time)
    {

        if (time == -1000.0f)
        {
            audioScrollPlayTime = 0;
        }
        else
        {
            audioScrollPlayTime = RealTime.time + time;
        }
        CanAudioScrollPlay = false;
    }

    /// <summary>
    /// Stops the menu loop and starts the loop for the current background. A background name
    /// outside the four cases starts no loop and leaves stageSoundKey unchanged.
    /// </summary>
    public void PlayStageSound()
    {
        Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.StopLoop(Talmeria.Up.Singleton<GamePlayManager>.Instance.menuSoundKey, 0.0f);
        switch (Talmeria.Up.Singleton<FileGameData>.Instance.currentBackground)
        {
            case "background_001":
                stageSoundKey = Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayLoop(this.audioStage01, 0.5f, 0.0f);
                break;
            case "background_002":
                stageSoundKey = Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayLoop(this.audioStage02, 0.5f, 0.0f);
                break;
            case "background_003":
                stageSoundKey = Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayLoop(this.audioStage03, 0.5f, 0.0f);
                break;
            case "background_004":
                stageSoundKey = Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayLoop(this.audioStage04, 0.5f, 0.0f);
                break;
        }       
    }

    public bool IsGamePlay()
    {
        return bGamePlay;
    }

    /// <summary>
    /// Closes the ad popups and grants a five-minute buff chosen by buffType: "coin" sets the coin
    /// buff that UpdateCoin doubles, and any other value sets the wind buff and an achievement. The
    /// data is then saved.
    /// </summary>
    public void AddBuff()
    {

        Talmeria.Up.Singleton<MenuUIManager>.Instance.AdsPopupAllActive(false);
        Talmeria.Up.Singleton<MenuUIManager>.Instance.AdsPopupCoinActive(false);
        Talmeria.Up.Singleton<MenuUIManager>.Instance.AdsPopupWindActive(false);

        if (string.Compare(this.buffType, "coin") == 0)
        {
            Talmeria.Up.Singleton<FileGameData>.Instance.coinIncreaseBuffTime = System.DateTime.Now.AddMinutes(5);
            Talmeria.Up.Singleton<FileGameData>.Instance.coinIncreaseBuff = true;
            Talmeria.Up.Singleton<MenuUIManager>.Instance.GetCoinBuffActive(true);
        }
        else
        {

            Talmeria.Up.Singleton<FileGameData>.Instance.windBreakBuffTime = System.DateTime.Now.AddMinutes(5);
            Talmeria.Up.Singleton<FileGameData>.Instance.windBreakBuff = true;
            Talmeria.Up.Singleton<MenuUIManager>.Instance.GetWindBuffActive(true);
            Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        }

        Talmeria.Up.Singleton<FileGameData>.Instance.Save();
    }

    /// <summary>
    /// Sets the chosen character's skill count to exactly 2, replacing any earlier count, makes
    /// that character the selected skill character, shows the matching reply popup and saves.
    /// </summary>
    public void AddBuddySkill()
    {

        Talmeria.Up.Singleton<GameUIManager>.Instance.BuddySkillAdsPopupActive(false);
        
        if (buddySkillAdsRewardMan)
        {
            
            Talmeria.Up.Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsManPopupActive(true);
            Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_male"] = 2;
            Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha = "center_male";
            Talmeria.Up.Singleton<FileGameData>.Instance.Save();
        }
        else
        {
            Talmeria.Up.Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsWomanPopupActive(true);
            Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount["center_female"] = 2;
            Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha = "center_female";
            Talmeria.Up.Singleton<FileGameData>.Instance.Save();
        }
    }
}
