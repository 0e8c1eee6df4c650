// Stand-in for the NGUI UI library: controls and input (UIProgressBar, UISlider, UIToggle, UIInput, UIButtonScale, UIButtonMessage, UIEventListener, UIPlaySound, UISpriteAnimation); a click or drag end arrives as the message "OnClick" / "OnDragEnd" sent to the object.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;

    private float m_value = 1f;

    public float value
    {
        get { return m_value; }
        set { Set(value, true); }
    }

    /// <summary>
    /// notify is ignored here and there is no onChange list, unlike NGUI, whose Set runs onChange
    /// when notify is true.
    /// </summary>
    public void Set(float value, bool notify = true)
    {
        m_value = Mathf.Clamp01(value);

        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (null != sprite && sprite.type == UIBasicSprite.Type.Filled)
            sprite.fillAmount = m_value;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    /// <summary>
    /// Flips value directly, with none of NGUI's toggle-group rules or onChange calls.
    /// </summary>
    private void OnClick()
    {
        if (enabled)
            value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;

    private void Awake()
    {
        if (null == label)
            label = GetComponentInChildren<UILabel>();
    }
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        if (enabled)
            Send();
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(functionName))
            return;

        GameObject go = null == target ? gameObject : target;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDragEnd;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (null == listener)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (null != onClick)
            onClick(gameObject);
    }

    private void OnDragEnd()
    {
        if (null != onDragEnd)
            onDragEnd(gameObject);
    }
}

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1f;
}

public class UISpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// Empty here; NGUI's version restarts the animation at its first frame.
    /// </summary>
    public void ResetToBeginning()
    {
    }
}
