// Stand-in for the maker's Garvovex.Sense.Logging.Facility: the log facilities (log file areas).
namespace Garvovex.Sense.Logging
{
    public enum Facility
    {
        Authorization
    }
}
