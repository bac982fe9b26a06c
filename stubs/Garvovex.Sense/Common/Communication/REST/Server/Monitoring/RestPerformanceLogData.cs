// Stand-in for the maker's Garvovex.Sense.Common.Communication.REST.Server.Monitoring.RestPerformanceLogData: a
// performance log entry with one column per counter, plus the active machines and proxies when they are given.
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Logging;

namespace Garvovex.Sense.Common.Communication.REST.Server.Monitoring
{
    public class RestPerformanceLogData : LogData
    {
        public const string ActiveMachinesColumn = "ActiveMachines";
        public const string ActiveProxiesColumn = "ActiveProxies";

        public RestPerformanceLogData(string[] activeMachines, string[] counterNames, string[] activeProxies)
            : base(null, BuildColumns(activeMachines, counterNames, activeProxies))
        {
            if (activeMachines != null) this[ActiveMachinesColumn] = string.Join(",", activeMachines);
            if (activeProxies != null) this[ActiveProxiesColumn] = string.Join(",", activeProxies);
        }

        private static IEnumerable<string> BuildColumns(string[] activeMachines, string[] counterNames, string[] activeProxies)
        {
            return (activeMachines != null ? new[] { ActiveMachinesColumn } : new string[0])
                .Concat(activeProxies != null ? new[] { ActiveProxiesColumn } : new string[0])
                .Concat(counterNames ?? new string[0]);
        }
    }
}
