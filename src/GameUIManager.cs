using UnityEngine;

/// <summary>
/// The Game scene's UI, the counterpart of MenuUIManager. It is first created in the Menu scene,
/// so every member returns quietly while Load has not yet bound "UI Root_Game".
/// </summary>
public class GameUIManager : Talmeria.Up.Singleton<GameUIManager>
{
	public const int PrizeCoin = 100;

	private GameObject pnRootObj;
	private GameObject pnMainObj;
	private GameObject pnCollectionObj;
	private GameObject pnPauseObj;
	private GameObject pnPauseCountDownObj;
	private GameObject pnPrizeObj;
	private GameObject pnPrizeSelectObj;
	private GameObject pnFreeGiftObj;
	private GameObject freeGiftCoverObj;
	private GameObject pnBuddySkillAdsMainObj;
	private GameObject pnBuddySkillAdsObj;
	private GameObject pnReplyBuddySkillAdsManObj;
	private GameObject pnReplyBuddySkillAdsWomanObj;
	private GameObject dunkTextFxObj;

	private GameObject bestScoreObj;
	private GameObject lastShotObj;
	private GameObject timeObj;
	private GameObject cleanShotCountObj;

	private UILabel lbScoreText;
	private UILabel lbBestScoreText;
	private UILabel lbTimeText;
	private UILabel lbCoinText;
	private UILabel lbCleanShotCountText;
	private UILabel lbPauseCountDownText;
	private UILabel lbTimeAttackEndNextGiftTime;
	private UILabel lbTimeAttackEndScoreText;
	private UILabel lbTimeAttackEndBestScoreText;

	private GameObject[] windOnObjs = new GameObject[3];
	private GameObject[] windOffObjs = new GameObject[3];

	public ChallengeUI challengeUI = new ChallengeUI();
	public MatchUI matchUI = new MatchUI();
	public GameSkillChaUI gameSkillChaUI = new GameSkillChaUI();

	public Vector3 windAngles;

	public GameObject H1Obj;
	public GameObject IObj;
	public GameObject GObj;
	public GameObject H2Obj;
	public GameObject AObj;
	public GameObject RObj;
	public GameObject CObj;

	public GameObject pnTimeAttackEndObj;
	public GameObject spTimeAttackEndPrizeBar;
	public GameObject spTimeAttackEndNextGiftTimeBar;
	public GameObject spTimeAttackEndNextGiftBar;
	public GameObject TimeAttackEndbuddySkillAds;

	public GameObject pnPrizeWhiteSpriteObj;
	public GameObject pnBallRandomBoxObj;
	public GameObject pnBallResultObj;
	public GameObject pnChaRandomBoxObj;
	public GameObject pnChaResultObj;

	public bool CanFreeGiftCoinSound { get; set; }

	public string TimeAttackEndNextGiftTime
	{
		set
		{
			SetLabel( lbTimeAttackEndNextGiftTime, value );
		}
	}

	public string TimeAttackTimeText
	{
		set
		{
			SetLabel( lbTimeText, value );
		}
	}

	public bool IsFreeGift
	{
		get
		{
			return null != pnFreeGiftObj && pnFreeGiftObj.activeSelf;
		}
	}

