// Stand-in for NGUI's button, scroll view, drag scroll view, center-on-child, wrap content and play-tween components
// (written from the game's callers).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    bool colorsKnown;
    Color startingColor, mDefaultColor;

    /// <summary>Colour shown when idle; setting it shows it on the widget of this object.</summary>
    public Color defaultColor
    {
        get { KnowColors(); return mDefaultColor; }
        set
        {
            KnowColors();
            mDefaultColor = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    /// <summary>Clickable: the button is enabled and its collider (if any) too.</summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value; else enabled = value;
        }
    }

    void KnowColors()
    {
        if (colorsKnown) return;
        colorsKnown = true;
        UIWidget w = GetComponent<UIWidget>();
        startingColor = mDefaultColor = w != null ? w.color : Color.white;
    }

    void Awake() { KnowColors(); }

    public void ResetDefaultColor() { defaultColor = startingColor; }

    /// <summary>NGUI's click message: runs onClick while the button can be clicked.</summary>
    void OnClick()
    {
        if (!isEnabled) return;
        EventDelegate.Execute(onClick);
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;
    public float momentumAmount = 35f;
}

/// <summary>Dragging an item drags its list; letting go recentres the list's UICenterOnChild (NGUI's press and drag
/// messages, a pixel a unit).</summary>
public class UIDragScrollView : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        UICenterOnChild center = transform.parent != null ? transform.parent.GetComponent<UICenterOnChild>() : null;
        if (center != null) center.moved += new Vector3(delta.x, delta.y, 0f);
    }

    void OnPress(bool pressed)
    {
        UICenterOnChild center = transform.parent != null ? transform.parent.GetComponent<UICenterOnChild>() : null;
        if (!pressed && center != null) center.Recenter();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    GameObject mCenteredObject;
    internal Vector3 moved; // how far a drag has moved the children since the last centring

    public GameObject centeredObject { get { return mCenteredObject; } }

    /// <summary>Centres on target (null for none) and reports it to onCenter.</summary>
    public void CenterOn(Transform target)
    {
        moved = Vector3.zero;
        mCenteredObject = target != null ? target.gameObject : null;
        if (onCenter != null) onCenter(mCenteredObject);
    }

    /// <summary>Centres the active child nearest the centre: the centred child (else the origin) less what a drag moved
    /// along the list's scroll axis.</summary>
    public void Recenter()
    {
        Vector3 at = mCenteredObject != null && mCenteredObject.transform.parent == transform ? mCenteredObject.transform.localPosition : Vector3.zero;
        UIScrollView sv = transform.parent != null ? transform.parent.GetComponent<UIScrollView>() : null;
        if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) at.x -= moved.x; else if (sv != null) at.y -= moved.y;
        Transform pick = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf && (pick == null || Vector3.Distance(child.localPosition, at) < Vector3.Distance(pick.localPosition, at)))
                pick = child;
        CenterOn(pick);
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;

    bool Horizontal
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIScrollView sv = t.GetComponent<UIScrollView>();
                if (sv != null) return sv.movement == UIScrollView.Movement.Horizontal;
            }
            return true;
        }
    }

    /// <summary>Orders the children by where they are along the scroll axis, then lays them out.</summary>
    public void SortBasedOnScrollMovement()
    {
        bool horizontal = Horizontal;
        Reorder(transform.children.OrderBy(t => horizontal ? t.localPosition.x : -t.localPosition.y));
        WrapContent();
    }

    /// <summary>Orders the children by name, then lays them out.</summary>
    public void SortAlphabetically()
    {
        Reorder(transform.children.OrderBy(t => t.name, System.StringComparer.Ordinal));
        WrapContent();
    }

    void Reorder(IEnumerable<Transform> order)
    {
        List<Transform> sorted = order.ToList();
        transform.children.Clear();
        transform.children.AddRange(sorted);
    }

    /// <summary>Lays the children out itemSize apart: rightwards when horizontal, downwards when vertical.</summary>
    public void WrapContent()
    {
        bool horizontal = Horizontal;
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
    }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    public bool resetOnPlay;

    /// <summary>Plays the tweeners on the target (this object if none), forward or in reverse.</summary>
    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.Play(forward);
            if (resetOnPlay) tw.ResetToBeginning();
        }
    }
}
