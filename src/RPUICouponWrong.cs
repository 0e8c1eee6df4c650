/*
 * Shows the coupon error popup under the blur UI panel with the given message, and destroys it on
 * OK, close or Escape.
 */
using UnityEngine;

public class RPUICouponWrong : RPUIBase<RPUICouponWrong>
{
    public static GameObject go;
    
    public static void Create( string msg )
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout");

        go = Instantiate(Resources.Load("Prefabs_v2/Popup/Coupon/Coupon (Wrong)")) as GameObject;

        Transform tm = go.transform;
        tm.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
        tm.localPosition = Vector3.zero;
        tm.localScale = Vector3.one;

        // GameObject.Find searches the whole scene by name and only sees active objects, so the
        // label must be active when this runs; the first match found gets the text.
        UILabel lb = GameObject.Find("Label (GotMsg)").GetComponent<UILabel>();
        lb.text = msg;

        go.SetActive(true);
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}
	}

    public void OnClose()
    {
        Destroy(gameObject);
    }

    public void OnClickOK()
    {
        Destroy(gameObject);
    }

	public void ButtonSoundPlay()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
	}
}
