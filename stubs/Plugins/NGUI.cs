// Stand-in for the NGUI user-interface plug-in: the widgets, controls and helpers the game uses.
// Widgets keep their state (text, sprite, colour, size); there is no drawing. Input arrives as the
// messages NGUI's camera would send (OnClick), and values set by the host fire the onChange lists.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest rectangle above this one.</summary>
    public UIRect parent
    {
        get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { Top, Center }

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;

    public override void MakePixelPerfect()
    {
        if (sprite2D == null) return;
        width = (int)sprite2D.rect.width;
        height = (int)sprite2D.rect.height;
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Outline }
    public enum Overflow { ShrinkContent, ResizeFreely }

    public string text = "";
    public int fontSize = 16;
    public Font trueTypeFont;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public Overflow overflowMethod = Overflow.ShrinkContent;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    /// <summary>Clip rectangle: centre x, y and size.</summary>
    public Vector4 baseClipRegion;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    /// <summary>Corners of the clip rectangle in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = baseClipRegion.x - baseClipRegion.z * 0.5f, x1 = baseClipRegion.x + baseClipRegion.z * 0.5f;
            float y0 = baseClipRegion.y - baseClipRegion.w * 0.5f, y1 = baseClipRegion.y + baseClipRegion.w * 0.5f;
            return new Vector3[]
            {
                transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y1, 0f)), transform.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>0 to 1; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    bool mValue;

    /// <summary>Toggles sharing a non-zero group are exclusive: turning one on turns the others off.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            if (value && group != 0)
            {
                foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                    if (other != this && other.group == group) other.value = false;
            }
            mValue = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    // A touch on the toggle: a grouped toggle only turns on, a single one flips.
    void OnClick()
    {
        value = group != 0 || !mValue;
    }
}

public class UIInput : MonoBehaviour
{
    string mValue = "";

    public bool isSelected;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>A change runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>The stand-in draws nothing, so there is no scroll offset to move.</summary>
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }

    public void UpdateScrollbars(bool recalculateBounds) { }

    public bool RestrictWithinBounds(bool instant) { return false; }
}

/// <summary>Put on the UI camera's object. The host sets lastTouchPosition and delivers touches
/// (OnPress, OnDrag, OnClick) to the touched object, or to fallThrough when nothing is hit.</summary>
public class UICamera : MonoBehaviour
{
    public static GameObject fallThrough;
    public static Vector2 lastTouchPosition;

    public static Camera mainCamera
    {
        get
        {
            UICamera uiCamera = FindObjectOfType<UICamera>();
            return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    bool mOneShot;

    /// <summary>Adds the callback unless the list has it already; a one-shot entry is removed when it runs.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate d in list)
            if (d.mCallback == callback) return d;
        EventDelegate ed = new EventDelegate();
        ed.mCallback = callback;
        ed.mOneShot = oneShot;
        list.Add(ed);
        return ed;
    }

    /// <summary>Runs every callback of the list; a callback may add to the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.mOneShot) list.Remove(d);
            if (d.mCallback != null) d.mCallback();
        }
    }
}

public static class NGUITools
{
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    /// <summary>The component T on the transform itself or its nearest ancestor that has one.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}
