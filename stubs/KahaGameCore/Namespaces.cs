// Stand-in for KahaGameCore: only the namespaces the scripts import (Interface, Tools); no member of the library is used. Not the real library.
namespace KahaGameCore.Interface
{
    internal static class Namespace { }
}

namespace KahaGameCore.Tools
{
    internal static class Namespace { }
}
