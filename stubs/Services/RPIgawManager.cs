// Stand-in for the IGAWorks wrapper (coupons, analytics): every coupon is refused with an error through the caller's callback.
public class RPIgawManager : GSingletonMono<RPIgawManager>
{
    public delegate void funcCoupon(bool error, string msg, int itemKey, string itemName, long quantity);

    public void SetUserID(string id)
    {
    }

    public void CheckCoupon(funcCoupon onResult, string code)
    {
        if (null != onResult)
            onResult(true, "Invalid coupon code.", 0, string.Empty, 0);
    }
}
