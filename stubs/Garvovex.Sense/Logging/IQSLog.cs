// Stand-in for the maker's Garvovex.Sense.Logging.IQSLog: a logger of one facility.
using System;

namespace Garvovex.Sense.Logging
{
    public interface IQSLog
    {
        void Error(object message, Exception exception);

        void Info(object message);
    }
}
