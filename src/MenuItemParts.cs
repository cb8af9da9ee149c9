using UnityEngine;
using Talmeria.Up;

/// <summary>
/// The parts the menu's picture items share, built as BackgroundItem builds them: the item object
/// with its collider, drag and picture, the frame behind it, and the lock icon on top.
/// </summary>
public static class MenuItemParts
{
    // size 0 keeps the texture's own size; otherwise the picture is forced to size by size.
    public static GameObject Picture(Transform parent, string name, Vector3 vPos, string folder, int size)
    {
        GameObject obj = new GameObject();
        obj.name = name;
        obj.transform.position = vPos;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<UIDragScrollView>();
        obj.layer = LayerMask.NameToLayer("UI");

        UITexture uiTexture = obj.AddComponent<UITexture>();
        uiTexture.mainTexture = Singleton<AssetBundleManager>.Instance.AssetLoadUI(folder, name);
        uiTexture.MakePixelPerfect();
        if (0 < size)
        {
            uiTexture.width = size;
            uiTexture.height = size;
        }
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

        return obj;
    }

    // The lock icon, shown while the item is not owned.
    public static void Lock(GameObject obj, Vector3 vPos, int width, int height, bool locked)
    {
        GameObject lockObj = new GameObject();
        lockObj.name = "Lock";
        lockObj.transform.parent = obj.transform;
        lockObj.transform.localPosition = vPos;
        lockObj.layer = LayerMask.NameToLayer("UI");
        UISprite lockSprite = lockObj.AddComponent<UISprite>();
        lockSprite.atlas = DataManager.Instance.uiAtlas;
        lockSprite.spriteName = "icon_lock";
        lockSprite.MakePixelPerfect();
        lockSprite.width = width;
        lockSprite.height = height;
        lockSprite.depth = 3;
        lockObj.SetActive(locked);
    }
}
