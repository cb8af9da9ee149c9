/*
 * Wires up the match-mode HUD, pause panel and end-of-match panel that already exist under a UI
 * root, and keeps handles to their parts for other code. Load finds the named children and seeds
 * the timer from the match data's play time, the opponent's nickname and an opponent score of 0.
 * It hides the dunk gauge, wind, point and effect sprites, and records the first wind sprite's
 * rotation on GameUIManager. The text properties and end-panel methods work only on what Load
 * found. The end-panel lookups stop at the first missing part, leaving the later handles null.
 */
using UnityEngine;
using Talmeria.Up;

public class MatchUI
{
    public GameObject       pnObj = null;

    public UILabel          lbTimeText = null;
    public UILabel          lbTargetNicknameText = null;
    public UILabel          lbTargetScoreText = null;

    public GameObject       dunkGageObj = null;
    /// <summary>
    /// Segments "1" to "7" of the dunk gauge, stored at indices 0 to 6; Load hides all of them.
    /// </summary>
    public GameObject[]     dunkGages = new GameObject[7];
    public int              dunkGage = 0;

    /// <summary>
    /// Three wind indicators, each an on and off sprite pair; Load hides only the on halves.
    /// </summary>
    public GameObject       wind1_On = null;
    public GameObject       wind1_Off = null;
    public GameObject       wind2_On = null;
    public GameObject       wind2_Off = null;
    public GameObject       wind3_On = null;
    public GameObject       wind3_Off = null;

    public GameObject       countDownObj = null;

    public GameObject       plus1 = null;
    public GameObject       plus3 = null;
    public GameObject       cleanShot3 = null;
    public GameObject       miss = null;

    public UILabel          lbScoreText = null;

    public GameObject       targetDunkFx = null;
    public GameObject       targetCleanFx = null;

    public GameObject       pnEndObj = null;
    public UILabel          lbEndCoinText = null;

    /// <summary>
    /// Result panels under the end panel, found from its Win, Defeat and Draw children.
    /// </summary>
    public GameObject       pnWinObj = null;
    public GameObject       pnDefeatObj = null;
    public GameObject       pnDrawObj = null;

    public UILabel          lbEndScoreText = null;
    public UILabel          lbEndNicknameText = null;
    public UILabel          lbEndWinScoreText = null;
    public UILabel          lbEndTargetScoreText = null;
    public UILabel          lbEndTargetNicknameText = null;

    public GameObject       pnPauseObj = null;

    /// <summary>
    /// Each of the three text properties reads an empty string when its label is missing and
    /// ignores writes in that case. A write calls ProcessText so the label lays out the new text at
    /// once.
    /// </summary>
    public string TargetNicknameText
    {
        get
        {
            return lbTargetNicknameText ? lbTargetNicknameText.text : string.Empty;
        }
        set
        {
            if (lbTargetNicknameText)
            {
                Debug.Log("Set Target : " + value);
                lbTargetNicknameText.text = value;
                lbTargetNicknameText.ProcessText();
            }
        }
    }

    public string TargetScoreText
    {
        get
        {
            return lbTargetScoreText ? lbTargetScoreText.text : string.Empty;
        }
        set
        {
            if (lbTargetScoreText)
            {
                lbTargetScoreText.text = value;
                lbTargetScoreText.ProcessText();
            }
        }
    }

    public string MatchTimeText
    {
        get
        {
            return lbTimeText ? lbTimeText.text : string.Empty;
        }
        set
        {
            if (lbTimeText)
            {
                lbTimeText.text = value;
                lbTimeText.ProcessText();
            }
        }
    }

    public bool IsEndPanelActive()
    {
        // activeSelf reports the end panel's own flag, not whether a parent hides it. Like
        // EndPanelActive, this needs Load to have found pnEndObj first.
        return pnEndObj.activeSelf;
    }

    public void EndPanelActive(bool bActive)
    {
        pnEndObj.SetActive(bActive);
    }

