using UnityEngine;
using Talmeria.Up;

public class CharacterItem
{
    GameObject obj;

    public void Create(Transform parent, string name, int i, int itemSize)
    {
        // Entries are laid out left to right by index, as in BackgroundItem.
        obj = MenuItemParts.Picture(parent, name, new Vector3(i * itemSize, 0f, 0f), "character", 0);
        // Characters absent from ownCharacterList start locked.
        MenuItemParts.Lock(obj, Vector3.zero, 98, 124, !FileGameData.Instance.ownCharacterList.Contains(name));

        // The label text comes from the table by index i, not by name.
        NGUIManager.AddLabel(obj, Singleton<ChaTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            0f, -340f, 30);
    }
}
