/*
 * Runs the daily gift popup. Create plays the popout sound. It then either re-shows the single
 * existing instance or loads the prefab under the blur UI panel and reports a daily-event quest
 * update. The plain reward button only fires an animator trigger, and Later closes the popup and
 * starts RPFxDailyGift. A successful rewarded ad adds the reported quantity to the user's gold,
 * saves it, closes this popup and opens the bonus-gold popup.
 */
using UnityEngine;

public class RPUIDailyGift : RPUIBase<RPUIDailyGift>
{
    public Animator animator;
    public void OnClickReward()
    {
        animator.SetTrigger("Daily Gift Reward");
    }
    public void OnClickDouble()
    {
        // The gold credited is the nRewardQty handed back to OnAdsCompleteCB, not a value computed
        // here.
        GAdmobManager.Inst.ShowRewardAd(3, OnAdsCompleteCB);
    }
    public void OnClickLater()
    {
        Destroy(gameObject);

        RPFxDailyGift.Create();
    }
    /// <summary>
    /// Same crediting path as OnAdsCompleteCB but without the error check, so both need changing
    /// together.
    /// </summary>
    public void OnUnityADSSuccess(int nRewardQty)
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Get rewardGold");

        GSingletonMono<RPUserManager>.Inst.gold += nRewardQty;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
        Destroy(gameObject);

        RPUIDailyGiftGetBonusGold.Create();
    }

    public void OnAdsCompleteCB(bool error, int nRewardQty)
    {
        // On error nothing is credited and the popup stays open, so the player can still choose
        // another button.
        if (!error)
        {
            GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Get rewardGold");
            print("Recieve reward + " + nRewardQty);
            GSingletonMono<RPUserManager>.Inst.gold += nRewardQty;
            GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
            Destroy(gameObject);
            RPUIDailyGiftGetBonusGold.Create();
        }
    }

    public static GameObject Create()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout");

        // Because a live instance is returned early, the quest update below runs only when a new
        // popup is built.
        if (null != Inst)
        {
            Inst.gameObject.SetActive(true);
            return Inst.gameObject;
        }

        GameObject goDailyGift = Instantiate(Resources.Load("Prefabs_v2/Popup/Daily Gift/DailyGift")) as GameObject;

        Transform tmDailyGift = goDailyGift.transform;
        tmDailyGift.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
        tmDailyGift.localPosition = Vector3.zero;
        tmDailyGift.localScale = Vector3.one;

        GSingleton<RPQuestManager>.Inst.Update(RPCSVQuest.E_TYPE.DailyEvent);

        return goDailyGift;
    }

    public void GetRewardGoldSound()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Get rewardGold");
    }

    public void ButtonSoundPlay()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
    }
}
