/*
 * Tells the logging library which log data template, and so which extra columns, goes with each
 * facility. Facilities with their own column layout get their matching data class. The repository,
 * rules engine and extension installer facilities share the plain template, which carries no extra
 * columns.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Monitoring;

namespace Repository.Core.Logging
{
    public class RepositoryLogDataFacilityMapping : LogDataFacilityMapping
    {
        public RepositoryLogDataFacilityMapping(IPerformanceInfo performanceInfo)
        {
            var map = new Dictionary<Facility, ILogData>
            {
                [Facility.QrsService]                       = new QrsApplicationLogData(),
                [Facility.QrsAudit]                         = new AuditLogData(),
                [Facility.RepositoryLicense]                = new LicenseLogData(),
                [Facility.ManagementConsole]                = new ManagementConsoleLogData(),
                [Facility.PerformanceLogger]                = new PerformanceLogData(performanceInfo),
                [Facility.QrsRepository]                    = new QrsLogData(),
                [Facility.RulesEngine]                      = new QrsLogData(),
                [Facility.ExtensionVisualizationInstaller]  = new QrsLogData(),
                [Facility.RuleEvaluationAudit]              = new RuleEvaluationAuditLogData(),
                [Facility.RuleFilterAudit]                  = new RuleFilterAuditLogData()
                //DO NOT ADD QrsApiTrace TO THE MAPPING. WE WANT TO DEFAULT BACK TO @ApplicationLog_Repository for QRSApiTrace logging
            };

            // Entries are copied one by one into the inherited Map through its indexer, so the
            // base class keeps its own collection and receives only these pairs.
            foreach (var key in map.Keys)
            {
                Map[key] = map[key];
            }
        }
    }
}
