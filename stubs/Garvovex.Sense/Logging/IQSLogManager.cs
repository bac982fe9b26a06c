// Stand-in for the maker's Garvovex.Sense.Logging.IQSLogManager: hands out the logger of a facility.
using System;

namespace Garvovex.Sense.Logging
{
    public interface IQSLogManager
    {
        IQSLog GetLogger(Facility facility, Type type);
    }
}
