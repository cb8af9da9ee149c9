/*
 * Runs the patch scene. Awake creates the version, loading and asset-bundle managers and stops the
 * screen from sleeping. Start caches the exit popup labels, wires the progress bar and the three
 * AssetBundleManager callbacks, and then checks the store version. A matching version goes on to
 * PatchVersionCheck, a different one shows a store-update popup, and a network failure or empty
 * reply shows the exit popup. The registered callbacks carry the flow from patch check to download
 * to loading the bundles and then the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class PatchMain : MonoBehaviour
{
    /// <summary>
    /// The popup and its labels are static so the static callbacks handed to AssetBundleManager can
    /// update them.
    /// </summary>
    static GameObject ExitPopup = null;

    static UILabel notice_label = null;
    static UILabel bt_label = null;
    
    static bool marketCheck = false;

    static System.DateTime limitTime;

    static WWW versionWWW = null;

    static string marketVersion = "1.44";

    void Awake()
    {
        Debug.Log("persistentDataPath : " + Application.persistentDataPath);
        Talmeria.Up.Singleton<VersionData>.Create();
        Talmeria.Up.Singleton<LoadingManager>.Create();
        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Talmeria.Up.Singleton<AssetBundleManager>.Create();

        Debug.Log("persistentDataPath : " + Application.persistentDataPath);
    }
    
    // Use this for initialization
	void Start()
    {
        Debug.Log("persistentDataPath : " + Application.persistentDataPath);
        ExitPopup = GameObject.Find("UI Root").transform.FindChild("ExitPopup").gameObject;
        // The exit popup starts hidden and is shown only through ExitPopupActive or
        // ExitPopupCallback.
        ExitPopup.SetActive(false);

        notice_label = ExitPopup.transform.FindChild("notice").GetComponent<UILabel>();
        bt_label = ExitPopup.transform.FindChild("Bt_Exit").FindChild("Label").GetComponent<UILabel>();

        UIProgressBar loadingbar = GameObject.Find("UI Root").transform.FindChild("loadingbar").GetComponent<UIProgressBar>();
        UILabel progress_label = GameObject.Find("UI Root").transform.FindChild("loadingbar").FindChild("Label").GetComponent<UILabel>();
        Talmeria.Up.Singleton<AssetBundleManager>.Instance.SetProgressBar(loadingbar, progress_label);

        AssetBundleManager.PatchCheckCallback patchCheckCB = new AssetBundleManager.PatchCheckCallback(PatchCheckCallback);
        Talmeria.Up.Singleton<AssetBundleManager>.Instance.SetPatchCheckCallback(patchCheckCB);

        AssetBundleManager.PatchDownLoadCallback patchDownLoadCB = new AssetBundleManager.PatchDownLoadCallback(PatchDownLoadCallback);
        Talmeria.Up.Singleton<AssetBundleManager>.Instance.SetPatchDownLoadCallback(patchDownLoadCB);

        AssetBundleManager.ExitPopupCallback exitpopupCB = new AssetBundleManager.ExitPopupCallback(ExitPopupCallback);
        Talmeria.Up.Singleton<AssetBundleManager>.Instance.SetExitPopupCallback(exitpopupCB);

        // 마켓버전 체크
        StartMarketUpdateCheck();
    }

    // Update is called once per frame
	void Update()
    {
        // Runs every frame, so the exit popup is shown again on each frame the device has no
        // connection.
        NetworkCheck();
    }

    void NetworkCheck()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("NetworkCheck");
            ExitPopupActive("Unstable network.\nGame will disconnect.", "EXIT");
        }
     }

    void StartMarketUpdateCheck()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("StartMarketUpdateCheck");
            ExitPopupActive("Unstable network.\nGame will disconnect.", "EXIT");
        }
        else
            StartCoroutine(MarketUpdateCheck());
    }

    IEnumerator MarketUpdateCheck()
    {
        Debug.Log("MarketUpdateCheck");
        
        marketCheck = true;
        string  url = Talmeria.Up.Singleton<AssetBundleManager>.Instance.url;

        limitTime = System.DateTime.Now.AddSeconds(5);

        Debug.Log("url : " + url);

        // The version file is read from the same base url AssetBundleManager uses.
        versionWWW = new WWW(url + "marketversion.html");
        yield return versionWWW;

        marketCheck = false;

        if (!string.IsNullOrEmpty(versionWWW.error))
        {
            Debug.Log("IsNullOrEmpty");
            ExitPopupActive("Unstable network.\nGame will disconnect.", "EXIT");
            yield break;
        }

        // The reply is trimmed before comparing, so surrounding whitespace or a trailing newline
        // does not cause a mismatch. The comparison is an exact string match, so any difference at
        // all, not only a newer version, leads to the store popup.
        string wwwText = versionWWW.text.Trim();

        if (wwwText.Length > 0)
        {
            if (marketVersion.CompareTo(wwwText) == 0)
            {
                Talmeria.Up.Singleton<AssetBundleManager>.Instance.PatchVersionCheck();
            }
            else
            {
                MarketUpdate();
            }
        }
        else
        {
            Debug.Log("tatat");
            ExitPopupActive("Unstable network.\nGame will disconnect.", "EXIT");
            yield break;
        }
    }

    void MarketUpdate()
    {
        Transform root = GameObject.Find("UI Root").transform;

        // Each lookup that comes back null logs which part is missing and stops, leaving the popup
        // partly set up.
        if (null == root)
        { 
            Debug.Log("root null");
            return;
        }

        GameObject popup = Resources.Load<GameObject>("UI/marketPopup");

        if (null == popup)
        {
            Debug.Log("obj null");
            return;
        }

        // Each call adds a new popup instance under the UI root.
        GameObject InstObj = Instantiate(popup);

        if (null == InstObj)
        {
            Debug.Log("InstObj null");
            return;
        }
                
        InstObj.transform.SetParent(root);
        // SetParent keeps the world transform, which can change the scale under the UI root, so
        // the local scale is set back to 1.
        InstObj.transform.localScale = new Vector3(1f, 1f, 1f);

        UILabel updateNoticeLabel = InstObj.transform.FindChild("notice").GetComponent<UILabel>();

        if (null == updateNoticeLabel)
        {
            Debug.Log("notice null");
            return;
        }

        UILabel updateBtLabel = InstObj.transform.FindChild("Bt_Market").transform.FindChild("Label").GetComponent<UILabel>();

        if (null == updateBtLabel)
        {
            Debug.Log("bt_name null");
            return;
        }
        
        UIButton updateBt = InstObj.transform.FindChild("Bt_Market").GetComponent<UIButton>();

        if (null == updateBt)
        {
            Debug.Log("bt_market null");
            return;
        }
        
        ButtonEventManager buttonEventManager = GameObject.Find("ButtonEvent").GetComponent<ButtonEventManager>();

        if (null == buttonEventManager)
        {
            Debug.Log("buttonEventManager null");
            return;
        }
        
        updateNoticeLabel.text = "Download the upgrade for\n the new version at the app store.";
        updateNoticeLabel.ProcessText();

        updateBtLabel.text = @"Go to Store";
        updateBtLabel.ProcessText();

        // The button calls ButtonEventManager.OnMarketOpen by method name, so renaming that method
        // breaks the button without a compile error.
        EventDelegate del = new EventDelegate();
        del.target = buttonEventManager;
        del.methodName = "OnMarketOpen";
        updateBt.onClick.Add(del);
    }
    
    static void PatchCheckCallback()
    {
        // Registered as the patch-check callback; it moves straight on to the download step.
        Talmeria.Up.Singleton<AssetBundleManager>.Instance.PatchDownload();
    }

    static void PatchDownLoadCallback()
    {
        // The Menu scene is loaded only when the bundles load; otherwise the exit popup is shown
        // instead.
        if ( Talmeria.Up.Singleton<AssetBundleManager>.Instance.LoadBundle() ) 
            Application.LoadLevel( "Menu" );
        else
        {
            ExitPopupCallback(
                "데이터 로딩\n실패.",
                "종료"
                );
        }
    }

    /// <summary>
    /// Same work as ExitPopupActive, but static so it can serve as the AssetBundleManager delegate
    /// and be called from PatchDownLoadCallback.
    /// </summary>
    static void ExitPopupCallback(string notice, string buttonText)
    {
        Debug.Log("PatchLog : ExitPopupCallback : " + notice + " : " + buttonText);
        
        notice_label.text = notice;
        bt_label.text = buttonText;

        notice_label.ProcessText();
        bt_label.ProcessText();

        ExitPopup.SetActive(true);
        return;
    }

    void ExitPopupActive(string notice, string buttonText)
    {
        notice_label.text = notice;
        bt_label.text = buttonText;

        notice_label.ProcessText();
        bt_label.ProcessText();

        ExitPopup.SetActive(true);
        return;
    }
}
