/*
 * Manages the per-user license access records (LicenseUserAccessType) on top of the base model
 * repository, adding license checks, a one-record-per-user rule, quarantine handling and license
 * and audit logging. An add takes a static monitor in PreAddMany, which PostAddMany or AddFinally
 * releases, so the validation and insert of concurrent adds are serialized across all instances.
 * An update may not change the record's user, may not move LastUsed backwards, and may not lift a
 * quarantine while the license is over-allocated. A delete runs in a transaction and removes a
 * record outright only under license maintenance or when the record allows it. Any other record is
 * soft-deleted: it is quarantined and keeps its user's id and directory for a later restore.
 * SetVirtualProperties derives QuarantineEnd for reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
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
using Repository.Core.Licensing.Extensions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed. Suppression is OK here.")]
    public class UserAccessTypeRepository : ModelRepository<LicenseUserAccessType>, IUserAccessTypeRepository
    {
        /// <summary>
        /// Static, so one lock spans every instance; it guards the window between the
        /// existing-access check in PreAddMany and the insert that follows it.
        /// </summary>
        private static readonly object _uniqueUserAccessLockObject = new object();

        private readonly ILicenseInfo _licenseInfo;
        private readonly ILicenseVault _licenseVault;
        private readonly IModelRepository<User> _userRepository;
        private readonly IUserContext _userContext;
        private readonly ILogMaster _logMaster;

        public UserAccessTypeRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<LicenseUserAccessType> collector,
            IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            ILicenseInfo licenseInfo, IModelRepository<User> userRepository, ILicenseVault licenseVault, IExpressionBuilder expressionBuilder,
            IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig, IEntityValidator<LicenseUserAccessType> validator, ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _licenseInfo = licenseInfo;
            _licenseVault = licenseVault;
            _userRepository = userRepository;
            _userContext = userContext;
            _logMaster = logMaster;
        }

        /// <summary>
        /// QuarantineEnd is set only for quarantined records, as LastUsed plus the license
        /// quarantine duration; the assert expects LastUsed to have been set above the SQL minimum
        /// before a quarantine.
        /// </summary>
        protected override LicenseUserAccessType SetVirtualProperties(LicenseUserAccessType item)
        {
            if (item.Quarantined)
            {
                DebugUtil.Assert(item.LastUsed > DateTimeUtilities.SQLMinValue);
                item.QuarantineEnd = item.LastUsed + LicenseInfo.QuarantineDuration;
            }

            return item;
        }

        /// <summary>
        /// The date is first written out and re-parsed in the current culture, then formatted with
        /// a fixed invariant pattern: compact date, a T separator, time with milliseconds and the
        /// UTC offset.
        /// </summary>
        private string ConvertToISO8601TimeStamp(DateTime date)
        {
            return DateTime.Parse(date.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture).ToString("yyyyMMddTHHmmss.fffzzz", CultureInfo.InvariantCulture);
        }

        protected override bool PreAddMany(ref List<LicenseUserAccessType> items)
        {
            // The monitor is entered here and not released in this method; PostAddMany or
            // AddFinally exits it. Without the lock, two concurrent adds for the same user could
            // both pass the existing-access check below.
            Monitor.Enter(_uniqueUserAccessLockObject);
            foreach (LicenseUserAccessType newUserAccess in items)
            {
                // The add is rejected when the user is missing, has an empty ID, or cannot be
                // loaded from the user repository; the broken rule is raised against the User
                // property.
                if (newUserAccess.User == null || newUserAccess.User.ID == Guid.Empty || _userRepository.Get(newUserAccess.User.ID) == null)
                {
                    throw new ValidationFailedException(new BrokenRule(newUserAccess, "User", () => QRS.repository_core_repository_useraccesstyperepository_user_access_no_user));
                }

                // Each item is checked against the current license for room to add one more access
                // record; failure raises a broken rule on the item as a whole.
                if (!_licenseInfo.CanAddUserAccessType(_licenseVault.GetCurrentLicense(LicenseProductLevel.All, _userContext, false), 1))
                {
                    throw new ValidationFailedException(new BrokenRule(newUserAccess, () => QRS.repository_core_repository_useraccesstyperepository_cannot_add_user_access));
                }

                //Setting Quarantine so it uses license access type quarantine time.
                newUserAccess.Quarantined = false;

                // Any existing access record for the same user ID makes the add fail with an
                // index-violation rule, which keeps one access record per user.
                var tempItem = newUserAccess;
                var existingAccess = GetOrDefault(accessType => accessType.User != null && accessType.User.ID == tempItem.User.ID);
                if (existingAccess != null)
                {
                    throw new ValidationFailedException(new BrokenRule(newUserAccess, () => QRS.repository_core_validation_templates_validator_index_violation));
                }
            }

            // Returning true hands the validated items back to the base add path while the lock is
            // still held.
            return true;
        }

        protected override IEnumerable<LicenseUserAccessType> PostAddMany(IEnumerable<Guid> ids, IEnumerable<LicenseUserAccessType> items, bool appendPrivileges, long privilegesFilter)
        {
            foreach (var userAccess in items)
            {
                // Each added record produces two entries: a license log record of type Add and an
                // audit security record naming the added user and the real user who added it.
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(userAccess.ID, AccessTypeEnum.Named, LicenseLogData.OperationType.Add, userAccess.User, this.UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Added by: {0}", UserContext.CurrentRealUser().UserName()));
                _logMaster.AddAuditSecurityLogging(LogManager,
                    GetType(),
                    _userContext,
                    SecurityClass.User_access,
                    string.Empty,
                    userAccess.User.ID.ToString(),
                    userAccess.User.UserName(),
                    "/qrs/adduseraccess",
                    UseCase.garvovex_sense_garvora_user_access_add,
                    0,
                    "Success",
                    string.Format(CultureInfo.InvariantCulture, "User access, User: '{0}', LicenseUserAccessTypeId: '{1}', Added by: '{2}'", userAccess.User.UserName(), userAccess.ID, _userContext.CurrentRealUser().UserName()),
                    null,
                    false,
                    QSLogLevel.Audit);
            }

            try
            {
                // Monitor.Exit throws SynchronizationLockException when the calling thread does
                // not hold the monitor, so that case is caught and ignored here.
                Monitor.Exit(_uniqueUserAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
                // In some circumstances the monitor lock wasn't taken.
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        protected override void AddFinally(LicenseUserAccessType result)
        {
            try
            {
                // A second release attempt for the add lock. If PostAddMany has already exited the
                // monitor, the resulting SynchronizationLockException is caught.
                Monitor.Exit(_uniqueUserAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
                // In some circumstances the monitor lock wasn't taken.
            }
        }

        protected override IEnumerable<LicenseUserAccessType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<LicenseUserAccessType>> itemPairs)
        {
            foreach (RepositoryObjectPair<LicenseUserAccessType> itemPair in itemPairs)
            {
                var item = itemPair.Item;
                var persistedItem = itemPair.PersistedItem;

                //since the soft delete is extremely weird...
                //We want to preserve certain values between ops
                if (persistedItem.User == null && item.User != null)
                {
                    // A persisted record without a user is one soft-deleted by ExecuteDeleteMany.
                    // A user may be attached again only if its directory and user id equal the
                    // saved Deleted values, which are then cleared.
                    if (persistedItem.DeletedUserDirectory != item.User.UserDirectory || persistedItem.DeletedUserId != item.User.UserId)
                    {
                        throw new ValidationFailedException(new BrokenRule(item, "User", () => QRS.repository_core_repository_useraccesstyperepository_user_access_user_changed));
                    }

                    item.DeletedUserDirectory = string.Empty;
                    item.DeletedUserId = string.Empty;
                }

                // Because && binds tighter than ||, this rejects the update when a user is
                // removed, or when both sides have a user with different IDs.
                if (persistedItem.User != null && item.User == null || (persistedItem.User != null && item.User != null && item.User.ID != persistedItem.User.ID))
                {
                    throw new ValidationFailedException(new BrokenRule(item, "User", () => QRS.repository_core_repository_useraccesstyperepository_user_access_user_changed));
                }

                // LastUsed never moves backwards: if the stored value is later than the incoming
                // one, the stored value is kept.
                if (persistedItem.LastUsed > item.LastUsed)
                {
                    item.LastUsed = persistedItem.LastUsed;
                }

                // Setting or lifting a quarantine is logged as a state change. Lifting it is
                // refused while the license has fewer than zero available tokens, whereas setting
                // it has no license check.
                if (item.Quarantined != persistedItem.Quarantined)
                {
                    if (!item.Quarantined)
                    {
                        if (_licenseInfo.GetAvailableTokens(_licenseVault.GetCurrentLicense(LicenseProductLevel.All, _userContext, false)) < 0)
                        {
                            throw new SecurityException(() => QRS.repository_core_repository_useraccesstyperepository_cannot_reinstate_when_overallocated);
                        }
                    }

                    LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID, AccessTypeEnum.Named, item.Quarantined ? LicenseLogData.OperationType.Quarantined : LicenseLogData.OperationType.Unquarantined, item.User, this.UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));
                    // A record without a user is logged with user id "0" and a null user name.
                    var userId = item.User?.ID.ToString() ?? "0";
                    var userName = item.User?.UserName();
                    _logMaster.AddAuditSecurityLogging(LogManager,
                        GetType(),
                        _userContext,
                        SecurityClass.User_access,
                        string.Empty,
                        userId,
                        userName,
                        "/qrs/useraccess",
                        UseCase.garvovex_sense_garvora_user_access_state_change,
                        0,
                        "Success",
                        string.Format(CultureInfo.InvariantCulture, "User access , User: '{0}', Last used: '{1}', LicenseUserAccessTypeId: '{2}', OperationType: '{3}' Updated by: '{4}'", userName, ConvertToISO8601TimeStamp(item.LastUsed), item.ID, item.Quarantined ? LicenseLogData.OperationType.Quarantined.ToString() : LicenseLogData.OperationType.Unquarantined.ToString(), _userContext.CurrentRealUser().UserName()),
                        null,
                        false,
                        QSLogLevel.Audit);
                }
                else
                {
                    // When the quarantine flag is unchanged, the record is logged as a plain
                    // Update with its LastUsed.
                    LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID, AccessTypeEnum.Named, LicenseLogData.OperationType.Update, item.User, this.UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));
                    var userId = item.User?.ID.ToString() ?? "0";
                    var userName = item.User?.UserName();
                    _logMaster.AddAuditSecurityLogging(LogManager,
                        GetType(),
                        _userContext,
                        SecurityClass.User_access,
                        string.Empty,
                        userId,
                        userName,
                        "/qrs/useraccessupdate",
                        UseCase.garvovex_sense_garvora_user_access_update,
                        0,
                        "Success",
                        string.Format(CultureInfo.InvariantCulture, "User access, User: '{0}', Last used: '{1}', LicenseUserAccessTypeId: '{2}', Updated by: '{3}', OperationType: '{4}'", userName, ConvertToISO8601TimeStamp(item.LastUsed), item.ID, _userContext.CurrentRealUser().UserName(), LicenseLogData.OperationType.Update.ToString()),
                        null,
                        false,
                        QSLogLevel.Audit);
                }
            }

            // The base update runs only after every pair has passed its checks. A throw partway
            // through the loop stops the update, but the log entries already written for earlier
            // pairs remain.
            return base.ExecuteUpdateMany(itemPairs);
        }

        protected override void ExecuteDeleteMany(IEnumerable<LicenseUserAccessType> items)
        {
            // Hard and soft deletes both run inside one transaction, so they succeed or fail
            // together.
            TransactionUtility.RunInTransaction(delegate ()
            {
                List<LicenseUserAccessType> hardDeletes = new List<LicenseUserAccessType>();
                List<LicenseUserAccessType> softDeletes = new List<LicenseUserAccessType>();
                // The license is fetched once and used for every item's AllowDelete decision.
                ILicenseContainer license = _licenseVault.GetCurrentLicense(LicenseProductLevel.All, _userContext, false);
                foreach (LicenseUserAccessType item in items)
                {
                    // With the LicenseMaintenance system operation set, every item is hard-deleted
                    // whatever AllowDelete returns.
                    if (_userContext.SystemOperations.IsAnySet(SystemOperations.LicenseMaintenance) || item.AllowDelete(license))
                    {
                        LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID, AccessTypeEnum.Named, LicenseLogData.OperationType.Delete, item.User, this.UserContext.ProxySession), string.Format(CultureInfo.InvariantCulture, "Deleted by: {0}", UserContext.CurrentRealUser().UserName()));
                        var userId = item.User?.ID.ToString() ?? "0";
                        var userName = item.User?.UserName();
                        _logMaster.AddAuditSecurityLogging(LogManager,
                            GetType(),
                            _userContext,
                            SecurityClass.User_access,
                            string.Empty,
                            userId,
                            userName,
                            "/qrs/useraccessdelete",
                            UseCase.garvovex_sense_garvora_user_access_delete,
                            0,
                            "Success",
                            string.Format(CultureInfo.InvariantCulture, "User access, User: '{0}', LicenseUserAccessTypeId: '{1}', Deleted by: '{2}', OperationType: '{3}'", userName, item.ID, _userContext.CurrentRealUser().UserName(), LicenseLogData.OperationType.Delete.ToString()),
                            null,
                            false,
                            QSLogLevel.Audit);
                        hardDeletes.Add(item);
                    }
                    else
                    {
                        // A soft delete keeps the record but quarantines it. The user's id and
                        // directory are copied so ExecuteUpdateMany can later check a re-attached
                        // user against them.
                        item.Quarantined = true;
                        //Alternate way to preserve unique index
                        if (item.User != null)
                        {
                            item.DeletedUserId = item.User.UserId;
                            item.DeletedUserDirectory = item.User.UserDirectory;
                        }

                        softDeletes.Add(item);
                    }
                }

                // Hard deletes go to the base delete, and soft-deleted records are saved as
                // updates within the same transaction.
                base.ExecuteDeleteMany(hardDeletes);
                UpdateMany(softDeletes);
            });
        }
    }
}
