// Stand-in for the VoxelBusters Native Plugins: the types src names (NPBinding, NPSettings, Achievement, User, eBillingTransactionState, ePlayVideoFinishReason); no native side, the local user is never signed in.
namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED,
        REFUNDED,
    }

    public enum ePlayVideoFinishReason
    {
        PLAYBACK_ENDED,
        PLAYBACK_ERROR,
        USER_EXITED,
    }

    public class User
    {
        public string Identifier = string.Empty;
        public string Name = string.Empty;
    }

    public class LocalUser : User
    {
        public bool IsAuthenticated
        {
            get { return false; }
        }
    }

    public class Achievement
    {
        public string GlobalIdentifier = string.Empty;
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
