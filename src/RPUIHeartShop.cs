/*
 * A popup for getting hearts that shows a countdown to the next charge, gold packs, a rewarded ad
 * and a Facebook option. Create plays a pop sound and then either reuses the live instance or
 * loads the prefab under the popup panel, recording HUD objects in m_listHide. Each purchase path
 * adds hearts, saves them through RPPlayerPrefs and closes the popup, and Update also closes it
 * once hearts reach 3.
 */
using UnityEngine;

public class RPUIHeartShop : RPUIBase<RPUIHeartShop> {

    public UILabel uiLabelChargeTime;

    [Header("Heart List")]
    public UILabel uiLabelBuyHeart1;
    public UILabel uiLabelHeart1GoldQty;

    public UILabel uiLabelBuyHeart3;
    public UILabel uiLabelHeart3GoldQty;
    public UILabel uiLabelHeart3BounusGold;

    public UILabel uiLabelBuyHeart5;
    public UILabel uiLabelHeart5GoldQty;
    public UILabel uiLabelHeart5BounusGold;

    private int heartCount;
    private int goldCount;

    // Use this for initialization
    void Start () {
        // Fixed pack labels; the 3+1 and 5+4 packs match the 4 and 9 hearts that OnClickGoldHeart
        // grants.
        uiLabelHeart1GoldQty.text = string.Format("x{0}", 4);
        uiLabelBuyHeart1.text = string.Format("[b]{0}[/b]", 1);
        uiLabelHeart3GoldQty.text = string.Format("x{0}", 12);
        uiLabelBuyHeart3.text = string.Format("[b]{0}+{1}[/b]", 3, 1);
        uiLabelHeart5GoldQty.text = string.Format("x{0}", 20);
        uiLabelBuyHeart5.text = string.Format("[b]{0}+{1}[/b]", 5, 4);
        uiLabelHeart3BounusGold.text = string.Format("BONUS {0}%", 25);
        uiLabelHeart5BounusGold.text = string.Format("BONUS {0}%", 44);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape is ignored while the not-enough-gold popup is open.
            if ((null == RPUIPopupNotEnoughGold.Inst)) {
                OnClose();
            }
        }

        if (3 > GSingletonMono<RPUserManager>.Inst.heart) {
            // Counts down a 1200-second charge: with tsCharge at 75 seconds, 1125 seconds are left
            // and the label shows 18:45.
            int leftSecs = 1200 - (int)GSingletonMono<RPUserManager>.Inst.tsCharge.TotalSeconds;
            int mins = leftSecs / 60;
            int secs = leftSecs % 60;
            uiLabelChargeTime.text = string.Format("[b]{0:D2}:{1:D2}[/b]", mins, secs);
        } else {
            Destroy(gameObject);
        }
    }

    public override void OnEnable() {
        m_listHide.Add(RPUIWorldMapStatus.Inst.goHUDHeart);
        m_listHide.Add(RPUIWorldMapStatus.Inst.goHUDBottom);
        // These HUD objects are added before base.OnEnable runs.
        m_listHide.Add(GameObject.Find("UI Root Pop/Panel (HUD)/Top/Hud (GoldStar)"));
        base.OnEnable();
    }

    public void OnClickClose() {
        Destroy(gameObject);
    }

    public void OnClose() {
        Destroy(gameObject);
    }

    public void OnClickFreeHeart() {
        // Asks for a reward of 1; OnAdsCompleteCB adds the granted amount only when no error is
        // reported.
        GAdmobManager.Inst.ShowRewardAd(1, OnAdsCompleteCB);
    }

    public void OnUnityADSSuccess(int nRewardQty) {
        GSingletonMono<RPUserManager>.Inst.heart += nRewardQty;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();        
        Destroy(gameObject);
    }    

    public void OnAdsCompleteCB(bool error, int nRewardQty) {
        if (false == error) {
            GSingletonMono<RPUserManager>.Inst.heart += nRewardQty;
            GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
            Destroy(gameObject);
        }
    }

    public void OnClickGoldHeart(string heartList) {
        // The second dash-separated token picks the pack: "Heart-4" gives 4 hearts for 12 gold,
        // "1" gives 1 for 4, and "9" gives 9 for 20. Any other token keeps the previous pack's
        // values, which start at 0.
        string[] array = heartList.Split('-');
        string strheartCount = array[1];
        switch (strheartCount) {
            case "1":
                heartCount = 1;
                goldCount = 4;
                break;
            case "4":
                heartCount = 4;
                goldCount = 12;
                break;
            case "9":
                heartCount = 9;
                goldCount = 20;
                break;
        }
        // With too little gold, the warning popup opens and this one stays open with nothing
        // spent.
        if (GSingletonMono<RPUserManager>.Inst.gold < goldCount) {
            RPUIPopupNotEnoughGold.Create();
            return;
        }

        // Destroy takes effect at the end of the frame, so the steps below still run.
        Destroy(gameObject);
        GSingletonMono<RPUserManager>.Inst.heart += heartCount;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();

        GSingletonMono<RPUserManager>.Inst.gold = GSingletonMono<RPUserManager>.Inst.gold - goldCount;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();

        RPUIHeartAdded.Create(strheartCount);
    }

    public void OnClickFacebookHeart() {
        Destroy(gameObject);
        // Closes the popup and records one HeartGift step for quests.
        GSingleton<RPQuestManager>.Inst.Update(RPCSVQuest.E_TYPE.HeartGift, 1, 0);
    }

    public static GameObject Create(GameObject goHide) {
        GSoundManager.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "WorldScreenPop", false, null, 0);

        // Only one shop exists at a time: an existing one is reactivated and returned.
        if ((null != RPUIHeartShop.Inst)) {
            RPUIHeartShop.Inst.gameObject.SetActive(true);
            return RPUIHeartShop.Inst.gameObject;
        }

        GameObject pref = (GameObject)Instantiate(Resources.Load("Prefabs_v2/Popup/Add Heart/Heart Shop"));
        RPUIHeartShop ui = pref.GetComponent<RPUIHeartShop>();

        Transform tm = pref.transform;

        // The HUD objects are hidden and recorded in m_listHide only when a caller passes an
        // object to hide.
        if ((null != goHide)) {
            ui.m_listHide.Add(goHide);
            RPUIWorldMapStatus.Inst.goHUDHeart.SetActive(false);
            ui.m_listHide.Add(RPUIWorldMapStatus.Inst.goHUDHeart);
            RPUIWorldMapStatus.Inst.goHUDBottom.SetActive(false);
            ui.m_listHide.Add(RPUIWorldMapStatus.Inst.goHUDBottom);
        }

        // Placed under the popup panel with its local position and scale reset.
        tm.parent = GameObject.Find("UI Root Pop/Panel (UI)/Popup").transform;
        tm.localPosition = Vector3.zero;
        tm.localScale = Vector3.one;

        return pref;
    }

    public void ButtonSoundPlay()
    {                
        GSoundManager.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Wood)", false, null, 0);
    }
}