	public bool IsPrize
	{
		get
		{
			return null != pnPrizeObj && pnPrizeObj.activeSelf;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if( this != instance_ )
		{
			return;
		}

		// These three events are invoked without a null check, so they are subscribed as soon as
		// the manager exists, in the Menu scene already.
		Talmeria.Up.Singleton<GamePlayManager>.Instance.coinUpdateEvent += CoinUpdate;
		Talmeria.Up.Singleton<DataManager>.Instance.cleanShootCountEvent += CleanShootCountUpdate;
		Talmeria.Up.Singleton<WindManager>.Instance.setWindEvent += WindUpdate;
	}

	/// <summary>
	/// Binds "UI Root_Game" at each Game scene start. The mode must already be set, since the
	/// challenge panels are built and the HUD panels shown by mode.
	/// </summary>
	public void Load()
	{
		pnRootObj = GameObject.Find( "UI Root_Game" );
		if( pnRootObj == null )
		{
			Debug.Log( "null == pnRootObj" );
			return;
		}

		GameMode mode = Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode();

		challengeUI = new ChallengeUI();
		challengeUI.Load( pnRootObj );
		ChallengeEndUIActive( false );

		// MatchUI loads in every mode: its end panel is read by the back key whatever the mode.
		matchUI = new MatchUI();
		matchUI.Load( pnRootObj );
		matchUI.pnObj.SetActive( GameMode.Match == mode );
		matchUI.pnPauseObj.SetActive( false );
		matchUI.pnEndObj.SetActive( false );

		gameSkillChaUI = new GameSkillChaUI();
		gameSkillChaUI.Load( pnRootObj );
		// ChaManager.CreateSkillCharacter shows the panel again when a helper is seated.
		GameSkillChaUIActive( false );

		pnMainObj = pnRootObj.transform.FindChild( "Panel_Main" ).gameObject;
		pnMainObj.SetActive( GameMode.Match != mode );
		lbScoreText = pnMainObj.transform.FindChild( "ScoreLabel" ).GetComponent<UILabel>();
		bestScoreObj = pnMainObj.transform.FindChild( "BestScore" ).gameObject;
		lbBestScoreText = bestScoreObj.transform.FindChild( "Label" ).GetComponent<UILabel>();
		timeObj = pnMainObj.transform.FindChild( "Time" ).gameObject;
		timeObj.SetActive( GameMode.TimeAttack == mode );
		lbTimeText = timeObj.transform.FindChild( "Label" ).GetComponent<UILabel>();
		lastShotObj = pnMainObj.transform.FindChild( "LastShot" ).gameObject;
		cleanShotCountObj = pnMainObj.transform.FindChild( "CleanShotCount" ).gameObject;
		lbCleanShotCountText = cleanShotCountObj.transform.FindChild( "Label" ).GetComponent<UILabel>();
		lbCoinText = pnMainObj.transform.FindChild( "Coin" ).FindChild( "Label" ).GetComponent<UILabel>();

		// The match HUD has its own wind arrows; the other modes use those of the main HUD.
		if( GameMode.Match == mode )
		{
			windOnObjs = new GameObject[] { matchUI.wind1_On, matchUI.wind2_On, matchUI.wind3_On };
			windOffObjs = new GameObject[] { matchUI.wind1_Off, matchUI.wind2_Off, matchUI.wind3_Off };
		}
		else
		{
			Transform windTr = pnMainObj.transform.FindChild( "WindBackSprite" );
			for( int i = 0; i < 3; ++i )
			{
				windOnObjs[i] = windTr.FindChild( "Wind" + ( i + 1 ) + "_On" ).gameObject;
				windOffObjs[i] = windTr.FindChild( "Wind" + ( i + 1 ) + "_Off" ).gameObject;
			}
		}

		// The letters must keep the names H1, I, G, H2, A, R and C: OnCollectionTween compares them
		// with the collected keys.
		pnCollectionObj = pnRootObj.transform.FindChild( "Panel_Collection" ).gameObject;
		pnCollectionObj.SetActive( GameMode.TimeAttack != mode );
		H1Obj = pnCollectionObj.transform.FindChild( "H1" ).gameObject;
		IObj = pnCollectionObj.transform.FindChild( "I" ).gameObject;
		GObj = pnCollectionObj.transform.FindChild( "G" ).gameObject;
		H2Obj = pnCollectionObj.transform.FindChild( "H2" ).gameObject;
		AObj = pnCollectionObj.transform.FindChild( "A" ).gameObject;
		RObj = pnCollectionObj.transform.FindChild( "R" ).gameObject;
		CObj = pnCollectionObj.transform.FindChild( "C" ).gameObject;

		// The time attack end panel has the same parts as the challenge end panel prefab.
		pnTimeAttackEndObj = pnRootObj.transform.FindChild( "Panel_TimeAttackEnd" ).gameObject;
		spTimeAttackEndNextGiftTimeBar = pnTimeAttackEndObj.transform.FindChild( "SpriteBar1" ).gameObject;
		lbTimeAttackEndNextGiftTime = spTimeAttackEndNextGiftTimeBar.transform.FindChild( "Label" ).GetComponent<UILabel>();
		spTimeAttackEndPrizeBar = pnTimeAttackEndObj.transform.FindChild( "SpriteBar2" ).gameObject;
		spTimeAttackEndNextGiftBar = pnTimeAttackEndObj.transform.FindChild( "SpriteBar3" ).gameObject;
		TimeAttackEndbuddySkillAds = pnTimeAttackEndObj.transform.FindChild( "SpriteBar4" ).gameObject;
		lbTimeAttackEndScoreText = pnTimeAttackEndObj.transform.FindChild( "Score" ).FindChild( "ScoreText" ).GetComponent<UILabel>();
		lbTimeAttackEndBestScoreText = pnTimeAttackEndObj.transform.FindChild( "Score" ).FindChild( "BestText" ).GetComponent<UILabel>();
		pnTimeAttackEndObj.SetActive( false );

		pnPauseObj = pnRootObj.transform.FindChild( "Panel_Pause" ).gameObject;
		pnPauseCountDownObj = pnRootObj.transform.FindChild( "Panel_PauseCountDown" ).gameObject;
		lbPauseCountDownText = pnPauseCountDownObj.transform.FindChild( "Label" ).GetComponent<UILabel>();
		PauseActive( false, false );

		// The box panels and the white flash are siblings: ButtonEventManager finds the flash as
		// "WhiteSpritePanel" under the box panel's parent.
		pnPrizeObj = pnRootObj.transform.FindChild( "Panel_Prize" ).gameObject;
		pnPrizeSelectObj = pnPrizeObj.transform.FindChild( "SelectPanel" ).gameObject;
		pnBallRandomBoxObj = pnPrizeObj.transform.FindChild( "BallRandomBoxPanel" ).gameObject;
		pnChaRandomBoxObj = pnPrizeObj.transform.FindChild( "ChaRandomBoxPanel" ).gameObject;
		pnPrizeWhiteSpriteObj = pnPrizeObj.transform.FindChild( "WhiteSpritePanel" ).gameObject;
		pnBallResultObj = pnPrizeObj.transform.FindChild( "BallResultPanel" ).gameObject;
		pnChaResultObj = pnPrizeObj.transform.FindChild( "ChaResultPanel" ).gameObject;
		PrizeUIActive( false );

		pnFreeGiftObj = pnRootObj.transform.FindChild( "Panel_FreeGift" ).gameObject;
		freeGiftCoverObj = pnFreeGiftObj.transform.FindChild( "FreeGiftBox" ).FindChild( "Cover" ).gameObject;
		FreeGiftUIActive( false );

		pnBuddySkillAdsMainObj = pnRootObj.transform.FindChild( "Panel_BuddySkillAdsMain" ).gameObject;
		pnBuddySkillAdsObj = pnRootObj.transform.FindChild( "Panel_BuddySkillAds" ).gameObject;
		pnReplyBuddySkillAdsManObj = pnRootObj.transform.FindChild( "Panel_ReplyBuddySkillAdsMan" ).gameObject;
		pnReplyBuddySkillAdsWomanObj = pnRootObj.transform.FindChild( "Panel_ReplyBuddySkillAdsWoman" ).gameObject;
		BuddySkillAdsMainPopupActive( false );
		BuddySkillAdsPopupActive( false );
		ReplyBuddySkillAdsManPopupActive( false );
		ReplyBuddySkillAdsWomanPopupActive( false );

		dunkTextFxObj = pnRootObj.transform.FindChild( "DunkTextFx" ).gameObject;
		dunkTextFxObj.SetActive( false );

		SetLabel( lbScoreText, Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint().ToString() );
		BestScoreActive( true );
		BestScoreUpdate();
		CoinUpdate( Talmeria.Up.Singleton<FileGameData>.Instance.coin );
		TimeAttackUIDefault();
		DunkWindDefault();
	}

	void SetLabel( UILabel label, string text )
	{
		if( null == label )
		{
			return;
		}

		label.text = text;
		label.ProcessText();
	}

	void SetActive( GameObject obj, bool bActive )
	{
		if( null != obj )
		{
			obj.SetActive( bActive );
		}
	}

	void TweenRePlay( UITweener tween )
	{
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	void CoinUpdate( int coin )
	{
		SetLabel( lbCoinText, coin.ToString() );
	}

	void CleanShootCountUpdate( int count )
	{
		SetActive( cleanShotCountObj, count > 0 );
		SetLabel( lbCleanShotCountText, count.ToString() );
	}

	/// <summary>
	/// Lights arrows 1 to step, e.g. step 2 lights the first two, and turns every arrow to the
	/// front angle or half a turn from it.
	/// </summary>
	void WindUpdate()
	{
		if( null == windOnObjs[0] )
		{
			return;
		}

		Wind wind = Talmeria.Up.Singleton<WindManager>.Instance.GetWindInfo();
		Vector3 angles = windAngles;
		if( !wind.bFront )
		{
			angles.z += 180.0f;
		}

		for( int i = 0; i < 3; ++i )
		{
			windOnObjs[i].SetActive( i < wind.step );
			windOffObjs[i].SetActive( i >= wind.step );
			windOnObjs[i].transform.eulerAngles = angles;
			windOffObjs[i].transform.eulerAngles = angles;
		}
	}

	public void WindDefault()
	{
		if( null == windOnObjs[0] )
		{
			return;
		}

		for( int i = 0; i < 3; ++i )
		{
			windOnObjs[i].SetActive( false );
			windOffObjs[i].SetActive( true );
			windOnObjs[i].transform.eulerAngles = windAngles;
			windOffObjs[i].transform.eulerAngles = windAngles;
		}
	}

	/// <summary>
	/// After a dunk (or a replay) the wind, the letters and the gauge start again: OnCollectionTween
	/// lights gauge slot dunkGage, so the counter must go back to 0 before the next seven letters.
	/// </summary>
	public void DunkWindDefault()
	{
		WindDefault();

		challengeUI.dunkGage = 0;
		matchUI.dunkGage = 0;
		for( int i = 0; i < 7; ++i )
		{
			SetActive( challengeUI.dunkGages[i], false );
			SetActive( matchUI.dunkGages[i], false );
		}

		if( null == H1Obj )
		{
			return;
		}

		GameObject[] letters = { H1Obj, IObj, GObj, H2Obj, AObj, RObj, CObj };
		for( int i = 0; i < letters.Length; ++i )
		{
			letters[i].transform.FindChild( "On" ).gameObject.SetActive( false );
			letters[i].transform.FindChild( "Off" ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Every score change passes here. In a match the score also goes to the other player, whose
	/// copy shows it as the opponent's score.
	/// </summary>
	public void ScoreDraw( int score )
	{
		if( GameMode.Match == Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() )
		{
			SetLabel( matchUI.lbScoreText, score.ToString() );
			Talmeria.Up.Singleton<PhotonManager>.Instance.ScoreSend( score );
		}
		else
		{
			SetLabel( lbScoreText, score.ToString() );
		}
	}

	/// <summary>
	/// In challenge a miss ends the round; the best score was already saved before this runs.
	/// </summary>
	public void GoalSpriteDraw( BallFinishType type )
	{
		switch( Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() )
		{
		case GameMode.Challenge:
			if( null == challengeUI.pnEndObj )
			{
				return;
			}
			GoalSpriteActive( challengeUI.spMiss, BallFinishType.Miss == type );
			GoalSpriteActive( challengeUI.spCleanShot, BallFinishType.Clean == type );
			if( BallFinishType.Miss == type )
			{
				Talmeria.Up.Singleton<GamePlayManager>.Instance.ChallengeGameEnd();
			}
			break;
		case GameMode.Match:
			GoalSpriteActive( matchUI.plus1, BallFinishType.Normal == type );
			GoalSpriteActive( matchUI.plus3, BallFinishType.Clean == type );
			GoalSpriteActive( matchUI.cleanShot3, BallFinishType.Clean == type );
			GoalSpriteActive( matchUI.miss, BallFinishType.Miss == type );
			break;
		}
	}

	// Turning a sprite off and on again restarts any tween it plays on enable.
	void GoalSpriteActive( GameObject obj, bool bActive )
	{
		SetActive( obj, false );
		SetActive( obj, bActive );
	}

	public void BestScoreActive( bool bActive )
	{
		SetActive( bestScoreObj, bActive );
	}

	public void BestScoreUpdate()
	{
		if( GameMode.TimeAttack == Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() )
		{
			SetLabel( lbBestScoreText, Talmeria.Up.Singleton<FileGameData>.Instance.timeAttackBestScore.ToString() );
		}
		else
		{
			SetLabel( lbBestScoreText, Talmeria.Up.Singleton<FileGameData>.Instance.challengeBestScore.ToString() );
		}
	}

	public void LastShotDraw()
	{
		SetActive( lastShotObj, true );
	}

	public void SetTimeAttackScore( int score )
	{
		SetLabel( lbTimeAttackEndScoreText, score.ToString() );
	}

	public void SetTimeAttackBestScore( int score )
	{
		SetLabel( lbTimeAttackEndBestScoreText, score.ToString() );
	}

	public void TimeAttackUIDefault()
	{
		TimeAttackTimeText = ( (int)Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.PlayTime ).ToString();
		SetActive( lastShotObj, false );
		SetActive( cleanShotCountObj, false );
		WindDefault();
	}

	public void DunkTextFx( int score, int coin )
	{
		if( null == dunkTextFxObj )
		{
			return;
		}

		SetLabel( dunkTextFxObj.transform.FindChild( "Score" ).GetComponent<UILabel>(), "+" + score );
		SetLabel( dunkTextFxObj.transform.FindChild( "Coin" ).GetComponent<UILabel>(), "+" + coin );
		dunkTextFxObj.SetActive( true );
		// The fade's onFinished hides the text again.
		TweenRePlay( dunkTextFxObj.GetComponent<TweenAlpha>() );
	}

	public void SkillChaUIDefault()
	{
		if( null == gameSkillChaUI.pnObj )
		{
			return;
		}

		gameSkillChaUI.SkillPointUpdate();
		gameSkillChaUI.btSkillDunk.SetActive( false );
	}

	public void GameSkillChaUIActive( bool bActive )
	{
		SetActive( gameSkillChaUI.pnObj, bActive );
	}

	public void ChallengeEndUIActive( bool bActive )
	{
		SetActive( challengeUI.pnEndObj, bActive );
		if( bActive )
		{
			NextGiftBarActive( challengeUI.spEndNextGiftTimeBar, challengeUI.spEndNextGiftBar );
		}
	}

	public void TimeAttackEndUIActive( bool bActive )
	{
		SetActive( pnTimeAttackEndObj, bActive );
		if( bActive )
		{
			NextGiftBarActive( spTimeAttackEndNextGiftTimeBar, spTimeAttackEndNextGiftBar );
		}
	}

	// The per-frame process only switches to the gift bar once the time is up, so the time bar is
	// put back here after a gift has moved the next gift time on.
	void NextGiftBarActive( GameObject timeBar, GameObject giftBar )
	{
		bool bGift = Talmeria.Up.Singleton<FileGameData>.Instance.GetNextGiftRemainTime().TotalSeconds <= 0;
		SetActive( timeBar, !bGift );
		SetActive( giftBar, bGift );
	}

	/// <summary>
	/// Opening shows the box choice; the box and result panels are shown by ButtonEventManager.
	/// </summary>
	public void PrizeUIActive( bool bActive )
	{
		if( null == pnPrizeObj )
		{
			return;
		}

		pnPrizeObj.SetActive( bActive );
		pnPrizeSelectObj.SetActive( true );
		pnBallRandomBoxObj.SetActive( false );
		pnChaRandomBoxObj.SetActive( false );
		pnPrizeWhiteSpriteObj.SetActive( false );
		pnBallResultObj.SetActive( false );
		pnChaResultObj.SetActive( false );
	}

	// A box panel stays shown while its opening plays and is hidden when the result shows.
	public bool IsPrizeBoxTween()
	{
		if( null == pnPrizeObj )
		{
			return false;
		}

		return pnBallRandomBoxObj.activeSelf || pnChaRandomBoxObj.activeSelf;
	}

	/// <summary>
	/// The box costs 100 coins, paid when its prize is drawn; the ball shown is then owned.
	/// </summary>
	public void PrizeBallResult( BallTableData.Data data )
	{
		PrizePay();
		if( !Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains( data.FILENAME ) )
		{
			Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Add( data.FILENAME );
		}
		Talmeria.Up.Singleton<FileGameData>.Instance.Save();

		PrizeResultDraw( pnBallResultObj, "ball", data.FILENAME, data.NAME );
	}

	public void PrizeCharacterResult( ChaTableData.Data data )
	{
		PrizePay();
		if( !Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Contains( data.FILENAME ) )
		{
			Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Add( data.FILENAME );
		}
		Talmeria.Up.Singleton<FileGameData>.Instance.Save();

		PrizeResultDraw( pnChaResultObj, "character", data.FILENAME, data.NAME );
	}

	void PrizePay()
	{
		Talmeria.Up.Singleton<FileGameData>.Instance.coin -= PrizeCoin;
		CoinUpdate( Talmeria.Up.Singleton<FileGameData>.Instance.coin );
	}

	void PrizeResultDraw( GameObject resultObj, string bundle, string filename, string name )
	{
		if( null == resultObj )
		{
			return;
		}

		UITexture texture = resultObj.transform.FindChild( "Texture" ).GetComponent<UITexture>();
		texture.mainTexture = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( bundle, filename.ToLower() );
		SetLabel( resultObj.transform.FindChild( "Label" ).GetComponent<UILabel>(), name );
	}

	/// <summary>
	/// Opening shows a closed box and arms the one-shot gift that the cover's finish pays.
	/// </summary>
	public void FreeGiftUIActive( bool bActive )
	{
		if( null == pnFreeGiftObj )
		{
			return;
		}

		pnFreeGiftObj.SetActive( bActive );
		if( bActive )
		{
			CanFreeGiftCoinSound = true;
			TweenPosition tween = freeGiftCoverObj.GetComponent<TweenPosition>();
			tween.enabled = false;
			tween.ResetToBeginning();
			FreeGiftBoxCoverActive( true );
		}
	}

	public void FreeGiftBoxOpen()
	{
		if( null == freeGiftCoverObj || !freeGiftCoverObj.activeSelf )
		{
			return;
		}

		Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce( Talmeria.Up.Singleton<GamePlayManager>.Instance.audioFreeGift, 1.0f );
		freeGiftCoverObj.GetComponent<TweenPosition>().PlayForward();
	}

	public void FreeGiftBoxCoverActive( bool bActive )
	{
		SetActive( freeGiftCoverObj, bActive );
	}

	public bool IsFreeBoxTween()
	{
		if( null == freeGiftCoverObj )
		{
			return false;
		}

		return freeGiftCoverObj.GetComponent<TweenPosition>().enabled;
	}

	public void BuddySkillAdsMainPopupActive( bool bActive )
	{
		SetActive( pnBuddySkillAdsMainObj, bActive );
	}

	public void BuddySkillAdsPopupActive( bool bActive )
	{
		SetActive( pnBuddySkillAdsObj, bActive );
	}

	public void ReplyBuddySkillAdsManPopupActive( bool bActive )
	{
		SetActive( pnReplyBuddySkillAdsManObj, bActive );
	}

	public void ReplyBuddySkillAdsWomanPopupActive( bool bActive )
	{
		SetActive( pnReplyBuddySkillAdsWomanObj, bActive );
	}

	public bool IsBuddySkillAdsMainPopupActive()
	{
		return null != pnBuddySkillAdsMainObj && pnBuddySkillAdsMainObj.activeSelf;
	}

	public bool IsBuddySkillAdsPopupActive()
	{
		return null != pnBuddySkillAdsObj && pnBuddySkillAdsObj.activeSelf;
	}

	public bool IsReplyBuddySkillAdsManPopupActive()
	{
		return null != pnReplyBuddySkillAdsManObj && pnReplyBuddySkillAdsManObj.activeSelf;
	}

	public bool IsReplyBuddySkillAdsWomanPopupActive()
	{
		return null != pnReplyBuddySkillAdsWomanObj && pnReplyBuddySkillAdsWomanObj.activeSelf;
	}

	public void MatchCountDownActive( bool bActive )
	{
		SetActive( matchUI.countDownObj, bActive );
	}

	public void MatchCountDown( int count )
	{
		if( null == matchUI.countDownObj )
		{
			return;
		}

		SetLabel( matchUI.countDownObj.GetComponent<UILabel>(), count.ToString() );
	}

	public void MatchPauseUIActive( bool bActive )
	{
		SetActive( matchUI.pnPauseObj, bActive );
	}

	/// <summary>
	/// result: 0 win, 1 lose, 2 draw.
	/// </summary>
	public void MatchEndUIActive( bool bActive, int result )
	{
		if( null == matchUI.pnWinObj )
		{
			return;
		}

		matchUI.pnEndObj.SetActive( bActive );
		matchUI.pnWinObj.SetActive( 0 == result );
		matchUI.pnDefeatObj.SetActive( 1 == result );
		matchUI.pnDrawObj.SetActive( 2 == result );
	}

	public void SetMatchEndInfo()
	{
		DataManager.MatchData matchData = Talmeria.Up.Singleton<DataManager>.Instance.matchData;

		SetLabel( matchUI.lbEndScoreText, Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint().ToString() );
		SetLabel( matchUI.lbEndNicknameText, Talmeria.Up.Singleton<HttpManager>.Instance.GetNickname() );
		SetLabel( matchUI.lbEndWinScoreText, Talmeria.Up.Singleton<HttpManager>.Instance.GetScore().ToString() );
		SetLabel( matchUI.lbEndCoinText, matchData.addCoin.ToString() );
		SetLabel( matchUI.lbEndTargetScoreText, matchData.targetInfo.Score.ToString() );
		SetLabel( matchUI.lbEndTargetNicknameText, matchData.targetInfo.Nickname );
	}

	/// <summary>
	/// The opponent dunked: the effect pops in with its TweenScale, whose onFinished runs
	/// ButtonEventManager.OnMatchDunkFxScaleEnd, which then drives the calls below.
	/// </summary>
	public void MatchTargetDunkFx()
	{
		GameObject fxObj = matchUI.targetDunkFx;
		if( null == fxObj )
		{
			return;
		}

		fxObj.SetActive( true );

		TweenPosition tween = fxObj.GetComponent<TweenPosition>();
		tween.enabled = false;
		tween.ResetToBeginning();

		Transform spriteTr = fxObj.transform.FindChild( "Sprite" );
		spriteTr.GetComponent<TweenPosition>().enabled = false;
		spriteTr.GetComponent<TweenScale>().enabled = false;
		spriteTr.localPosition = Vector3.zero;
		spriteTr.localScale = Vector3.one;

		TweenRePlay( fxObj.GetComponent<TweenScale>() );
	}

	public void MatchTargetDunkTweenPosition()
	{
		if( null == matchUI.targetDunkFx )
		{
			return;
		}

		TweenRePlay( matchUI.targetDunkFx.GetComponent<TweenPosition>() );
	}

	// The moves after the flight tween the effect's "Sprite" child, so the authored tweens of the
	// effect itself, and the onFinished of its TweenScale, are left as they are.
	public void MatchTargetDunkTweenRePosition( float x, float y, float duration )
	{
		if( null == matchUI.targetDunkFx )
		{
			return;
		}

		TweenPosition tween = matchUI.targetDunkFx.transform.FindChild( "Sprite" ).GetComponent<TweenPosition>();
		tween.from = tween.transform.localPosition;
		tween.to = new Vector3( x, y, 0.0f );
		tween.duration = duration;
		TweenRePlay( tween );
	}

	public void MatchTargetDunkTweenReScale( float x, float y, float duration )
	{
		if( null == matchUI.targetDunkFx )
		{
			return;
		}

		TweenScale tween = matchUI.targetDunkFx.transform.FindChild( "Sprite" ).GetComponent<TweenScale>();
		tween.from = tween.transform.localScale;
		tween.to = new Vector3( x, y, 1.0f );
		tween.duration = duration;
		TweenRePlay( tween );
	}

	public void MatchTargetDunkFxEnd()
	{
		SetActive( matchUI.targetDunkFx, false );
	}

	/// <summary>
	/// The opponent made a clean shot: the effect's TweenScale onFinished runs
	/// ButtonEventManager.OnMatchCleanFxEnd, which hides it.
	/// </summary>
	public void MatchTargetCleanFx()
	{
		if( null == matchUI.targetCleanFx )
		{
			return;
		}

		matchUI.targetCleanFx.SetActive( true );
		TweenRePlay( matchUI.targetCleanFx.GetComponent<TweenScale>() );
	}

	public void MatchTargetCleanFxEnd()
	{
		SetActive( matchUI.targetCleanFx, false );
	}

	public void PauseActive( bool pausePanel, bool countDown )
	{
		SetActive( pnPauseObj, pausePanel );
		SetActive( pnPauseCountDownObj, countDown );
	}

	public void PauseCountDown( string count )
	{
		SetLabel( lbPauseCountDownText, count );
	}

	/// <summary>
	/// The only grant of a bought ball (the store calls it on purchase and on restore). It runs in
	/// the Menu scene, where the ball panels' buttons and counts are refreshed.
	/// </summary>
	public void BallAdd( string filename )
	{
		if( Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains( filename ) )
		{
			return;
		}

		Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Add( filename );
		if( !Talmeria.Up.Singleton<FileGameData>.Instance.buyBallList.Contains( filename ) )
		{
			Talmeria.Up.Singleton<FileGameData>.Instance.buyBallList.Add( filename );
		}
		Talmeria.Up.Singleton<FileGameData>.Instance.Save();

		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() || !Application.loadedLevelName.Contains( "Menu" ) )
		{
			return;
		}

		Talmeria.Up.Singleton<MenuUIManager>.Instance.SetBallSlideCount();
		Talmeria.Up.Singleton<MenuUIManager>.Instance.SetBallListCount();

		// Menu items are named by the lower-cased file name.
		GameObject centerObj = Talmeria.Up.Singleton<MenuUIManager>.Instance.GetBallSlideCenterOn.centeredObject;
		if( null != centerObj && centerObj.name == filename.ToLower() )
		{
			Talmeria.Up.Singleton<MenuUIManager>.Instance.BallPlayButtonActive( true, filename );
		}
	}
}
