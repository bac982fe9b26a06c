/*
 * Null-safe helpers that select overview allotments by name and test an allotment's usage class,
 * all comparing case-insensitively. A null overview, allotment array or allotment yields an empty
 * sequence or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Licensing.LicenseServer
{
    public static class LicenseOverviewExtensions
    {
        public static IEnumerable<LicenseOverviewAllotment> GetAllotments(this LicenseOverview overview, string allotmentName) =>
            overview?.Allotments?.Where(allotment => string.Equals(allotmentName, allotment.Name, StringComparison.OrdinalIgnoreCase)) ??
            Enumerable.Empty<LicenseOverviewAllotment>();

        public static bool UsageClassIsAssigned(this LicenseOverviewAllotment allotment) =>
            string.Equals("assigned", allotment?.UsageClass, StringComparison.OrdinalIgnoreCase);

        public static bool UsageClassIsTime(this LicenseOverviewAllotment allotment) =>
            string.Equals("time", allotment?.UsageClass, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Definition allotments keep the class under Usage, so a missing Usage also gives false.
        /// </summary>
        public static bool UsageClassIsTime(this LicenseDefinitionAllotment allotment) =>
            string.Equals("time", allotment?.Usage?.Class, StringComparison.OrdinalIgnoreCase);
    }
}
