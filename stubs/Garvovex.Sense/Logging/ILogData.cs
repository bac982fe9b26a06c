// Stand-in for the maker's Garvovex.Sense.Logging.ILogData: the extra named columns one log entry carries
// (proxy session, user, resource ...), written next to the message.
using System.Collections.Generic;

namespace Garvovex.Sense.Logging
{
    public interface ILogData
    {
        IEnumerable<string> Columns { get; }

        string this[string column] { get; set; }
    }
}
