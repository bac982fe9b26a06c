/*
 * Start and end of a parsed validity interval, with DateTime minimum and maximum standing for open
 * ends.
 */
using System;

namespace Repository.Core.Licensing.LicenseServer
{
    public class TimeInterval
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
