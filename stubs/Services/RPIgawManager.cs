// Stand-in for the IGAWorks wrapper (coupons, analytics): every coupon is refused with an error through the caller's callback; the user id is kept.
using System.Collections.Generic;

public class RPIgawManager : GSingletonMono<RPIgawManager>
{
    public delegate void funcCoupon(bool error, string msg, int itemKey, string itemName, long quantity);

    public string userID = string.Empty;
    public List<string> listCoupon = new List<string>();

    public void SetUserID(string id)
    {
        userID = id;
    }

    public void CheckCoupon(funcCoupon onResult, string code)
    {
        listCoupon.Add(code);

        if (null != onResult)
            onResult(true, "Invalid coupon code.", 0, string.Empty, 0);
    }
}
