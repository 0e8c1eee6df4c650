/*
 * Drives the knight's attack on a block and the knight taking damage. AttackPoint, run as a
 * coroutine, looks up the block at g_ptSel, swaps in the boss when that cell is a boss field,
 * plays a left or right damage trigger and spawns a break effect at the cell. GetDamage shows a
 * moves notification beside the knight, spends one move, sets Failure at zero moves, then clears
 * whichever boss attack flag is set. block lazily caches the RPBlock on this object's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnightAttack : MonoBehaviour
{
    /// <summary>
    /// Cell of the attacked block, held as floats and cast to int x and y at each use.
    /// </summary>
    public static Vector2 g_ptSel = Vector2.zero;
    public static bool g_IsPlay = false;

    RPBlock m_block;
    public RPBlock block
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed component, so the lookup
            // runs again in that case.
            if (null == m_block)
            {
                m_block = transform.parent.GetComponent<RPBlock>();
            }

            return m_block;
        }
    }

    private IEnumerator AttackPoint()
    {

        RPBlock tBlock = GSingletonMono<RPStageManager>.Inst.blockManager.blocks[(int)KnightAttack.g_ptSel.x, (int)KnightAttack.g_ptSel.y];
        if (null != tBlock)
        {
            // On a boss field cell, the damage goes to the first Boss or MBoss block found in the
            // grid instead.
            if (tBlock.m_eType == RPBlock.E_TYPE.MBossField || tBlock.m_eType == RPBlock.E_TYPE.BossField)
            {
                yield return StartCoroutine("FindBoss");
                tBlock = m_Boss;
            }
            // If the knight's x is greater than the target's x, DamageR plays; otherwise DamageL
            // plays, including when both share the same x.
            if (block.ptSel.x > tBlock.ptSel.x)
            {
                tBlock.m_animator.SetTrigger("DamageR");
                ShowDamageFx(tBlock);
            }
            else
            {
                tBlock.m_animator.SetTrigger("DamageL");
                ShowDamageFx(tBlock);
            }
        }
        yield return null;
    }

    private void ShowDamageFx(RPBlock dTarget)
    {
        // Block types without a case leave the path empty, so no effect is spawned for them.
        string strPath = string.Empty;

        switch (dTarget.m_eType)
        {
            case RPBlock.E_TYPE.Obstacle_Break:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Obstacle)";
                // The obstacle sound is chosen by block ID, e.g. ID 2 plays
                // InGame/ObstacleBreak/Obstacle-2 under rootSFX.
                GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/ObstacleBreak/Obstacle-" + dTarget.m_nID);
                break;

            case RPBlock.E_TYPE.Monster:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
                break;

            case RPBlock.E_TYPE.Boss:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
                break;
            case RPBlock.E_TYPE.MBoss:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
                break;
            case RPBlock.E_TYPE.BossField:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
                break;
            case RPBlock.E_TYPE.MBossField:
                strPath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
                break;
        }

        if (!string.IsNullOrEmpty(strPath))
        {
            GameObject goFx = Instantiate(Resources.Load(strPath)) as GameObject;
            Transform tmFx = goFx.transform;
            tmFx.parent = dTarget.transform.parent;
            // Positioned at the selected cell rather than at dTarget, so for a boss the effect
            // appears on the attacked field cell.
            tmFx.localPosition = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetSel2Pos((int)KnightAttack.g_ptSel.x, (int)KnightAttack.g_ptSel.y);
            // Scaled by the board's scaleRate so the effect matches the block size.
            tmFx.localScale = Vector3.one * GSingletonMono<RPStageManager>.Inst.m_currentBlock.scaleRate;

        }
    }

    public void AttackAudioPlay()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Attack-2");
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.knightAttack);
    }

    /// <summary>
    /// Set by FindBoss. It is not cleared between searches, so it keeps the last boss found when a
    /// later search finds none.
    /// </summary>
    RPBlock m_Boss;
    /// <summary>
    /// Lets the inner loop's break also end the outer loop. It is reset right away so the next
    /// search starts clear.
    /// </summary>
    bool exitFor;
    private void FindBoss()
    {
        // Scans row by row, so the first Boss or MBoss in row order wins.
        for (int h = 0; h < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.y; h++)
        {
            for (int w = 0; w < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.x; w++)
            {
                if (null != GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w, h] && GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w, h].m_eType == RPBlock.E_TYPE.Boss)
                {
                    m_Boss = GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w,h];
                    exitFor = true;
                    break;
                }
                else if (null != GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w, h] && GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w, h].m_eType == RPBlock.E_TYPE.MBoss)
                {
                    m_Boss = GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[w, h];
                    exitFor = true;
                    break;
                }
            }
            if (exitFor)
            {
                exitFor = false;
                break;
            }
        }
    }

    public IEnumerator GetDamage()
    {
        // Plays a random knight surprise voice.
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.knightSurprise);
        GameObject DamageMove = Instantiate(Resources.Load("Prefabs_v2/Notification/Notification (Moves)")) as GameObject;
        Transform tmNotify = DamageMove.GetComponent<Transform>();
        tmNotify.parent = FindParent().GetComponent<Transform>();
        tmNotify.localPosition = Vector3.zero;
        tmNotify.localScale = Vector3.one;

        // Each hit costs one move, e.g. 1 left becomes 0 and the stage switches to Failure.
        GSingletonMono<RPStageManager>.Inst.moves--;
        if (GSingletonMono<RPStageManager>.Inst.moves <= 0)
        {
            GSingletonMono<RPStageManager>.Inst.m_eState = RPStageManager.E_STATE.Failure;
        }
        // The boss attack flag stays set for 0.1 s after the hit before being cleared.
        yield return new WaitForSeconds(0.1f);

        // At most one flag is cleared per hit, the MBoss flag taking priority over the boss flag.
        if (RPBossAttack.MBossAttacking)
        {
            RPBossAttack.MBossAttacking = false;
        }

        else if (BossStatusManager.BossAttacking)
        {
            BossStatusManager.BossAttacking = false;
        }
    }

    private GameObject FindParent()
    {
        // GetComponentInChildren returns the parent's own transform, and enumerating a Transform
        // yields only its direct children. The anchor must therefore be a direct child of the
        // parent.
        Transform tmParent = transform.parent.gameObject.GetComponentInChildren<Transform>();

        foreach (Transform Child in tmParent)
        {
            if (Child.name == "Location (Notification)")
            {
                return Child.gameObject;
            }
        }
        return null;
    }
}
