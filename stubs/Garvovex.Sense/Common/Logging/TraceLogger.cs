// Stand-in for the maker's Garvovex.Sense.Common.Logging.ITraceLogger<T>: extra trace lines per facility, written
// to the given log only while their facility is active.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Logging
{
    public interface ITraceLogger<TFacility> where TFacility : struct
    {
        bool IsActive(TFacility facility);

        void Activate(TFacility facility);

        void Info(IQSLog log, TFacility facility, string message);

        void InfoFormat(IQSLog log, TFacility facility, string format, params object[] args);
    }

    public class TraceLogger<TFacility> : ITraceLogger<TFacility> where TFacility : struct
    {
        private readonly ConcurrentDictionary<TFacility, bool> _active = new ConcurrentDictionary<TFacility, bool>();

        public bool IsActive(TFacility facility)
        {
            return _active.ContainsKey(facility);
        }

        public void Activate(TFacility facility)
        {
            _active[facility] = true;
        }

        public void Info(IQSLog log, TFacility facility, string message)
        {
            if (IsActive(facility))
            {
                log.Info("[" + facility + "] " + message);
            }
        }

        public void InfoFormat(IQSLog log, TFacility facility, string format, params object[] args)
        {
            if (IsActive(facility))
            {
                Info(log, facility, string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }
    }
}
