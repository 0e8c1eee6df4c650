/*
 * Flies the sleep pill bullet from its start to the sleep target along an arc while spinning and
 * scaling it, then plays the reach animation. Start registers with EndOfEffect so Finish_Fx can
 * later destroy this object's parent. It also works out the flight time as GetInItem does and
 * starts the coroutine. Each frame the coroutine moves the bullet's parent around a point below
 * the midpoint. It grows the bullet toward unit scale in the first half of the flight and shrinks
 * it toward the target's scale in the second. On arrival it plays the sound, triggers
 * SleepPillReach and rescales the Break children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelperSleepPill : MonoBehaviour
{
    Animator   SleepAnim;
    Vector3    StartingPoint = Vector3.zero;
    float moveDistance;
    float StartTime;
    float TimeToMove;
    /// <summary>
    /// Degrees per second that the bullet spins about the negative z axis.
    /// </summary>
    float RotateSpeed = 200;
    /// <summary>
    /// Scale step applied once per frame, not scaled by time, so going from 0.9 to 1 takes about 20
    /// frames.
    /// </summary>
    float SizeUpDown = 0.005f;
    /// <summary>
    /// Keeps the coroutine loop alive; cleared on arrival, so the loop ends after that iteration.
    /// </summary>
    bool MoveDecision;
    float scaleRate;
    float fracComplete;

    private void Start()
    {
        EndOfEffect.g_eType = EndOfEffect.E_TYPE.SleepPill;
        EndOfEffect.g_fxSleePill = this;
        StartTime = Time.time;
        // The bullet's parent carries the position while the bullet itself spins and scales, so
        // the rotation does not bend the path.
        StartingPoint = GSingletonMono<RPStageManager>.Inst.SleepPillBullet.parent.position;
        scaleRate = GSingletonMono<RPStageManager>.Inst.m_currentBlock.scaleRate;
        moveDistance = Vector2.Distance(StartingPoint, GSingletonMono<RPStageManager>.Inst.sleepTarget.position) / scaleRate;
        // Same rule as GetInItem. Above 1, the time equals the raw distance floored to tenths.
        // Otherwise it is the scaled distance floored to tenths, e.g. a scaled 0.87 gives 0.8 s.
        if (1f < moveDistance)
        {
            TimeToMove = Mathf.Floor((moveDistance / (1f / scaleRate) * 10)) / 10;
        }
        else
        {
            TimeToMove = Mathf.Floor((moveDistance / 1f * 10)) / 10;
        }
        MoveDecision = true;
        StartCoroutine(USEItemSleep());
    }

    IEnumerator USEItemSleep()
    {
        while (MoveDecision)
        {
            // fracComplete is only updated in the else branch, so arrival is handled one frame
            // after the bullet reaches the target.
            if (fracComplete >= 1f)
            {
                GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Booster/Booster (Sleep pill) zzz");
                MoveDecision = false;
                SleepAnim = GSingletonMono<RPStageManager>.Inst.SleepItem.GetComponentInChildren<Animator>();
                SleepAnim.SetTrigger("SleepPillReach");
                // The scaling below runs at least one frame after the trigger is set.
                yield return new WaitForSeconds(0.04f);
                // The result includes the animator's own transform and, by default, only active
                // children.
                Transform[] SleepPill = SleepAnim.GetComponentsInChildren<Transform>();
                foreach (Transform Particle in SleepPill)  //몬스터 머리 위에 있는 돌 파티클화
                {
                    if (Particle.gameObject.name == "Break")
                    {
                        // Each child named Break takes the target's scale, so the break particles
                        // match the target's size.
                        Particle.localScale = GSingletonMono<RPStageManager>.Inst.sleepTarget.localScale;
                    }
                }
            }
            else
            {
                // The target position is re-read every frame, so the arc follows the target if it
                // moves.
                Vector3 center = (StartingPoint + GSingletonMono<RPStageManager>.Inst.sleepTarget.position) * 0.5F;
                center -= new Vector3(0, 1, 0);
                Vector3 riseRelCenter = StartingPoint - center;
                Vector3 setRelCenter = GSingletonMono<RPStageManager>.Inst.sleepTarget.position - center;
                // Elapsed time over flight time, e.g. 0.6 s into a 1.2 s flight gives 0.5. Slerp
                // clamps anything above 1 onto the target.
                fracComplete = (Time.time - StartTime) / TimeToMove;
                GSingletonMono<RPStageManager>.Inst.SleepPillBullet.parent.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
                GSingletonMono<RPStageManager>.Inst.SleepPillBullet.parent.position += center;
                GSingletonMono<RPStageManager>.Inst.SleepPillBullet.Rotate(-Vector3.forward, RotateSpeed * Time.deltaTime);
            }

            // Grow phase: x and y rise by SizeUpDown each frame until x reaches 1, while z stays
            // unchanged.
            if (fracComplete < 0.5)
            {
                if (GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.x < 1f)
                {
                    GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale =
                        new Vector3(GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.x + SizeUpDown,
                            GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.y + SizeUpDown,
                            GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.z);
                }
            }

            // Shrink phase: x and y fall toward the target's x scale. This also runs on the
            // arrival frame.
            if (fracComplete >= 0.5)
            {
                if (GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.x >
                    GSingletonMono<RPStageManager>.Inst.sleepTarget.localScale.x)
                {
                    GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale =
                        new Vector3(GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.x - SizeUpDown,
                            GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.y - SizeUpDown,
                            GSingletonMono<RPStageManager>.Inst.SleepPillBullet.localScale.z);
                }
            }
            // One frame per loop iteration, which is why SizeUpDown acts per frame.
            yield return null;
        }
    }
}
