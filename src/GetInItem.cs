/*
 * Flies an item from where this component was added to the knight's block along an arc, then
 * destroys it. Awake fixes the start point, target and duration once. Update slerps around a point
 * one unit below the midpoint, so the path bows away from it.
 */
using UnityEngine;

public class GetInItem : MonoBehaviour
{
    Vector3 FirstPos = Vector3.zero;
    Vector3 KnightPos = Vector3.zero;
    float moveDistance;
    float duration;
    float StartTime;
    float fracComplete;
    float scaleRate;

    void Awake()
    {
        StartTime = Time.time;
        FirstPos = transform.position;
        scaleRate = GSingletonMono<RPStageManager>.Inst.m_currentBlock.scaleRate;
        KnightPos = GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockKnight.tmCache.position;
        // Distance is divided by scaleRate, and above 1 the division by 1/scaleRate multiplies it
        // back. For example, raw 1.5 with scaleRate 0.5 gives 3, and duration floors 1.5 to tenths
        // as 1.5 s.
        moveDistance = Vector2.Distance(FirstPos, KnightPos) / scaleRate;
        if (1f < moveDistance)
        {
            duration = Mathf.Floor((moveDistance / (1f / scaleRate) * 10)) / 10;
        }
        else
        {
            duration = Mathf.Floor((moveDistance / 1f * 10)) / 10;
        }
    }

    void Update()
    {
        // The fraction checked here is last frame's. The object therefore sits on the knight for
        // one frame, since Slerp clamps t to 1, before it is destroyed.
        if (fracComplete >= 1f)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 center = (FirstPos + KnightPos) * 0.5F;

        center -= new Vector3(0, 1, 0);

        Vector3 riseRelCenter = FirstPos - center;
        Vector3 setRelCenter = KnightPos - center;

        fracComplete = (Time.time - StartTime) / duration;

        transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
        transform.position += center;
    }
}
