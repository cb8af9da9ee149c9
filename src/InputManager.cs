using UnityEngine;
using Talmeria.Up;
#if UNITY_EDITOR
using Opencoding.CommandHandlerSystem;
using Opencoding.Console;
using Opencoding.Console.Commands;
#endif

public class InputManager : Singleton<InputManager> {
	public bool CanShot;

	private float StartXPos;
	private float StartYPos;
	
	void Start () {
	}
	
	void Update () {
        switch (Application.loadedLevelName)
        {
            case "Menu":
                MenuSceneKeyDown();
                break;
            case "Game":
                GameSceneKeyDown();
                GameSceneKey();
                GameSceneKeyUp();
                break;
        }
	}

	public void SetXStartPos() {
		StartXPos = Input.mousePosition.x;
	}

	public void SetXStartPos(bool bLeft, float maxDrag) {
		if (bLeft)
			StartXPos = Input.mousePosition.x - maxDrag;
		else
			StartXPos = Input.mousePosition.x + maxDrag;
	}

	public void SetYStartPos() {
		StartYPos = Input.mousePosition.y;
	}

	public void SetYStartPos(float maxDrag) {
		StartYPos = Input.mousePosition.y - maxDrag;
	}

	public float GetXStartPos() {
		return StartXPos;
	}

	public float DragX_Length() {
		return (Input.mousePosition.x - StartXPos);
	}

    public float DragY_Length()
    {
        return (Input.mousePosition.y - StartYPos);
    }

    void GameSceneKeyDown()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Escape();

        if (GamePlayManager.Instance.IsPause())
            return;

        if (Input.GetKeyDown(KeyCode.H)) {
            GamePlayManager.Instance.DunkCheat();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            BallManager.Instance.GetShootReadyBall().GetComponent<Ball>().DisableLine(true);
            GamePlayManager.Instance.LineRenderPersent -= 0.1f;
            if (GamePlayManager.Instance.LineRenderPersent <= 0.1f)
                GamePlayManager.Instance.LineRenderPersent = 0.1f;
        }

