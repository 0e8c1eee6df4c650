// Stand-in for the VoxelBusters Native Plugins: the types src names (NPBinding, NPSettings, Achievement, User, eBillingTransactionState, ePlayVideoFinishReason); no native side: the local user is a blank one, and a review request shows nothing.
namespace VoxelBusters.NativePlugins
{
    /// <summary>
    /// Only FAILED exists here; the plugin's enum also names other outcomes, such as a purchased
    /// state.
    /// </summary>
    public enum eBillingTransactionState
    {
        FAILED,
    }

    /// <summary>
    /// This enum has no members here, unlike the plugin's enum, which names why playback ended.
    /// </summary>
    public enum ePlayVideoFinishReason
    {
    }

    public class User
    {
        public string Identifier = string.Empty;
        public string Name = string.Empty;
    }

    public class LocalUser : User
    {
    }

    public class Achievement
    {
        public double PercentageCompleted;
    }

    public class GameServices
    {
        private readonly LocalUser m_localUser = new LocalUser();

        public LocalUser LocalUser
        {
            get { return m_localUser; }
        }
    }

    public class RateMyApp
    {
        public void AskForReview()
        {
        }
    }

    public class Utility
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public static class NPBinding
    {
        public static readonly GameServices GameServices = new GameServices();
        public static readonly Utility Utility = new Utility();
    }

    public static class NPSettings
    {
        public class RateMyAppSettings
        {
            public bool IsEnabled = true;
            public string Title = string.Empty;
            public string Message = string.Empty;
            public string RateItButtonText = string.Empty;
            public string RemindMeLaterButtonText = string.Empty;
            public string DontAskButtonText = string.Empty;
        }

        public class UtilitySettings
        {
            public readonly RateMyAppSettings RateMyApp = new RateMyAppSettings();
        }

        public static readonly UtilitySettings Utility = new UtilitySettings();
    }
}
