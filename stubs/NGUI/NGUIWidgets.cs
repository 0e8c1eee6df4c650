// Stand-in for the NGUI UI library: the widgets (UIWidget with its anchors, UIBasicSprite, UISprite, UILabel, UITexture); they keep what is set on them and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(null == go ? null : go.transform);
    }

    /// <summary>
    /// Only the four targets change here. NGUI's SetAnchor then resets and updates the anchors,
    /// which moves and resizes the widget to fit the target; here width, height and position stay
    /// as they were.
    /// </summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        bottomAnchor.target = t;
        topAnchor.target = t;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Filled,
    }

    public enum FillDirection
    {
        Vertical,
        Radial360,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
    }

    public Type type = Type.Simple;
    public FillDirection fillDirection = FillDirection.Radial360;
    public Flip flip = Flip.Nothing;

    private float m_fillAmount = 1f;

    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    private string m_text = string.Empty;

    public string text
    {
        get { return m_text; }
        set { m_text = null == value ? string.Empty : value; }
    }
}
