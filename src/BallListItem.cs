using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class BallListItem
{
    GameObject obj;
    GameObject lockObj;

    public void Create(Transform parent, string name, int i, int heightSize, int itemSize)
    {
        obj = new GameObject();
        obj.name = name;
        Vector3 vPos = Vector3.zero;
        // Rows are laid out by index along y; heightSize is negative, so they step downward.
        vPos.y = i * heightSize;
        obj.transform.position = vPos;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<UIDragScrollView>();
        obj.layer = LayerMask.NameToLayer("UI");

        UITexture uiTexture = obj.AddComponent<UITexture>();
        uiTexture.mainTexture = Singleton<AssetBundleManager>.Instance.AssetLoadUI("ball", name);
        uiTexture.MakePixelPerfect();
        // The row icon is forced to itemSize by itemSize whatever the texture size.
        uiTexture.width = itemSize;
        uiTexture.height = itemSize;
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

        // A small corner lock, as on the need-ball icons of the background panel.
        lockObj = new GameObject();
        lockObj.name = "Lock";
        lockObj.transform.parent = obj.transform;
        lockObj.transform.localPosition = new Vector3(-30f, 35f, 0f);
        lockObj.layer = LayerMask.NameToLayer("UI");
        UISprite lockSprite = lockObj.AddComponent<UISprite>();
        lockSprite.atlas = DataManager.Instance.uiAtlas;
        lockSprite.spriteName = "icon_lock";
        lockSprite.MakePixelPerfect();
        lockSprite.width = 40;
        lockSprite.height = 51;
        lockSprite.depth = 3;

        if (false == FileGameData.Instance.ownBallList.Contains(name))
            Lock();
        else
            UnLock();

        // The label text comes from the table by index i and sits right of the icon.
        NGUIManager.AddLabel(obj, Singleton<BallTableData>.Instance.GetName(i), "Font/Sports World-Regular",
            itemSize, 0f, 30);

        // The slide items are built before the list, so the carousel object of the same name
        // exists; tapping the row centres the carousel on it.
        MenuUIManager.Instance.AddButtonDelegate(obj, "OnBallListSelect",
            MenuUIManager.Instance.GetBallSlideItem(name).obj);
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
