// Stand-in for the maker's Garvovex.Sense.Common.Logging.ITraceLogger<T>: extra trace lines per facility, written
// to the given log only while their facility is active.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Logging
{
    public interface ITraceLogger<TFacility> where TFacility : struct
    {
        bool IsActive(TFacility facility);

        void Activate(TFacility facility);

        void Deactivate(TFacility facility);

        /// <summary>Every facility that can be traced.</summary>
        IEnumerable<TFacility> Facilities { get; }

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

        public void Deactivate(TFacility facility)
        {
            _active.TryRemove(facility, out _);
        }

        public IEnumerable<TFacility> Facilities => Enum.GetValues(typeof(TFacility)).Cast<TFacility>();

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
