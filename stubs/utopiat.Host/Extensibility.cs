// Stand-in for the host's library utopiat.Host: the plug-ins import Host.Extensibility and call
// nothing in it, so the namespace holds one empty type and no more.
namespace Host.Extensibility
{
    internal static class Namespace { }
}
