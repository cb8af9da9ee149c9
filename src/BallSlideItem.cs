using UnityEngine;
using Talmeria.Up;

public class BallSlideItem
{
    // The carousel object the slide wrap centres; its name becomes currentBall. BallListItem binds
    // its row to this object.
    public GameObject obj;

    public void Create(Transform parent, string name, int i, int itemSize)
    {
        // Entries are laid out left to right by index, as in BackgroundItem.
        obj = MenuItemParts.Picture(parent, name, new Vector3(i * itemSize, 0f, 0f), "ball", 0);
        // Balls absent from ownBallList start locked.
        MenuItemParts.Lock(obj, Vector3.zero, 98, 124, !FileGameData.Instance.ownBallList.Contains(name));

        // The label text comes from the table by index i, not by name.
        NGUIManager.AddLabel(obj, Singleton<BallTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            0f, -340f, 30);
    }
}
