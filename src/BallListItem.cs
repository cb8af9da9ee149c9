using UnityEngine;
using Talmeria.Up;

public class BallListItem
{
    GameObject obj;

    public void Create(Transform parent, string name, int i, int heightSize, int itemSize)
    {
        // Rows are laid out by index along y; heightSize is negative, so they step downward. The row
        // icon is forced to itemSize by itemSize whatever the texture size.
        obj = MenuItemParts.Picture(parent, name, new Vector3(0f, i * heightSize, 0f), "ball", itemSize);
        // A small corner lock, as on the need-ball icons of the background panel.
        MenuItemParts.Lock(obj, new Vector3(-30f, 35f, 0f), 40, 51, !FileGameData.Instance.ownBallList.Contains(name));

        // The label text comes from the table by index i and sits right of the icon.
        NGUIManager.AddLabel(obj, Singleton<BallTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            itemSize, 0f, 30);

        // The slide items are built before the list, so the carousel object of the same name
        // exists; tapping the row centres the carousel on it.
        MenuUIManager.Instance.AddButtonDelegate(obj, "OnBallListSelect",
            MenuUIManager.Instance.GetBallSlideItem(name).obj);
    }
}
