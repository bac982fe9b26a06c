/*
 * Builds a log record holding a snapshot of every counter from IPerformanceInfo, with each value
 * stored as an invariant-culture string under its counter name.
 */
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server.Monitoring;
using Garvovex.Sense.Logging;

namespace Repository.Core.Monitoring
{
    public class PerformanceLogData : RestPerformanceLogData
    {
        public PerformanceLogData(IPerformanceInfo performanceInfo) : base(
            activeMachines: null, counterNames: performanceInfo.CounterNames.ToArray(), activeProxies: null)
        {
            // All values are read now, at construction. Any PerformanceValueException from
            // GetValue escapes the constructor.
            foreach (var cn in performanceInfo.CounterNames)
            {
                this[cn] = performanceInfo.GetValue(cn).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
