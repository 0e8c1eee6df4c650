// Stand-in for the plug-ins Kakera, NBlur and miLib.Utility: src names them only in `using` lines, so each namespace holds one empty placeholder.
namespace Kakera
{
    internal static class Placeholder
    {
    }
}

namespace NBlur
{
    internal static class Placeholder
    {
    }
}

namespace miLib.Utility
{
    internal static class Placeholder
    {
    }
}
