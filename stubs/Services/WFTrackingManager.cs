// Stand-in for the analytics tracker: keeps what it is told (item use counts and the events reported) and sends nothing.
using System.Collections.Generic;

public class WFTrackingManager : GSingletonMono<WFTrackingManager>
{
    public int[] itmeUseCount = new int[4];
    public List<string> listEvent = new List<string>();

    public void ClearTime(int nStageID, bool isReward)
    {
        listEvent.Add(string.Format("ClearTime stage={0} reward={1}", nStageID, isReward));
    }

    public void UsedBoosterCount(int nStageID, bool isReward)
    {
        listEvent.Add(string.Format("UsedBoosterCount stage={0} reward={1} items={2}", nStageID, isReward, string.Join(",", itmeUseCount)));
    }

    public void ResetUsedItem()
    {
        for (int i = 0; i < itmeUseCount.Length; ++i)
            itmeUseCount[i] = 0;
    }
}
