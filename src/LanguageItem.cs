using UnityEngine;
using System.Linq;
using Talmeria.Up;

public class LanguageItem
{
    GameObject obj;

    public void Create(Transform parent, string language, int i, int itemSize)
    {
        // OnSelectLanguage stores the tapped object's name as the language, so the object is named
        // exactly the LANGUAGE value, e.g. "ENGLISH".
        obj = new GameObject();
        obj.name = language;
        Vector3 vPos = Vector3.zero;
        // Rows are laid out by index, stepping downward.
        vPos.y = -i * itemSize;
        obj.transform.position = vPos;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<UIDragScrollView>();
        obj.layer = LayerMask.NameToLayer("UI");

        // A language has no picture; the frame sprite sits on the row itself and sizes its collider.
        UISprite backSprite = obj.AddComponent<UISprite>();
        backSprite.atlas = DataManager.Instance.uiAtlas;
        backSprite.spriteName = "bg_04";
        backSprite.MakePixelPerfect();
        backSprite.depth = 1;
        backSprite.autoResizeBoxCollider = true;
        backSprite.ResizeCollider();

        obj.transform.parent = parent;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        // The table holds only the LANGUAGE value, so the row shows it.
        NGUIManager.AddLabel(obj, language, "Font/Sports World-Regular", 0f, 0f, 30);

        MenuUIManager.Instance.AddButtonDelegate(obj, "OnSelectLanguage", obj);
    }
}
