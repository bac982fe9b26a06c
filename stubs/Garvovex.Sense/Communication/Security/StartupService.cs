// Stand-in for the maker's Garvovex.Sense.Communication.Security.StartupService: which service is starting, so the
// certificate setup (ICertSetup.StartupService) knows whose certificates it looks after.
namespace Garvovex.Sense.Communication.Security
{
    public enum StartupService
    {
        Repository
    }
}
