/*
 * Turns UI button presses into calls on shared singleton managers for menu navigation, starting
 * and leaving game modes, prize and gift boxes, ads, options, tutorials and sign-in. Most handlers
 * first request the click sound, then switch panels on and off through MenuUIManager or
 * GameUIManager. Choices the player confirms are written to FileGameData or FileOption and saved
 * at once. The one piece of state kept here, randomObjName, links the two prize steps. A random
 * box reveal must run before OnPrizeBallSelect or OnPrizeCharacterSelect, because those methods
 * store whatever name the reveal left behind.
 */
using UnityEngine;
using System.Collections;
using Talmeria.Up;

public class ButtonEventManager : MonoBehaviour {

    /// <summary>
    /// Number of skill uses granted when a skill character is bought; it is also shown as the
    /// maximum count on that character's item.
    /// </summary>
    private const int SkillDefaultCount = 10;
    /// <summary>
    /// Coin threshold that SkillCharacterBuyGold checks to choose between the buy popup and the
    /// not-enough-gold popup; the actual purchase compares against the table's COST_COIN instead.
    /// </summary>
    private const int SkillCharacterBuyGold = 400;

    /// <summary>
    /// Name of the ball or character drawn by the last random box reveal; it stays null until a
    /// reveal finds table data, and the prize select methods save it as the current ball or
    /// character.
    /// </summary>
    private string randomObjName = null;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    #region Menu Button Event
    /// <summary>
    /// TimeAttack 게임 시작 버튼
    /// </summary>
	public void OnTimeAttackModeStartClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        // LoadLevelAsync returns immediately, so InGame and the stage sound start while the Game
        // scene is still loading.
        Application.LoadLevelAsync("Game");