    public void Load(GameObject pnRoot)
    {
        // MatchPanel is looked up rather than instantiated, so pnRoot must already contain it; the
        // pause and end panels are found beside it under the same root.
        pnObj = pnRoot.transform.FindChild("MatchPanel").gameObject;

        if (pnObj)
        {
            countDownObj = pnObj.transform.FindChild("CountDown").gameObject;
            countDownObj.SetActive(false);

            lbTimeText = pnObj.transform.FindChild("TimeSprite").FindChild("TimeLabel").GetComponent<UILabel>();

            if (lbTimeText)
            {
                // The timer starts as the plain ToString of the match data's PlayTime, written
                // through MatchTimeText.
                MatchTimeText = DataManager.Instance.matchData.PlayTime.ToString(); 
            }

            lbTargetNicknameText = pnObj.transform.FindChild("TargetScore").FindChild("Nickname").GetComponent<UILabel>();
            if (lbTargetNicknameText)
            {
                Debug.Log("Load : " + DataManager.Instance.matchData.targetInfo.Nickname);
                TargetNicknameText = DataManager.Instance.matchData.targetInfo.Nickname;
            }

            lbTargetScoreText = pnObj.transform.FindChild("TargetScore").FindChild("Score").GetComponent<UILabel>();

            if (lbTargetScoreText)
            {
                // The opponent's score starts at 0, like the player's own score label further
                // down.
                TargetScoreText = "0";
            }

            dunkGageObj = pnObj.transform.FindChild("Dunkgage").gameObject;

            dunkGageObj.SetActive(true);

            dunkGages[0] = dunkGageObj.transform.FindChild("1").gameObject;
            dunkGages[1] = dunkGageObj.transform.FindChild("2").gameObject;
            dunkGages[2] = dunkGageObj.transform.FindChild("3").gameObject;
            dunkGages[3] = dunkGageObj.transform.FindChild("4").gameObject;
            dunkGages[4] = dunkGageObj.transform.FindChild("5").gameObject;
            dunkGages[5] = dunkGageObj.transform.FindChild("6").gameObject;
            dunkGages[6] = dunkGageObj.transform.FindChild("7").gameObject;

            // dunkGage at 0 together with the hidden segments starts the gauge empty.
            dunkGage = 0;

            for ( int cnt=0; cnt<7; ++cnt)
            {
                dunkGages[cnt].SetActive(false);
            }

            wind1_On = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind1_On").gameObject;
            wind1_Off = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind1_Off").gameObject;
            wind2_On = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind2_On").gameObject;
            wind2_Off = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind2_Off").gameObject;
            wind3_On = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind3_On").gameObject;
            wind3_Off = pnObj.transform.FindChild("WindBackSprite").FindChild("Wind3_Off").gameObject;

            // Wind1_On's world rotation is copied to GameUIManager's windAngles before the on
            // sprites are hidden.
            Singleton<GameUIManager>.Instance.windAngles = wind1_On.transform.eulerAngles;
            wind1_On.SetActive(false);
            wind2_On.SetActive(false);
            wind3_On.SetActive(false);

            plus1 = pnObj.transform.FindChild("PointSprite").FindChild("Plus1Sprite").gameObject;
            plus3 = pnObj.transform.FindChild("PointSprite").FindChild("Plus3Sprite").gameObject;

            // The point pop-ups, the clean-shot and miss sprites, and the opponent effects all
            // start hidden.
            plus1.SetActive(false);
            plus3.SetActive(false);

            cleanShot3  = pnObj.transform.FindChild("CleanShoot3").gameObject;
            miss        = pnObj.transform.FindChild("Miss").gameObject;

            cleanShot3.SetActive(false);
            miss.SetActive(false);

            lbScoreText = pnObj.transform.FindChild("ScoreLabel").GetComponent<UILabel>();
            lbScoreText.text = ("0");
            lbScoreText.ProcessText();

            targetDunkFx = pnObj.transform.FindChild("matchDunkFx").gameObject;
            targetCleanFx = pnObj.transform.FindChild("matchCleanFx").gameObject;
            targetDunkFx.SetActive(false);
            targetCleanFx.SetActive(false);

            // The pause and end panels are siblings of MatchPanel, not its children.
            pnPauseObj = pnRoot.transform.FindChild("MatchPausePanel").gameObject;
            pnEndObj = pnRoot.transform.FindChild("MatchEndPanel").gameObject;

            if (pnEndObj)
            {
                pnWinObj = pnEndObj.transform.FindChild("Win").gameObject;

                // From here on, each missing end-panel part logs an error and ends Load, so every
                // handle looked up after it stays null. For example, a missing Draw child leaves
                // the MyInfo and TargetInfo labels unset.
                if (null == pnWinObj) { Debug.LogError("pnMatchWinObj null"); return; }

                pnDefeatObj = pnEndObj.transform.FindChild("Defeat").gameObject;
                if (null == pnDefeatObj) { Debug.LogError("pnMatchDefeatObj null"); return; }

                pnDrawObj = pnEndObj.transform.FindChild("Draw").gameObject;
                if (null == pnDrawObj) { Debug.LogError("pnMatchDrawObj null"); return; }

                Transform myInfoTr = pnEndObj.transform.FindChild("MyInfo");

                if (null == myInfoTr) { Debug.LogError("myInfo null"); return; }

                Transform targetInfoTr = pnEndObj.transform.FindChild("TargetInfo");

                if (null == targetInfoTr) { Debug.LogError("targetInfo null"); return; }

                // MyInfo holds the player's score, nickname, win score and coin labels; TargetInfo
                // holds the opponent's score and nickname.
                lbEndScoreText = myInfoTr.FindChild("Score").GetComponent<UILabel>();
                if (null == lbEndScoreText) { Debug.LogError("lbMatchEndScoreText null"); return; }

                lbEndNicknameText = myInfoTr.FindChild("Nickname").GetComponent<UILabel>();
                if (null == lbEndNicknameText) { Debug.LogError("lbMatchEndNicknameText null"); return; }

                lbEndWinScoreText = myInfoTr.FindChild("WinScore").GetComponent<UILabel>();
                if (null == lbEndWinScoreText) { Debug.LogError("lbMatchEndWinScoreText null"); return; }

                lbEndCoinText = myInfoTr.FindChild("CoinSprite").FindChild("CoinLabel").GetComponent<UILabel>();
                if (null == lbEndCoinText) { Debug.LogError("lbMatchEndCoinText null"); return; }

                lbEndTargetScoreText = targetInfoTr.FindChild("Score").GetComponent<UILabel>();
                if (null == lbEndTargetScoreText) { Debug.LogError("lbMatchEndTargetScoreText null"); return; }

                lbEndTargetNicknameText = targetInfoTr.FindChild("Nickname").GetComponent<UILabel>();
                if (null == lbEndTargetNicknameText) { Debug.LogError("lbMatchEndTargetNicknameText null"); return; }
            }
        }
    }

}
