// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Proxy.ProxyRouteType: the kind of proxy
// route a call came through (RouteType=... in the X-Garvovex-ProxyId header).
namespace Garvovex.Sense.Communication.Communication.Proxy
{
    public enum ProxyRouteType
    {
        Default,
        EngineApi
    }
}
