// Stand-in for the plug-ins Kakera, NBlur and miLib.Utility: src names them only in `using` lines, so each namespace is empty.
namespace Kakera
{
}

namespace NBlur
{
}

namespace miLib.Utility
{
}