        Singleton<GamePlayManager>.Instance.InGame(GameMode.TimeAttack);
        Singleton<GamePlayManager>.Instance.PlayStageSound();
    }

    /// <summary>
    /// Challenge 게임 시작 버튼
    /// </summary>
    public void OnChallengeModeStartClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Application.LoadLevelAsync("Game");

        Singleton<GamePlayManager>.Instance.InGame(GameMode.Challenge);
        Singleton<GamePlayManager>.Instance.PlayStageSound();
    }

    /// <summary>
    /// Match 게임 시작 버튼
    /// </summary>
    public void OnMatchModeStartClick() {
        // Without an HttpManager instance the button does nothing, not even the click sound, so
        // the nickname check below can never run against a missing manager.
        if (false == Singleton<HttpManager>.CheckInstance()) {
            return;
        }

        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        // 닉네임 설정 체크
        if( false == Singleton<HttpManager>.Instance.IsNickName() ) {
            Singleton<MenuUIManager>.Instance.SetNicknameActive(true);
            return;
        }

        // The searching panel is shown before AutoRandomMatch starts, and OnSearchingCancel is its
        // way back: it disconnects and hides the same panel.
        Singleton<MenuUIManager>.Instance.SearchingUserActive(true);
        Singleton<PhotonManager>.Instance.AutoRandomMatch();
    }

    /// <summary>
    /// Opens the ball carousel with the saved current ball centred; the list, slide and menu panels
    /// are set together so only one of them is visible.
    /// </summary>
    public void OnBallSlidePanelClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        Singleton<GamePlayManager>.Instance.ScrollSoundDelay(1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallListPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(true);
        // currentBall is the saved object name, which is also the key OnBallSlideSelect writes
        // back, so reopening the slide centres the last confirmed ball.
        Singleton<MenuUIManager>.Instance.BallCenterSelect(Singleton<FileGameData>.Instance.currentBall);
    }

    public void OnBallListPanelClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallListPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(false);
    }

    public void OnBallBackClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBallListPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(false);
    }

    public void OnCharacterPanelClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        Singleton<GamePlayManager>.Instance.ScrollSoundDelay(1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetCharacterPanelActive(true);
        Singleton<MenuUIManager>.Instance.CharacterCenterSelect(Singleton<FileGameData>.Instance.currentCharacter);
    }

    public void OnCharacterBackClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetCharacterPanelActive(false);
    }

    /// <summary>
    /// Returns from any customisation panel by showing the menu and hiding the background, ball
    /// slide, ball list and character panels.
    /// </summary>
    public void OnGoMenuClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBackgroundPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallListPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetCharacterPanelActive(false);
    }

    public void OnBackgroundPanelClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        Singleton<GamePlayManager>.Instance.ScrollSoundDelay(1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBackgroundPanelActive(true);
        Singleton<MenuUIManager>.Instance.BackgroundCenterSelect(Singleton<FileGameData>.Instance.currentBackground);
    }

    public void OnBackgroundBackClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBackgroundPanelActive(false);
    }

    /// <summary>
    /// A tap in the ball list switches to the slide view; targetObj may be null, in which case the
    /// slide opens without re-centring.
    /// </summary>
    public void OnBallListSelect(GameObject targetObj) {
        Singleton<MenuUIManager>.Instance.SetBallListPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(true);

        if (null != targetObj) {
            Singleton<MenuUIManager>.Instance.BallCenterSelect(targetObj);
        }
    }
    #endregion

    #region Result Button Event
    /// <summary>
    /// Leaves a finished game for the menu scene. End UI and character calls are guarded with
    /// CheckInstance because those managers may not exist at this point.
    /// </summary>
    public void OnGoMainMenu() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        // Time.timeScale is global and survives scene loads, so it is put back to 1 here so a
        // slowed or stopped game clock does not carry into the menu.
        Time.timeScale = 1;

        if (Singleton<GameUIManager>.CheckInstance()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(false);
        }

        if (Singleton<ChaManager>.CheckInstance()) {
            Singleton<ChaManager>.Instance.DribbleMotion();
        }

        // Only a Match game holds a network connection, so only that mode disconnects here.
        if (GameMode.Match == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<PhotonManager>.Instance.DisConnect();
        }

        // Clearing the opponent nickname stops a later screen from showing the previous opponent.
        Singleton<DataManager>.Instance.matchData.targetInfo.Nickname = string.Empty;

        Singleton<GamePlayManager>.Instance.ScrollSoundDelay(-1000f);
        // LoadLevel finishes at the end of the frame, so the sound calls below still run in this
        // frame: the stage loop is stopped and the menu loop's key is stored for a later StopLoop.
        Application.LoadLevel("Menu");
        Singleton<Sound>.Instance.StopLoop(Singleton<GamePlayManager>.Instance.stageSoundKey, 0);
        Singleton<GamePlayManager>.Instance.menuSoundKey = Singleton<Sound>.Instance.PlayLoop(Singleton<GamePlayManager>.Instance.audioMenu, 1, 0f);
    }

    /// <summary>
    /// Restarts Challenge or TimeAttack in the same scene: it hides that mode's end UI, sets the
    /// dribble motion, calls InGame and resets the mode's UI. In Match mode only the click sound
    /// plays.
    /// </summary>
    public void OnGameRePlay() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            if (Singleton<GameUIManager>.CheckInstance()) {
                Singleton<GameUIManager>.Instance.ChallengeEndUIActive(false);
            }

            if (Singleton<ChaManager>.CheckInstance()) {
                Singleton<ChaManager>.Instance.DribbleMotion();
            }

            Singleton<GamePlayManager>.Instance.InGame(GameMode.Challenge);
            Singleton<GameUIManager>.Instance.DunkWindDefault();

        } else if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            if (Singleton<GameUIManager>.CheckInstance()) {
                Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(false);
            }

            if (Singleton<ChaManager>.CheckInstance()) {
                Singleton<ChaManager>.Instance.DribbleMotion();
            }

            Singleton<GamePlayManager>.Instance.InGame(GameMode.TimeAttack);
            Singleton<GameUIManager>.Instance.TimeAttackUIDefault();
        } 
    }

    /// <summary>
    /// Swaps the visible box panel, then runs the reveal animation as a coroutine so this handler
    /// returns at once.
    /// </summary>
    public void OnRandomBoxSelect(GameObject disableObj, GameObject enableObj) {
        disableObj.SetActive(false);
        enableObj.SetActive(true);

        StartCoroutine(RandomBoxProcess(enableObj));
    }

    /// <summary>
    /// Chooses the branch by a substring of the panel's object name; a panel whose name has neither
    /// substring ends the coroutine without any animation or draw. Both branches wait 0.5 s before
    /// opening the lid, 1.5 s before the white flash and another 0.5 s before the draw, about 2.5 s
    /// in total.
    /// </summary>
    IEnumerator RandomBoxProcess(GameObject enableObj) {
        if (enableObj.name.Contains("BallRandomBoxPanel")) {
            // The white flash is reset and disabled first so it stays hidden while the box scales
            // in; only the third step plays it forward.
            Transform tWhiteSprite = Singleton<GameUIManager>.Instance.pnPrizeWhiteSpriteObj.transform.FindChild("WhiteSprite");
            TweenAlpha whiteAlpha = tWhiteSprite.GetComponent<TweenAlpha>();
            whiteAlpha.ResetToBeginning();
            whiteAlpha.enabled = false;

            Singleton<GameUIManager>.Instance.pnPrizeWhiteSpriteObj.SetActive(true);

            // Lookups use fixed child names; the cover, sprite and big box tweens are all rewound
            // so a second reveal replays from the start.
            Transform tBigBox = enableObj.transform.FindChild("BallRandomBox_Big");

            TweenPosition cover_BigBox = tBigBox.FindChild("Cover").GetComponent<TweenPosition>();
            cover_BigBox.ResetToBeginning();

            TweenAlpha bigBox_Sprite = tBigBox.FindChild("Sprite").GetComponent<TweenAlpha>();
            bigBox_Sprite.ResetToBeginning();

            TweenScale bigBox = tBigBox.GetComponent<TweenScale>();
            bigBox.ResetToBeginning();
            bigBox.PlayForward();

            Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioGetCh, 1f);

            Debug.Log("1");
            yield return new WaitForSeconds(0.5f);
            Debug.Log("2");
            cover_BigBox.PlayForward();
            bigBox_Sprite.PlayForward();

            Debug.Log("3");
            yield return new WaitForSeconds(1.5f);
            Debug.Log("4");
            whiteAlpha.PlayForward();

            Debug.Log("5");
            yield return new WaitForSeconds(0.5f);
            Debug.Log("6 End");
            // The draw runs only after the flash has played, so the result panel replaces the box
            // behind the white screen.
            OnBallRandomBoxSelect();

        } else if (enableObj.name.Contains("ChaRandomBoxPanel")) {
            // Same sequence as the ball branch, but it uses the character box child and ends with
            // a character draw.
            Transform tWhiteSprite = Singleton<GameUIManager>.Instance.pnPrizeWhiteSpriteObj.transform.FindChild("WhiteSprite");
            TweenAlpha whiteAlpha = tWhiteSprite.GetComponent<TweenAlpha>();
            whiteAlpha.ResetToBeginning();
            whiteAlpha.enabled = false;

            Singleton<GameUIManager>.Instance.pnPrizeWhiteSpriteObj.SetActive(true);

            Transform tBigBox = enableObj.transform.FindChild("ChaRandomBox_Big");

            TweenPosition cover_BigBox = tBigBox.FindChild("Cover").GetComponent<TweenPosition>();
            cover_BigBox.ResetToBeginning();

            TweenAlpha bigBox_Sprite = tBigBox.FindChild("Sprite").GetComponent<TweenAlpha>();
            bigBox_Sprite.ResetToBeginning();

            TweenScale bigBox = tBigBox.GetComponent<TweenScale>();
            bigBox.ResetToBeginning();
            bigBox.PlayForward();

            Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioGetCh, 1f);

            yield return new WaitForSeconds(0.5f);
            cover_BigBox.PlayForward();
            bigBox_Sprite.PlayForward();

            yield return new WaitForSeconds(1.5f);
            whiteAlpha.PlayForward();

            yield return new WaitForSeconds(0.5f);
            OnChaRandomBoxSelect();
        }
    }

    /// <summary>
    /// Hides the flash panel, swaps the box panel for the result panel, then draws a ball through
    /// the table's PROBABILITY weights via Util.RandomSwitch.
    /// </summary>
    public void OnBallRandomBoxSelect() {
        Debug.Log("OnBallRandomBoxSelect");

        Transform whiteSpritePanel = Singleton<GameUIManager>.Instance.pnBallRandomBoxObj.transform.parent.FindChild("WhiteSpritePanel");

        whiteSpritePanel.gameObject.SetActive(false);

        Singleton<GameUIManager>.Instance.pnBallRandomBoxObj.SetActive(false);
        Singleton<GameUIManager>.Instance.pnBallResultObj.SetActive(true);

        int point = Util.RandomSwitch(Singleton<BallTableData>.Instance.PROBABILITY);
        BallTableData.Data ballData = Singleton<BallTableData>.Instance.GetData(point);

        // If the drawn index has no row, the result UI is left unfilled and randomObjName keeps
        // its previous value.
        if (null != ballData) {
            Singleton<GameUIManager>.Instance.PrizeBallResult(ballData);
            randomObjName = ballData.FILENAME;
        }
    }

    /// <summary>
    /// Draws a character uniformly among the first OpenCount entries. Random.Range with int
    /// arguments excludes the upper bound, so an OpenCount of 5 gives 0 to 4, and an OpenCount of 0
    /// gives 0.
    /// </summary>
    public void OnChaRandomBoxSelect() {
        Debug.Log("OnChaRandomBoxSelect");

        Transform whiteSpritePanel = Singleton<GameUIManager>.Instance.pnChaRandomBoxObj.transform.parent.FindChild("WhiteSpritePanel");

        whiteSpritePanel.gameObject.SetActive(false);

        Singleton<GameUIManager>.Instance.pnChaRandomBoxObj.SetActive(false);
        Singleton<GameUIManager>.Instance.pnChaResultObj.SetActive(true);

        int point = Random.Range(0, Singleton<ChaTableData>.Instance.OpenCount());
        ChaTableData.Data chaData = Singleton<ChaTableData>.Instance.GetData(point);

        if (null != chaData) {
            Singleton<GameUIManager>.Instance.PrizeCharacterResult(chaData);
            randomObjName = chaData.FILENAME;
        }
    }

    /// <summary>
    /// Confirms the centred background: the centred child's object name becomes the saved key, and
    /// BackgroundLoad runs only after Save. If no centring component is returned, the panel still
    /// closes but nothing is stored.
    /// </summary>
    public void OnBackgroundSelect() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBackgroundPanelActive(false);

        UICenterOnChild uiCenterOn = Singleton<MenuUIManager>.Instance.GetBackgroundCenterOn;
        if (null != uiCenterOn) {
            Singleton<FileGameData>.Instance.currentBackground = uiCenterOn.centeredObject.name;
            Singleton<FileGameData>.Instance.Save();
            
            Singleton<MenuUIManager>.Instance.BackgroundLoad();
        }
    }

	/// <summary>
	/// Stores the centred character's object name as the current character; unlike the background,
	/// no reload is triggered here.
	/// </summary>
	public void OnCharacterSelect() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetCharacterPanelActive(false);

        UICenterOnChild uiCenterOn = Singleton<MenuUIManager>.Instance.GetCharacterCenterOn;
        if (null != uiCenterOn) {
            Singleton<FileGameData>.Instance.currentCharacter = uiCenterOn.centeredObject.name;
            Singleton<FileGameData>.Instance.Save();
        }
    }

    /// <summary>
    /// Stores the centred ball's object name as the current ball.
    /// </summary>
    public void OnBallSlideSelect() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetBallSlidePanelActive(false);

        UICenterOnChild uiCenterOn = Singleton<MenuUIManager>.Instance.GetBallSlideCenterOn;
        if (null != uiCenterOn) {
            Singleton<FileGameData>.Instance.currentBall = uiCenterOn.centeredObject.name;
            Singleton<FileGameData>.Instance.Save();
        }
    }

    /// <summary>
    /// Hides whichever end screen belongs to the current mode before showing the prize UI; in any
    /// other mode only the prize UI changes.
    /// </summary>
    public void OnPrizePanel() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(false);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(false);
        }

        Singleton<GameUIManager>.Instance.PrizeUIActive(true);
    }

    /// <summary>
    /// Saves the drawn ball, reloads the ball data and swaps the ball held by the character. The
    /// destroy must run before the attach so only the new ball stays attached.
    /// </summary>
    public void OnPrizeBallSelect() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Debug.Log("radom ball : " + randomObjName);
        Singleton<FileGameData>.Instance.currentBall = randomObjName;
        Singleton<FileGameData>.Instance.Save();

        Singleton<BallManager>.Instance.Load();

        Singleton<ChaManager>.Instance.BallDestroy();
        Singleton<ChaManager>.Instance.BallAttach();

        // Brings back the end screen hidden by OnPrizePanel; this pattern repeats in the other
        // prize and gift back handlers.
        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(true);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);
        } 

        Singleton<GameUIManager>.Instance.PrizeUIActive(false);
    }

    /// <summary>
    /// Saves the drawn character, restores the end screen and rebuilds the character through
    /// CharacterSetting after the save.
    /// </summary>
    public void OnPrizeCharacterSelect() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<FileGameData>.Instance.currentCharacter = randomObjName;
        Singleton<FileGameData>.Instance.Save();

        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(true);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);
        }

        Singleton<GameUIManager>.Instance.PrizeUIActive(false);
        Singleton<ChaManager>.Instance.CharacterSetting();
    }

    public void OnPrizeBack() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(true);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);
        } 

        Singleton<GameUIManager>.Instance.PrizeUIActive(false);
    }

    /// <summary>
    /// Goes back to the prize panel for another draw. OnPrizePanel requests its own click sound, so
    /// two click requests are made.
    /// </summary>
    public void OnPrizeReTry() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        OnPrizePanel();
    }

    public void OnFreeGiftBoxOpen() {
        Singleton<GameUIManager>.Instance.FreeGiftBoxOpen();
    }

    public void OnFreeGiftPanel() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(false);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(false);
        }

        Singleton<GameUIManager>.Instance.FreeGiftUIActive(true);
    }

    /// <summary>
    /// CanFreeGiftCoinSound works as a one-shot gate. Only the first cover-finish event after it is
    /// set grants coins, pushes the next gift time forward by the configured interval and hides the
    /// cover, because the flag is cleared at the end.
    /// </summary>
    public void OnGiftBoxCoverFinish() {
        if (Singleton<GameUIManager>.Instance.CanFreeGiftCoinSound) {
            Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioGetCoins, 1f);
            Singleton<FileGameData>.Instance.NextGiftTimeAdd(Singleton<DataManager>.Instance.timeAttackData.NextGiftTime);

            // RandCoin must run before GetCoin so the amount added to the player's coins is the
            // new roll.
            Singleton<GiftCoinTableData>.Instance.RandCoin();
            Singleton<GamePlayManager>.Instance.UpdateCoin(Singleton<GiftCoinTableData>.Instance.GetCoin());

            Singleton<GameUIManager>.Instance.FreeGiftBoxCoverActive(false);
            Singleton<GameUIManager>.Instance.CanFreeGiftCoinSound = false;
        }
    }

    public void OnGiftBoxBack() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        if (GameMode.TimeAttack == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.TimeAttackEndUIActive(true);
        } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
            Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);
        }

        Singleton<GameUIManager>.Instance.FreeGiftUIActive(false);
    }

    #endregion

    #region Option
    public void OnOptionShow() {
        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(true);

        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
    }

    public void OnOptionBack() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(false);
    }
    #endregion

    #region Main UI Button Event
    /// <summary>
    /// Handles a collectible's tween event. A name still in the current mode's collect list lights
    /// its On child, fills the next dunk gauge slot and is removed from the list, so each
    /// collectible counts only once. Whatever the mode or list, the tween then plays in reverse.
    /// </summary>
    public void OnCollectionTween(GameObject obj) {
        TweenPosition tween = obj.transform.GetComponent<TweenPosition>();

        if (tween != null) {
            if (GameMode.Match == Singleton<DataManager>.Instance.GetGameMode()) {
                if (Singleton<DataManager>.Instance.matchData.getCollectList.Contains(obj.name)) {
                    obj.transform.FindChild("On").gameObject.SetActive(true);
                    obj.transform.FindChild("Off").gameObject.SetActive(false);

                    // dunkGage is read as the index of the next slot and then incremented; with
                    // dunkGage at 2, slot 2 is lit and the counter becomes 3.
                    Singleton<GameUIManager>.Instance.matchUI.dunkGages[Singleton<GameUIManager>.Instance.matchUI.dunkGage].SetActive(true);
                    Singleton<GameUIManager>.Instance.matchUI.dunkGage++;
                    Singleton<DataManager>.Instance.matchData.getCollectList.Remove(obj.name);
                }
                
            } else if (GameMode.Challenge == Singleton<DataManager>.Instance.GetGameMode()) {
                if (Singleton<DataManager>.Instance.challengeData.getCollectList.Contains(obj.name)) {
                    obj.transform.FindChild("On").gameObject.SetActive(true);
                    obj.transform.FindChild("Off").gameObject.SetActive(false);

                    Singleton<GameUIManager>.Instance.challengeUI.dunkGages[Singleton<GameUIManager>.Instance.challengeUI.dunkGage].SetActive(true);
                    Singleton<GameUIManager>.Instance.challengeUI.dunkGage++;
                    Singleton<DataManager>.Instance.challengeData.getCollectList.Remove(obj.name);
                }
            }

            tween.PlayReverse();
        }
    }

    /// <summary>
    /// Unlocks the centred background: its name is added to the owned list, removed from the ready
    /// list and saved, then the Lock child is hidden and the play button replaces the open button.
    /// </summary>
    public void BackgroundOpen() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        UICenterOnChild uiCenterOn = Singleton<MenuUIManager>.Instance.GetBackgroundCenterOn;
        if (null != uiCenterOn) {
            Singleton<FileGameData>.Instance.ownBackgroundList.Add(uiCenterOn.centeredObject.name);
            Singleton<FileGameData>.Instance.BackgroundOpenReadyList.Remove(uiCenterOn.centeredObject.name);
            Singleton<FileGameData>.Instance.Save();

            Singleton<AchievementManager>.Instance.SetAchievement(string.Empty);
            uiCenterOn.centeredObject.transform.FindChild("Lock").gameObject.SetActive(false);

            Singleton<MenuUIManager>.Instance.BackgroundPlayBTActive(true);
            Singleton<MenuUIManager>.Instance.BackgroundOpenBTActive(false);
            Singleton<MenuUIManager>.Instance.BackgroundNew();
            Singleton<MenuUIManager>.Instance.SetBackgroundCount();
        }
    }

    public void OnPause() {
        Singleton<GamePlayManager>.Instance.Pause();
    }

    /// <summary>
    /// 게임 종료 창 닫기
    /// </summary>
    public void OnGameEndBoxCancel() {
        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.GameEndBoxActive(false);
    }

    /// <summary>
    /// 게임 종료
    /// </summary>
    public void OnGameEndBoxOk() {
        Application.Quit();
    }

    public void OnDunkCheat() {
        Singleton<GamePlayManager>.Instance.DunkCheat();
    }
    #endregion

    /// <summary>
    /// Both leaderboard and achievement buttons pass straight through to GooglePlayManager.
    /// </summary>
    public void ShowAchievementBoard() {
        Singleton<GooglePlayManager>.Instance.ShowAchievementBoard();
    }

    public void ShowLeaderBoards() {
        Singleton<GooglePlayManager>.Instance.ShowLeaderboard();
    }

    /// <summary>
    /// Starts a store purchase for the centred ball. The ball's table row is found by object name,
    /// and its STORE_ID goes to IAPManager; no coin check is made here.
    /// </summary>
    public void OnBallBuy() {
        UICenterOnChild uiCenterOn = Singleton<MenuUIManager>.Instance.GetBallSlideCenterOn;
        if (null != uiCenterOn) {
            BallTableData.Data ballData = Singleton<BallTableData>.Instance.GetData(uiCenterOn.centeredObject.name);
            if (null != ballData) {
                Debug.Log("ballData.STORE_ID : " + ballData.STORE_ID);
                Singleton<IAPManager>.Instance.RequestBuy(ballData.STORE_ID);
            }
        }
    }

    /// <summary>
    /// Flips the mute state, copies it into FileOption, updates the sound-off icon and saves. The
    /// click is requested after the toggle rather than before.
    /// </summary>
    public void OnMute() {
        Singleton<Sound>.Instance.Mute = !Singleton<Sound>.Instance.Mute;

        Singleton<FileOption>.Instance.isMute = Singleton<Sound>.Instance.Mute;
        Singleton<MenuUIManager>.Instance.SoundOffActive(Singleton<FileOption>.Instance.isMute);
        Singleton<FileOption>.Instance.Save();

        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
    }

    public void OnLanguage() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(false);
        Singleton<MenuUIManager>.Instance.SetLanguageActive(true);
    }

    public void OnRestore() {
        Singleton<IAPManager>.Instance.RestorePurchases();
    }

    public void OnLanguageBack() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetLanguageActive(false);
    }

    /// <summary>
    /// The language is stored as the selected object's name and saved before the panel closes; no
    /// click sound is requested here.
    /// </summary>
    public void OnSelectLanguage(GameObject languageObj) {
        Singleton<FileOption>.Instance.language = languageObj.name;
        Singleton<FileOption>.Instance.Save();

        Singleton<MenuUIManager>.Instance.SetLanguageActive(false);
        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(true);
    }

    public void OnSetNickNameWindowCancel() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetNicknameActive(false);
    }

    /// <summary>
    /// An empty or null nickname returns silently, with no sound and no request.
    /// </summary>
    public void OnSetNickNameSend() {
        string userNick = Singleton<MenuUIManager>.Instance.Nickname;
        if (true == string.IsNullOrEmpty(userNick)) {
            return;
        }

        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<HttpManager>.Instance.SetNicknameSend(userNick);
    }

    /// <summary>
    /// Disconnects before hiding the searching panel, so cancelling drops any matchmaking in
    /// progress.
    /// </summary>
    public void OnSearchingCancel() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);
        Singleton<PhotonManager>.Instance.DisConnect();
        Singleton<MenuUIManager>.Instance.SearchingUserActive(false);
    }

    #region MatchMode Event 
    public void OnMatchPause() {
        Singleton<GamePlayManager>.Instance.Pause();
    }

    /// <summary>
    /// Leaves a match straight to the menu: it clears the opponent nickname, restores the time
    /// scale and disconnects. Unlike OnGoMainMenu, it does not switch the looping sounds.
    /// </summary>
    public void OnMatchExit() {
        Singleton<DataManager>.Instance.matchData.targetInfo.Nickname = string.Empty;

        Time.timeScale = 1;
        Singleton<PhotonManager>.Instance.DisConnect();
        Application.LoadLevel("Menu");
    }

    public void OnMatchDunkFxScaleEnd() {
        StartCoroutine(DunkTweenPosition());
    }

    public void OnMatchCleanFxEnd() {
        Singleton<GameUIManager>.Instance.MatchTargetCleanFxEnd();
    }

    /// <summary>
    /// Runs the opponent dunk effect as timed stages of 0.5 s, 0.5 s, 0.15 s and 0.025 s, about
    /// 1.175 s in total. Each stage's position or scale values are passed to GameUIManager
    /// unchanged, and the effect-end call comes last.
    /// </summary>
    IEnumerator DunkTweenPosition() {
        Singleton<GameUIManager>.Instance.MatchTargetDunkTweenPosition();

        yield return new WaitForSeconds(0.5f);
        Singleton<GameUIManager>.Instance.MatchTargetDunkTweenRePosition(262, 278, 0.12f);

        yield return new WaitForSeconds(0.5f);
        Singleton<GameUIManager>.Instance.MatchTargetDunkTweenReScale(2.0f, 2.0f, 0.05f);

        yield return new WaitForSeconds(0.15f);
        Singleton<GameUIManager>.Instance.MatchTargetDunkTweenReScale(1.0f, 1.0f, 0.025f);
        yield return new WaitForSeconds(0.025f);

        Singleton<GameUIManager>.Instance.MatchTargetDunkFxEnd();
    }
    #endregion

    public void OnCreditActive() {
        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(false);
        Singleton<MenuUIManager>.Instance.CreditActive(true);
    }

    public void OnCreditBack() {
        Singleton<MenuUIManager>.Instance.SetOptionPanelActive(true);
        Singleton<MenuUIManager>.Instance.CreditActive(false);
    }

    #region Ads
    /// <summary>
    /// Chooses the ad popup from the two buff flags: neither buff gives the full popup, only the
    /// coin buff gives the wind popup, and only the wind buff gives the coin popup. When both are
    /// set, no popup opens.
    /// </summary>
    public void OnAdsPopup() {
        if (false == Singleton<FileGameData>.Instance.coinIncreaseBuff &&
            false == Singleton<FileGameData>.Instance.windBreakBuff) {

            Singleton<MenuUIManager>.Instance.AdsPopupAllActive(true);

        } else if (true == Singleton<FileGameData>.Instance.coinIncreaseBuff &&
            false == Singleton<FileGameData>.Instance.windBreakBuff) {

            Singleton<MenuUIManager>.Instance.AdsPopupWindActive(true);

        } else if (false == Singleton<FileGameData>.Instance.coinIncreaseBuff &&
            true == Singleton<FileGameData>.Instance.windBreakBuff) {

            Singleton<MenuUIManager>.Instance.AdsPopupCoinActive(true);
        }

        
    }

    /// <summary>
    /// Closes all three popup variants at once, since OnAdsPopup may have opened any one of them.
    /// </summary>
    public void OnAdsPopupClose() {
        Singleton<MenuUIManager>.Instance.AdsPopupAllActive(false);
        Singleton<MenuUIManager>.Instance.AdsPopupCoinActive(false);
        Singleton<MenuUIManager>.Instance.AdsPopupWindActive(false);
    }

    /// <summary>
    /// Picks the buff the reward will grant, then plays a rewarded video with AddBuff as the
    /// callback.
    /// </summary>
    public void OnBuffPlayAds() {

        Debug.Log("OnPlayAds");

        bool getCoinBuff = false;
        bool getWindBuff = false;

        if (true == Singleton<FileGameData>.Instance.coinIncreaseBuff) { getCoinBuff = true; }
        if (true == Singleton<FileGameData>.Instance.windBreakBuff) { getWindBuff = true; }

        // With no buff held, Random.Range(0, 2) gives 0 or 1 for an even coin/windBreak choice.
        // With only the wind buff, coin is chosen. Every other case, including both buffs held,
        // chooses windBreak.
        if(false == getCoinBuff && false == getWindBuff) {
            int ranNum = Random.Range(0, 2);
            if( ranNum == 0 ) {
                Singleton<GamePlayManager>.Instance.buffType = "coin";
            } else {
                Singleton<GamePlayManager>.Instance.buffType = "windBreak";
            }
        } else if(false == getCoinBuff && true == getWindBuff) {
            Singleton<GamePlayManager>.Instance.buffType = "coin";
        } else {
            Singleton<GamePlayManager>.Instance.buffType = "windBreak";
        }

        // Falls back to SupersonicManager only when PlayAd returns false, UnityAdsManager is not
        // loading, and IsSupported returns true.
        if (!Singleton<UnityAdsManager>.Instance.PlayAd(Singleton<GamePlayManager>.Instance.AddBuff,"rewardedVideo")) {
            if (!Singleton<UnityAdsManager>.Instance.isLoading) {
                if (Singleton<UnityAdsManager>.Instance.IsSupported()) {
                    Singleton<SupersonicManager>.Instance.ShowRewardedVideo("BuffIcon");
                }
            }
        }
    }

    public void OnBuddySkillAdsPopup() {
        Singleton<GameUIManager>.Instance.BuddySkillAdsMainPopupActive(true);
        Singleton<GameUIManager>.Instance.BuddySkillAdsPopupActive(true);
        Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsManPopupActive(false);
        Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsWomanPopupActive(false);
    }

    public void OnBuddySkillAdsClose() {
        Singleton<GameUIManager>.Instance.BuddySkillAdsPopupActive(false);
        Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsManPopupActive(false);
        Singleton<GameUIManager>.Instance.ReplyBuddySkillAdsWomanPopupActive(false);
        Singleton<GameUIManager>.Instance.BuddySkillAdsMainPopupActive(false);
    }

    /// <summary>
    /// Random.Range(0, 2) chooses the man or woman reward panel evenly; the flag is set before the
    /// ad so AddBuddySkill can read it.
    /// </summary>
    public void OnBuddySkillPlayAds() {

        int randPanel = Random.Range(0, 2);

        if( randPanel == 0 ) {
            Singleton<GamePlayManager>.Instance.buddySkillAdsRewardMan = true;
        } else {
            Singleton<GamePlayManager>.Instance.buddySkillAdsRewardMan = false;
        }


        // Uses the same fallback chain as OnBuffPlayAds, with a different placement and callback.
        if (!Singleton<UnityAdsManager>.Instance.PlayAd(Singleton<GamePlayManager>.Instance.AddBuddySkill,"addBuddySkill")) {
            if (!Singleton<UnityAdsManager>.Instance.isLoading) {
                if (Singleton<UnityAdsManager>.Instance.IsSupported()) {
                    Singleton<SupersonicManager>.Instance.ShowRewardedVideo("AddBuddySkill");
                }
            }
        }
    }

    public void OnGetBuffPopupClose() {
        Singleton<MenuUIManager>.Instance.GetCoinBuffActive(false);
        Singleton<MenuUIManager>.Instance.GetWindBuffActive(false);
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Comparing a UnityEngine.Object with true uses Unity's implicit bool conversion, which is
    /// false for null or destroyed objects.
    /// </summary>
    public void OnActivePanel(GameObject obj) {
        if( true == obj ) {
            obj.SetActive(true);
        }
    }

    public void OnUnActivePanel(GameObject obj) {
        if (true == obj) {
            obj.SetActive(false);
        }
    }

    public void OnSkillCharacterFirstCenter() {
        Singleton<MenuUIManager>.Instance.SkillCharacterCenterSelect("center_male");
    }

    public void OnSkillCharacterBackClick() {
        Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioClick, 1f);

        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.SetSkillCharacterPanelActive(false);
    }

    /// <summary>
    /// Toggles the skill character choice: selecting the one already saved clears it to an empty
    /// string, and any other centred character replaces it. The result is saved and then shown.
    /// </summary>
    public void OnSelectSkillCharacter() {
        if (null == Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject) {
            return;
        }

        // string.Compare returns 0 only for equal strings, so a null saved choice never matches a
        // centred object's name.
        if( 0 == string.Compare(Singleton<FileGameData>.Instance.selectSkillCha, Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name )) {
            Singleton<FileGameData>.Instance.selectSkillCha = string.Empty;
        } else {
            Singleton<FileGameData>.Instance.selectSkillCha = Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name;
        }

        Singleton<FileGameData>.Instance.Save();

        Singleton<MenuUIManager>.Instance.SelectSkillCharacter(Singleton<FileGameData>.Instance.selectSkillCha);
    }

    /// <summary>
    /// Buys the centred skill character when coins cover its table COST_COIN. For example, 500
    /// coins and a cost of 400 leave 100. The purchase also sets its uses to SkillDefaultCount,
    /// overwriting any remaining count, and selects it.
    /// </summary>
    public void OnSkillCharacterBuy() {
        if (null == Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject) {
            return;
        }

        SkillChaTableData.Data data = Singleton<SkillChaTableData>.Instance.GetData(Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name);
        if(null != data) {
            if(Singleton<FileGameData>.Instance.coin >= data.COST_COIN) {
                Singleton<FileGameData>.Instance.coin -= data.COST_COIN;
                Singleton<FileGameData>.Instance.ownSkillCount[Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name] = SkillDefaultCount;
                Singleton<FileGameData>.Instance.selectSkillCha = Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name;

                Singleton<MenuUIManager>.Instance.SelectSkillCharacter(Singleton<FileGameData>.Instance.selectSkillCha);

                // Save runs after the coin, count and selection changes, so all three are written
                // together.
                Singleton<FileGameData>.Instance.Save();

                SkillCharacterItem item = Singleton<MenuUIManager>.Instance.GetSkillCharacterItem(Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name);
                if(null != item) {
                    // The item labels are set to match the stored count, for example "10" and "/
                    // 10", and ProcessText refreshes them before the buy button is swapped for
                    // play.
                    item.currentCount.text = SkillDefaultCount.ToString() ;
                    item.maxCount.text = "/ " + SkillDefaultCount.ToString();
                    item.currentCount.ProcessText();
                    item.maxCount.ProcessText();
                    
                    Singleton<MenuUIManager>.Instance.SkillCharacterPlayButtonActive(true);
                    Singleton<MenuUIManager>.Instance.SkillCharacterBuyButtonActive(false, Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name);
                }
            }
        }
    }

    public void SkillDunk() {
        Debug.Log("SkillDunk");

        Singleton<ChaManager>.Instance.SkillDunk();
    }

    /// <summary>
    /// Compares coins against the fixed SkillCharacterBuyGold, not the table cost. For example, 399
    /// coins shows the not-enough-gold popup and 400 shows the buy popup.
    /// </summary>
    public void SkillCharacterBuyCheck(GameObject buyPopup, GameObject wantGoldPopup) {
        if (Singleton<FileGameData>.Instance.coin >= SkillCharacterBuyGold) {
            buyPopup.SetActive(true);
            wantGoldPopup.SetActive(false);
        } else {
            buyPopup.SetActive(false);
            wantGoldPopup.SetActive(true);
        }
    }


    /// <summary>
    /// Toggles whether the buff tutorial may show. The check mark is visible when viewing is turned
    /// off, and every toggle is saved at once.
    /// </summary>
    public void OnBuffPopupCheckBox(GameObject checkObj) {
        if (null == checkObj) {
            return;
        }

        if (true != Singleton<FileGameData>.Instance.CanTutorialView["Buff"]) {
            Singleton<FileGameData>.Instance.CanTutorialView["Buff"] = true;
            checkObj.SetActive(false);
        } else {
            Debug.Log("Check");
            Singleton<FileGameData>.Instance.CanTutorialView["Buff"] = false;
            checkObj.SetActive(true);
        }

        Debug.Log("OnBuffPopupCheckBox Save");
        Singleton<FileGameData>.Instance.Save();
    }


    /// <summary>
    /// Same toggle as the buff check box, for the SkillDunk tutorial key.
    /// </summary>
    public void OnSkillPopupCheckBox(GameObject checkObj) {
        if (null == checkObj) {
            return;
        }

        if (true != Singleton<FileGameData>.Instance.CanTutorialView["SkillDunk"]) {
            Singleton<FileGameData>.Instance.CanTutorialView["SkillDunk"] = true;
            checkObj.SetActive(false);
        } else {
            Debug.Log("Check");
            Singleton<FileGameData>.Instance.CanTutorialView["SkillDunk"] = false;
            checkObj.SetActive(true);
        }

        Debug.Log("OnSkillPopupCheckBox Save");
        Singleton<FileGameData>.Instance.Save();
    }

    /// <summary>
    /// Advances the tutorial ball: it hides the current one, shows the next and replays the next
    /// ball's position tween from its start. A null argument makes it do nothing.
    /// </summary>
    public void OnTutorialSkillBallNextMove( GameObject obj, GameObject nextBall ) {
        if(null == obj) {
            return;
        }

        if(null == nextBall) {
            return;
        }

        obj.SetActive(false);
        nextBall.SetActive(true);

        TweenPosition move = nextBall.GetComponent<TweenPosition>();
        if( null != move ) {
            move.ResetToBeginning();
            move.PlayForward();
        }
    }

    /// <summary>
    /// Relaunches ball1 only when it is inactive and ball2 is null or inactive, so a second goal
    /// event cannot restart a ball that is still moving.
    /// </summary>
    public void OnTutorialSkillBallGoal(GameObject ball1, GameObject ball2 ) {
        Debug.Log("OnTutorialSkillBallGoal");
        if (null == ball1) {
            return;
        }

        if (ball1.activeSelf) {
            return;
        }

        if (null != ball2 ) {
            if(ball2.activeSelf) {
                return;
            }
        }

        ball1.SetActive(true);

        TweenPosition move = ball1.GetComponent<TweenPosition>();
        if (null != move) {
            move.ResetToBeginning();
            move.PlayForward();
        }
    }
    #endregion

    /// <summary>
    /// Closing the lobby disconnects before restoring the main menu panel.
    /// </summary>
    public void OnLobbyClose() {
        Singleton<PhotonManager>.Instance.DisConnect();
        Singleton<MenuUIManager>.Instance.SetMenuPanelActive(true);
        Singleton<MenuUIManager>.Instance.lobbyUI.SetMainPanelActive(false);
    }

    public void GoogleLogin() {
        Singleton<GooglePlayManager>.Instance.Authenticate();
    }

    /// <summary>
    /// The auto sign-in flag is cleared and saved before the HTTP state is reset and the static
    /// SignOut is called; the UI is then set to signed out.
    /// </summary>
    public void GoogleLogout() {
        Singleton<FileGameData>.Instance.bAutoGoogleLogin = false;
        Singleton<FileGameData>.Instance.Save();

        Singleton<HttpManager>.Instance.Reset();

        GooglePlayManager.SignOut();

        Singleton<MenuUIManager>.Instance.googleUI.GoogleLogin(false);
        Singleton<MenuUIManager>.Instance.NetworkStateUIReset();
    }

    /// <summary>
    /// Closing the skill tutorial opens the buff tutorial next, but only while its view flag is
    /// still true.
    /// </summary>
    public void SkillTutorialClose() {
        Singleton<MenuUIManager>.Instance.SetSkillTutorialActive(false);

        if(true == Singleton<FileGameData>.Instance.CanTutorialView["Buff"]) {
            Singleton<MenuUIManager>.Instance.SetBuffTutorialActive(true);
        }
    }

    /// <summary>
    /// Opens the game's store page through Application.OpenURL, which hands the address to the
    /// device.
    /// </summary>
    public void OnMarketOpen() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.evteto.HighArc.ios");
    }
}
