// Stand-in for the analytics tracker: keeps the item use counts that the game counts up and sends nothing.
public class WFTrackingManager : GSingletonMono<WFTrackingManager>
{
    public int[] itmeUseCount = new int[4];

    public void ClearTime(int nStageID, bool isReward)
    {
    }

    public void UsedBoosterCount(int nStageID, bool isReward)
    {
    }

    public void ResetUsedItem()
    {
        for (int i = 0; i < itmeUseCount.Length; ++i)
            itmeUseCount[i] = 0;
    }
}
