/*
 * Periodically deletes license access groups of the analyzer, professional and user kinds that
 * have no associated rules, and logs which ones were removed. The work runs only on the node that
 * reports itself as the license maintenance node. Other nodes just mark it complete. The three
 * repositories are supplied by the security work scope's WorkDisabled call. RemoveOrphans is
 * applied to each in turn: it finds the orphans, deletes them through the base class's
 * TryDeleteMany, and passes only the actually deleted groups to LogRemovedAccessGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using static Garvovex.Sense.ExtendedFramework.Extensions.Format;

namespace Repository.Core.Licensing
{
    internal class LicenseAccessGroupMaintenance : DeleteEntitiesBackgroundWork
    {
        private readonly ISystemInformation _systemInformation;
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IAssociatedRulesUtil _associatedRulesUtil;
        private readonly IQSLog _systemLog;

        public LicenseAccessGroupMaintenance(
            ISystemInformation systemInformation,
            ISecurityWorkScope securityWorkScope,
            IAssociatedRulesUtil associatedRulesUtil,
            IQSLogManager logManager)
            : base("License Access Group Maintenance", "Removes orphaned license access groups", logManager)
        {
            _systemInformation = systemInformation;
            _securityWorkScope = securityWorkScope;
            _associatedRulesUtil = associatedRulesUtil;
            _systemLog = logManager.GetLogger(Facility.System, GetType());
        }

        protected internal override void PerformExecution()
        {
            // On any other node nothing is deleted, but the work must still be marked complete.
            if (!_systemInformation.IsLicenseMaintenanceNode())
            {
                IsComplete = true;
                return;
            }

            _securityWorkScope.WorkDisabled<
                IModelRepository<LicenseAnalyzerAccessGroup>,
                IModelRepository<LicenseProfessionalAccessGroup>,
                IModelRepository<LicenseUserAccessGroup>>(
                (analyzerGroupRepository, professionalGroupRepository, userGroupRepository) =>
                {
                    RemoveOrphans(analyzerGroupRepository);
                    RemoveOrphans(professionalGroupRepository);
                    RemoveOrphans(userGroupRepository);
                });

            IsComplete = true;
        }

        private void RemoveOrphans<T>([NotNull] IModelRepository<T> modelRepository) where T : class, IRepositoryObject, IValidatable<T>
        {
            List<Guid> remainingIds;

            // The map's keys are the groups themselves and its values are their associated rule
            // ids. A group with an empty rule collection counts as an orphan.
            var orphans = _associatedRulesUtil.GetAssociatedRuleIdsMap(modelRepository.GetAll())
                          .Where(x => !x.Value.Any())
                          .Select(y => y.Key)
                          .ToList();

            // Returning early when there are no orphans avoids a delete call and a log line.
            if (!orphans.Any())
            {
                return;
            }

            // The remainingIds output holds the IDs that could not be deleted.
            TryDeleteMany(modelRepository, orphans, out remainingIds);

            // Only groups whose ID is not in remainingIds are logged. For example, with orphans A
            // and B and B's ID remaining, only A is reported as removed.
            LogRemovedAccessGroups(orphans.Where(orphan => !remainingIds.Contains(((IResourceObject)orphan).ID)).ToList());
        }

        /// <summary>
        /// The generic type picks the label and the concrete cast needed to read Name. Any other
        /// type is silently not logged.
        /// </summary>
        private void LogRemovedAccessGroups<T>(ICollection<T> orphans)
        {
            IEnumerable<string> names;
            string type;

            if (typeof(T) == typeof(LicenseAnalyzerAccessGroup))
            {
                names = orphans.Cast<LicenseAnalyzerAccessGroup>().Select(x => x.Name);
                type = "analyzer";
            }
            else if (typeof(T) == typeof(LicenseProfessionalAccessGroup))
            {
                names = orphans.Cast<LicenseProfessionalAccessGroup>().Select(x => x.Name);
                type = "professional";
            }
            else if (typeof(T) == typeof(LicenseUserAccessGroup))
            {
                names = orphans.Cast<LicenseUserAccessGroup>().Select(x => x.Name);
                type = "user";
            }
            else
            {
                return;
            }

            // The output looks like "Removed 2 orphaned user access group(s): A | B", formatted
            // with invariant culture.
            _systemLog.Info(AsInvariant($"Removed {orphans.Count} orphaned {type} access group(s): {string.Join(" | ", names)}"));
        }
    }
}
