/*
 * Checks a date against an interval with both ends inclusive; a null interval contains no date.
 */
using System;

namespace Repository.Core.Licensing.LicenseServer
{
    public static class TimeIntervalExtensions
    {
        public static bool IsWithin(this TimeInterval interval, DateTime date) =>
            interval != null && (interval.StartTime <= date && date <= interval.EndTime);
    }
}
