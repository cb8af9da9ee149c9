/*
 * Builds the challenge-mode HUD and end-of-run panel from prefabs under a given UI root, and keeps
 * public handles to their parts for other code to drive. Load does nothing outside challenge mode.
 * When it runs, it instantiates both panels, finds their named children, hides the miss and
 * clean-shot sprites and all seven dunk gauge segments, and resets dunkGage to 0. EndNextGiftTime
 * then reads or writes the label found under the end panel's first bar, so it shows text only
 * after Load has found that label.
 */
using UnityEngine;
using Talmeria.Up;

public class ChallengeUI
{
    public GameObject pnObj = null;
    public GameObject pnEndObj = null;
    public GameObject spMiss = null;
    public GameObject spCleanShot = null;

    GameObject dunkGageObj = null;
    /// <summary>
    /// Segments "1" to "7" of the dunk gauge, stored at indices 0 to 6; Load fills all seven and
    /// hides them.
    /// </summary>
    public GameObject[] dunkGages = new GameObject[7];

    public int dunkGage = 0;

    public UILabel lbEndScoreText = null;
    public UILabel lbEndBestScoreText = null;
    public GameObject spEndNextGiftTimeBar = null;
    public GameObject spEndPrizeBar = null;
    public GameObject spEndNextGiftBar = null;
    public GameObject lbEndNextGiftTime = null;

    public GameObject buddySkillAds = null;

    /// <summary>
    /// Reads and writes go through the label on lbEndNextGiftTime's object; with no object or no
    /// UILabel, reading gives an empty string and writing does nothing.
    /// </summary>
    public string EndNextGiftTime
    {
        get
        {
            if (null == lbEndNextGiftTime) { return string.Empty; }
            UILabel label = lbEndNextGiftTime.GetComponent<UILabel>();
            return label ? label.text : string.Empty;
        }
        set
        {
            if (lbEndNextGiftTime)
            {
                UILabel label = lbEndNextGiftTime.GetComponent<UILabel>();

                if (label)
                {
                    label.text = value;
                    // ProcessText makes the label lay out the new string right away instead of
                    // waiting for its next update.
                    label.ProcessText();
                }
            }
        }
    }

    public void Load(GameObject pnRoot)
    {
        // Outside challenge mode neither panel is created, so every handle stays null and
        // EndNextGiftTime reads as empty.
        if ( Singleton<DataManager>.Instance.GetGameMode() != GameMode.Challenge )
            return;

       GameObject obj = Resources.Load<GameObject>("UI/ChallengePanel");

        pnObj = GameObject.Instantiate(obj);

        if (null != pnObj)
        {
            pnObj.transform.SetParent(pnRoot.transform);

            // SetParent keeps the world pose by default, so the local position and scale come out
            // relative to pnRoot. The position is then divided by that scale and the scale set to
            // 1. For example, localPosition (200, 100) with localScale (2, 2) becomes (100, 50) at
            // scale 1.
            Vector3 vPos = pnObj.transform.localPosition;
            vPos.x /= pnObj.transform.localScale.x;
            vPos.y /= pnObj.transform.localScale.y;
            pnObj.transform.localPosition = vPos;
            pnObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            spMiss = pnObj.transform.FindChild("Miss").gameObject;
            spCleanShot = pnObj.transform.FindChild("CleanShoot").gameObject;

            spMiss.SetActive(false);
            spCleanShot.SetActive(false);

            dunkGageObj = pnObj.transform.FindChild("Dunkgage").gameObject;

            dunkGageObj.SetActive(true);

            dunkGages[0] = dunkGageObj.transform.FindChild("1").gameObject;
            dunkGages[1] = dunkGageObj.transform.FindChild("2").gameObject;
            dunkGages[2] = dunkGageObj.transform.FindChild("3").gameObject;
            dunkGages[3] = dunkGageObj.transform.FindChild("4").gameObject;
            dunkGages[4] = dunkGageObj.transform.FindChild("5").gameObject;
            dunkGages[5] = dunkGageObj.transform.FindChild("6").gameObject;
            dunkGages[6] = dunkGageObj.transform.FindChild("7").gameObject;

            dunkGage = 0;

            // Every segment starts hidden so the gauge shows empty, matching dunkGage 0.
            for (int cnt = 0; cnt < 7; ++cnt)
            {
                dunkGages[cnt].SetActive(false);
            }

        }

        if (Singleton<DataManager>.Instance.GetGameMode() != GameMode.Challenge)
            return;

        {
            GameObject endPrefab = Resources.Load<GameObject>("UI/ChallengeEndPanel");

            pnEndObj = GameObject.Instantiate(endPrefab);

            if (null != pnEndObj)
            {
                pnEndObj.transform.SetParent(pnRoot.transform);
                pnEndObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Unlike the main panel, the end panel's parented position is replaced outright:
                // it sits at the root's origin, offset 2 along z.
                pnEndObj.transform.localPosition = new Vector3(0.0f, 0.0f, 2.0f);

                spEndNextGiftTimeBar = pnEndObj.transform.FindChild("SpriteBar1").gameObject;
                
                if (null != spEndNextGiftTimeBar)
                {
                    // This is the label that EndNextGiftTime reads and writes.
                    lbEndNextGiftTime = spEndNextGiftTimeBar.transform.FindChild("Label").gameObject;
                }

                spEndPrizeBar = pnEndObj.transform.FindChild("SpriteBar2").gameObject;
                spEndNextGiftBar = pnEndObj.transform.FindChild("SpriteBar3").gameObject;

                Transform scoreTr = pnEndObj.transform.FindChild("Score");

                // Both score labels are looked up only when the Score child exists; otherwise they
                // stay null.
                if (null != scoreTr)
                {
                    lbEndScoreText = scoreTr.FindChild("ScoreText").GetComponent<UILabel>();
                    lbEndBestScoreText = scoreTr.FindChild("BestText").GetComponent<UILabel>();
                }

                buddySkillAds = pnEndObj.transform.FindChild("SpriteBar4").gameObject;
            }
        }

    }

}
