/*
 * Shows the bonus-gold popup, parented under the blur UI panel at zero position and unit scale. OK
 * closes it and starts the daily gift gold effect, the same ending Later uses.
 */
using UnityEngine;

public class RPUIDailyGiftGetBonusGold : RPUIBase<RPUIDailyGiftGetBonusGold>
{
    public static GameObject Create()
    {
        GameObject goGetGold = Instantiate(Resources.Load("Prefabs_v2/Popup/Daily Gift/Get (Bonus Gold)")) as GameObject;

        Transform tmGetGold = goGetGold.transform;
        tmGetGold.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
        tmGetGold.localPosition = Vector3.zero;
        tmGetGold.localScale = Vector3.one;

        return goGetGold;
    }
    public void OnClickOK()
    {
        Destroy(gameObject);

        RPFxDailyGift.Create();
    }
    public void ButtonSoundPlay()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
    }
}
