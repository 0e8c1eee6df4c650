/*
 * Animation event entry points for booster items, all acting on RPStageManager. The brake event
 * starts block shaking, clears the break-item flag and moves the stage to DeleteBlock. Coroutines
 * start on this component, so destroying or deactivating it stops them.
 */
using UnityEngine;

public class ItemUse : MonoBehaviour
{
    public void HelperEffectBrake()
    {
        RPBlockManager.ShakeCheck = true;
        StartCoroutine(GSingletonMono<RPStageManager>.Inst.blockManager.ShakeItemEffect());
        if (GSingletonMono<RPStageManager>.Inst.BreakItemUse)
        {
            GSingletonMono<RPStageManager>.Inst.BreakItemUse = false;
        }
        GSingletonMono<RPStageManager>.Inst.m_eState = RPStageManager.E_STATE.DeleteBlock;
    }

    public void DestroyViaHammer()
    {
        StartCoroutine(GSingletonMono<RPStageManager>.Inst.GoDestroyBlock(RPStageManager.E_STATE.UseItemHammer));
    }

    public void DestroyViaSword()
    {
        StartCoroutine(GSingletonMono<RPStageManager>.Inst.GoDestroyBlock(RPStageManager.E_STATE.UseItemSword));
    }
}
