/*
 * Reports achievement progress through the game services manager. UpdateProgress does nothing
 * before authentication and skips achievements already at 100 percent; otherwise it reports 1.
 * ResetProgress reports 0 without either check.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RPAchievementsManager : GSingletonMono<RPAchievementsManager>
{

    public void UpdateProgress(string gID)
    {
        if (!GVBGameServicesManager.Inst.authenticated)
        {
            return;
        }

        Achievement achievment = GVBGameServicesManager.Inst.FindAchievement(gID);
        // A null lookup does not stop the report, so unknown IDs are still sent.
        if (achievment != null &&
            Mathf.Approximately((float)achievment.PercentageCompleted, 100f))
        {
            return;
        }

        GVBGameServicesManager.Inst.ReportProgressWithGlobalID(gID, 1);
    }

    public void ResetProgress(string gID)
    {
        GVBGameServicesManager.Inst.ReportProgressWithGlobalID(gID, 0);
    }

}
