/*
 * Drives the skill-character panel already placed under the UI root: the four skill-point pips,
 * the two usable-skill icons, the dunk button, and the character picture with its owned count.
 * Load must run first, since it fetches every child the other methods use; it dims all pips to
 * half alpha and hides the button and skill icons. SkillPointUpdate then reads the current skill
 * point and usable-skill counts from DataManager and lights or shows the matching parts.
 * ChangePicture puts the chosen character's icon on both the picture and the dunk button and sets
 * their sizes.
 */
using UnityEngine;
using Talmeria.Up;

public class GameSkillChaUI {

    public GameObject pnObj = null;
    public UISprite spCount1 = null;
    public UISprite spCount2 = null;
    public UISprite spCount3 = null;
    public UISprite spCount4 = null;
    
    public GameObject btSkillDunk = null;
    public GameObject skill1 = null;
    public GameObject skill2 = null;

    public UITexture picture = null;
    public UILabel currentCount = null;

	public void Load (GameObject pnRoot)
    {
        pnObj = pnRoot.transform.FindChild("SkillChaPanel").gameObject;
        if (null == pnObj)
        {
            Debug.Log("GameSkillChaUI root null");
            return;
        }

        spCount1 = pnObj.transform.FindChild("count1").GetComponent<UISprite>();
        spCount2 = pnObj.transform.FindChild("count2").GetComponent<UISprite>();
        spCount3 = pnObj.transform.FindChild("count3").GetComponent<UISprite>();
        spCount4 = pnObj.transform.FindChild("count4").GetComponent<UISprite>();

        // Half-transparent white marks a pip as not earned; SkillPointUpdate uses the same color
        // and switches earned pips to opaque white.
        Color notUse = Color.white;
        notUse.a = 0.5f;
        spCount1.color = notUse;
        spCount2.color = notUse;
        spCount3.color = notUse;
        spCount4.color = notUse;
        Debug.Log("Load" + notUse);

        btSkillDunk = pnObj.transform.FindChild("bt_dunk").gameObject;
        btSkillDunk.SetActive(false);
        skill1 = pnObj.transform.FindChild("skill1").gameObject;
        skill2 = pnObj.transform.FindChild("skill2").gameObject;
        skill1.SetActive(false);
        skill2.SetActive(false);
        picture = pnObj.transform.FindChild("picture").GetComponent<UITexture>();
        currentCount = pnObj.transform.FindChild("currentCount").GetComponent<UILabel>();

        // The owned count is shown only when a skill character is selected; with a null or empty
        // selection the label keeps the text it already has in the panel.
        if (!string.IsNullOrEmpty(Singleton<FileGameData>.Instance.selectSkillCha))
        {
            Debug.Log("Load : " + Singleton<FileGameData>.Instance.ownSkillCount[Singleton<FileGameData>.Instance.selectSkillCha] + " : " + Singleton<FileGameData>.Instance.selectSkillCha);
            currentCount.text = Singleton<FileGameData>.Instance.ownSkillCount[Singleton<FileGameData>.Instance.selectSkillCha].ToString();
            currentCount.ProcessText();
        }
	}

    public void SkillPointUpdate()
    {
        Color notUse = Color.white;
        notUse.a = 0.5f;
        
        Color use = Color.white;
        Debug.Log("Update : " + DataManager.Instance.SkillPoint);

        // Pips fill from the first. SkillPoint 2 makes count1 and count2 opaque and leaves count3
        // and count4 at half alpha. A value outside 0 to 4 matches no case and leaves every pip as
        // it was.
        switch (DataManager.Instance.SkillPoint)
        {
            case 0:
                spCount1.color = notUse;
                spCount2.color = notUse;
                spCount3.color = notUse;
                spCount4.color = notUse;
                break;
            case 1:
                spCount1.color = use;
                spCount2.color = notUse;
                spCount3.color = notUse;
                spCount4.color = notUse;
                break;
            case 2:
                spCount1.color = use;
                spCount2.color = use;
                spCount3.color = notUse;
                spCount4.color = notUse;
                break;
            case 3:
                spCount1.color = use;
                spCount2.color = use;
                spCount3.color = use;
                spCount4.color = notUse;
                break;
            case 4:
                spCount1.color = use;
                spCount2.color = use;
                spCount3.color = use;
                spCount4.color = use;
                break;
        }

        // The two skill icons follow the same scheme: 1 shows skill1 only and 2 shows both. A
        // value outside 0 to 2 leaves them unchanged.
        switch (DataManager.Instance.CanUseSkillCount)
        {
            case 0:
                skill1.SetActive(false);
                skill2.SetActive(false);
                break;
            case 1:
                skill1.SetActive(true);
                skill2.SetActive(false);
                break;
            case 2:
                skill1.SetActive(true);
                skill2.SetActive(true);
                break;
        }
    }

    public void ChangePicture(string name)
    {

        UITexture bt_dunkTexture = btSkillDunk.GetComponent<UITexture>();

        // Without a UITexture on the dunk button nothing changes, not even the picture.
        if (null == bt_dunkTexture) { return; }

        // Only center_male and center_female have icons here; any other name keeps the current
        // textures but still goes through the sizing below.
        if (string.Compare(name, "center_male") == 0)
        {

            picture.mainTexture = AssetBundleManager.Instance.AssetLoadUI("skillcharacter", "icon_alley_oop_c1");
            bt_dunkTexture.mainTexture = AssetBundleManager.Instance.AssetLoadUI("skillcharacter", "icon_alley_oop_c1");
        }
        else if (string.Compare(name, "center_female") == 0)
        {
            picture.mainTexture = AssetBundleManager.Instance.AssetLoadUI("skillcharacter", "icon_alley_oop_c2");
            bt_dunkTexture.mainTexture = AssetBundleManager.Instance.AssetLoadUI("skillcharacter", "icon_alley_oop_c2");
        }

        // set size
        picture.MakePixelPerfect();
        // MakePixelPerfect sizes each texture to its image, and the fixed values after it then
        // override that size. The picture ends at 90 by 90 and the button at 200 by 200 whatever
        // the image size.
        picture.width = 90;
        picture.height = 90;

        bt_dunkTexture.MakePixelPerfect();
        bt_dunkTexture.width = 200;
        bt_dunkTexture.height = 200;
        // With autoResizeBoxCollider set and ResizeCollider called, the button's box collider is
        // fitted to its new 200 by 200 size, so the touch area matches what is drawn.
        bt_dunkTexture.autoResizeBoxCollider = true;
        bt_dunkTexture.ResizeCollider();

    }

}
