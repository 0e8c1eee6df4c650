/*
 * Animation events for the sleep pill. Stun parents a stun effect to the sleep target, 50 units
 * above its origin and at its scale. ReachStop starts the stage manager's SleepStop coroutine by
 * name.
 */
using UnityEngine;

public class StunEffect : MonoBehaviour
{
    public static GameObject StunAnim = null;

    public void Stun()
    {
        StunAnim = Instantiate(Resources.Load("Prefabs_v2/Fx/Fx-Helper (SleepPill) Stun")) as GameObject;

        StunAnim.transform.parent = GSingletonMono<RPStageManager>.Inst.sleepTarget;
        StunAnim.transform.localPosition = new Vector3(0, 50, 0);
        StunAnim.transform.localScale = GSingletonMono<RPStageManager>.Inst.sleepTarget.localScale;
    }

    public void ReachStop()
    {
        GSingletonMono<RPStageManager>.Inst.StartCoroutine("SleepStop");
    }
}
