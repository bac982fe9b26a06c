/*
 * Result of choosing an allotment: the allotment kind, plus the granted duration for time-based
 * analyzer allotments. The single-argument constructor sets the duration to zero, and neither
 * value can change after construction.
 */
using System;

namespace Repository.Core.Licensing.LicenseServer
{
    public class PrioritizedAllotment
    {
        public PrioritizedAllotment(Allotment allotment)
            : this(allotment, duration: TimeSpan.Zero)
        {
        }

        public PrioritizedAllotment(Allotment allotment, TimeSpan duration)
        {
            Allotment = allotment;
            this.Duration = duration;
        }

        public Allotment Allotment { get; }
        public TimeSpan Duration { get; }
    }
}
