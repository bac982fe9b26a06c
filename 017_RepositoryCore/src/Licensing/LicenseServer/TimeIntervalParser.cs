/*
 * Parses "start/end" validity text into a TimeInterval. A "." on either side maps to
 * DateTime.MinValue or MaxValue, and other parts are read with invariant culture.
 */
using System;
using System.Globalization;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Licensing.LicenseServer
{
    public class TimeIntervalParser : ITimeIntervalParser
    {
        public TimeInterval Parse(string timeInterval)
        {
            if (String.IsNullOrEmpty(timeInterval))
            {
                throw new ArgumentException("The interval is not set");
            }

            var split = timeInterval.Split('/');
            // Exactly one '/' is required; text with none or with several is rejected.
            if (split.Length != 2)
            {
                throw new ArgumentException($"Illegal format, no '/' separator found in {timeInterval}".AsInvariant());
            }

            // A date part that cannot be read throws FormatException from DateTime.Parse rather
            // than ArgumentException.
            var timePeriod = new TimeInterval()
            {
                StartTime = IsOpenEnded(split[0]) ? DateTime.MinValue : DateTime.Parse(split[0], CultureInfo.InvariantCulture),
                EndTime = IsOpenEnded(split[1]) ? DateTime.MaxValue : DateTime.Parse(split[1], CultureInfo.InvariantCulture)
            };

            // Equal start and end are allowed; for example "./." gives MinValue to MaxValue, which
            // contains every date.
            if (timePeriod.StartTime > timePeriod.EndTime)
            {
                throw new ArgumentException($"The end time of the interval is earlier than the start time {timeInterval}".AsInvariant());
            }

            return timePeriod;
        }

        private static bool IsOpenEnded(string time) =>
            string.Equals(time, ".", StringComparison.OrdinalIgnoreCase);
    }
}
