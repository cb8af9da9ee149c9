// Stand-in for NGUI's widgets, panel, atlas, anchor, camera, progress bar, RealTime and NGUITools (written from the game's callers).
// Widgets only hold their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public bool autoResizeBoxCollider;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public virtual void MakePixelPerfect() { }

    /// <summary>Fits the BoxCollider on this object to the widget's size.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = Vector3.zero;
        box.size = new Vector3(width, height, box.size.z);
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public Font trueTypeFont;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    /// <summary>With ResizeFreely the size follows the text (half a font size a character, one font size a line).</summary>
    public void ProcessText()
    {
        if (overflowMethod != Overflow.ResizeFreely) return;
        string[] lines = (text ?? "").Split('\n');
        int longest = 0;
        foreach (string line in lines) if (line.Length > longest) longest = line.Length;
        width = Mathf.Max(1, longest * fontSize / 2);
        height = Mathf.Max(1, lines.Length * fontSize);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public Type type = Type.Simple;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;

    /// <summary>Sizes the widget to its texture.</summary>
    public override void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public class UIPanel : UIRect
{
    public int depth;
    float panelAlpha = 1f;

    public override float alpha { get { return panelAlpha; } set { panelAlpha = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Camera uiCamera;
}

/// <summary>Marks a camera as the one that sees the UI.</summary>
public class UICamera : MonoBehaviour
{
    /// <summary>The camera of the first active UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            return ui != null ? ui.GetComponent<Camera>() : null;
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    float barValue = 1f;

    public float value { get { return barValue; } set { barValue = Mathf.Clamp01(value); } }
}

/// <summary>Unscaled time, as NGUI's RealTime gives it.</summary>
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
    public static UIPanel CreateUI(bool advanced3D) { return CreateUI(null, advanced3D, -1); }
    public static UIPanel CreateUI(bool advanced3D, int layer) { return CreateUI(null, advanced3D, layer); }

    /// <summary>Makes a UI root (with a UIPanel) holding a camera with UICamera; returns the root's panel.</summary>
    public static UIPanel CreateUI(Transform trans, bool advanced3D, int layer)
    {
        if (layer < 0) layer = LayerMask.NameToLayer("UI");
        GameObject root = new GameObject(advanced3D ? "UI Root (3D)" : "UI Root");
        root.layer = layer;
        if (trans != null) root.transform.SetParent(trans, false);
        UIPanel panel = root.AddComponent<UIPanel>();

        GameObject camObj = AddChild(root);
        camObj.name = "Camera";
        Camera cam = camObj.AddComponent<Camera>();
        cam.orthographic = !advanced3D;
        cam.cullingMask = 1 << layer;
        camObj.AddComponent<UICamera>();
        return panel;
    }

    /// <summary>A new GameObject under parent, at its origin, on its layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Detaches every child and destroys it (at the end of the frame).</summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
