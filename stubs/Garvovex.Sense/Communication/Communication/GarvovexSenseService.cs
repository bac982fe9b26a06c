// Stand-in for the maker's Garvovex.Sense.Communication.Communication.GarvovexSenseService: the services the
// repository talks to or collects logs from (the name is also the service's log folder).
namespace Garvovex.Sense.Communication.Communication
{
    public enum GarvovexSenseService
    {
        Unknown,
        Repository,
        Engine
    }
}
