using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class BallSlideItem
{
    // The carousel object the slide wrap centres; its name becomes currentBall. BallListItem binds
    // its row to this object.
    public GameObject obj;
    GameObject lockObj;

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
        uiTexture.mainTexture = Singleton<AssetBundleManager>.Instance.AssetLoadUI("ball", name);
        uiTexture.MakePixelPerfect();
        // Depth 1 is the frame behind, 2 the picture, and 3 the lock icon drawn on top.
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

        lockObj = new GameObject();
        lockObj.name = "Lock";
        lockObj.transform.parent = obj.transform;
        lockObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        lockObj.layer = LayerMask.NameToLayer("UI");
        UISprite lockSprite = lockObj.AddComponent<UISprite>();
        lockSprite.atlas = DataManager.Instance.uiAtlas;
        lockSprite.spriteName = "icon_lock";
        lockSprite.MakePixelPerfect();
        lockSprite.width = 98;
        lockSprite.height = 124;
        lockSprite.depth = 3;

        // Balls absent from ownBallList start locked; a purchase can UnLock the item later.
        if (false == FileGameData.Instance.ownBallList.Contains(name))
            Lock();
        else
            UnLock();

        // The label text comes from the table by index i, not by name.
        NGUIManager.AddLabel(obj, Singleton<BallTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            0f, -340f, 30);
    }

    public void UnLock()
    {
        lockObj.SetActive(false);
    }
    public void Lock()
    {
        lockObj.SetActive(true);
    }
}
