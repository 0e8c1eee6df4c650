/*
 * Plays sounds from animation events. Each method takes the clip the event passes in, or none, and
 * asks the sound manager to play the matching path. The voice methods build
 * "Sounds/VOICE/<character>/" plus the clip's name, so the clip must sit in that folder under that
 * exact name.
 */
using UnityEngine;

public class RPVoicePlay : MonoBehaviour
{
    public void CatVoice(AudioClip catVoice)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Cat/" + catVoice.name, false, null, 0);
    }

    public void KnightVoice(AudioClip knightVoice)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Knight/" + knightVoice.name, false, null, 0);
    }

    public void WizardVoice(AudioClip wizardVoice)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Wizard/" + wizardVoice.name, false, null, 0);
    }


    public void MerchantVoice(AudioClip merchantVoice)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Merchant/" + merchantVoice.name, false, null, 0);
    }

    public void KnightLevelClear()
    {
        GSoundManager.Inst.AddRnd(RPVoiceList.Inst.clear, false, null, 0);
    }

    public void BossWing()
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/Boss/Boss (wing)", false, null, 0);
    }

    /// <summary>
    /// Calls RPFairyMap.Inst.FindKnight instead of the sound manager.
    /// </summary>
    public void FairyVoice()
    {
        RPFairyMap.Inst.FindKnight();
    }


    public void RewardBoxOpen()
    {

        GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "DailyGift openBox", false, null, 0);

    }

    public void InGameSFX(AudioClip fxs)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/" +fxs.name, false, null, 0);
    }

    /// <summary>
    /// PlaySFX uses the SFX root with no subfolder, while InGameSFX adds "InGame/".
    /// </summary>
    public void PlaySFX(AudioClip fxs)
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + fxs.name, false, null, 0);
    }

}
