// Stand-in for the NGUI UI library: panels and layout (UIPanel, UIScrollView, SpringPanel, SpringPosition, UIGrid, UITable, NGUIMath); springs move the transform frame by frame and switch themselves off on arrival.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Vector4 finalClipRegion
    {
        get
        {
            if (0f < baseClipRegion.z && 0f < baseClipRegion.w)
                return baseClipRegion;
            return new Vector4(0f, 0f, Screen.width, Screen.height);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public Movement movement = Movement.Horizontal;

    private UIPanel m_panel;

    public UIPanel panel
    {
        get
        {
            if (null == m_panel)
            {
                m_panel = GetComponent<UIPanel>();
                if (null == m_panel)
                    m_panel = gameObject.AddComponent<UIPanel>();
            }
            return m_panel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (null == sp)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    /// <summary>
    /// Moves only the transform; NGUI's SpringPanel also shifts the panel's clip offset by the same
    /// amount and can run an onFinished callback.
    /// </summary>
    private void Update()
    {
        if (NGUIMath.SpringStep(transform, target, strength, Time.unscaledDeltaTime))
            enabled = false;
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    private void Update()
    {
        if (NGUIMath.SpringStep(transform, target, strength, Time.deltaTime))
            enabled = false;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    /// <summary>
    /// Lays out horizontal rows only; NGUI's UIGrid also offers vertical arrangement, sorting and a
    /// pivot.
    /// </summary>
    public void Reposition()
    {
        int n = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;

            int line = 0 < maxPerLine ? n / maxPerLine : 0;
            int cell = 0 < maxPerLine ? n % maxPerLine : n;
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * cell, -cellHeight * line, z);
            ++n;
        }
    }

    private void Update()
    {
        Reposition();
        enabled = false;
    }
}

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;

    /// <summary>
    /// Stacks children in one downward column; NGUI's UITable can also use several columns, sort,
    /// and grow upward.
    /// </summary>
    public void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;

            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            t.localPosition = new Vector3(padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
            y -= b.size.y + padding.y * 2f;
        }
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
        bool isSet = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);

        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!w.enabled)
                continue;

            // Treats each widget as centred on its own origin, ignoring its pivot, unlike NGUI,
            // which uses the widget's actual corners.
            float hw = w.width * 0.5f;
            float hh = w.height * 0.5f;
            Vector3[] corners =
            {
                new Vector3(-hw, -hh, 0f),
                new Vector3(-hw, hh, 0f),
                new Vector3(hw, hh, 0f),
                new Vector3(hw, -hh, 0f),
            };

            for (int c = 0; c < corners.Length; ++c)
            {
                Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(corners[c]));
                if (isSet)
                {
                    b.Encapsulate(p);
                }
                else
                {
                    b = new Bounds(p, Vector3.zero);
                    isSet = true;
                }
            }
        }

        return b;
    }

    internal static bool SpringStep(Transform t, Vector3 target, float strength, float deltaTime)
    {
        Vector3 pos = Vector3.Lerp(t.localPosition, target, 1f - (float)System.Math.Exp(-strength * deltaTime));
        if ((target - pos).sqrMagnitude < 0.01f)
        {
            t.localPosition = target;
            return true;
        }

        t.localPosition = pos;
        return false;
    }
}
