// Stand-in for the VoxelBusters billing wrapper: no store is reachable; Init answers false and Restore answers a failed transaction with nothing restored.
using VoxelBusters.NativePlugins;

public class GVBBillingManager : GSingletonMono<GVBBillingManager>
{
    public delegate void funcInit(bool result);
    public delegate void funcRestore(eBillingTransactionState state, int restoredCount);

    public void Init(funcInit onInit)
    {
        if (null != onInit)
            onInit(false);
    }

    public void Restore(funcRestore onRestore)
    {
        if (null != onRestore)
            onRestore(eBillingTransactionState.FAILED, 0);
    }
}
