/*
 * Runs a boss attack effect. For the two mid-boss effect types, Start records the target's
 * position, scales the particle to the target's x scale and sets MBossAttacking. Once StartMove
 * sets AttackTime, FixedUpdate flies the particle toward that position. On arrival it plays a
 * defeat sound chosen by the current block's boss id, fires the BulletArrived trigger, puts the
 * target in a left or right knight-damage state from DamageLR, and disables this component.
 * KnightDamage separately spawns a damage effect under the target.
 */
using UnityEngine;

public class RPBossAttack : MonoBehaviour {

    public enum EffectType { BossEffect, MBoss1Effect,MBoss2Effect, Total };

    public RPBlock Target;
    public Animator Anim;
    public GameObject Particle;

    Vector3 m_TargetPos = Vector3.zero;

    public EffectType EffectCheck = EffectType.Total;

    public float fxParticle;
    float Dis;
    float Move;

    public bool AttackTime;

    public static bool MBossAttacking = false;

	// Use this for initialization
	void Start () {
        // BossEffect skips this setup, and FixedUpdate does not move a BossEffect particle.
        if (EffectCheck != EffectType.BossEffect)
        {
            MBossAttacking = true;
            m_TargetPos = Target.transform.position;
            fxParticle = Target.transform.localScale.x;
            Particle.transform.localScale = new Vector3(fxParticle, fxParticle, fxParticle);
        }

        GSingletonMono<GSoundManager>.Inst.Add(
            GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Boss/Boss (attackDamage)", false);
	}

    /// <summary>
    /// True once the remaining distance is below one step. Example: with a 0.02 fixed step, a
    /// distance of 0.013 rounds to 0.01, which is under 0.02.
    /// </summary>
    public bool EndMoving
    {
        get
        {
            return Dis < Move;
        }
    }
	
	void FixedUpdate () {
        if (AttackTime == true)
        {
            if (EffectCheck != EffectType.BossEffect)
            {
                Vector3 current_Pos = Particle.transform.position;
                Vector3 different_Pos = m_TargetPos - current_Pos;

                // Both values are rounded to two decimals, giving about 1 unit per second. Dis is
                // measured before the step is applied, so the last step can end slightly past the
                // target.
                Dis = Mathf.Round(different_Pos.magnitude * 100) / 100;
                Move = Mathf.Round((1 * Time.deltaTime) * 100) / 100;

                current_Pos += (different_Pos.normalized * Move);

                Particle.transform.position = current_Pos;

                if (EndMoving)
                {
                    // Only boss ids 1 and 2 have a defeat sound; other ids play nothing here.
                    switch (GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockBoss.id)
                    {
                        case 1:
                            {
                                GSingletonMono<GSoundManager>.Inst.Add(
                                    GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss1/mBoss1 (defeat)", false);
                            }
                             break;
                        case 2:
                            {
                                GSingletonMono<GSoundManager>.Inst.Add(
                                    GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss2/mBoss2 (defeat)", false);
                            }
                            break;
                    }
                    Anim.SetTrigger("BulletArrived");
                    // -1 selects the left damage state and any other value the right one, as in
                    // KnightToDamageAnim.
                    if (DamageLR == -1)
                    {
                        Target.eState = RPBlock.E_STATE.KnightDamageL;
                    }
                    else
                    {
                        Target.eState = RPBlock.E_STATE.KnightDamageR;
                    }

                    // Disabling stops FixedUpdate, so arrival is handled once.
                    this.enabled = false;
                }
            }
        }

        
	}

    /// <summary>
    /// The effect path depends on EffectCheck, and only the two mid-boss types have one here. The
    /// spawned effect is parented to the target with zero local position and unit local scale, so
    /// it sits on the target and follows it.
    /// </summary>
    public void KnightDamage()
    {
        string FxName = null;
        switch (EffectCheck)
        {
            case EffectType.MBoss1Effect:
                FxName = "Prefabs_v2/Fx/Boss/Fx Boss1-Damage";
                break;
            case EffectType.MBoss2Effect:
                FxName = "Prefabs_v2/Fx/Boss/Fx Boss2-Damage";
                break;
        }

        GameObject FX = Instantiate(Resources.Load(FxName)) as GameObject;
        Transform _transform = FX.GetComponent<Transform>();
        _transform.parent = Target.gameObject.transform;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;
    }

    public int DamageLR;
    public void KnightToDamageAnim()
    {
        if (DamageLR == -1)
        {
            Target.eState = RPBlock.E_STATE.KnightDamageL;
        }
        else
        {
            Target.eState = RPBlock.E_STATE.KnightDamageR;
        }
    }

    /// <summary>
    /// Only sets AttackTime; FixedUpdate starts moving the particle from the next fixed step.
    /// </summary>
    void StartMove()
    {
        AttackTime = true;
    }
}
