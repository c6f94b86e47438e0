// Stands in for StrangeIoC namespaces that the code imports but uses nothing from; each only needs to exist.
namespace strange.framework.api
{
    internal static class NamespaceMarker
    {
    }
}

namespace strange.extensions.context.api
{
    internal static class NamespaceMarker
    {
    }
}

namespace strange.extensions.reflector.api
{
    internal static class NamespaceMarker
    {
    }
}

namespace StrangeIoC.scripts.injector
{
    internal static class NamespaceMarker
    {
    }
}
