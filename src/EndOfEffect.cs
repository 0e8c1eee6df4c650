using UnityEngine;

/// <summary>
/// Finishes booster effects and stage results from animation events using one shared static type. A
/// booster sets g_eType and its own slot in Start. Finish_Fx destroys the matching object, its
/// parent for summons and sleep pill, and resets g_eType to Total, the idle value. Finish_Game
/// reads the same type to release the stage wait on Clear or return to the world map on Fail.
/// </summary>
public class EndOfEffect : MonoBehaviour
{
    public enum E_TYPE
    {
        FxHammer = 0,
        FellowAttack,
        Clear,
        Fail,
        Summons,
        SleepPill,
        BossAttack,
        Total,
    }
    public static E_TYPE g_eType    = E_TYPE.Total;
    public static RPHelperHammer g_fxHammer;
    public static SummonsEffect g_fxSummons;
    public static HelperSleepPill g_fxSleePill;

    private void Finish_Fx()
    {
        // Types without a case, such as FellowAttack, only get reset below.
        switch (g_eType)
        {
            case E_TYPE.FxHammer:
                if (null != g_fxHammer)
                {
                    Destroy(g_fxHammer.gameObject);
                    g_fxHammer = null;
                }
                break;

            case E_TYPE.Summons:
                if (null!=g_fxSummons)
                {
                    Destroy(g_fxSummons.transform.parent.gameObject);
                    g_fxSummons = null;
                }
                break;

            case E_TYPE.SleepPill:
                if(null != g_fxSleePill)
                {
                    Destroy(g_fxSleePill.transform.parent.gameObject);
                    g_fxSleePill = null;
                }
                break;
        }
        
        g_eType = E_TYPE.Total;
    }

    private void Finish_Game()
    {
        // Unlike Finish_Fx, this leaves g_eType unchanged.
        switch(g_eType)
        {
            case E_TYPE.Clear:
                GSingletonMono<RPStageManager>.Inst.isWait = false;
                break;

            case E_TYPE.Fail:
                //홈으로 돌아가기
                RPChangeScene.RunWorldMap(false);
                break;
        }
    }
}
