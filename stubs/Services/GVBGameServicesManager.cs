// Stand-in for the VoxelBusters game-centre wrapper: never signed in; Login answers failure through the caller's callback, loads answer error; reports are kept (listReport) and answered as not signed in.
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public class GVBGameServicesManager : GSingletonMono<GVBGameServicesManager>
{
    public delegate void funcLogin(bool success, string error);
    public delegate void funcLoad(bool error);
    public delegate void funcReport(bool success, string error);

    private const string NOT_SIGNED_IN = "Not signed in to game services.";

    public List<string> listReport = new List<string>();

    public bool authenticated
    {
        get { return false; }
    }

    /// <summary>
    /// The timeout is ignored and the answer arrives before Login returns, whereas a real sign-in
    /// answers later.
    /// </summary>
    public void Login(funcLogin onLogin, float timeout = 0f)
    {
        if (null != onLogin)
            onLogin(false, NOT_SIGNED_IN);
    }

    public void LoadAchievements(funcLoad onLoad)
    {
        if (null != onLoad)
            onLoad(true);
    }

    public void LoadAchievementDescriptions(funcLoad onLoad)
    {
        if (null != onLoad)
            onLoad(true);
    }

    public Achievement FindAchievement(string globalID)
    {
        return null;
    }

    public void ReportProgressWithGlobalID(string globalID, double percentage, funcReport onReport = null)
    {
        listReport.Add(globalID);
        if (null != onReport)
            onReport(false, NOT_SIGNED_IN);
    }

    public void ReportScoreWithGlobalID(string globalID, long score, funcReport onReport)
    {
        if (null != onReport)
            onReport(false, NOT_SIGNED_IN);
    }

    public void ShowAchievementsUI()
    {
    }

    public void ShowLeaderboardUIWithGlobalID(string globalID)
    {
    }
}
