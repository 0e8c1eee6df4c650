// Stand-in for the AdMob ads wrapper: no ad is ever shown; callbacks answer error = true with a reward of 0, and remove-ads is never purchased.
public class GAdmobManager : GSingletonMono<GAdmobManager>
{
    public delegate void func(bool error);
    public delegate void funcReward(bool error, int nRewardQty);

    public void RequestAds()
    {
    }

    public void ShowInterstitial(func onClosed)
    {
        if (null != onClosed)
            onClosed(true);
    }

    public void ShowRewardAd(int nRewardQty, funcReward onReward)
    {
        if (null != onReward)
            onReward(true, 0);
    }

    public bool IsPurchasedRemoveAds()
    {
        return false;
    }
}
