// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Proxy.ProxySubpaths: the first path segments
// the proxy serves itself (the services and client routes the code here addresses through it), which a virtual
// proxy prefix may not take.
using System.Collections.Generic;

namespace Garvovex.Sense.Communication.Communication.Proxy
{
    public static class ProxySubpaths
    {
        public static readonly IReadOnlyList<string> ForbiddenVirtualProxyPrefixes = new[]
        {
            "qrs", "qps", "api", "app", "hub", "dev-hub", "sense", "single", "resources", "content", "tempcontent",
            "customdata", "extensions", "dataloadeditor"
        };
    }
}
