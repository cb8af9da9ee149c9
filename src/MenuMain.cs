/*
 * Sets up the menu scene by creating the shared singletons, with HttpManager created late in the
 * list. Its Update waits until the saved-game data and the GooglePlayManager exist, then starts
 * sign-in once if the saved flags ask for it. After that it watches for a lost sign-in and, when
 * one happens, turns off auto sign-in, resets the HTTP session and refreshes the network UI.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour
{
    private bool bStartCheck = true;

    // Use this for initialization
    void Start()
    {
        Talmeria.Up.Singleton<GooglePlayManager>.Create();
        Talmeria.Up.Singleton<SupersonicManager>.Create();
        Talmeria.Up.Singleton<UnityAdsManager>.Create();
        Talmeria.Up.Singleton<KochavaManager>.Create();
        
        Talmeria.Up.Singleton<InputManager>.Create();
        Talmeria.Up.Singleton<DataManager>.Create();

        Talmeria.Up.Singleton<BallTableData>.Create();
        Talmeria.Up.Singleton<ChaTableData>.Create();
        Talmeria.Up.Singleton<BackgroundTableData>.Create();
        Talmeria.Up.Singleton<LanguageTableData>.Create();
        Talmeria.Up.Singleton<GiftCoinTableData>.Create();
        Talmeria.Up.Singleton<SkillChaTableData>.Create();

        Talmeria.Up.Singleton<FileOption>.Create();
        Talmeria.Up.Singleton<FileGameData>.Create();
        Talmeria.Up.Singleton<IAPManager>.Create();

        Talmeria.Up.Singleton<AchievementManager>.Create();

        // MenuUIManager may already exist when the scene loads again; then its state is reloaded
        // instead of making a second instance.
        if (!Talmeria.Up.Singleton<MenuUIManager>.CheckInstance())
        {
            Talmeria.Up.Singleton<MenuUIManager>.Create();
        }
        else
        {
            Talmeria.Up.Singleton<MenuUIManager>.Instance.Load();
        }

        Talmeria.Up.Singleton<GamePlayManager>.Create();
        
        Talmeria.Up.Singleton<HttpManager>.Create();
        Talmeria.Up.Singleton<PhotonManager>.Create();
    }

    // Update is called once per frame
    void Update()
    {
        // The start check runs on the first frame where both singletons exist, and then never
        // again.
        if (bStartCheck)
        {
            if (Talmeria.Up.Singleton<FileGameData>.CheckInstance() &&
                Talmeria.Up.Singleton<GooglePlayManager>.CheckInstance())
            { 
                if (Talmeria.Up.Singleton<FileGameData>.Instance.bAutoGoogleLogin || 
                    Talmeria.Up.Singleton<FileGameData>.Instance.bFirstGoogleLogin
                    )
                {
                    Talmeria.Up.Singleton<GooglePlayManager>.Instance.Authenticate();

                    // The first-login flag is cleared and saved straight away, so automatic
                    // sign-in on later launches depends only on bAutoGoogleLogin.
                    Talmeria.Up.Singleton<FileGameData>.Instance.bFirstGoogleLogin = false;
                    Talmeria.Up.Singleton<FileGameData>.Instance.Save();
                }

                bStartCheck = false;
            }
        }
        else
        {
            // While auto sign-in is on, losing authentication turns it off and saves that. It also
            // calls HttpManager.Reset, which re-arms the auth, nickname and rank requests.
            if(Talmeria.Up.Singleton<FileGameData>.Instance.bAutoGoogleLogin)
            {
                if(!Talmeria.Up.Singleton<GooglePlayManager>.Instance.IsAuthenticated())
                {
                    Talmeria.Up.Singleton<FileGameData>.Instance.bAutoGoogleLogin = false;
                    Talmeria.Up.Singleton<FileGameData>.Instance.Save();
                    Talmeria.Up.Singleton<HttpManager>.Instance.Reset();
                    Talmeria.Up.Singleton<MenuUIManager>.Instance.googleUI.GoogleLogin(false);
                    Talmeria.Up.Singleton<MenuUIManager>.Instance.NetworkStateUIReset();
                }
            }
        }
    }
}
