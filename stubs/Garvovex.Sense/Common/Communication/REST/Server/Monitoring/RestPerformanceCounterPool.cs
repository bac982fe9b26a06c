// Stand-in for the maker's REST performance counters (Garvovex.Sense.Common.Communication.REST.Server.Monitoring).
// Windows performance counter categories do not exist under Mono, so the counters are kept in memory: the REST engines
// count their requests and failed requests into the pool once CreatePerformanceCounters has set it up.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Garvovex.Sense.Common.Communication.REST.Server.Monitoring
{
    public interface IRestPerformanceCounterPool
    {
        void CreatePerformanceCounters();
    }

    public class RestPerformanceCounterPool : IRestPerformanceCounterPool
    {
        public const string Requests = "REST requests";
        public const string FailedRequests = "REST failed requests";

        private static ConcurrentDictionary<string, long> _counters;

        public void CreatePerformanceCounters()
        {
            Interlocked.CompareExchange(ref _counters, new ConcurrentDictionary<string, long>(new Dictionary<string, long> { { Requests, 0 }, { FailedRequests, 0 } }), null);
        }

        /// <summary>Current values; empty until the counters are created.</summary>
        public static IDictionary<string, long> Values => _counters == null ? new Dictionary<string, long>() : new Dictionary<string, long>(_counters);

        internal static void Increment(string counter)
        {
            _counters?.AddOrUpdate(counter, 1, (key, value) => value + 1);
        }
    }
}
