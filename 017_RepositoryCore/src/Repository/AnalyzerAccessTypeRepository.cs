/*
 * Stores analyzer license access types, one per user, and keeps them in step with the current
 * analyzer license and a license assignment service. An add runs through PreAddMany, which checks
 * the user, license capacity and uniqueness while holding a process-wide lock, and then
 * PostAddMany or AddFinally, which release that lock. Updates pin the user, keep LastUsed from
 * moving back and restrict Excess and Quarantined changes unless the caller carries
 * LicenseServiceSync. Deletes either remove entries or quarantine them, depending on the license
 * type and the caller, and adds, updates and deletes are written to both the license log and the
 * audit security log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository
{
    public class AnalyzerAccessTypeRepository : ModelRepository<LicenseAnalyzerAccessType>, IAnalyzerAccessTypeRepository
    {
        /// <summary>
        /// Static, so it is shared by every instance in the process. It is entered in PreAddMany
        /// and released in PostAddMany or AddFinally, so one add's duplicate-user check and insert
        /// don't interleave with another add's.
        /// </summary>
        private static readonly object                           _uniqueAnalyzerAccessLockObject = new object();
        private readonly ILicenseInfo                            _licenseInfo;
        private readonly ILicenseVault                           _licenseVault;
        private readonly IModelRepository<User>                  _userRepository;
        private readonly ILicenseServiceAssignmentClient         _licenseServiceAssignmentClient;
        private readonly ILogMaster                              _logMaster;

        public AnalyzerAccessTypeRepository(
            ITypeResolver                             typeResolver,
            ITransactionRepository                    repository,
            ISecurityFilter                           securityFilter,
            Lookup.ICollector<LicenseAnalyzerAccessType> collector,
            IQSLogManager                             logManager,
            IRepositoryFactoryFacade                  repositoryFactory,
            IAssociatedRulesUtil                      associatedRulesUtil,
            ILicenseInfo                              licenseInfo,
            IModelRepository<User>                    userRepository,
            ILicenseVault                             licenseVault,
            IExpressionBuilder                        expressionBuilder,
            IUserContext                              userContext,
            IPrivileges                               privileges,
            ITransactionUtility                       transactionUtility,
            INodeConfig                               nodeConfig,
            IEntityValidator<LicenseAnalyzerAccessType> validator, 
            ILicenseServiceAssignmentClient            licenseServiceAssignmentClient,
            ILogMaster                                logMaster) : 
                base(typeResolver, 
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
           
            _licenseInfo            = licenseInfo;
            _licenseVault           = licenseVault;
            _userRepository         = userRepository;
            _licenseServiceAssignmentClient = licenseServiceAssignmentClient;
            _logMaster              = logMaster;
        }

        /// <summary>
        /// Fills the computed QuarantineEnd, which is only set for quarantined items. A quarantined
        /// item ends its quarantine LicenseInfo.QuarantineDuration after it was last used.
        /// </summary>
        protected override LicenseAnalyzerAccessType SetVirtualProperties(LicenseAnalyzerAccessType item)
        {
            if (item.Quarantined)
            {
                // A quarantined item needs a real LastUsed, or the end time would be counted from
                // the SQL minimum value.
                DebugUtil.Assert(item.LastUsed > DateTimeUtilities.SQLMinValue);
                item.QuarantineEnd = item.LastUsed + LicenseInfo.QuarantineDuration;
            }
            return item;
        }

        /// <summary>
        /// Formats a time for audit messages as the date digits, a literal T, the time digits,
        /// three fraction digits and the local offset. The value first goes to a string and back in
        /// the current culture. That culture's default string carries no fractional seconds, so the
        /// fff part comes out as 000, and the parsed value has an unspecified kind.
        /// </summary>
        private static string ConvertToISO8601TimeStamp(DateTime date) 
        { 
            return DateTime.Parse(date.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture).ToString("yyyyMMddTHHmmss.fffzzz", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs before the batch is stored. It validates each item, normalises its flags, and for
        /// signed-key licenses registers the batch with the assignment service. If this returns,
        /// the lock stays held for PostAddMany or AddFinally to release.
        /// </summary>
        protected override bool PreAddMany(ref List<LicenseAnalyzerAccessType> items)
        {
            var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Analyzer, UserContext, false);
            // The license check comes before Monitor.Enter, so a missing license throws without
            // taking the lock.
            if (license == null) throw new LicenseException(()=>QRS.repository_core_repository_accesstypes_license_not_available);

            // From here on, any throw leaves the lock held, and only a later AddFinally call would
            // release it.
            Monitor.Enter(_uniqueAnalyzerAccessLockObject);
            
            foreach (var item in items)
            {
                // The user must be set, must have a non-empty ID and must still exist in the user
                // repository.
                if (item.User == null || item.User.ID == Guid.Empty || _userRepository.Get(item.User.ID) == null)
                    throw new ValidationFailedException(new BrokenRule(item, nameof(LicenseAnalyzerAccessType.User), () => QRS.repository_core_repository_analyzeraccesstyperepository_analyzer_access_no_user));

                // Capacity is checked one seat at a time, and only for LEF licenses.
                if (license.IsLefLicense && !_licenseInfo.CanAddAnalyzerAccessType(license, 1))
                    throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_analyzeraccesstyperepository_cannot_add_analyzer_access));

                // Only a license service sync may create an item already marked as excess; any
                // other caller's value is reset to false.
                if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                    item.Excess = false;

                // New items always start out of quarantine, whatever the caller sent.
                item.Quarantined = false;

                var tempItem = item;
                // The copy is captured by the predicate. The predicate rejects the item if an
                // access type for the same user ID is returned.
                if (GetOrDefault(accessType => accessType.User != null && accessType.User.ID == tempItem.User.ID) != null)
                    throw new ValidationFailedException(new BrokenRule(item, ()=> QRS.repository_core_validation_templates_validator_index_violation));
            }

            // Signed-key licenses need the assignment service to know about new seats, unless the
            // add came from that service itself (LicenseServiceSync) or from allotment creation.
            if (license.IsSignedKeyLicense && !UserContext.SystemOperations.IsAnySet(SystemOperations.AllotmentCreated | SystemOperations.LicenseServiceSync))
            {
                // The list is passed by ref, so the service may replace it. The items marked below
                // and then stored are the ones it returns.
                if (!_licenseServiceAssignmentClient.AddAssignments(ref items))
                    throw new LicenseException(()=> QRS.repository_core_repository_accesstypes_not_added) {StatusCode = HttpStatusCode.InternalServerError};

                // Records that these seats came through the license service rather than through
                // local allocation alone.
                items.ForEach(item => item.AssignedByService = AccessTypeAssignmentService.LicenseService);
            }

            return true;
        }

        /// <summary>
        /// Writes one license log entry and one audit entry per added item, then releases the add
        /// lock before the base class finishes.
        /// </summary>
        protected override IEnumerable<LicenseAnalyzerAccessType> PostAddMany(IEnumerable<Guid> ids, IEnumerable<LicenseAnalyzerAccessType> items, bool appendPrivileges, long privilegesFilter)
        {
            foreach (var item in items)
            {
                LogManager.LogLicenseData(
                    GetType(),
                    QSLogLevel.Information,
                    new LicenseLogData(item.ID, AccessTypeEnum.Analyzer, LicenseLogData.OperationType.Add, item.User, UserContext.ProxySession),
                    string.Format(CultureInfo.InvariantCulture, "Added by: {0}", UserContext.CurrentRealUser().UserName()));

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.Default, string.Empty,
                    item.User.ID.ToString(), item.User.UserName(), "/qrs/addanalyzeraccess", UseCase.AddAnalyzerAccess, 0, "Success",
                    string.Format(CultureInfo.InvariantCulture,"Analyzer access, User: '{0}', LicenseAnalyzerAccessTypeId: '{1}', Added by: '{2}'",
                        item.User.UserName(), item.ID, UserContext.CurrentRealUser().UserName()));
            }

            try
            {
                // Monitor.Exit throws SynchronizationLockException when the current thread doesn't
                // hold the lock, for example if it was already released. That case is ignored.
                Monitor.Exit(_uniqueAnalyzerAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        /// <summary>
        /// Releases the add lock in the same way as PostAddMany. If PostAddMany already released
        /// it, the exception raised here is swallowed, so a second release is harmless.
        /// </summary>
        protected override void AddFinally(LicenseAnalyzerAccessType result)
        {
            try
            {
                Monitor.Exit(_uniqueAnalyzerAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
            }
        }

        /// <summary>
        /// Applies rules to each changed item against its stored copy, writes log and audit
        /// entries, and then lets the base class store the pairs.
        /// </summary>
        protected override IEnumerable<LicenseAnalyzerAccessType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<LicenseAnalyzerAccessType>> itemPairs)
        {
            foreach (var itemPair in itemPairs)
            {
                var item = itemPair.Item;
                var persistedItem = itemPair.PersistedItem;

                // The stored item has lost its user, which a quarantining delete does.
                // Re-attaching a user is allowed only when that user's directory and user ID match
                // the values saved at delete time.
                if (persistedItem.User == null && item.User != null)
                {
                    if (persistedItem.DeletedUserDirectory != item.User.UserDirectory || persistedItem.DeletedUserId != item.User.UserId)
                        throw new ValidationFailedException(new BrokenRule(item, nameof(User), () => QRS.repository_core_repository_analyzeraccesstyperepository_analyzer_access_user_changed));

                    // After a successful re-attach the saved identity is cleared, so it can't be
                    // matched again.
                    item.DeletedUserDirectory = string.Empty;
                    item.DeletedUserId = string.Empty;
                }
                else if ((persistedItem.User != null && item.User == null) || ((persistedItem.User != null && item.User != null) && item.User.ID != persistedItem.User.ID))
                {
                    throw new ValidationFailedException(new BrokenRule(item, nameof(User), () => QRS.repository_core_repository_analyzeraccesstyperepository_analyzer_access_user_changed));
                }

                // LastUsed never moves backwards. An older value from the caller is replaced with
                // the stored one.
                if (persistedItem.LastUsed > item.LastUsed)
                {
                    item.LastUsed = persistedItem.LastUsed;
                }
                // Audit entries use "0" as the user ID when the item has no user.
                var userId = item.User?.ID.ToString() ?? "0";
                var userName = item.User?.UserName();

                // Outside a license service sync, the caller can't change Excess. Clearing it
                // throws, and setting it is silently reverted to the stored false.
                if (item.Excess != persistedItem.Excess && !UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    if (persistedItem.Excess)
                    {
                        throw new SecurityException(()=> QRS.repository_core_repository_analyzeraccesstyperepository_cannot_reinstate_when_overallocated);
                    }
                      
                    item.Excess = persistedItem.Excess;
                }
                    
                // A change of quarantine state is logged as Quarantined or Unquarantined; any
                // other update is logged as Update.
                if (item.Quarantined != persistedItem.Quarantined)
                {
                    // Lifting a quarantine outside a sync needs license room. A count of zero
                    // available users still passes, and only a negative count throws.
                    if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync) && !item.Quarantined)
                    {
                        var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Analyzer, UserContext, false);
                        if (_licenseInfo.GetAvailableAnalyzerUsers(license) < 0)
                            throw new SecurityException(()=> QRS.repository_core_repository_analyzeraccesstyperepository_cannot_reinstate_when_overallocated);
                    }

                    LogManager.LogLicenseData(
                        GetType(),
                        QSLogLevel.Information,
                        new LicenseLogData(item.ID, AccessTypeEnum.Analyzer, item.Quarantined ? LicenseLogData.OperationType.Quarantined : LicenseLogData.OperationType.Unquarantined, item.User, UserContext.ProxySession),
                        string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));

                    _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.Default, string.Empty,
                        userId, userName, "/qrs/analyzeraccess", UseCase.AnalyzerAccess, 0, "Success",
                        string.Format(CultureInfo.InvariantCulture,"Analyzer access , User: '{0}', Last used: '{1}', LicenseAnalyzerAccessTypeId: '{2}', OperationType: '{3}' Updated by: '{4}'",
                            userName,ConvertToISO8601TimeStamp(item.LastUsed) , item.ID, item.Quarantined ? LicenseLogData.OperationType.Quarantined : LicenseLogData.OperationType.Unquarantined, UserContext.CurrentRealUser().UserName()));
                }
                else
                {
                    LogManager.LogLicenseData(
                        GetType(),
                        QSLogLevel.Information,
                        new LicenseLogData(item.ID, AccessTypeEnum.Analyzer, LicenseLogData.OperationType.Update, item.User, UserContext.ProxySession),
                        string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));

                    _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.Default, string.Empty,
                          userId, userName, "/qrs/analyzeraccessupdate", UseCase.AnalyzerAccessUpdate, 0, "Success",
                      string.Format(CultureInfo.InvariantCulture, "Analyzer access, User: '{0}', Last used: '{1}', LicenseAnalyzerAccessTypeId: '{2}', Updated by: '{3}', OperationType: '{4}'",
                          userName,ConvertToISO8601TimeStamp(item.LastUsed), item.ID, UserContext.CurrentRealUser().UserName(), LicenseLogData.OperationType.Update));
                }
            }

            // Stores the items with the values adjusted above, such as LastUsed and Excess.
            return base.ExecuteUpdateMany(itemPairs);
        }
        
        /// <summary>
        /// Removes access types inside one transaction, so the deletes, their log entries and the
        /// quarantine updates all run under it.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<LicenseAnalyzerAccessType> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                var deletedItems = new List<LicenseAnalyzerAccessType>();
                var quarantinedItems = new List<LicenseAnalyzerAccessType>();

                var license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Analyzer, UserContext, false);
                if (license == null) throw new LicenseException(() => QRS.repository_core_repository_accesstypes_license_not_available);

                // Under a LEF license, license maintenance or AllowDelete decides which items are
                // removed. The other items are quarantined instead.
                if (license.IsLefLicense)
                {
                    foreach (var item in items)
                    {
                        if (UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseMaintenance) || item.AllowDelete(license))
                        {
                            deletedItems.Add(item);
                        }
                        else
                        {
                            // Saves the user's directory and ID so that ExecuteUpdateMany can
                            // later accept re-attaching the same user.
                            item.Quarantined = true;
                            if (item.User != null)
                            {
                                item.DeletedUserId = item.User.UserId;
                                item.DeletedUserDirectory = item.User.UserDirectory;
                            }
                            quarantinedItems.Add(item);
                        }
                    }
                } 
                // if this is no LEF license and not called by the LicenseService, service needs to be called to delete assignment
                else if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    // For other licenses, the assignment service deletes the assignments first.
                    // The list is passed by ref, so the service's returned list is what gets
                    // deleted locally.
                    deletedItems = items.ToList();
                    if (!_licenseServiceAssignmentClient.DeleteAssignments(ref deletedItems))
                        throw new LicenseException(()=> QRS.repository_core_repository_accesstypes_not_deleted) { StatusCode = HttpStatusCode.InternalServerError };
                }
                // when the license service deletes the assignment but the request came from a different service
                // LicenseServiceSync will be set, so it is safe to delete here
                else if (UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    // The license service started this delete itself, so the items are removed
                    // locally without calling it back.
                    deletedItems = items.ToList();
                }
                
                // Deletes first, then logs, then stores the quarantined items. For non-LEF
                // licenses the quarantine list is empty.
                base.ExecuteDeleteMany(deletedItems);
                LogDeletedItems(deletedItems);
                UpdateMany(quarantinedItems, false);
                
            });           
        }

        /// <summary>
        /// Writes one license log entry and one audit entry per deleted access type, naming the
        /// real user who made the request.
        /// </summary>
        private void LogDeletedItems(List<LicenseAnalyzerAccessType> deleteItems)
        {
            foreach (var licenseAnalyzerAccessType in deleteItems)
            {
                LogManager.LogLicenseData(
                    GetType(),
                    QSLogLevel.Information,
                    new LicenseLogData(licenseAnalyzerAccessType.ID, AccessTypeEnum.Analyzer,
                        LicenseLogData.OperationType.Delete, licenseAnalyzerAccessType.User, UserContext.ProxySession),
                    $"Deleted by: {UserContext.CurrentRealUser().UserName()}");

                // As in updates, an item without a user is audited with user ID "0" and a null
                // user name.
                var userId = licenseAnalyzerAccessType.User?.ID.ToString() ?? "0";
                var userName = licenseAnalyzerAccessType.User?.UserName();

                _logMaster.AddAuditSecurityLogging(LogManager, GetType(), UserContext, SecurityClass.Default,
                    string.Empty,
                    userId, userName, "/qrs/analyzeraccessdelete", UseCase.AnalyzerAccessDelete, 0, "Success",
                    $"Analyzer access, User: '{userName}', LicenseAnalyzerAccessTypeId: '{licenseAnalyzerAccessType.ID}', Deleted by: '{UserContext.CurrentRealUser().UserName()}', OperationType: '{LicenseLogData.OperationType.Delete}'");
            }
        }
    }
}
