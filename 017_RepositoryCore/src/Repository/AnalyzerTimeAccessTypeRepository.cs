/*
 * Manages analyzer time access records against the current analytics license. When an item is
 * read, its minute totals are worked out from license units and from this month's usage count.
 * Adds, and any rise in assigned units, are refused when there is no license or its IsLefLicense
 * flag is set. Each successful add or update writes a license log entry and an audit security
 * entry. The license is fetched from the vault on every call rather than held by the repository,
 * so each operation sees whichever license is current at that moment.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Repository.Core.Repository
{
    public class AnalyzerTimeAccessTypeRepository : ModelRepository<LicenseAnalyzerTimeAccessType>, IAnalyzerTimeAccessTypeRepository
    {
        /// <summary>
        /// Source of the current analytics-level license, consulted by the read, add and update
        /// paths.
        /// </summary>
        private readonly ILicenseVault _licenseVault;
        /// <summary>
        /// Writes the audit security entries after adds and updates; the plain license log goes
        /// through the base LogManager instead.
        /// </summary>
        private readonly ILogMaster _logMaster;

        public AnalyzerTimeAccessTypeRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<LicenseAnalyzerTimeAccessType> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            ILicenseVault licenseVault,
            IEntityValidator<LicenseAnalyzerTimeAccessType> validator,
            ILogMaster logMaster)
            : base(
                typeResolver,
                repository,
                securityFilter,
                collector,
                logManager,
                repositoryFactory,
                associatedRulesUtil,
                expressionBuilder,
                userContext,
                privileges,
                transactionUtility,
                nodeConfig,
                validator)
        {
            _licenseVault = licenseVault;
            _logMaster = logMaster;
        }

        /// <summary>
        /// Fills the computed minute fields when an item is read. Each figure is
        /// license.AnalyzerTimeUnit times a count: AssignedMinutes uses AssignedUnits, and
        /// UsedMinutes uses the number of usage rows linked to this item whose CreatedDate month
        /// number equals the current one. Example: unit 60, 10 assigned units and 3 usages give 600
        /// assigned, 180 used and 420 remaining; 12 usages would give 720 used and -120 remaining.
        /// </summary>
        protected override LicenseAnalyzerTimeAccessType SetVirtualProperties(LicenseAnalyzerTimeAccessType item)
        {
            var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.LicenseProductLevelAnalytics, UserContext);
            item.AssignedMinutes = license.AnalyzerTimeUnit * item.AssignedUnits;

            // Count access-usages for this month
            var usages = Repository.GetCount<LicenseAnalyzerTimeAccessUsage>(x => x.AnalyzerTimeAccessType != null && x.AnalyzerTimeAccessType.ID == item.ID && x.CreatedDate.Month == DateTime.Now.Month);
            item.UsedMinutes = license.AnalyzerTimeUnit * usages;
            item.RemainingMinutes = item.AssignedMinutes - item.UsedMinutes;
            return item;
        }

        /// <summary>
        /// Rejects the whole batch when there is no analytics license or its IsLefLicense flag is
        /// set. The first item is named in the broken rule, and the throw stops the add. An empty
        /// list passes with no check, and items are never modified here.
        /// </summary>
        protected override bool PreAddMany(ref List<LicenseAnalyzerTimeAccessType> items)
        {
            var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.LicenseProductLevelAnalytics, UserContext);
            foreach (var item in items)
            {
                if (license == null || license.IsLefLicense)
                {
                    throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_analyzertimeaccesstyperepository_cannot_add_analyzer_time_access));
                }
            }
            return true;
        }

        /// <summary>
        /// Runs after the items are stored and writes two entries per item: a license log record of
        /// type Add and an audit security entry under the analyzertimeaccessadd path. Both report
        /// AssignedMinutes as the Count, along with the name from CurrentRealUser. The items are
        /// returned unchanged.
        /// </summary>
        protected override IEnumerable<LicenseAnalyzerTimeAccessType> PostAddMany(IEnumerable<Guid> ids, IEnumerable<LicenseAnalyzerTimeAccessType> items, bool appendPrivileges, long privilegesFilter)
        {
            foreach (var item in items)
            {
                RepositoryLogExtensions.LogLicenseData(LogManager, GetType(), QSLogLevel.Info, new LicenseLogData(item.ID, AccessTypeEnum.LicenseAnalyzerTimeAccess, LicenseLogData.OperationType.Add, null, UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Name: \"{0}\", Count: {1}, Added by: {2}", item.Name, item.AssignedMinutes, UserContext.CurrentRealUser().UserName()), null);

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.LicenseAnalyzerTimeAccessAdded, string.Empty, "0", null, "/qrs/analyzertimeaccessadd", UseCase.AnalyzerTimeAccessAdded, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Analyzer time access for license with Name: '{0}', Count: '{1}', Added by: '{2}', OperationType: '{3}'", item.Name, item.AssignedMinutes, UserContext.CurrentRealUser().UserName(), LicenseLogData.OperationType.Add.ToString()), null);
            }

            return items;
        }

        /// <summary>
        /// Checks each pair of incoming and stored item before handing the write to the base class.
        /// Only a rise in AssignedUnits needs a full license. With a LEF or missing license, going
        /// from 5 stored units to 7 incoming throws, while 5 to 3 or 5 to 5 goes through. A throw
        /// on any pair happens before base.ExecuteUpdateMany, so this method writes none of the
        /// batch.
        /// </summary>
        protected override IEnumerable<LicenseAnalyzerTimeAccessType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<LicenseAnalyzerTimeAccessType>> itemPairs)
        {
            foreach (var updatedPair in itemPairs)
            {
                var item = updatedPair.Item;
                var persistedItem = updatedPair.PersistedItem;

                // The license is read again for each pair, not once per batch.
                var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.LicenseProductLevelAnalytics, UserContext);
                if (item.AssignedUnits > persistedItem.AssignedUnits && (license == null || license.IsLefLicense))
                {
                    throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_analyzertimeaccesstyperepository_cannot_increase_analyzer_time_access));
                }
            }

            return base.ExecuteUpdateMany(itemPairs);
        }

        /// <summary>
        /// Does the same logging as PostAddMany but for updates, using OperationType.Update, the
        /// analyzertimeaccessupdate path and UseCase.AnalyzerTimeAccessEdited. It then passes the
        /// items to the base post-update step and returns that step's result.
        /// </summary>
        protected override IEnumerable<LicenseAnalyzerTimeAccessType> PostUpdateMany(IEnumerable<LicenseAnalyzerTimeAccessType> items)
        {
            foreach (var item in items)
            {
                RepositoryLogExtensions.LogLicenseData(LogManager, GetType(), QSLogLevel.Info, new LicenseLogData(item.ID, AccessTypeEnum.LicenseAnalyzerTimeAccess, LicenseLogData.OperationType.Update, null, UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Name: \"{0}\", Count: {1}, Updated by: {2}", item.Name, item.AssignedMinutes, UserContext.CurrentRealUser().UserName()), null);

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.LicenseAnalyzerTimeAccessUpdated, string.Empty, "0", null, "/qrs/analyzertimeaccessupdate", UseCase.AnalyzerTimeAccessEdited, 0, "Success", string.Format(CultureInfo.InvariantCulture, "Analyzer time access for license with Name: '{0}', Count: '{1}',  Updated by: '{2}', OperationType: '{3}'", item.Name, item.AssignedMinutes, UserContext.CurrentRealUser().UserName(), LicenseLogData.OperationType.Update.ToString()), null);
            }
            return base.PostUpdateMany(items);
        }
    }
}