        if (Input.GetKeyDown(KeyCode.E)) {
            GamePlayManager.Instance.LineRenderPersent += 0.1f;
            if (GamePlayManager.Instance.LineRenderPersent >= 1f)
                GamePlayManager.Instance.LineRenderPersent = 1f;
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (ChaManager.Instance.attachSkillDunkCamera)
                return;

            if (RayCastManager.CheckInstance())
            {
                GameObject go = RayCastManager.Instance.GetUIScreenPointObj();
                if (null != go)
                {
                    if (go.name.Contains("Pause"))
                        return;

                    if (go.name.Contains("Dunkgage"))
                        return;
                }
            }

            if (DataManager.Instance.GetGameMode() == GameMode.Match) {
                if (DataManager.Instance.matchData.state == MatchState.Ready || DataManager.Instance.matchData.state == MatchState.StartCount)
                    return;
            }

            if (!GamePlayManager.CheckInstance())
            {
                Debug.Log("GamePlayManager Instance null");
                return;
            }

            if (!BallManager.CheckInstance())
            {
                Debug.Log("BallManager Instance null");
                return;
            }

            if (!ChaManager.CheckInstance())
            {
                Debug.Log("ChaManager Instance null");
                return;
            }

            if (!ChaManager.Instance.IsDribble())
            {
                Debug.Log("IsDribble false");
                return;
            }

            if (GamePlayManager.Instance.IsTimeAttackReady())
                GamePlayManager.Instance.TimeAttackPlay();

            if (true == GamePlayManager.Instance.IsLastShotEndWait())
            {
                Debug.Log("IsLastShotEndWait true");
                return;
            }

            if (true == GamePlayManager.Instance.IsEndWindowOpen())
            {
                Debug.Log("true == GamePlayManager.Instance.IsEndWindowOpen()");
                CanShot = false;
                return;
            }

            if (GamePlayManager.Instance.IsLastShot())
            {
                GameUIManager.Instance.LastShotDraw();
            }

            if (ChaManager.Instance.Dunk())
                return;

            if (DataManager.Instance.GetGameMode() == GameMode.Challenge)
                ChaManager.Instance.ShotCameraChange();

            ChaManager.Instance.ShootMotion();
            GameUIManager.Instance.BestScoreActive(false);

            SetXStartPos();
            SetYStartPos();
        }
    }
    void GameSceneKey()
    {
        if (Input.GetKey(KeyCode.Mouse0))
        {
            if (ChaManager.Instance.attachSkillDunkCamera)
                return;

            if (CanShot)
            {
                if (!BallManager.CheckInstance())
                {
                    Debug.Log("BallManager Instance null");
                    return;
                }

                ChaManager.Instance.ShotCameraChange();
                BallManager.Instance.UpdateSpline();
            }
        }
    }
    void GameSceneKeyUp()
    {
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (!GamePlayManager.CheckInstance())
            {
                Debug.Log("GamePlayManager Instance null");
                return;
            }

            if (GamePlayManager.Instance.IsPause())
            {
                if (CanShot)
                {
                    CanShot = false;
                    BallManager.Instance.Shoot();
                    ChaManager.Instance.ShootEndMotion();
                    Debug.Log("1");
                }
                else if (!ChaManager.Instance.attachDunkCamera)
                {
                    Debug.Log("2");
                    if (!ChaManager.Instance.IsDribble())
                        ChaManager.Instance.ShootEndMotion();
                }
                return;
            }

            if (true == GamePlayManager.Instance.IsLastShotEndWait())
                return;

            if (true == GamePlayManager.Instance.IsEndWindowOpen())
            {
                CanShot = false;
                return;
            }

            if (CanShot)
            {
                CanShot = false;
                BallManager.Instance.Shoot();
                ChaManager.Instance.ShootEndMotion();
                Debug.Log("3");
            }
            else if (!ChaManager.Instance.attachDunkCamera)
            {
                Debug.Log("4");
                if (!ChaManager.Instance.IsDribble())
                    ChaManager.Instance.ShootEndMotion();
            }
        }
    }

    void MenuSceneKeyDown()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Escape();
    }

    void Escape()
    {
        if (Application.loadedLevelName.Contains("Game"))
        {
            if (GamePlayManager.Instance.IsGamePlay()) {   
                GamePlayManager.Instance.Pause();
            }
            else {
                if (GameUIManager.Instance.IsBuddySkillAdsMainPopupActive())
                {
                    if (GameUIManager.Instance.IsBuddySkillAdsPopupActive() ||
                         GameUIManager.Instance.IsReplyBuddySkillAdsManPopupActive() ||
                         GameUIManager.Instance.IsReplyBuddySkillAdsWomanPopupActive())
                    {
                        GameUIManager.Instance.BuddySkillAdsPopupActive(false);
                        GameUIManager.Instance.ReplyBuddySkillAdsManPopupActive(false);
                        GameUIManager.Instance.ReplyBuddySkillAdsWomanPopupActive(false);
                        GameUIManager.Instance.BuddySkillAdsMainPopupActive(false);
                        return;
                    }
                }

                if (GameUIManager.Instance.challengeUI.pnEndObj && true == GameUIManager.Instance.challengeUI.pnEndObj.activeSelf)
                {
                    Time.timeScale = 1f;

                    if (GameUIManager.CheckInstance())
                        GameUIManager.Instance.ChallengeEndUIActive(false);

                    if (ChaManager.CheckInstance())
                        ChaManager.Instance.DribbleMotion();
                    GamePlayManager.Instance.ScrollSoundDelay(-1000f);
                    Application.LoadLevel("Menu");
                    Sound.Instance.StopLoop(GamePlayManager.Instance.stageSoundKey, 0f);
                    GamePlayManager.Instance.menuSoundKey = Sound.Instance.PlayLoop(GamePlayManager.Instance.audioMenu, 1f, 0f);
                }
                else if (GameUIManager.Instance.pnTimeAttackEndObj && true == GameUIManager.Instance.pnTimeAttackEndObj.activeSelf)
                {
                    Time.timeScale = 1f;

                    if (GameUIManager.CheckInstance())
                        GameUIManager.Instance.TimeAttackEndUIActive(false);

                    if (ChaManager.CheckInstance())
                        ChaManager.Instance.DribbleMotion();
                    GamePlayManager.Instance.ScrollSoundDelay(-1000f);
                    Application.LoadLevel("Menu");
                    Sound.Instance.StopLoop(GamePlayManager.Instance.stageSoundKey, 0f);
                    GamePlayManager.Instance.menuSoundKey = Sound.Instance.PlayLoop(GamePlayManager.Instance.audioMenu, 1f, 0f);
                }
                else if (GameUIManager.Instance.matchUI.IsEndPanelActive())
                {
                    Time.timeScale = 1f;

                    if(GameUIManager.CheckInstance())
                        GameUIManager.Instance.matchUI.EndPanelActive(false);

                    if(ChaManager.CheckInstance())
                        ChaManager.Instance.DribbleMotion();

                    PhotonManager.Instance.DisConnect();
                    DataManager.Instance.matchData.targetInfo.Nickname = string.Empty;
                    GamePlayManager.Instance.ScrollSoundDelay(-1000f);
                    Application.LoadLevel("Menu");
                    Sound.Instance.StopLoop(GamePlayManager.Instance.stageSoundKey, 0f);
                    GamePlayManager.Instance.menuSoundKey = Sound.Instance.PlayLoop(GamePlayManager.Instance.audioMenu, 1f, 0f);
                }
                else if (GameUIManager.Instance.IsFreeGift)
                {
                    if (GameUIManager.Instance.IsFreeBoxTween())
                        return;

                    if (DataManager.Instance.GetGameMode() == GameMode.TimeAttack)
                    {
                        GameUIManager.Instance.TimeAttackEndUIActive(true);
                    }
                    else if (DataManager.Instance.GetGameMode() == GameMode.Challenge)
                        GameUIManager.Instance.ChallengeEndUIActive(true);

                    GameUIManager.Instance.FreeGiftUIActive(false);
                }
                else if (GameUIManager.Instance.IsPrize) {
                    if (GameUIManager.Instance.IsPrizeBoxTween())
                        return;

                    if (DataManager.Instance.GetGameMode() == GameMode.TimeAttack)
                    {
                        GameUIManager.Instance.TimeAttackEndUIActive(true);
                    }
                    else if (DataManager.Instance.GetGameMode() == GameMode.Challenge)
                        GameUIManager.Instance.ChallengeEndUIActive(true);

                    GameUIManager.Instance.PrizeUIActive(false);
                }
            }
        }
        else if (Application.loadedLevelName.Contains("Menu"))
        {
            if (MenuUIManager.Instance.IsSkillTutorialActive())
            {
                MenuUIManager.Instance.SetSkillTutorialActive(false);

                if (true == FileGameData.Instance.CanTutorialView["Buff"])
                    MenuUIManager.Instance.SetBuffTutorialActive(true);
            }
            else
            {
                if (true == LoadingManager.Instance.IsLoading())
                    return;

                if (MenuUIManager.Instance.IsGameEndBoxActive())
                {
                    MenuUIManager.Instance.GameEndBoxActive(false);
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                }
                else if (MenuUIManager.Instance.IsBuffTutorialActive())
                {
                    MenuUIManager.Instance.SetBuffTutorialActive(false);
                }
                else if (MenuUIManager.Instance.IsAdsPopupAllActive())
                {
                    MenuUIManager.Instance.AdsPopupAllActive(false);
                }
                else if (MenuUIManager.Instance.IsAdsPopupCoinActive())
                {
                    MenuUIManager.Instance.AdsPopupCoinActive(false);
                }
                else if (MenuUIManager.Instance.IsAdsPopupWindActive())
                {
                    MenuUIManager.Instance.AdsPopupWindActive(false);
                }
                else if (MenuUIManager.Instance.IsGetCoinBuffActive())
                {
                    MenuUIManager.Instance.GetCoinBuffActive(false);
                }
                else if (MenuUIManager.Instance.IsGetWindBuffActive())
                {
                    MenuUIManager.Instance.GetWindBuffActive(false);
                }
                else if (MenuUIManager.Instance.IsSetLanguageActive())
                {
                    MenuUIManager.Instance.SetLanguageActive(false);
                    MenuUIManager.Instance.SetOptionPanelActive(true);
                }
                else if (MenuUIManager.Instance.IsSetNicknameActive())
                {
                    MenuUIManager.Instance.SetNicknameActive(false);
                }
                else if (MenuUIManager.Instance.IsSkillChaBuyPopupActive())
                {
                    MenuUIManager.Instance.SkillChaBuyPopupActive(false);
                }
                else if (MenuUIManager.Instance.IsSkillChaWantGoldPopupActive())
                {
                    MenuUIManager.Instance.SkillChaWantGoldPopupActive(false);
                }
                else if (MenuUIManager.Instance.IsMenuPanel &&
                    false == MenuUIManager.Instance.IsSearchingPanel)
                {
                    if (MenuUIManager.Instance.IsGameEndBoxActive())
                    {
                        MenuUIManager.Instance.SetMenuPanelActive(true);
                        MenuUIManager.Instance.GameEndBoxActive(false);
                    }
                    else
                    {
                        MenuUIManager.Instance.SetMenuPanelActive(false);
                        MenuUIManager.Instance.GameEndBoxActive(true);
                    }
                }
                else if (MenuUIManager.Instance.IsBackgroundPanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetBackgroundPanelActive(false);
                }
                else if (MenuUIManager.Instance.IsBallSlidePanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetBallSlidePanelActive(false);
                }
                else if (MenuUIManager.Instance.IsBallListPanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetBallListPanelActive(false);
                }
                else if (MenuUIManager.Instance.IsCharacterPanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetCharacterPanelActive(false);
                }
                else if (MenuUIManager.Instance.IsOptionPanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetOptionPanelActive(false);
                }
                else if (MenuUIManager.Instance.IsSearchingPanel)
                {
                    PhotonManager.Instance.DisConnect();
                    MenuUIManager.Instance.SearchingUserActive(false);
                }
                else if (MenuUIManager.Instance.IsCreditPanel)
                {
                    MenuUIManager.Instance.CreditActive(false);
                    MenuUIManager.Instance.SetOptionPanelActive(true);
                }
                else if (MenuUIManager.Instance.IsSkillCharacterPanel)
                {
                    MenuUIManager.Instance.SetMenuPanelActive(true);
                    MenuUIManager.Instance.SetSkillCharacterPanelActive(false);
                }
            }
        }
    }

    void GameSceneTouchDown()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Escape();

        if (GamePlayManager.Instance.IsPause())
            return;

        if (Input.GetKeyDown(KeyCode.H))
        {
            GamePlayManager.Instance.DunkCheat();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            BallManager.Instance.GetShootReadyBall().GetComponent<Ball>().DisableLine(true);
            GamePlayManager.Instance.LineRenderPersent -= 0.1f;
            if (GamePlayManager.Instance.LineRenderPersent <= 0.1f)
                GamePlayManager.Instance.LineRenderPersent = 0.1f;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            GamePlayManager.Instance.LineRenderPersent += 0.1f;
            if (GamePlayManager.Instance.LineRenderPersent >= 1f)
                GamePlayManager.Instance.LineRenderPersent = 1f;
        }

        if (Input.GetTouch(0).phase == TouchPhase.Began)
		{
            if (RayCastManager.CheckInstance())
            {
                GameObject go = RayCastManager.Instance.GetUIScreenPointObj();
                if (null != go)
                {
                    if (go.name.Contains("Pause"))
                        return;

                    if (go.name.Contains("Dunkgage"))
                        return;
                }
            }

            if (!GamePlayManager.CheckInstance())
            {
                Debug.Log("GamePlayManager Instance null");
                return;
            }

            if (!BallManager.CheckInstance())
            {
                Debug.Log("BallManager Instance null");
                return;
            }

            if (!ChaManager.CheckInstance())
            {
                Debug.Log("ChaManager Instance null");
                return;
            }

            if (!ChaManager.Instance.IsDribble())
            {
                Debug.Log("IsDribble false");
                return;
            }

			if (GamePlayManager.Instance.IsTimeAttackReady ())
				GamePlayManager.Instance.TimeAttackPlay ();
            
            if (true == GamePlayManager.Instance.IsLastShotEndWait()) {
                Debug.Log("IsLastShotEndWait true");
                return;
            }
            
            if (true == GamePlayManager.Instance.IsEndWindowOpen()) {
                CanShot = false;
                return;
            }
            
            if (GamePlayManager.Instance.IsLastShot())
            {
                GameUIManager.Instance.LastShotDraw();
            }

            if (ChaManager.Instance.Dunk())
                return;

            if (DataManager.Instance.GetGameMode() == GameMode.Challenge)
                ChaManager.Instance.ShotCameraChange();
            
            ChaManager.Instance.ShootMotion();
            GameUIManager.Instance.BestScoreActive(false);
            
            SetXStartPos();
			SetYStartPos ();
		}
	}
	
	void GameSceneTouchMove() {
		if (Input.GetTouch (0).phase == TouchPhase.Moved && CanShot) {
            if (!BallManager.CheckInstance()) {
                Debug.Log("BallManager Instance null");
                return;
            }

            BallManager.Instance.UpdateSpline();
		}
	}

	void GameSceneTouchUp() {
		if (Input.GetTouch (0).phase == TouchPhase.Ended) {
            if (!GamePlayManager.CheckInstance())
            {
                Debug.Log("GamePlayManager Instance null");
                return;
            }

            if (GamePlayManager.Instance.IsPause()) {
                if (CanShot) {
                    CanShot = false;
                    BallManager.Instance.Shoot ();
                    ChaManager.Instance.ShootEndMotion ();
                    Debug.Log("5");
                }
                else if (!ChaManager.Instance.attachDunkCamera) {
                    Debug.Log("6");
                    if (!ChaManager.Instance.IsDribble())
                        ChaManager.Instance.ShootEndMotion();
                }
				return;
			}
            
            if (true == GamePlayManager.Instance.IsLastShotEndWait())
                return;

            if (true == GamePlayManager.Instance.IsEndWindowOpen())
            {
                CanShot = false;
                return;
            }
            
            if (CanShot) {
                CanShot = false;
                BallManager.Instance.Shoot ();
                ChaManager.Instance.ShootEndMotion ();
                Debug.Log("7");
            }
            else if (!ChaManager.Instance.attachDunkCamera) {
                Debug.Log("8");
                if (!ChaManager.Instance.IsDribble())
                    ChaManager.Instance.ShootEndMotion();
            }
		}
	}

}
