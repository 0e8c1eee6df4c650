/*
 * Runs a guide popup: Escape, the close button and DestroyGuide all destroy the popup's own
 * object. ShowAddMoves swaps the guide held in the static RPStageManager.gameGuide for a newly
 * loaded add-moves popup. OnBuyMove spends 10 gold for 5 extra moves. OnGuideClose can save a
 * "hide this guide" choice, but only on the instant guide.
 */
using UnityEngine;

public class RPShowGuideEvent : MonoBehaviour
{
    /// <summary>
    /// Looked up only inside OnGuideClose, and only when this object is named "Knight Guide
    /// (Instant)".
    /// </summary>
    UIToggle guideToggle;
    public UILabel GuideKey;
    public string key;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DestroyGuide();
        }
    }

    public void ShowAddMoves()
    {
        // The static field holds one guide at a time, so the previous one is destroyed before it
        // is replaced.
        if (RPStageManager.gameGuide != null)
        {
            Destroy(RPStageManager.gameGuide);
            RPStageManager.gameGuide = null;
        }

        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide");

        RPStageManager.gameGuide = (GameObject)Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (Addmove) Popup"));

        Transform tr = RPStageManager.gameGuide.transform;
        // The parent is found by name; if no object has that name, Find returns null and reading
        // .transform throws.
        tr.parent = GameObject.Find("Panel (Blur UI)").transform; ;
        tr.position = Vector3.zero;
        tr.localScale = Vector3.one;
    }
    public void OnBuyMove()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.sure);
        // With 9 gold the not-enough-gold popup opens and nothing changes; with 25 gold, gold
        // drops to 15 and moves rise by 5.
        if (GSingletonMono<RPUserManager>.Inst.gold < 10)
        {
            RPUIPopupNotEnoughGold.Create(gameObject);
            return;
        }
        GSingletonMono<RPUserManager>.Inst.gold -= 10;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
        GSingletonMono<RPStageManager>.Inst.moves += 5;

        if (RPStageManager.MovePopupCheck)
        {
            RPStageManager.MovePopupCheck = false;
        }

        // Destroy is deferred to the end of the frame, so the sound call below still runs.
        Destroy(gameObject);
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.sure);
    }

    public void OnCancelUseItem()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Guide)");
        GSingletonMono<RPStageManager>.Inst.ItemUseCancel();
    }

    public void OnGuideClose()
    {
        if (this.gameObject.name == "Knight Guide (Instant)")
        {
            guideToggle = GetComponentInChildren<UIToggle>();
            if (null != guideToggle && guideToggle.value)
            {
                // The current GuidCheckNum is the slot for this key; the counter is then raised
                // and saved, so the next hidden guide uses the next slot.
                GSingletonMono<RPUserManager>.Inst.SetKnightGuideHide(GSingletonMono<RPUserManager>.Inst.GuidCheckNum, key);
                GSingletonMono<RPPlayerPrefs>.Inst.SaveKnightGuide(GSingletonMono<RPUserManager>.Inst.GuidCheckNum); ;
                GSingletonMono<RPUserManager>.Inst.GuidCheckNum++;
                GSingletonMono<RPPlayerPrefs>.Inst.GuideCheckNum();
            }
        }
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Guide)");
        Destroy(this.gameObject);
    }
    public void DestroyGuide()
    {
        Destroy(this.gameObject);
    }

}
