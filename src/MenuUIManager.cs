/*
 * Builds and runs the main menu's NGUI interface. Load finds every panel, button and label under
 * the "UI Root_Menu" object by child name. It fills four horizontal carousels, a ball list and a
 * language list from table data, then hides every panel except the menu. Item dictionaries keyed
 * by lowercased file name let other code fetch an item or recenter a carousel, and centering
 * events go to GamePlayManager callbacks. Every frame, NetworkStateUI matches the online-only
 * buttons, nickname and rank labels to network reachability and to the HttpManager and
 * GooglePlayManager singletons, so most other members assume Load has already filled the fields
 * they use.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Used through Talmeria.Up.Singleton&lt;MenuUIManager&gt;; the Set*PanelActive methods check that
/// instance but only log when it is missing, then toggle the panel anyway.
/// </summary>
public class MenuUIManager : Talmeria.Up.Singleton<MenuUIManager>
{
	/// <summary>
	/// Panel roots, each found by Load under the root or under another panel; any field Load has
	/// not reached before an early return stays null and makes its accessors throw.
	/// </summary>
	private GameObject pnRootObj;
	private GameObject pnMenuObj;
	private GameObject pnBackgroundObj;
	private GameObject pnBallSlideObj;
	private GameObject pnBallListObj;
	private GameObject pnCharacterObj;
	private GameObject pnOptionObj;
	private GameObject pnLanguageObj;
	private GameObject pnSetNicknameObj;
	private GameObject pnSearchingUserObj;
	private GameObject pnCreditObj;
	private GameObject pnAdsPopupAllObj;
	private GameObject pnAdsPopupCoinObj;
	private GameObject pnAdsPopupWindObj;
	private GameObject pnGetCoinBuffObj;
	private GameObject pnGetWindBuffObj;
	private GameObject pnSkillChaBuyPopupObj;
	private GameObject pnSkillChaWantGoldPopupObj;

	/// <summary>
	/// Both helpers exist from construction; Load passes the root object to lobbyUI and the menu
	/// panel to googleUI only after the item lists are built.
	/// </summary>
	public LobbyUI lobbyUI = new LobbyUI();
	public GoogleUI googleUI = new GoogleUI();

	/// <summary>
	/// The nickname label reads the text typed in the nickname box; the two notice labels are
	/// written through NicknameNotice and SearchingNotice.
	/// </summary>
	private UILabel lbNickname;
	private UILabel lbNicknameNotice;
	private UILabel lbSearchingNotice;

	/// <summary>
	/// muteObj is the mute button and soundOffObj its "Off" child, both toggled by SoundOffActive.
	/// </summary>
	private GameObject muteObj;
	private GameObject soundOffObj;
	private GameObject svLanguage;
	private GameObject wrapLanguage;

	/// <summary>
	/// btMatch starts disabled in Load and NetworkStateUI enables it only when a user id that is
	/// neither empty nor "0" is known.
	/// </summary>
	private GameObject btChallenge;
	private GameObject btTimeAttack;
	private GameObject btMatch;

	private GameObject btBall;
	private GameObject btCharacter;
	private GameObject btBackground;
 
	/// <summary>
	/// Online-only buttons that NetworkStateUI disables while there is no connection.
	/// </summary>
	private GameObject btAchievement;
	private GameObject btRanking;
  
	/// <summary>
	/// "New" badge on the background button, shown by BackgroundNew while any background is ready
	/// to open.
	/// </summary>
	private GameObject spBackgroundNewObj;

	private GameObject GameEndBoxObj;

	/// <summary>
	/// The offline notice plus the nickname and rank widgets; the last two start hidden and
	/// NetworkStateUI shows them once the server reports values.
	/// </summary>
	private GameObject NoConnectObj;
	private GameObject NicknameObj;
	private GameObject RankObj;

	/// <summary>
	/// Ball carousel controls; BallPlayButtonActive shows either btBallPlay or btBallBuy and writes
	/// the price into lbBallBuyText.
	/// </summary>
	private GameObject btBallSlideBack;
	private GameObject btBallListChange;
	private GameObject btBallPlay;
	private GameObject btBallBuy;
	private UILabel lbBallBuyText;
	private GameObject svBallSlide;
	/// <summary>
	/// The *Count fields hold the GameObject carrying the owned/open label; the Set*Count methods
	/// fetch its UILabel each time.
	/// </summary>
	private GameObject lbBallSlideCount;
	private GameObject wrapBallSlide;

	private GameObject btBallListBack;
	private GameObject btBallSlideChange;
	private GameObject svBallList;
	private GameObject lbBallListCount;

	private GameObject btCharacterPlay;
	private GameObject btCharacterBack;
	private GameObject svCharacter;
	private GameObject lbCharacterCount;
	private GameObject wrapCharacter;

	/// <summary>
	/// Skill character panel; a "check" texture under the public play button marks whether the
	/// centered entry is the selected one.
	/// </summary>
	private GameObject pnSkillCharacter;
	public GameObject btSkillChaPlayObj;
	private GameObject btSkillChaBuyObj;
	private GameObject wrapSkillCharacter;

	private GameObject btBackgroundPlay;
	private GameObject btBackgroundOpen;
	/// <summary>
	/// Unlock-progress badge of the background panel; its Count label is filled as current/max by
	/// BackgroundLockCountBTActive.
	/// </summary>
	private GameObject spBackgroundLockCountObj;
	private UILabel lbBackgroundLockCount;
	private GameObject btBackgroundBack;
	private GameObject svBackground;
	private GameObject lbBackgroundCount;
	private GameObject wrapBackground;
	/// <summary>
	/// Parent for the icons NeedBallCreate builds.
	/// </summary>
	private GameObject pnNeedBallObj;

	/// <summary>
	/// 3D background spawned by BackgroundLoad, kept so the next call can destroy it before
	/// spawning a replacement.
	/// </summary>
	private GameObject currentBackgroundObj = null;

	/// <summary>
	/// Both skyboxes are loaded from Resources in Load and chosen by SetSkyBox.
	/// </summary>
	private Material SkyboxDay = null;
	private Material SkyboxNight = null;

	/// <summary>
	/// Found by name in Load; its ButtonEventManager is the target of every delegate
	/// AddButtonDelegate adds.
	/// </summary>
	public GameObject ButtonEvent;

	/// <summary>
	/// Each of these getters fetches the UICenterOnChild from its wrap object on every call and
	/// yields null if the component is absent.
	/// </summary>
	public UICenterOnChild GetBackgroundCenterOn
	{
		get
		{
			return wrapBackground.GetComponent<UICenterOnChild>();
		}
	}

	public UICenterOnChild GetBallSlideCenterOn
	{
		get
		{
			return wrapBallSlide.GetComponent<UICenterOnChild>();
		}
	}

	public UICenterOnChild GetCharacterCenterOn
	{
		get
		{
			return wrapCharacter.GetComponent<UICenterOnChild>();
		}
	}

	public UICenterOnChild GetSkillCharacterCenterOn
	{
		get
		{
			return wrapSkillCharacter.GetComponent<UICenterOnChild>();
		}
	}


	/// <summary>
	/// These getters read activeSelf, the object's own flag, so they can report true even while a
	/// parent object is hidden.
	/// </summary>
	public bool IsMenuPanel
	{
		get
		{
			return pnMenuObj.activeSelf;
		}
	}

	public bool IsBackgroundPanel
	{
		get
		{
			return pnBackgroundObj.activeSelf;
		}
	}

	public bool IsBallSlidePanel
	{
		get
		{
			return pnBallSlideObj.activeSelf;
		}
	}

	public bool IsBallListPanel
	{
		get
		{
			return pnBallListObj.activeSelf;
		}
	}

	public bool IsCharacterPanel
	{
		get
		{
			return pnCharacterObj.activeSelf;
		}
	}
	
	public bool IsSkillCharacterPanel
	{
		get
		{
			return pnSkillCharacter.activeSelf;
		}
	}
        	
	public bool IsOptionPanel
	{
		get
		{
			return pnOptionObj.activeSelf;
		}
	}

	public bool IsSearchingPanel
	{
		get
		{
			return pnSearchingUserObj.activeSelf;
		}
	}
		
	public bool IsCreditPanel
	{
		get
		{
			return pnCreditObj.activeSelf;
		}
	}

	/// <summary>
	/// Exposes the ball list and language scroll views to other code; both are null until Load
	/// reaches them.
	/// </summary>
	public GameObject BallListScrollView
	{
		get
		{
			return svBallList;
		}
	}

	public GameObject LanguageScrollView
	{
		get
		{
			return svLanguage;
		}
	}

	/// <summary>
	/// Filled by the *ItemLoad methods; item dictionaries use the lowercased FILENAME as key, while
	/// languageItems uses LANGUAGE unchanged.
	/// </summary>
	private Dictionary<string, CharacterItem> characterItems = new Dictionary<string, CharacterItem>();
	private Dictionary<string, BallSlideItem> ballSlideItems = new Dictionary<string, BallSlideItem>();
	private Dictionary<string, BallListItem> ballListItems = new Dictionary<string, BallListItem>();
	private Dictionary<string, BackgroundItem> backgroundItems = new Dictionary<string, BackgroundItem>();
	private Dictionary<string, LanguageItem> languageItems = new Dictionary<string, LanguageItem>();
	public Dictionary<string, SkillCharacterItem> skillCharacterItems = new Dictionary<string, SkillCharacterItem>();

	/// <summary>
	/// Read-only; the nickname comes from what was typed into the nickname box label.
	/// </summary>
	public string Nickname
	{
		get
		{
			return lbNickname.text;
		}
	}

	public string NicknameNotice
	{
		get
		{
			return lbNicknameNotice.text;
		}

		// ProcessText makes the label update its layout at once with the new text.
		set
		{
			lbNicknameNotice.text = value;
			lbNicknameNotice.ProcessText();
		}
	}

	public string SearchingNotice
	{
		get
		{
			return lbSearchingNotice.text;
		}
		
		set
		{
			lbSearchingNotice.text = value;
			lbSearchingNotice.ProcessText();
		}
	}

	/// <summary>
	/// TutorialLoad needs pnRootObj, which Load assigns, so the order of these two calls matters.
	/// </summary>
	void Start()
	{
		Load ();
		TutorialLoad ();
	}

	/// <summary>
	/// Reconciles the online-dependent widgets every frame; most of the work runs only when a
	/// widget's state actually changes.
	/// </summary>
	void Update()
	{
		NetworkStateUI();
	}

	/// <summary>
	/// Does nothing when FileGameData has no instance; otherwise at most one tutorial panel is
	/// turned on.
	/// </summary>
	void TutorialLoad()
	{
		if (Talmeria.Up.Singleton<FileGameData>.CheckInstance ()) {
			bool skillTutorialShown = true;
			// Looking up "SkillDunk" with the indexer throws if that key is missing from
			// CanTutorialView.
			if (Talmeria.Up.Singleton<FileGameData>.Instance.CanTutorialView["SkillDunk"])
				SetSkillTutorialActive (true);
			else {
				skillTutorialShown = false;
				SetSkillTutorialActive (false);
			}

			// The buff tutorial is considered only when the skill tutorial was hidden, so the two
			// never show together from this method.
			if (!skillTutorialShown) {
				if (Talmeria.Up.Singleton<FileGameData>.Instance.CanTutorialView["Buff"])
					SetBuffTutorialActive (true);
				else
					SetBuffTutorialActive (false);
			}
		}
	}
	
	/// <summary>
	/// Any lookup that fails logs and returns, which leaves every later field unassigned; a
	/// FindChild that returns null makes the following .gameObject throw before the null check
	/// runs.
	/// </summary>
	public void Load()
	{
		ButtonEvent = GameObject.Find( "ButtonEvent" );

		// A missing resource yields a null material, which SetSkyBox would then assign to the
		// skybox as is.
		SkyboxDay = Resources.Load<Material>("SkyBox/Day Sun Mid Autumnal");
		SkyboxNight = Resources.Load<Material>("SkyBox/Day Sun Twilight Clear");

		pnRootObj = GameObject.Find( "UI Root_Menu" );
		if ( pnRootObj == null )
		{
			Debug.Log( "null == pnRootObj" );
			return;
		}

		pnMenuObj = pnRootObj.transform.FindChild( "Panel_Menu" ).gameObject;
		if( pnMenuObj == null )
		{
			Debug.Log ("pnMenuObj null");
			return;
		}
		// The menu and the four item panels are made active here; they stay active while their
		// items are built and recentered and are hidden near the end of Load.
		pnMenuObj.SetActive( true );

		pnSetNicknameObj = pnRootObj.transform.FindChild( "Panel_SetNickname" ).gameObject;
		if( pnSetNicknameObj == null )
		{
			Debug.Log ("pnSetNicknameObj null");
			return;
		}
		pnSetNicknameObj.SetActive( false );

		pnSearchingUserObj = pnRootObj.transform.FindChild( "Panel_SearchingUser" ).gameObject;
		if( pnSearchingUserObj == null )
		{
			Debug.Log ("pnSearchingUserObj null");
			return;
		}
		pnSearchingUserObj.SetActive( false );
		// The searching notice label sits under a child named "notice" of the searching panel.
		lbSearchingNotice = pnSearchingUserObj.transform.FindChild( "notice" ).GetComponent<UILabel>();
		if( pnSearchingUserObj == null )
		{
			Debug.Log ("pnSearchingUserObj null");
			return;
		}

		lbNickname = pnSetNicknameObj.transform.FindChild( "NicknameBox" ).FindChild("Chat").FindChild("Label").GetComponent<UILabel>();
		if( lbNickname == null )
		{
			Debug.Log ("lbNickname null");
			return;
		}
		lbNicknameNotice = pnSetNicknameObj.transform.FindChild( "NicknameBox" ).FindChild("notice").GetComponent<UILabel>();
		if( lbNicknameNotice == null )
		{
			Debug.Log ("lbNicknameNotice null");
			return;
		}
		// Goes through the property setter so the label is also processed.
		NicknameNotice = "What do you want to be known as?";

		GameEndBoxObj = pnRootObj.transform.FindChild( "Panel_GameEndBox" ).gameObject;
		GameEndBoxObj.SetActive( false );

		pnBackgroundObj = pnRootObj.transform.FindChild( "Panel_Background" ).gameObject;
		if( pnBackgroundObj == null )
		{
			Debug.Log ("pnBackgroundObj null");
			return;
		}
		pnBackgroundObj.SetActive( true );

		// NeedBall is looked up only after the background panel itself was found.
		if( null != pnBackgroundObj )
		{
			pnNeedBallObj = pnBackgroundObj.transform.FindChild( "NeedBall" ).gameObject;
		}

		pnBallSlideObj = pnRootObj.transform.FindChild( "Panel_BallSlide" ).gameObject;
		if( pnBallSlideObj == null )
		{
			Debug.Log ("pnBallSlideObj null");
			return;
		}
		pnBallSlideObj.SetActive( true );

		pnBallListObj = pnRootObj.transform.FindChild( "Panel_BallList" ).gameObject;
		if( pnBallListObj == null )
		{
			Debug.Log ("pnBallListObj null");
			return;
		}
		pnBallListObj.SetActive( true );

		pnCharacterObj = pnRootObj.transform.FindChild( "Panel_Character" ).gameObject;
		if( pnCharacterObj == null )
		{
			Debug.Log ("pnCharacterObj null");
			return;
		}
		pnCharacterObj.SetActive( true );

		pnOptionObj = pnRootObj.transform.FindChild( "Panel_Option" ).gameObject;
		if( pnOptionObj == null )
		{
			Debug.Log ("pnOptionObj null");
			return;
		}

		pnCreditObj = pnRootObj.transform.FindChild( "Panel_Credit" ).gameObject;
		if( pnCreditObj == null )
		{
			Debug.Log ("pnCreditObj null");
			return;
		}
		pnCreditObj.SetActive( false );

		pnAdsPopupAllObj = pnRootObj.transform.FindChild( "Panel_AdPopupAll" ).gameObject;
		if( pnAdsPopupAllObj == null )
		{
			Debug.Log ("pnAdsPopupAllObj null");
			return;
		}
		pnAdsPopupAllObj.SetActive( false );

		pnAdsPopupCoinObj = pnRootObj.transform.FindChild( "Panel_AdPopupCoin" ).gameObject;
		if( pnAdsPopupCoinObj == null )
		{
			Debug.Log ("pnAdsPopupCoinObj null");
			return;
		}
		pnAdsPopupCoinObj.SetActive( false );

		pnAdsPopupWindObj = pnRootObj.transform.FindChild( "Panel_AdPopupWind" ).gameObject;
		if( pnAdsPopupWindObj == null )
		{
			Debug.Log ("pnAdsPopupWindObj null");
			return;
		}
		pnAdsPopupWindObj.SetActive( false );

		pnGetCoinBuffObj = pnRootObj.transform.FindChild( "Panel_GetCoinBuff" ).gameObject;
		if( pnGetCoinBuffObj == null )
		{
			Debug.Log ("pnGetCoinBuffObj null");
			return;
		}
		pnGetCoinBuffObj.SetActive( false );

		pnGetWindBuffObj = pnRootObj.transform.FindChild( "Panel_GetWindBuff" ).gameObject;
		if( pnGetWindBuffObj == null )
		{
			Debug.Log ("pnGetWindBuffObj null");
			return;
		}
		pnGetWindBuffObj.SetActive( false );

		// The mute button and its "Off" child come from the option panel, which is left in its
		// scene state until the end of Load.
		muteObj = pnOptionObj.transform.FindChild( "bt_Mute" ).gameObject;
		if (muteObj == null) {
			Debug.Log ("muteObj null");
			return;
		}
		muteObj.SetActive (true);

		soundOffObj = muteObj.transform.FindChild ("Off").gameObject;
		if (soundOffObj == null) {
			Debug.Log ("soundOffObj null");
			return;
		}

		pnLanguageObj = pnRootObj.transform.FindChild("Panel_Language").gameObject;
		if( pnLanguageObj == null )
		{
			Debug.Log ("pnLanguageObj null");
			return;
		}
		svLanguage = pnLanguageObj.transform.FindChild("Scroll View").gameObject;
		if( svLanguage == null )
		{
			Debug.Log ("svLanguage null");
			return;
		}
		// The language list wraps vertically ("UIWrap Height"), while the carousels below use
		// "UIWrap Width".
		wrapLanguage = svLanguage.transform.FindChild("UIWrap Height").gameObject;
		if( wrapLanguage == null )
		{
			Debug.Log ("wrapLanguage null");
			return;
		}
		
		btBall = pnMenuObj.transform.FindChild( "BT_Ball" ).gameObject;
		if( btBall == null )
		{
			Debug.Log ("btBall null");
			return;
		}

		btBackground = pnMenuObj.transform.FindChild( "BT_BackGround" ).gameObject;
		if( btBackground == null )
		{
			Debug.Log ("btBackground null");
			return;
		}
		// The "New" badge is hidden here and shown later by BackgroundNew if any background is
		// ready.
		spBackgroundNewObj = btBackground.transform.FindChild( "New" ).gameObject;
		spBackgroundNewObj.SetActive( false );

		btCharacter = pnMenuObj.transform.FindChild( "BT_Character" ).gameObject;
		if( btCharacter == null )
		{
			Debug.Log ("btCharacter null");
			return;
		}

		btChallenge = pnMenuObj.transform.FindChild( "BT_ChallengeMode" ).gameObject;
		if( btChallenge == null )
		{
			Debug.Log ("btChallenge null");
			return;
		}

		btTimeAttack = pnMenuObj.transform.FindChild( "BT_TimeAttackMode" ).gameObject;
		if( btTimeAttack == null )
		{
			Debug.Log ("btTimeAttack null");
			return;
		}
		
		btMatch = pnMenuObj.transform.FindChild( "BT_MatchMode" ).gameObject;
		if( btMatch == null )
		{
			Debug.Log ("btMatch null");
			return;
		}

		NoConnectObj = pnMenuObj.transform.FindChild( "NoConnect" ).gameObject;
		if( NoConnectObj == null )
		{
			Debug.Log ("NoConnectObj null");
			return;
		}

		NicknameObj = pnMenuObj.transform.FindChild( "Nickname" ).gameObject;
		if( NicknameObj == null )
		{
			Debug.Log ("NicknameObj null");
			return;
		}
		NicknameObj.SetActive( false );

		RankObj = pnMenuObj.transform.FindChild( "Rank" ).gameObject;
		if( RankObj == null )
		{
			Debug.Log ("RankObj null");
			return;
		}
		RankObj.SetActive( false );

		btAchievement = pnMenuObj.transform.FindChild( "BT_Achievement" ).gameObject;
		if( btAchievement == null )
		{
			Debug.Log ("btAchievement null");
			return;
		}

		btRanking = pnMenuObj.transform.FindChild( "BT_Ranking" ).gameObject;
		if( btRanking == null )
		{
			Debug.Log ("btRanking null");
			return;
		}

		// Match play starts disabled and greyed out by giving the button its disabled color as
		// default; NetworkStateUI restores it.
		UIButton buttonMatch = btMatch.GetComponent<UIButton>();
		buttonMatch.enabled = false;
		buttonMatch.defaultColor = buttonMatch.disabledColor;

		btBallListChange = pnBallSlideObj.transform.FindChild( "BT_List" ).gameObject;
		if( btBallListChange == null )
		{
			Debug.Log ("btBallListChange null");
			return;
		}
		btBallPlay = pnBallSlideObj.transform.FindChild( "BT_Play" ).gameObject;
		if( btBallPlay == null )
		{
			Debug.Log ("btBallPlay null");
			return;
		}
		btBallBuy = pnBallSlideObj.transform.FindChild( "BT_Buy" ).gameObject;
		if( btBallBuy == null )
		{
			Debug.Log ("btBallBuy == null");
			return;
		}
		// Label of the buy button, later filled with the ball price.
		lbBallBuyText = btBallBuy.transform.FindChild( "Label" ).gameObject.GetComponent<UILabel>();
		btBallSlideBack = pnBallSlideObj.transform.FindChild( "BT_Back" ).gameObject;
		if( btBallSlideBack == null )
		{
			Debug.Log ("btBallSlideBack null");
			return;
		}

		btBallSlideChange = pnBallListObj.transform.FindChild( "BT_Slide" ).gameObject;
		if( btBallSlideChange == null )
		{
			Debug.Log ("btBallSlideChange null");
			return;
		}
		btBallListBack = pnBallListObj.transform.FindChild( "BT_Back" ).gameObject;
		if( btBallListBack == null )
		{
			Debug.Log ("btBallListBack null");
			return;
		}

		btCharacterPlay = pnCharacterObj.transform.FindChild( "BT_Play" ).gameObject;
		if( btCharacterPlay == null )
		{
			Debug.Log ("btCharacterPlay null");
			return;
		}

		btCharacterBack = pnCharacterObj.transform.FindChild( "BT_Back" ).gameObject;
		if( btCharacterBack == null )
		{
			Debug.Log ("btCharacterBack null");
			return;
		}

		btBackgroundPlay = pnBackgroundObj.transform.FindChild( "BT_Play" ).gameObject;
		if( btBackgroundPlay == null )
		{
			Debug.Log ("btBackgroundPlay null");
			return;
		}

		btBackgroundOpen = pnBackgroundObj.transform.FindChild( "BT_Open" ).gameObject;
		// The open button and lock-count badge start hidden and are shown by their *BTActive
		// methods.
		btBackgroundOpen.SetActive( false );

		spBackgroundLockCountObj = pnBackgroundObj.transform.FindChild( "BallCount" ).gameObject;
		lbBackgroundLockCount = spBackgroundLockCountObj.transform.FindChild( "Count" ).GetComponent<UILabel>();
		spBackgroundLockCountObj.SetActive( false );

		btBackgroundBack = pnBackgroundObj.transform.FindChild( "BT_Back" ).gameObject;
		if( btBackgroundBack == null )
		{
			Debug.Log ("btBackgroundBack null");
			return;
		}

		// Each item panel has its owned/open label at "SP_Back1/Label".
		lbBackgroundCount = pnBackgroundObj.transform.FindChild( "SP_Back1" ).FindChild( "Label" ).gameObject;
		lbCharacterCount = pnCharacterObj.transform.FindChild( "SP_Back1" ).FindChild( "Label" ).gameObject;
		lbBallSlideCount = pnBallSlideObj.transform.FindChild( "SP_Back1" ).FindChild( "Label" ).gameObject;
		lbBallListCount = pnBallListObj.transform.FindChild( "SP_Back1" ).FindChild( "Label" ).gameObject;
		
		// Runs before the item lists are built, since it only needs the owned lists and table
		// counts.
		SetOwnCountLabel();

		svBackground = pnBackgroundObj.transform.FindChild( "Scroll View" ).gameObject;
		if( svBackground == null )
		{
			Debug.Log ("svBackground null");
			return;
		}
		// The background, ball slide and character scroll views each hold a horizontal "UIWrap
		// Width" content object.
		wrapBackground = svBackground.transform.FindChild( "UIWrap Width" ).gameObject;
		
		svBallSlide = pnBallSlideObj.transform.FindChild( "Scroll View" ).gameObject;
		if( svBallSlide == null )
		{
			Debug.Log ("svBallSlide null");
			return;
		}
		wrapBallSlide = svBallSlide.transform.FindChild( "UIWrap Width" ).gameObject;
		
		// The ball list's wrap object is found later, inside BallListItemLoad.
		svBallList = pnBallListObj.transform.FindChild( "Scroll View" ).gameObject;
		if( svBallList == null )
		{
			Debug.Log ("svBallList null");
			return;
		}
		
		svCharacter = pnCharacterObj.transform.FindChild( "Scroll View" ).gameObject;
		if( svCharacter == null )
		{
			Debug.Log ("svCharacter null");
			return;
		}
		wrapCharacter = svCharacter.transform.FindChild( "UIWrap Width" ).gameObject;

		pnSkillCharacter = pnRootObj.transform.FindChild( "Panel_SkillCharacter" ).gameObject;
		if( null == pnSkillCharacter ){
			Debug.Log ("null pnSkillCharacter");
			return;
		}

		pnSkillChaBuyPopupObj = pnRootObj.transform.FindChild( "Panel_SkillChaBuyPopup" ).gameObject;
		if( null == pnSkillChaBuyPopupObj ){
			Debug.Log ("null pnSkillChaBuyPopupObj");
			return;
		}

		pnSkillChaWantGoldPopupObj = pnRootObj.transform.FindChild( "Panel_SkillChaWantGoldPopup" ).gameObject;
		if( null == pnSkillChaWantGoldPopupObj ){
			Debug.Log ("null pnSkillChaWantGoldPopupObj");
			return;
		}

		btSkillChaPlayObj = pnSkillCharacter.transform.FindChild( "BT_Play" ).gameObject;
		btSkillChaBuyObj = pnSkillCharacter.transform.FindChild( "BT_Buy" ).gameObject;
		// The skill character wrap is reached directly through its scroll view, which is not
		// stored.
		wrapSkillCharacter = pnSkillCharacter.transform.FindChild( "Scroll View" ).FindChild( "UIWrap Width" ).gameObject;
			
		//ball
		BallSlideItemLoad();
		// Each *ItemLoad clears its dictionary first, so calling it again rebuilds the dictionary
		// instead of adding duplicates, though items already created stay under the wrap.
		BallListItemLoad();
		
		//character
		CharacterItemLoad();
		
		//background
		BackgroundItemLoad();
		
		//language
		LanguageItemLoad();

		// Skill Character
		SkillCharacterItemLoad();

		Talmeria.Up.Singleton<DataManager>.Instance.SaveCheckDefault();

		// Recentering runs after items exist so each carousel snaps to one of them; BackgroundLoad
		// then spawns the saved background scene.
		BallReCenter();
		BackgroundReCenter();
		CharacterReCenter();
		SkillCharacterReCenter();
		BackgroundLoad();

		lobbyUI.Load (pnRootObj);

		googleUI.Load (pnMenuObj);

		// Leaves only the menu visible; the panels activated above are hidden here.
		SetMenuPanelActive( true );
		SetBackgroundPanelActive( false );
		SetBallSlidePanelActive( false );
		SetBallListPanelActive( false );
		SetCharacterPanelActive( false );
		SetOptionPanelActive( false );
		SetLanguageActive ( false );
		SetSkillCharacterPanelActive( false );
		// The mute display is restored only if FileOption has an instance.
		if (Talmeria.Up.Singleton<FileOption>.CheckInstance())
		{
			SoundOffActive( Talmeria.Up.Singleton<FileOption>.Instance.isMute );
		}

		Talmeria.Up.Singleton<DataManager>.Instance.SaveCheckDefault();

		// Runs last so the badge reflects the ready list after the saves were checked.
		BackgroundNew();
	}

	/// <summary>
	/// The two skill character popups are plain show/hide toggles with matching state getters.
	/// </summary>
	public bool IsSkillChaBuyPopupActive()
    {
        return pnSkillChaBuyPopupObj.activeSelf;
    }

	public void SkillChaBuyPopupActive(bool bActive)
    {
		pnSkillChaBuyPopupObj.SetActive( bActive );
    }

	public bool IsSkillChaWantGoldPopupActive()
    {
        return pnSkillChaWantGoldPopupObj.activeSelf;
    }

	public void SkillChaWantGoldPopupActive(bool bActive)
    {
		pnSkillChaWantGoldPopupObj.SetActive( bActive );
    }

	/// <summary>
	/// The tutorial panels are not cached; each call searches the root by name and throws if the
	/// child is missing.
	/// </summary>
	public bool IsBuffTutorialActive()
	{
		return pnRootObj.transform.FindChild("Tutorial_Panel_Buff").gameObject.activeSelf;
	}
	public bool IsSkillTutorialActive()
	{
		return pnRootObj.transform.FindChild("Tutorial_Panel_Skill").gameObject.activeSelf;
	}

	public void SetBuffTutorialActive(bool bActive)
	{
		pnRootObj.transform.FindChild ("Tutorial_Panel_Buff").gameObject.SetActive (bActive);
	}
	public void SetSkillTutorialActive(bool bActive)
	{
		pnRootObj.transform.FindChild ("Tutorial_Panel_Skill").gameObject.SetActive (bActive);
	}

	/// <summary>
	/// Popup and buff panels all start hidden in Load; these methods only read or set their own
	/// active flag.
	/// </summary>
	public bool IsAdsPopupAllActive()
	{
		return pnAdsPopupAllObj.activeSelf;
	}

	public bool IsAdsPopupCoinActive()
	{
		return pnAdsPopupCoinObj.activeSelf;
	}

	public bool IsAdsPopupWindActive()
	{
		return pnAdsPopupWindObj.activeSelf;
	}

	public bool IsGetCoinBuffActive()
	{
		return pnGetCoinBuffObj.activeSelf;
	}

	public bool IsGetWindBuffActive()
	{
		return pnGetWindBuffObj.activeSelf;
	}

	public bool IsSetLanguageActive()
	{
		return pnLanguageObj.activeSelf;
	}

	public void CreditActive( bool bActive )
	{
		pnCreditObj.SetActive( bActive );
	}

	public void AdsPopupAllActive( bool bActive )
	{
		pnAdsPopupAllObj.SetActive( bActive );
	}

	public void AdsPopupCoinActive( bool bActive )
	{
		pnAdsPopupCoinObj.SetActive( bActive );
	}

	public void AdsPopupWindActive( bool bActive )
	{
		pnAdsPopupWindObj.SetActive( bActive );
	}

	public void GetCoinBuffActive( bool bActive )
	{
		pnGetCoinBuffObj.SetActive( bActive );
	}

	public void GetWindBuffActive( bool bActive )
	{
		pnGetWindBuffObj.SetActive( bActive );
	}

	/// <summary>
	/// Returns quietly before Load has found the badge; afterwards the badge is shown exactly when
	/// BackgroundOpenReadyList has at least one entry.
	/// </summary>
	public void BackgroundNew()
	{
		if( null == spBackgroundNewObj ){
			return;
		}

		if( Talmeria.Up.Singleton<FileGameData>.Instance.BackgroundOpenReadyList.Count > 0 )
		{
			spBackgroundNewObj.SetActive( true );
		}else{
			spBackgroundNewObj.SetActive( false );
		}
	}

	/// <summary>
	/// Returns null when the "ball" bundle has no UI asset for the lowercased name, and the loaders
	/// skip such rows; i is the table row index, not a count of created items.
	/// </summary>
	BallListItem CreateBallListItemObj( Transform parent, string name, int i, int heightSize, int itemSize )
	{
		name = name.ToLower();

		if( null == Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "ball", name ) ){
			Debug.Log ("no sprite data : " + name);
			return null;
		}

		BallListItem item = new BallListItem();
		item.Create(parent, name, i, heightSize, itemSize);
		return item;
	}

	/// <summary>
	/// Same as the list variant but for the carousel; no height is passed.
	/// </summary>
	BallSlideItem CreateBallSlideItemObj( Transform parent, string name, int i, int itemSize )
	{
		name = name.ToLower();

		if( null == Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "ball", name ) ){
			Debug.Log ("no sprite data : " + name);
			return null;
		}

		BallSlideItem item = new BallSlideItem();
		item.Create(parent, name, i, itemSize);
		return item;
	}

	/// <summary>
	/// Looks in the "background" bundle with the lowercased name before building the item.
	/// </summary>
	BackgroundItem CreateBackgroundItemObj( Transform parent, string name, int i, int itemSize )
	{
		name = name.ToLower();

		if( null == Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "background", name ) ){
			Debug.Log ("no sprite data : " + name);
			return null;
		}

		BackgroundItem item = new BackgroundItem();
		item.Create(parent, name, i, itemSize);
		return item;
	}

	/// <summary>
	/// Looks in the "character" bundle with the lowercased name before building the item.
	/// </summary>
	CharacterItem CreateCharacterItemObj( Transform parent, string name, int i, int itemSize )
	{
		name = name.ToLower();

		if( null == Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "character", name ) ){
			Debug.Log ("no sprite data : " + name);
			return null;
		}

		CharacterItem item = new CharacterItem();
		item.Create( parent, name, i, itemSize );
		return item;
	}

	/// <summary>
	/// Looks in the "skillcharacter" bundle with the lowercased name before building the item.
	/// </summary>
	SkillCharacterItem CreateSkillCharacterItemObj( Transform parent, string name, int i, int itemSize )
	{
		name = name.ToLower();
		if( null == Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "skillcharacter", name ) ){
			Debug.Log ("no sprite data : " + name);
			return null;
		}
		SkillCharacterItem item = new SkillCharacterItem();
		item.Create( parent, name, i, itemSize );
		return item;
	}

	/// <summary>
	/// Only "background_002" gets the night skybox; every other name, including unknown ones, gets
	/// the day skybox.
	/// </summary>
	public void SetSkyBox( string name )
	{
		switch( name )
		{
		case "background_002":
			RenderSettings.skybox = SkyboxNight;
			break;
		default :
			RenderSettings.skybox = SkyboxDay;
			break;
		}
	}

	/// <summary>
	/// Reads currentBackground from FileGameData and spawns the prefab named "mn_" plus that value
	/// from the "mn_background" bundle.
	/// </summary>
	public void BackgroundLoad()
	{
		if( null != currentBackgroundObj )
		{
			// Destroy takes effect at the end of the frame, so the old and new backgrounds briefly
			// exist together.
			Destroy(currentBackgroundObj);
		}
		
		currentBackgroundObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate( "mn_background", "mn_" + Talmeria.Up.Singleton<FileGameData>.Instance.currentBackground );
		// On failure the old background is already gone, the field is null, and the skybox is left
		// unchanged.
		if(null == currentBackgroundObj){
			Debug.Log (" null : currentBackgroundObj " + Talmeria.Up.Singleton<FileGameData>.Instance.currentBackground);
			return;
		}
		SetSkyBox(Talmeria.Up.Singleton<FileGameData>.Instance.currentBackground);

		if( null != currentBackgroundObj )
		{
			// Only direct children are checked; a SetLightmapsManually deeper in the hierarchy is
			// not flagged.
			for( int i = 0; i < currentBackgroundObj.transform.childCount; ++i )
			{
				Transform child = currentBackgroundObj.transform.GetChild( i );
				SetLightmapsManually item = child.GetComponent<SetLightmapsManually>();
				if( null != item )
				{
					item.m_setLightmapArray = true;
					item.m_setLightmapValues = true;
				}
			}
		}
	}

	public void SearchingUserActive( bool bActive )
	{
		pnSearchingUserObj.SetActive( bActive );
	}
	
	public bool IsSetNicknameActive()
	{
		return pnSetNicknameObj.activeSelf;
	}
	
	public void SetNicknameActive( bool bActive )
	{
		pnSetNicknameObj.SetActive( bActive );
	}

	public void SetLanguageActive(bool bActive)
	{
		pnLanguageObj.SetActive( bActive );
	}

	/// <summary>
	/// The CheckInstance test only logs; the panel is toggled whether or not the singleton instance
	/// exists.
	/// </summary>
	public void SetMenuPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False CheckInstance");
		}
		
		pnMenuObj.SetActive( bActive );
	}
	
	public void SetBackgroundPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False CheckInstance");
		}
		
		pnBackgroundObj.SetActive( bActive );
	}

	public GameObject GetBackgroundPanel()
	{
		return pnBackgroundObj;
	}
	
	public void SetBallSlidePanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False inst");
		}
		
		pnBallSlideObj.SetActive( bActive );
	}
	public void SetBallListPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False inst");
		}
		
		pnBallListObj.SetActive( bActive );
	}
	
	public void SetCharacterPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False inst");
		}
		
		pnCharacterObj.SetActive( bActive );
	}

	public void SetSkillCharacterPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("false Inst");
		}
		
		pnSkillCharacter.SetActive( bActive );
	}
	
	public void SetOptionPanelActive( bool bActive )
	{
		if( !Talmeria.Up.Singleton<MenuUIManager>.CheckInstance() )
		{
			Debug.Log ("False inst");
		}
		
		pnOptionObj.SetActive( bActive );
	}
	
	/// <summary>
	/// Each call changes momentumAmount by exactly one with no bounds, so callers keep the Up and
	/// Down calls balanced.
	/// </summary>
	public void BackgroundSVMomentumUP() 
	{
		UIScrollView sv = svBackground.GetComponent<UIScrollView>();
		++sv.momentumAmount;
	}
	
	public void BackgroundSVMomentumDown()
	{
		UIScrollView sv = svBackground.GetComponent<UIScrollView>();
		--sv.momentumAmount;
	}
	
	public void BallSlideSVMomentumUP() 
	{
		UIScrollView sv = svBallSlide.GetComponent<UIScrollView>();
		++sv.momentumAmount;
	}
	
	public void BallSlideSVMomentumDown()
	{
		UIScrollView sv = svBallSlide.GetComponent<UIScrollView>();
		--sv.momentumAmount;
	}

	/// <summary>
	/// Centers the ball carousel on a given object; the only guard is the missing-component case.
	/// </summary>
	public void BallCenterSelect( GameObject obj )
	{
		UICenterOnChild centerChild = wrapBallSlide.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}
		
		centerChild.CenterOn(obj.transform);
	}

	/// <summary>
	/// The name must match a direct child of the ball wrap exactly; FindChild does no case folding.
	/// </summary>
	public void BallCenterSelect( string name )
	{
		UICenterOnChild centerChild = wrapBallSlide.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}

		Transform obj = wrapBallSlide.transform.FindChild( name );
		centerChild.CenterOn(obj);
	}

	/// <summary>
	/// Recenter lets the carousel snap to its nearest child, for example after items were added or
	/// moved.
	/// </summary>
	public void BallReCenter()
	{
		UICenterOnChild centerChild = wrapBallSlide.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}

		centerChild.Recenter();
	}

	public void BackgroundReCenter()
	{
		UICenterOnChild centerChild = wrapBackground.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}
		
		centerChild.Recenter();
	}

	public void CharacterReCenter()
	{
		UICenterOnChild centerChild = wrapCharacter.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}
		
		centerChild.Recenter();
	}

	public void SkillCharacterReCenter()
	{
		UICenterOnChild skillCenterChild = wrapSkillCharacter.GetComponent<UICenterOnChild>();
		if( null == skillCenterChild ){
			Debug.Log ("null == skillCenterChild");
			return;
		}
		
		skillCenterChild.Recenter();
	}

	/// <summary>
	/// Unlike the ball variants, this goes through the property with no null check on the
	/// component.
	/// </summary>
	public void BackgroundCenterSelect( string name )
	{
		Transform child = wrapBackground.transform.FindChild( name );
		GetBackgroundCenterOn.CenterOn( child );
	}

	/// <summary>
	/// Logs the requested name and the child found, which is null when no child has that name.
	/// </summary>
	public void CharacterCenterSelect( string name )
	{
		Transform child = wrapCharacter.transform.FindChild( name );
		Debug.Log( name );
		Debug.Log( child );
		GetCharacterCenterOn.CenterOn( child );
	}

	public void SkillCharacterCenterSelect( string name )
	{
		Transform child = wrapSkillCharacter.transform.FindChild( name );
		Debug.Log( name );
		Debug.Log( child );
		GetSkillCharacterCenterOn.CenterOn( child );
	}


	// NGUI BUTTON
	public void AddButtonDelegate( GameObject gameObject, string methodName, GameObject paramObj )
	{
		// Adds a new UIButton whose click invokes a ButtonEventManager method by name, passing
		// paramObj as its GameObject argument.
		UIButton btn = gameObject.AddComponent<UIButton>();
		EventDelegate eventDelegate = new EventDelegate();

		eventDelegate.target = ButtonEvent.GetComponent<ButtonEventManager>();
		eventDelegate.methodName = methodName;
		EventDelegate.Parameter parameter = new EventDelegate.Parameter();
		parameter.obj = paramObj;
		parameter.expectedType = typeof(GameObject);
		// Writes the first parameter slot, so the named method is expected to take a single
		// GameObject argument.
		eventDelegate.parameters [0] = parameter;
		btn.onClick.Add( eventDelegate );
	}
	
	/// <summary>
	/// Refreshes all four owned/open labels; the two ball labels show the same numbers.
	/// </summary>
	public void SetOwnCountLabel()
	{
		SetBackgroundCount();
		SetCharacterCount();
		SetBallSlideCount();
		SetBallListCount();
	}
	
	public void SetBackgroundCount()
	{
		int count = Talmeria.Up.Singleton<FileGameData>.Instance.ownBackgroundList.Count;
		UILabel lb = lbBackgroundCount.GetComponent<UILabel>();
		// For example 3 owned backgrounds and an OpenCount of 10 give "3/10".
		string str = count.ToString() + "/" + Talmeria.Up.Singleton<BackgroundTableData>.Instance.OpenCount().ToString();
		lb.text = str;
		lb.ProcessText();
	}
	
	public void SetCharacterCount()
	{
		int count = Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Count;
		UILabel lb = lbCharacterCount.GetComponent<UILabel>();
		string str = count.ToString() + "/" + Talmeria.Up.Singleton<ChaTableData>.Instance.OpenCount().ToString();
		lb.text = str;
		lb.ProcessText();
	}
	
	public void SetBallSlideCount()
	{
		int count = Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Count;
		UILabel lb = lbBallSlideCount.GetComponent<UILabel>();
		string str = count.ToString() + "/" + Talmeria.Up.Singleton<BallTableData>.Instance.OpenCount().ToString();
		lb.text = str;
		lb.ProcessText();
	}
	public void SetBallListCount()
	{
		int count = Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Count;
		UILabel lb = lbBallListCount.GetComponent<UILabel>();
		string str = count.ToString() + "/" + Talmeria.Up.Singleton<BallTableData>.Instance.OpenCount().ToString();
		lb.text = str;
		lb.ProcessText();
	}
	
	/// <summary>
	/// Builds one carousel item per ball table row that has a sprite and whose OPEN text is "True",
	/// then hooks ball centering to GamePlayManager.
	/// </summary>
	private void BallSlideItemLoad()
	{
		ballSlideItems.Clear();
		
		UIWrapContent Wrapcontent = wrapBallSlide.GetComponent<UIWrapContent>();
		for( int i = 0; i < Talmeria.Up.Singleton<BallTableData>.Instance.Count(); ++i )
		{
			BallTableData.Data data = Talmeria.Up.Singleton<BallTableData>.Instance.GetData( i );
			if( null == data )
			{
				continue;
			}
			
			// string.Compare is case-sensitive, so "true" or "TRUE" rows are skipped like closed
			// ones.
			if( string.Compare( data.OPEN, "True" ) != 0 )
			{
				continue;
			}
			
			BallSlideItem item = CreateBallSlideItemObj( wrapBallSlide.transform, data.FILENAME, i, Wrapcontent.itemSize);
			if( null == item )
			{
				continue;
			}
			// Keys are lowercased to match the lowercased names the items were created with; two
			// rows whose FILENAME lowercases to the same key make Add throw.
			ballSlideItems.Add( data.FILENAME.ToLower(), item );
		}
		// The wrap content repositions its children after all items are added.
		Wrapcontent.SortBasedOnScrollMovement();
		
		UICenterOnChild centerChild = wrapBallSlide.GetComponent<UICenterOnChild>();
		// Subscribes with +=, so a second call to this method would make each centering fire the
		// callback twice.
		centerChild.onCenter += Talmeria.Up.Singleton<GamePlayManager>.Instance.OnBallSelectCallBack;
	}

	/// <summary>
	/// Fills the vertical ball list from the same rows as the carousel, so both dictionaries hold
	/// the same keys.
	/// </summary>
	private void BallListItemLoad()
	{
		ballListItems.Clear();

		Transform child = svBallList.transform.FindChild("UIWrap Height");
		UIWrapContent Wrapcontent = child.GetComponent<UIWrapContent>();
		for( int i = 0; i < Talmeria.Up.Singleton<BallTableData>.Instance.Count(); ++i )
		{
			BallTableData.Data data = Talmeria.Up.Singleton<BallTableData>.Instance.GetData( i );
			if( null == data )
			{
				continue;
			}

			if( string.Compare( data.OPEN, "True" ) != 0 )
			{
				continue;
			}

			// The negated item size is passed as heightSize, and the list items get an item size
			// of 110.
			BallListItem item = CreateBallListItemObj( child, data.FILENAME, i, -Wrapcontent.itemSize, 110);
			if( null == item )
			{
				continue;
			}
			ballListItems.Add( data.FILENAME.ToLower(), item );
		}
		// Children are sorted by name and then wrapped, unlike the carousels, which sort by scroll
		// movement.
		Wrapcontent.SortAlphabetically();
		Wrapcontent.WrapContent();
	}
	
	/// <summary>
	/// Same filtering as the ball carousel, using the character table; centering is routed to
	/// OnCharacterSelectCallBack.
	/// </summary>
	private void CharacterItemLoad()
	{
		characterItems.Clear();
		
		UIWrapContent Wrapcontent = wrapCharacter.GetComponent<UIWrapContent>();
		for( int i = 0; i < Talmeria.Up.Singleton<ChaTableData>.Instance.Count(); ++i )
		{
			ChaTableData.Data data = Talmeria.Up.Singleton<ChaTableData>.Instance.GetData( i );
			if(null == data)
			{
				continue;
			}
			
			if( string.Compare( data.OPEN, "True" ) != 0 )
			{
				continue;
			}
			
			CharacterItem item = CreateCharacterItemObj( wrapCharacter.transform, data.FILENAME, i, Wrapcontent.itemSize );
			if( null == item )
			{
				continue;
			}
			characterItems.Add( data.FILENAME.ToLower(), item );
		}
		Wrapcontent.SortBasedOnScrollMovement();
		
		UICenterOnChild centerChild = wrapCharacter.GetComponent<UICenterOnChild>();
		centerChild.onCenter += Talmeria.Up.Singleton<GamePlayManager>.Instance.OnCharacterSelectCallBack;
	}

	/// <summary>
	/// Unlike the other loaders, skill characters are not filtered by OPEN; every row with a sprite
	/// gets an item.
	/// </summary>
	private void SkillCharacterItemLoad()
	{
		skillCharacterItems.Clear();
		
		UIWrapContent Wrapcontent = wrapSkillCharacter.GetComponent<UIWrapContent>();


		for( int i = 0; i < Talmeria.Up.Singleton<SkillChaTableData>.Instance.Count(); ++i )
		{
			SkillChaTableData.Data data = Talmeria.Up.Singleton<SkillChaTableData>.Instance.GetData( i );
			if(null == data)
			{
				continue;
			}

			
			SkillCharacterItem item = CreateSkillCharacterItemObj( wrapSkillCharacter.transform, data.FILENAME, i, Wrapcontent.itemSize );
			if( null == item )
			{
				continue;
			}
			skillCharacterItems.Add( data.FILENAME.ToLower(), item );
		}

		Wrapcontent.SortBasedOnScrollMovement();
		
		UICenterOnChild centerChild = wrapSkillCharacter.GetComponent<UICenterOnChild>();
		centerChild.onCenter += Talmeria.Up.Singleton<GamePlayManager>.Instance.OnSkillCharacterSelectCallBack;
	}
	
	/// <summary>
	/// Same filtering as the ball carousel, using the background table; centering is routed to
	/// OnBackgroundSelectCallBack.
	/// </summary>
	private void BackgroundItemLoad()
	{
		backgroundItems.Clear();
		
		UIWrapContent Wrapcontent = wrapBackground.GetComponent<UIWrapContent>();
		for( int i = 0; i < Talmeria.Up.Singleton<BackgroundTableData>.Instance.Count(); ++i )
		{
			BackgroundTableData.Data data = Talmeria.Up.Singleton<BackgroundTableData>.Instance.GetData( i );
			if( null == data ){
				continue;
			}
			
			if( string.Compare( data.OPEN, "True" ) != 0 )
			{
				continue;
			}
			
			BackgroundItem item = CreateBackgroundItemObj( wrapBackground.transform, data.FILENAME, i, Wrapcontent.itemSize);
			if( null == item ){
				continue;
			}
			backgroundItems.Add( data.FILENAME.ToLower(), item );
		}
		Wrapcontent.SortBasedOnScrollMovement();

		UICenterOnChild centerChild = wrapBackground.GetComponent<UICenterOnChild>();
		centerChild.onCenter += Talmeria.Up.Singleton<GamePlayManager>.Instance.OnBackgroundSelectCallBack;
	}

	/// <summary>
	/// Lookups return null for an unknown key; because keys are lowercased, a name with capitals is
	/// not found, and a null name makes ContainsKey throw.
	/// </summary>
	public BallSlideItem GetBallSlideItem(string name)
	{
		if( !ballSlideItems.ContainsKey( name ))
		{
			return null;
		}
		
		return ballSlideItems[name];
	}

	public BallListItem GetBallListItem(string name)
	{
		if( !ballListItems.ContainsKey( name ))
		{
			return null;
		}
		
		return ballListItems[name];
	}

	public BackgroundItem GetBackgroundItem(string name)
	{
		if( !backgroundItems.ContainsKey( name ))
		{
			return null;
		}
		
		return backgroundItems[name];
	}
	
	public CharacterItem GetCharacterItem(string name)
	{
		if( !characterItems.ContainsKey( name ))
		{
			return null;
		}
		
		return characterItems[name];
	}

	public SkillCharacterItem GetSkillCharacterItem(string name)
	{
		if( !skillCharacterItems.ContainsKey( name ))
		{
			return null;
		}
		
		return skillCharacterItems[name];
	}

	/// <summary>
	/// True shows an unlocked play button; false picks between a locked play button and a buy
	/// button from the named ball's table row.
	/// </summary>
	public void BallPlayButtonActive( bool bActive, string name  )
	{
		if( bActive ){
			if( null != btBallPlay )
			{
				btBallPlay.SetActive( true );
				btBallBuy.SetActive( false );
				
				// Play is unlocked by hiding its "Lock" child and enabling its collider, and only
				// when that child exists.
				Transform obj = btBallPlay.transform.FindChild( "Lock" );
				if( null != obj){
					obj.gameObject.SetActive( false );
					BoxCollider collider = btBallPlay.GetComponent<BoxCollider>();
					if( null != collider ){
						collider.enabled = true;
					}
				}
			}
		}else{
			// If no row matches the name, the buttons keep their current state.
			BallTableData.Data data = Talmeria.Up.Singleton<BallTableData>.Instance.GetData( name );
			if( null != data )
			{
				// A ROUTETYPE containing "FREE" keeps the play button visible but locked, with its
				// collider disabled so it cannot be pressed.
				if( data.ROUTETYPE.Contains( "FREE" ) )
				{
					btBallPlay.SetActive( true );
					btBallBuy.SetActive( false );

					Transform obj = btBallPlay.transform.FindChild( "Lock" );
					if( null != obj){
						obj.gameObject.SetActive( true );
						BoxCollider collider = btBallPlay.GetComponent<BoxCollider>();
						if( null != collider ){
							collider.enabled = false;
						}
					}
				}else{
					btBallPlay.SetActive( false );
					btBallBuy.SetActive( true );
					// Other balls show the buy button with "$" followed by the row's CASH_VALUE.
					lbBallBuyText.text = "$" + data.CASH_VALUE;
					lbBallBuyText.ProcessText();
				}
			}
		}
	}

	/// <summary>
	/// Same lock rule as the ball play button, but the button itself is never hidden; without a
	/// "Lock" child nothing changes.
	/// </summary>
	public void CharacterPlayButtonActive( bool bActive  )
	{
		if( bActive ){
			Transform obj = btCharacterPlay.transform.FindChild( "Lock" );
			if( null != obj){
				obj.gameObject.SetActive( false );
				BoxCollider collider = btCharacterPlay.GetComponent<BoxCollider>();
				if( null != collider ){
					collider.enabled = true;
				}
			}
		}else{
			Transform obj = btCharacterPlay.transform.FindChild( "Lock" );
			if( null != obj){
				obj.gameObject.SetActive( true );
				BoxCollider collider = btCharacterPlay.GetComponent<BoxCollider>();
				if( null != collider ){
					collider.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Needs a centered object in the skill character wrap when bActive is true, since its name is
	/// read without a check.
	/// </summary>
	public void SkillCharacterPlayButtonActive( bool bActive )
	{
		btSkillChaPlayObj.SetActive( bActive );

		if( bActive )
		{
			// The check is white when the centered entry is not the saved selectSkillCha and green
			// when it is.
			if( string.Compare( Talmeria.Up.Singleton<MenuUIManager>.Instance.GetSkillCharacterCenterOn.centeredObject.name, Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha ) != 0 )
			{
				UITexture checkObj = btSkillChaPlayObj.transform.FindChild( "check" ).GetComponent<UITexture>();
				if( checkObj ){
					checkObj.color = Color.white;
				}
			}else{
				UITexture checkObj = btSkillChaPlayObj.transform.FindChild( "check" ).GetComponent<UITexture>();
				if( checkObj ){
					checkObj.color = Color.green;
				}
			}
		}
	}
	/// <summary>
	/// The price label is refreshed only when showing the button; hiding it leaves the old text.
	/// </summary>
	public void SkillCharacterBuyButtonActive( bool bActive, string name )
	{
		if( bActive )
		{
			UILabel labelObj = btSkillChaBuyObj.transform.FindChild( "Label" ).GetComponent<UILabel>();
			if( null != labelObj )
			{
				SkillChaTableData.Data data = Talmeria.Up.Singleton<SkillChaTableData>.Instance.GetData( name );
				if( null != data)
				{
					labelObj.text = data.COST_COIN.ToString();
					labelObj.ProcessText();
				}
			}
		}

		btSkillChaBuyObj.SetActive( bActive );
	}

	public GameObject GetNeedBallObj()
	{
		return pnNeedBallObj;
	}

	/// <summary>
	/// Creates a 100x100 ball icon under the NeedBall object, laid out in one row centered on the
	/// parent, with a lock sprite when bUnLock is false.
	/// </summary>
	public void NeedBallCreate( string name,int currentIdx, int maxCount, bool bUnLock )
	{
		GameObject ballObj = new GameObject();
		ballObj.layer = LayerMask.NameToLayer("UI");
		ballObj.name = "Need_Ball_" + currentIdx;

		UITexture uiTexture = ballObj.AddComponent<UITexture>();
		// The texture comes from the "ball" bundle using name as given, without lowercasing.
		uiTexture.mainTexture = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI( "ball", name );
		uiTexture.depth = 2;
		uiTexture.MakePixelPerfect();
		uiTexture.width = 100;
		uiTexture.height = 100;

		ballObj.transform.parent = pnNeedBallObj.transform;
		float xAdj = 0.0f;
		// Icons are 120 apart; for maxCount 3, midCount is 1 and indices 0, 1, 2 land at -120, 0,
		// 120; for maxCount 4, midCount is 2 and the extra 60 puts them at -180, -60, 60, 180.
		int modCount = maxCount % 2;
		int midCount = maxCount / 2;
		if( 0 != modCount ){
			xAdj = ( currentIdx - midCount ) * 120.0f;
		}else{
			xAdj = ( currentIdx - midCount ) * 120.0f + 60.0f;
		}
		ballObj.transform.localPosition = new Vector3( xAdj, -380.0f, 0.0f );
		ballObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		// The lock icon is a child of the ball icon, offset to its upper left and drawn one depth
		// above it.
		if( !bUnLock )
		{
			GameObject lockObj = new GameObject();
			UISprite uiSprite = lockObj.AddComponent<UISprite>();
			lockObj.name = "Lock";
			lockObj.transform.parent = ballObj.transform;
			lockObj.transform.localPosition = new Vector3( -30.0f, 35.0f, 0.0f ); 
			lockObj.layer = LayerMask.NameToLayer("UI");
			uiSprite.atlas = Talmeria.Up.Singleton<DataManager>.Instance.uiAtlas;
			uiSprite.spriteName = "icon_lock"; 
			uiSprite.MakePixelPerfect();
			uiSprite.width = 40;
			uiSprite.height = 51;
			uiSprite.depth = 3;
		}
	}

	public void BackgroundPlayBTActive( bool bActive )
	{
		btBackgroundPlay.SetActive( bActive );
	}

	public void BackgroundOpenBTActive( bool bActive )
	{
		btBackgroundOpen.SetActive( bActive );
	}

	/// <summary>
	/// The count text is written even when bActive is false.
	/// </summary>
	public void BackgroundLockCountBTActive( bool bActive, int CurrentCount, int MaxCount )
	{
		spBackgroundLockCountObj.SetActive( bActive );
		lbBackgroundLockCount.text = CurrentCount + "/" + MaxCount;
		lbBackgroundLockCount.ProcessText();
	}

	public void GameEndBoxActive( bool bActive )
	{
		GameEndBoxObj.SetActive( bActive );
	}

	public bool IsGameEndBoxActive()
	{
		return GameEndBoxObj.activeSelf;
	}

	/// <summary>
	/// Builds one item per language row with no OPEN or sprite check, keyed by the LANGUAGE text
	/// unchanged.
	/// </summary>
	void LanguageItemLoad()
	{
		languageItems.Clear();
		
		UIWrapContent WrapContent = wrapLanguage.GetComponent<UIWrapContent>();
		for( int i = 0; i < Talmeria.Up.Singleton<LanguageTableData>.Instance.Count(); ++i )
		{
			LanguageTableData.Data data = Talmeria.Up.Singleton<LanguageTableData>.Instance.GetData( i );
			if(null == data)
			{
				continue;
			}

			LanguageItem item = CreateLanguageItemObj( wrapLanguage.transform, data.LANGUAGE, i, WrapContent.itemSize );
			if( null == item )
			{
				continue;
			}
			// Two rows with the same LANGUAGE value make Add throw.
			languageItems.Add( data.LANGUAGE, item );
		}
		// The index range is fixed here and does not follow the number of rows loaded.
		WrapContent.minIndex = 1;
		WrapContent.maxIndex = 3;
		WrapContent.SortAlphabetically();
		WrapContent.WrapContent();
	}

	/// <summary>
	/// Always returns a new item; it has no asset check and never returns null.
	/// </summary>
	LanguageItem CreateLanguageItemObj( Transform parent, string name, int i, int itemSize )
	{
		LanguageItem item = new LanguageItem();
		item.Create( parent, name, i, itemSize );
		return item;
	}

	/// <summary>
	/// Muted shows the "Off" child and gives the button its disabled color as default; unmuted
	/// hides it and restores white.
	/// </summary>
	public void SoundOffActive( bool bActive )
	{
		soundOffObj.SetActive( bActive );

		UIButton muteButton = muteObj.GetComponent<UIButton>();
		if( null != muteButton ){
			if( false == bActive ){
				muteButton.defaultColor = Color.white;
			}else{
				muteButton.defaultColor = muteButton.disabledColor;
			}
		}
	}

	/// <summary>
	/// Puts the online widgets back to their startup state; because NetworkStateUI acts only on
	/// hidden widgets, it shows them again on a later frame if the data is still available.
	/// </summary>
	public void NetworkStateUIReset()
	{
		UIButton buttonMatch = btMatch.GetComponent<UIButton>();
		buttonMatch.enabled = false;
		buttonMatch.defaultColor = buttonMatch.disabledColor;

		UILabel lbNickname = NicknameObj.GetComponent<UILabel>();
		// Unity objects convert to false when null or destroyed, so a missing label skips the
		// clearing but the object is still hidden.
		if( lbNickname )
		{
			lbNickname.text = string.Empty;
			lbNickname.ProcessText();
		}
		NicknameObj.SetActive( false );

		UILabel lbRankValue = RankObj.transform.FindChild( "RankValue" ).GetComponent<UILabel>();
		UILabel lbWinValue = RankObj.transform.FindChild( "WinValue" ).GetComponent<UILabel>();
		if( lbRankValue && lbWinValue )
		{
			lbRankValue.text = "-";
			lbWinValue.text = "-";
			lbRankValue.ProcessText();
			lbWinValue.ProcessText();
		}
		RankObj.SetActive( false );
	}

	/// <summary>
	/// Checked every frame; each branch changes a widget only when its current state differs, so
	/// repeated frames do no extra work.
	/// </summary>
	void NetworkStateUI()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			// The buttons are disabled only on the frame the offline notice first appears.
			if( NoConnectObj && !NoConnectObj.activeSelf ){
				NoConnectObj.SetActive( true );
				
				UIButton buttonAchievement = btAchievement.GetComponent<UIButton>();
				UIButton buttonRanking = btRanking.GetComponent<UIButton>();
				UIButton buttonMatch = btMatch.GetComponent<UIButton>();
				buttonMatch.enabled = false;
				buttonAchievement.enabled = false;
				buttonRanking.enabled = false;
				buttonAchievement.defaultColor = buttonAchievement.disabledColor;
				buttonRanking.defaultColor = buttonRanking.disabledColor;
				buttonMatch.defaultColor = buttonMatch.disabledColor;
			}

			if( NicknameObj && NicknameObj.activeSelf ){
				NicknameObj.SetActive( false );
			}

			if( RankObj && RankObj.activeSelf ){
				RankObj.SetActive( false );
			}
		}else{
			// When online, the notice is hidden first, so the id check below sees it as inactive.
			if( NoConnectObj && NoConnectObj.activeSelf ){
				NoConnectObj.SetActive( false );
			}

			// Without the GooglePlayManager instance, or with an id of "0", the nickname and rank
			// updates below are skipped as well.
			if( !Talmeria.Up.Singleton<GooglePlayManager>.CheckInstance() )
				return;

			string id = Talmeria.Up.Singleton<GooglePlayManager>.Instance.GetUserID();
			if( id == "0" )
				return;

			// A non-empty id enables all three online buttons, but only while match play is still
			// disabled.
			if( NoConnectObj && !NoConnectObj.activeSelf && !string.IsNullOrEmpty(id) )
			{
				UIButton buttonAchievement = btAchievement.GetComponent<UIButton>();
				UIButton buttonRanking = btRanking.GetComponent<UIButton>();
				UIButton buttonMatch = btMatch.GetComponent<UIButton>();

				if( !buttonMatch.enabled )
				{
					buttonMatch.enabled = true;
					buttonAchievement.enabled = true;
					buttonRanking.enabled = true;
					buttonAchievement.ResetDefaultColor();
					buttonRanking.ResetDefaultColor();
					buttonMatch.ResetDefaultColor();
				}
			}else if(string.IsNullOrEmpty(id)){
				// An empty id keeps the achievement and ranking buttons usable but turns match
				// play off.
				UIButton buttonAchievement = btAchievement.GetComponent<UIButton>();
				UIButton buttonRanking = btRanking.GetComponent<UIButton>();
				UIButton buttonMatch = btMatch.GetComponent<UIButton>();

				if( buttonMatch.enabled )
				{
					buttonMatch.enabled = false;
					buttonMatch.defaultColor = buttonMatch.disabledColor;

					buttonAchievement.enabled = true;
					buttonRanking.enabled = true;
					buttonAchievement.ResetDefaultColor();
					buttonRanking.ResetDefaultColor();
				}
			}

			// The nickname is written only when its object is hidden and HttpManager reports one,
			// so later nickname changes are not picked up until NetworkStateUIReset hides it.
			if( NicknameObj && !NicknameObj.activeSelf &&
			    Talmeria.Up.Singleton<HttpManager>.CheckInstance() &&
			    Talmeria.Up.Singleton<HttpManager>.Instance.IsNickName() )
			{
				UILabel lbNickname = NicknameObj.GetComponent<UILabel>();
				if( lbNickname ){
					NicknameObj.SetActive( true );

					lbNickname.text = Talmeria.Up.Singleton<HttpManager>.Instance.GetNickname();
					lbNickname.ProcessText();
				}
			}

			// A rank of -1 means no rank is known, and the widget stays hidden.
			if( Talmeria.Up.Singleton<HttpManager>.CheckInstance() &&
					-1 != Talmeria.Up.Singleton<HttpManager>.Instance.GetRank() &&
					RankObj && !RankObj.activeSelf )
			{
				UILabel lbRankValue = RankObj.transform.FindChild( "RankValue" ).GetComponent<UILabel>();
				UILabel lbWinValue = RankObj.transform.FindChild( "WinValue" ).GetComponent<UILabel>();
				if( lbRankValue && lbWinValue ){
					RankObj.SetActive( true );
					lbRankValue.text = Talmeria.Up.Singleton<HttpManager>.Instance.GetRank().ToString();
					// A score of -1 is shown as "-" instead of the number.
					if( -1 == Talmeria.Up.Singleton<HttpManager>.Instance.GetScore() ){
						lbWinValue.text = "-";
					}else{
						lbWinValue.text = Talmeria.Up.Singleton<HttpManager>.Instance.GetScore().ToString();
					}
					lbRankValue.ProcessText();
					lbWinValue.ProcessText();
				}
			}
		}
	}

	/// <summary>
	/// A non-empty name turns the play button's check green; each skill item's count label is then
	/// green for the matching key and white for the rest.
	/// </summary>
	public void SelectSkillCharacter( string name )
	{
		if( string.IsNullOrEmpty( name ) )
		{
			UITexture checkObj = btSkillChaPlayObj.transform.FindChild( "check" ).GetComponent<UITexture>();
			if( checkObj ){
				checkObj.color = Color.white;
			}

		}else{
			UITexture checkObj = btSkillChaPlayObj.transform.FindChild( "check" ).GetComponent<UITexture>();
			if( checkObj ){
				checkObj.color = Color.green;
			}
		}

		foreach( KeyValuePair<string, SkillCharacterItem> pair in skillCharacterItems )
		{
			// Keys are lowercased file names, so only a lowercase name can turn an entry green; an
			// empty name turns every entry white.
			if( string.Compare( name, pair.Key) == 0 )
			{
				pair.Value.currentCount.color = Color.green;
			}else{
				pair.Value.currentCount.color = Color.white;	
			}

		}
	}
}
