/*
 * Animation events for the gold pickup effect. Each Gold_Count event adds one gold and saves, so
 * the number of events sets the total gained. End destroys the shared effect held in g_goFX.
 */
using UnityEngine;

public class GetGold : MonoBehaviour
{
    public static GameObject g_goFX = null;
    private void Gold_Count()
    {
        ++GSingletonMono<RPUserManager>.Inst.gold;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
    }

    private void PlaySound()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "DailyGift getGold");
    }

    private void End()
    {
        if (null != g_goFX)
        {
            Destroy(g_goFX);
            g_goFX = null;
        }
    }
}
