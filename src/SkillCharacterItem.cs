using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class SkillCharacterItem
{
    GameObject obj;

    // ButtonEventManager sets these after a purchase and MenuUIManager colours currentCount green
    // for the selected helper.
    public UILabel currentCount;
    public UILabel maxCount;

    public void Create(Transform parent, string name, int i, int itemSize)
    {
        obj = new GameObject();
        obj.name = name;
        Vector3 vPos = Vector3.zero;
        // Entries are laid out left to right by index, as in BackgroundItem.
        vPos.x = i * itemSize;
        obj.transform.position = vPos;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<UIDragScrollView>();
        obj.layer = LayerMask.NameToLayer("UI");

        UITexture uiTexture = obj.AddComponent<UITexture>();
        uiTexture.mainTexture = Singleton<AssetBundleManager>.Instance.AssetLoadUI("skillcharacter", name);
        uiTexture.MakePixelPerfect();
        // Depth 1 is the frame behind and 2 the picture.
        uiTexture.depth = 2;
        uiTexture.autoResizeBoxCollider = true;
        uiTexture.ResizeCollider();

        obj.transform.parent = parent;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject back = new GameObject();
        back.name = "Back";
        back.transform.parent = obj.transform;
        back.transform.localPosition = new Vector3(0f, 0f, 0f);
        back.layer = LayerMask.NameToLayer("UI");
        UISprite backSprite = back.AddComponent<UISprite>();
        backSprite.atlas = DataManager.Instance.uiAtlas;
        backSprite.spriteName = "bg_04";
        backSprite.MakePixelPerfect();
        backSprite.depth = 1;

        // No lock icon: a helper is usable while it has skill uses left, which the count shows.
        NGUIManager.AddLabel(obj, Singleton<SkillChaTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            0f, -340f, 30);

        // Uses left over the 10 that a purchase gives, e.g. "3" and "/ 10".
        currentCount = NGUIManager.AddLabel(obj, FileGameData.Instance.ownSkillCount[name].ToString(),
            "Font/Sports World-Regular", -30f, -390f, 30);
        currentCount.name = "currentCount";
        maxCount = NGUIManager.AddLabel(obj, "/ 10", "Font/Sports World-Regular", 30f, -390f, 30);
        maxCount.name = "maxCount";

        // The selected helper starts green, as MenuUIManager.SelectSkillCharacter colours it.
        if (string.Compare(name, FileGameData.Instance.selectSkillCha) == 0)
            currentCount.color = Color.green;
    }
}
