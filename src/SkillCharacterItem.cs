using UnityEngine;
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
        // Entries are laid out left to right by index, as in BackgroundItem.
        obj = MenuItemParts.Picture(parent, name, new Vector3(i * itemSize, 0f, 0f), "skillcharacter", 0);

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
