using UnityEngine;

/// <summary>
/// Each frame checks whether this object's grandparent is still the block at the static x, y cell.
/// If it is and that block's sleepCount is zero, the stun effect, which is this object's parent, is
/// destroyed. Every path clears StunTime.
/// </summary>
public class StunStart : MonoBehaviour
{
    public static GameObject StunParent;
    public static int x;
    public static int y;
    public static bool StunTime = false;
    void Update()
    {
        if (this.transform.parent.parent.gameObject == GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].gameObject)
        {
            if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].sleepCount == 0)
            {
                Destroy(this.transform.parent.gameObject);
                StunTime = false;
            }
            else
            {
                StunTime = false;
            }

        }
        else
        {
            StunTime = false;
        }
    }
}
