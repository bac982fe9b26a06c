/*
 * Manages professional access records, each tying one user to a professional license allocation.
 * It adds license checks, per-user uniqueness, assignment-service calls and audit logging to the
 * base repository's add, update and delete hooks. An add validates the license and then each item
 * in PreAddMany, taking a process-wide lock there, and that lock is released in PostAddMany or
 * AddFinally, both of which ignore the lock no longer being held. Updates keep the linked user
 * fixed, never move LastUsed backward and let only license-service sync change Excess. Deletes
 * under a LEF license may become quarantines that save the user's identity, and a later update
 * must match that identity to reattach a user.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Garvovex.Sense.Logging;
using System.Runtime.Caching;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Threading;

namespace Repository.Core.Repository
{
    public class ProfessionalAccessTypeRepository : ModelRepository<LicenseProfessionalAccessType>,
                                                    IProfessionalAccessTypeRepository
    {
        /// <summary>
        /// Static, so one lock guards adds across every instance of this repository in the process;
        /// it is entered in PreAddMany and exited in PostAddMany or AddFinally, never within a
        /// single method.
        /// </summary>
        private static readonly object _uniqueProfessionalAccessLockObject = new object();
        private readonly ILicenseInfo _licenseInfo;
        private readonly ILicenseVault _licenseVault;
        private readonly IModelRepository<User> _userRepository;
        private readonly ILicenseServiceAssignmentClient _licenseServiceAssignmentClient;
        private readonly ILogMaster _logMaster;

        /// <summary>
        /// Forwards the shared repository services to the base class and keeps the license, user,
        /// assignment-service and audit-log dependencies used by the add, update and delete
        /// overrides.
        /// </summary>
        public ProfessionalAccessTypeRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<LicenseProfessionalAccessType> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            ILicenseInfo licenseInfo,
            IModelRepository<User> userRepository,
            ILicenseVault licenseVault,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<LicenseProfessionalAccessType> validator,
            ILicenseServiceAssignmentClient licenseServiceAssignmentClient,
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
            _licenseInfo = licenseInfo;
            _licenseVault = licenseVault;
            _userRepository = userRepository;
            _licenseServiceAssignmentClient = licenseServiceAssignmentClient;
            _logMaster = logMaster;
        }

        /// <summary>
        /// Fills the computed QuarantineEnd only for quarantined items, as LastUsed plus the fixed
        /// LicenseInfo.QuarantineDuration; for other items the property is left as it was.
        /// </summary>
        protected override LicenseProfessionalAccessType SetVirtualProperties(LicenseProfessionalAccessType item)
        {
            if (item.Quarantined)
            {
                // Quarantine end is counted from LastUsed, so a quarantined item is expected to
                // carry a LastUsed above the SQL minimum date.
                DebugUtil.Assert(item.LastUsed > DateTimeUtilities.SQLMinValue);
                item.QuarantineEnd = item.LastUsed + LicenseInfo.QuarantineDuration;
            }

            return item;
        }

        /// <summary>
        /// Formats a timestamp for audit messages in a compact, culture-independent ISO 8601 form.
        /// The value first makes a string round trip in the current culture, whose general pattern
        /// carries no fractional seconds, so fff prints 000: a time of 14:05:09.123 appears as
        /// 140509.000 after the T. The parsed value has an unspecified kind, so zzz prints the
        /// local machine's UTC offset.
        /// </summary>
        private string ConvertToISO8601TimeStamp(DateTime date)
        {
            DateTime d = DateTime.Parse(date.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);

            // Format to yyyyMMddTHHmmss.fffzzz and ensure invariant culture is used instead of user's culture
            return d.ToString("yyyyMMddTHHmmss.fffzzz", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Validates a batch before insertion and, for signed-key licenses, registers the
        /// assignments with the license service. A missing professional license throws before the
        /// lock is taken; after that the lock stays held, including when a validation error is
        /// thrown inside the loop, since nothing in this method releases it.
        /// </summary>
        protected override bool PreAddMany(ref List<LicenseProfessionalAccessType> items)
        {
            ILicenseContainer license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, UserContext);

            if (license == null)
            {
                throw new LicenseException(() => QRS.repository_core_repository_accesstypes_license_not_available);
            }

            // Serializes adds across threads, so the per-user existence check below is not raced
            // by another add through this repository in the same process until the lock is
            // released.
            Monitor.Enter(_uniqueProfessionalAccessLockObject);

            // Verify that no two accessTypes contain the same user.
            // If no such accessType exist previously we are fine. Also verify that it can be added.
            foreach (LicenseProfessionalAccessType accessType in items)
            {
                LicenseProfessionalAccessType tempItem = accessType;

                // An item is rejected if its user is missing, has an empty ID, or cannot be found
                // by the user repository.
                if (tempItem.User == null || tempItem.User.ID == Guid.Empty || _userRepository.Get(tempItem.User.ID, false) == null)
                {
                    throw new ValidationFailedException(new BrokenRule(tempItem, nameof(tempItem.User), () => QRS.repository_core_repository_professionalaccesstyperepository_professional_access_no_user));
                }

                // Only LEF licenses are checked for a free allocation here, once per item;
                // signed-key licenses instead go through AddAssignments after the loop.
                if (license.IsLefLicense && !_licenseInfo.CanAddProfessionalAccessType(license))
                {
                    throw new ValidationFailedException(new BrokenRule(tempItem, () => QRS.repository_core_repository_professionalaccesstyperepository_cannot_add_professional_access));
                }

                // License-service sync keeps the Excess value it supplied; any other caller always
                // creates a non-excess record.
                if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    // An admin can only add item if a professional access is available.
                    tempItem.Excess = false;    // We want to assign a professional license
                }

                tempItem.Quarantined = false;   // We want to assign a professional license

                // Determine if it exists (No index on these fields which means we cannot check them until here).
                if (GetOrDefault(accessType1 => accessType1.User != null && accessType1.User.ID == tempItem.User.ID, false) != null)
                {
                    // Reported as an index violation because a persisted record already belongs to
                    // this user; the check runs against stored records, not against other items in
                    // the same batch.
                    throw new ValidationFailedException(new BrokenRule(tempItem, () => QRS.repository_core_validation_templates_validator_index_violation));
                }
            }

            // This is in order to make the other system administrators system operations work (Associate, Deassociate, MigrationExportImport).
            if (license.IsSignedKeyLicense && !UserContext.SystemOperations.IsAnySet(SystemOperations.AllotmentCreated | SystemOperations.LicenseServiceSync))
            {
                // The client takes the list by reference and may replace it, so the marker below
                // and the rest of the add work on whatever list it leaves in items.
                if (!_licenseServiceAssignmentClient.AddAssignments(ref items))
                {
                    // A false result aborts the whole batch with a 500 status, and the lock taken
                    // above is still held at that point.
                    throw new LicenseException(() => QRS.repository_core_repository_accesstypes_not_added) { StatusCode = HttpStatusCode.InternalServerError };
                }

                // Items are marked as assigned through the connector only after the service has
                // accepted the batch.
                items.ForEach(item => item.AssignedByService = AccessTypeAssignmentService.Connector);
            }

            return true;
        }

        /// <summary>
        /// Writes a license log entry and a security audit entry for each added item, then releases
        /// the add lock before handing on to the base. item.User is used directly here; PreAddMany
        /// rejects any item without a user.
        /// </summary>
        protected override IEnumerable<LicenseProfessionalAccessType> PostAddMany(
            IEnumerable<Guid> ids,
            IEnumerable<LicenseProfessionalAccessType> items,
            bool appendPrivileges,
            long privilegesFilter)
        {
            foreach (var item in items)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID,
                                                                                         AccessTypeEnum.ProfessionalAccessType,
                                                                                         LicenseLogData.OperationType.Add,
                                                                                         item.User,
                                                                                         UserContext.ProxySession),
                                          $"Added by: {UserContext.CurrentRealUser().UserName()}");

                // The audit path and use case mark this as an add of user access, with the user's
                // ID and name as the subject and the current real user named as the one who added
                // it.
                _logMaster.AddAuditSecurityLogging(LogManager
                                                 , GetType()
                                                 , UserContext
                                                 , SecurityClass.General
                                                 , string.Empty
                                                 , item.User.ID.ToString()
                                                 , item.User.UserName()
                                                 , "/qrs/addprofessionalaccess"
                                                 , UseCase.AddUserAccess
                                                 , 0
                                                 , "Success"
                                                 , $"User access, User: '{item.User.UserName()}', " +
                                                   $"LicenseProfessionalAccessTypeId: '{item.ID}', " +
                                                   $"Added by: '{UserContext.CurrentRealUser().UserName()}'");
            }

            // Release the monitor if it is locked. 
            try
            {
                // Exit succeeds only if this thread holds the lock; otherwise Monitor.Exit throws
                // SynchronizationLockException, which is swallowed so a release without ownership
                // passes quietly.
                Monitor.Exit(_uniqueProfessionalAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
                // Ignore. the monitor is not locked anymore.
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        /// <summary>
        /// Releases the lock entered in PreAddMany when PostAddMany has not already done so; after
        /// PostAddMany's release this thread no longer owns it, so Exit throws and the exception is
        /// ignored.
        /// </summary>
        protected override void AddFinally(LicenseProfessionalAccessType result)
        {
            // Release the monitor if it is locked. 
            try
            {
                Monitor.Exit(_uniqueProfessionalAccessLockObject);
            }
            catch (SynchronizationLockException)
            {
                // Ignore. the monitor is not locked anymore.
            }
        }

        /// <summary>
        /// Checks each incoming item against its persisted copy, rewrites fields the caller may not
        /// change, logs each change and then passes the batch to the base. Any failing pair throws
        /// before the base call, so the base receives none of the batch.
        /// </summary>
        protected override IEnumerable<LicenseProfessionalAccessType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<LicenseProfessionalAccessType>> itemPairs)
        {
            foreach (RepositoryObjectPair<LicenseProfessionalAccessType> itemPair in itemPairs)
            {
                var item = itemPair.Item;
                var persistedItem = itemPair.PersistedItem;


                // The stored record has no user and the update attaches one. This is allowed only
                // if the new user's directory and user ID match DeletedUserDirectory and
                // DeletedUserId, which ExecuteDeleteMany saves when it quarantines an access.
                if (persistedItem.User == null && item.User != null)
                {
                    if (persistedItem.DeletedUserDirectory != item.User.UserDirectory || persistedItem.DeletedUserId != item.User.UserId)
                    {
                        throw new ValidationFailedException(new BrokenRule(item, nameof(item.User), () => QRS.repository_core_repository_professionalaccesstyperepository_professional_access_user_changed));
                    }

                    // Once a user is attached again the saved identity is cleared.
                    item.DeletedUserDirectory = string.Empty;
                    item.DeletedUserId = string.Empty;
                }

                // Otherwise the linked user is fixed: an update may neither remove it nor point
                // the record at a different user ID.
                if (persistedItem.User != null && item.User == null
                    || persistedItem.User != null && item.User != null && item.User.ID != persistedItem.User.ID)
                {
                    throw new ValidationFailedException(new BrokenRule(item, nameof(item.User), () => QRS.repository_core_repository_professionalaccesstyperepository_professional_access_user_changed));
                }

                // Do not allow an update of last used for grantaccess, it's part of manual access grant flow
                // LastUsed update is only allowed when we pass a higher lastUsed value.
                // Otherwise, keep old value
                if (persistedItem.LastUsed > item.LastUsed)
                {
                    // Example: persisted 10:00 and incoming 09:00 keeps 10:00; incoming 11:00 is
                    // kept as sent.
                    item.LastUsed = persistedItem.LastUsed;
                }

                // Gather necessary information for logging
                string userID = item.User?.ID.ToString() ?? "0";
                // Together with the line above, a record without a user is logged with ID "0" and
                // a null name.
                string userName = item.User?.UserName();

                // Only license-service sync may change Excess. For any other caller, clearing
                // Excess on an over-allocated record throws, and setting it on a normal record is
                // silently undone.
                if (item.Excess != persistedItem.Excess
                    && !UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    if (persistedItem.Excess)
                    {
                        throw new SecurityException(() => QRS.repository_core_repository_professionalaccesstyperepository_cannot_reinstate_when_overallocated);
                    }

                    item.Excess = persistedItem.Excess;
                }


                if (item.Quarantined != persistedItem.Quarantined) // Reinstate or quarantine
                {
                    // Quarantining is not limited here; outside license-service sync, reinstating
                    // (Quarantined going false) is refused when the current professional license
                    // reports a negative count of available users. A count of -1 throws, while 0
                    // lets the reinstatement through.
                    if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                    {
                        if (!item.Quarantined && _licenseInfo.GetAvailableProfessionalUsers(_licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, UserContext)) < 0)
                        {
                            // Avaliable professioanl users has a negative value. the system is overallocated
                            throw new SecurityException(() => QRS.repository_core_repository_professionalaccesstyperepository_cannot_reinstate_when_overallocated);
                        }
                    }

                    // Logged with LastUsed, which by this point is the later of the persisted and
                    // incoming values.
                    LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID,
                                                                                             AccessTypeEnum.ProfessionalAccessType,
                                                                                             item.Quarantined ? LicenseLogData.OperationType.Quarantined : LicenseLogData.OperationType.Unquarantined,
                                                                                             item.User,
                                                                                             UserContext.ProxySession),
                                              string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));

                    // The security audit entry uses the update-user-access use case and shows
                    // LastUsed in the compact form from ConvertToISO8601TimeStamp.
                    _logMaster.AddAuditSecurityLogging(LogManager
                                                     , GetType()
                                                     , UserContext
                                                     , SecurityClass.General
                                                     , string.Empty
                                                     , userID
                                                     , userName
                                                     , "/qrs/professionalaccess"
                                                     , UseCase.UpdateUserAccess
                                                     , 0
                                                     , "Success"
                                                     , $"User access , User: '{userName}', " +
                                                       $"Last used: '{ConvertToISO8601TimeStamp(item.LastUsed)}', " +
                                                       $"LicenseProfessionalAccessTypeId: '{item.ID}', " +
                                                       $"OperationType: '{(item.Quarantined ? LicenseLogData.OperationType.Quarantined : LicenseLogData.OperationType.Unquarantined)}' " + 
                                                       $"Updated by: '{UserContext.CurrentRealUser().UserName()}'");
                }
                else
                {
                    // Any other update, including a LastUsed change or an Excess change made by
                    // license-service sync, is logged as a plain Update.
                    LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(item.ID,
                                                                                             AccessTypeEnum.ProfessionalAccessType,
                                                                                             LicenseLogData.OperationType.Update,
                                                                                             item.User,
                                                                                             UserContext.ProxySession),
                                              string.Format(CultureInfo.InvariantCulture, "Last used: {0}, Updated by: {1}", item.LastUsed, UserContext.CurrentRealUser().UserName()));

                    _logMaster.AddAuditSecurityLogging(LogManager
                                                     , GetType()
                                                     , UserContext
                                                     , SecurityClass.General
                                                     , string.Empty
                                                     , userID
                                                     , userName
                                                     , "/qrs/professionalaccessupdate"
                                                     , UseCase.ProfessionalAccessUpdate
                                                     , 0
                                                     , "Success"
                                                     , $"User access, User: '{userName}', " +
                                                       $"Last used: '{ConvertToISO8601TimeStamp(item.LastUsed)}', " +
                                                       $"LicenseProfessionalAccessTypeId: '{item.ID}', " +
                                                       $"Updated by: '{UserContext.CurrentRealUser().UserName()}', " +
                                                       $"OperationType: '{LicenseLogData.OperationType.Update}'");
                }
            }

            // The checks above may have rewritten LastUsed, Excess and the deleted-user fields on
            // the incoming items, and the base receives the pairs with those changes applied.
            return base.ExecuteUpdateMany(itemPairs);
        }

        /// <summary>
        /// Sorts the batch into real deletes and quarantines according to the license type. Inside
        /// one RunInTransaction call it first deletes through the base, then logs each deleted
        /// item, then saves the quarantined items through UpdateMany.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<LicenseProfessionalAccessType> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                List<LicenseProfessionalAccessType> deleteItems = new List<LicenseProfessionalAccessType>();
                List<LicenseProfessionalAccessType> updateItems = new List<LicenseProfessionalAccessType>();

                // A missing license throws before any item is deleted or changed.
                ILicenseContainer license = _licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, UserContext);

                if (license == null)
                {
                    throw new LicenseException(() => QRS.repository_core_repository_accesstypes_license_not_available);
                }
                // Under a LEF license, an access the license does not allow to be deleted is
                // quarantined instead, unless the caller runs license maintenance; in that case
                // every item is deleted outright.
                if (license.IsLefLicense)
                {
                    foreach (LicenseProfessionalAccessType item in items)
                    {
                        // Only delete or quarantine non quaranteened professional access types
                        if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseMaintenance)
                            && !item.AllowDelete(license))
                        {
                            // The quarantine keeps the record. The user's ID and directory are
                            // saved so that ExecuteUpdateMany later accepts only that same user
                            // when one is attached again.
                            item.Quarantined = true;
                            if (item.User != null)
                            {
                                item.DeletedUserId = item.User.UserId;
                                item.DeletedUserDirectory = item.User.UserDirectory;
                            }

                            updateItems.Add(item);
                        }
                        else
                        {
                            deleteItems.Add(item);
                        }
                    }
                }
                //  Delete can only be called if an SignedKeyLicense. Still used by signed key when it is not lef only.
                else if (!UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    // Non-LEF callers other than license-service sync must first have the license
                    // service drop the assignments. The client takes the list by reference and may
                    // replace it, and only the list it leaves is deleted locally.
                    deleteItems = items.ToList();

                    if (!_licenseServiceAssignmentClient.DeleteAssignments(ref deleteItems))
                    {
                        throw new LicenseException(() => QRS.repository_core_repository_accesstypes_not_deleted) { StatusCode = HttpStatusCode.InternalServerError };
                    }
                }
                else if (UserContext.SystemOperations.IsAnySet(SystemOperations.LicenseServiceSync))
                {
                    // This condition is the negation of the previous branch, so every non-LEF call
                    // deletes all its items; license-service sync only skips the service call.
                    deleteItems = items.ToList();
                }

                // Delete items
                base.ExecuteDeleteMany(deleteItems);

                // Create AccessDeleted objects of all deleted professional access types
                LogDeletedItems(deleteItems);

                // Update items to quarantined
                UpdateMany(updateItems,false);
            });
        }

        /// <summary>
        /// Writes a license log entry and a security audit entry for each deleted access; a record
        /// whose user is null is logged with ID "0" and a null name.
        /// </summary>
        private void LogDeletedItems(List<LicenseProfessionalAccessType> deleteItems)
        {
            foreach (LicenseProfessionalAccessType professionalAccessType in deleteItems)
            {
                LogManager.LogLicenseData(GetType(), QSLogLevel.Info, new LicenseLogData(professionalAccessType.ID,
                                                                                         AccessTypeEnum.ProfessionalAccessType,
                                                                                         LicenseLogData.OperationType.Delete,
                                                                                         professionalAccessType.User,
                                                                                         UserContext.ProxySession),
                        $"Deleted by: {UserContext.CurrentRealUser().UserName()}");

                string userID = professionalAccessType.User?.ID.ToString() ?? "0";
                string userName = professionalAccessType.User?.UserName();
                _logMaster.AddAuditSecurityLogging(LogManager
                                                 , GetType()
                                                 , UserContext
                                                 , SecurityClass.General
                                                 , string.Empty
                                                 , userID
                                                 , userName
                                                 , "/qrs/professionalaccessdelete"
                                                 , UseCase.DeleteUserAccess
                                                 , 0
                                                 , "Success"
                                                 , $"Professional access, User: '{userName}', " +
                                                   $"LicenseProfessionalAccessTypeId: '{professionalAccessType.ID}', " +
                                                   $"Deleted by: '{UserContext.CurrentRealUser().UserName()}', " +
                                                   $"OperationType: '{LicenseLogData.OperationType.Delete}'");
            }
        }
    }
}
