// Stand-in for KahaGameCore: only the two namespaces the scripts import (KahaGameCore.Interface,
// KahaGameCore.Tools); no member of the library is used. Not the real library.
namespace KahaGameCore.Interface
{
    internal static class Namespace
    {
    }
}

namespace KahaGameCore.Tools
{
    internal static class Namespace
    {
    }
}
