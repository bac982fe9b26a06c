/*
 * Manages user records and enforces their rules on add, update and delete, on top of the generic
 * model repository. Adds and updates normalize directory and user ID and reject invalid
 * directories, duplicate roles and delete protection on non-RootAdmin users. Deletes run in one
 * transaction: ownership moves to the repository service account, license access rows go, and the
 * users are removed. Audit entries are written only after that transaction returns. Directory sync
 * pops users off a stack inside a transaction while a static flag is set, then removes duplicates
 * among the users in the shared external-user queue and empties it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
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
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.Core.Repository
{
    internal class UserRepository : ModelRepository<User>, IUserRepository
    {
        /// <summary>
        /// Static, so every instance shares one queue. Callers reach it through GetExternalUsers,
        /// and DoPostUserSyncActions reads it and drains it after each sync.
        /// </summary>
        private static readonly ConcurrentQueue<User> _usersAddedExternally = new ConcurrentQueue<User>();
        private readonly ISecurityFilter _securityFilter;
        private readonly IOwnerShipManager _ownerShipManager;
        private readonly IUserContext _userContext;
        private readonly IQSLog _auditLog;
        private readonly IQSLog _systemLog;
        private readonly IQSLog _userSyncLog;
        /// <summary>
        /// Lazy, so the license access type repositories are only resolved when DeleteUsers first
        /// reads Value.
        /// </summary>
        private readonly Lazy<IModelRepository<LicenseUserAccessType>> _licenseUserAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseAnalyzerAccessType>> _licenseAnalyzerAccessTypeRepository;
        private readonly Lazy<IModelRepository<LicenseProfessionalAccessType>> _licenseProfessionalAccessTypeRepository;
        private readonly ILogMaster _logMaster;
        /// <summary>
        /// Static, so one sync flag covers all instances. It is set inside the sync transaction and
        /// cleared when that transaction returns. If the sync throws, the flag is also cleared.
        /// </summary>
        private static bool _isInUserSync;

        public UserRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<User> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<User> validator,
            IOwnerShipManager ownerShipManager,
            Lazy<IModelRepository<LicenseUserAccessType>> licenseUserAccessTypeRepository,
            Lazy<IModelRepository<LicenseAnalyzerAccessType>> licenseAnalyzerAccessTypeRepository,
            Lazy<IModelRepository<LicenseProfessionalAccessType>> licenseProfessionalAccessTypeRepository,
            ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _securityFilter = securityFilter;
            _ownerShipManager = ownerShipManager;
            _userContext = userContext;
            // There are three loggers, one each for the Audit, Repository and UserSync facilities,
            // all tagged with this type.
            _auditLog = logManager.GetLogger(Facility.Audit, typeof(UserRepository));
            _systemLog = logManager.GetLogger(Facility.Repository, typeof(UserRepository));
            _userSyncLog = logManager.GetLogger(Facility.UserSync, typeof(UserRepository));
            _licenseUserAccessTypeRepository = licenseUserAccessTypeRepository;
            _licenseAnalyzerAccessTypeRepository = licenseAnalyzerAccessTypeRepository;
            _licenseProfessionalAccessTypeRepository = licenseProfessionalAccessTypeRepository;
            _logMaster = logMaster;
        }

        /// <summary>
        /// Runs the same checks as the delete path but throws away the exception, so callers only
        /// get a yes or no.
        /// </summary>
        public bool CanDelete(User user)
        {
            SecurityException exceptionIfNot;
            return this.CanDelete(user, out exceptionIfNot);
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. A current user who tries to
        /// delete their own service account gets the service-account message, not the own-account
        /// one.
        /// </summary>
        private bool CanDelete(User user, out SecurityException exception)
        {
            if (user.IsServiceAccount())
            {
                _systemLog.WarnFormat(new QrsLogData(this.UserContext),
                    "Denying access for deletion of service account {0} by user {1}", user.UserName(),
                    _userContext.CurrentUser().UserName());
                exception = new SecurityException(() => QRS.repository_core_repository_userrepository_not_allowed_to_delete_service_account);
                return false;
            }

            if (user.ID == _userContext.CurrentUser().ID)
            {
                _systemLog.WarnFormat(new QrsLogData(this.UserContext),
                    "Denying access for the user {0} to delete himself", user.UserName());
                exception = new SecurityException(() => QRS.repository_core_repository_userrepository_not_allowed_to_delete_own_account);
                return false;
            }

            // Both conditions must hold. Add and update already reject DeleteProhibited on any
            // user without the RootAdmin role.
            if (user.DeleteProhibited && user.Roles.Contains("RootAdmin"))
            {
                _systemLog.InfoFormat(new QrsLogData(this.UserContext),
                    "Denying access for deletion of the non deletable root admin account {0} by user {1}", user.UserName(),
                    _userContext.CurrentUser().UserName());
                exception = new SecurityException(() => QRS.repository_core_repository_userrepository_not_allowed_to_delete_undeletable_root_admin_account);
                return false;
            }

            exception = null;
            return true;
        }

        private void ThrowIfCanNotDelete(User user)
        {
            SecurityException exception;
            if (!this.CanDelete(user, out exception))
            {
                throw exception;
            }
        }

        /// <summary>
        /// Every item is normalized in place and validated, and any broken rule throws, which
        /// aborts the whole batch. For example, directory " corp " becomes "CORP" and user ID " AbC
        /// " becomes "abc". Returning true lets the add continue.
        /// </summary>
        protected override bool PreAddMany(ref List<User> items)
        {
            foreach (var item in items)
            {
                var updatedItem = UpdateInactiveFlag(item);

                // Trimming comes before the empty check, so an all-whitespace directory ends up
                // empty and is rejected below.
                updatedItem.UserDirectory = updatedItem.UserDirectory.Trim().ToUpperInvariant();

                updatedItem.UserId = updatedItem.UserId.Trim().ToLowerInvariant();

                // The comparison runs after upper-casing, so "none" is rejected as well. Any
                // backslash in the directory is also rejected.
                if (updatedItem.UserDirectory == "NONE" || updatedItem.UserDirectory.Contains("\\") || string.IsNullOrEmpty(updatedItem.UserDirectory))
                {
                    throw new ValidationFailedException(new BrokenRule(updatedItem, "UserDirectory",
                        () => QRS.repository_core_repository_userrepository_add_userdirectory_invalid));
                }
                // The role comparison is case-sensitive. For example, ["RootAdmin","RootAdmin"]
                // has 1 distinct role against a length of 2, so it is rejected.
                if (updatedItem.Roles.Distinct().Count() != updatedItem.Roles.Length)
                {
                    throw new ValidationFailedException(new BrokenRule(updatedItem,
                        () => QRS.repository_core_repository_userrepository_role_already_exists));
                }
                // Only RootAdmin users may be marked undeletable.
                if (updatedItem.DeleteProhibited && !updatedItem.Roles.Contains("RootAdmin"))
                {
                    throw new ValidationFailedException(new BrokenRule(updatedItem,
                        () => QRS.repository_core_repository_userrepository_non_admin_user_not_not_allowed_to_be_undeletable));
                }
            }
            return true;
        }

        /// <summary>
        /// Every user is checked before any is deleted. If one user fails, the exception is thrown
        /// before DeleteUsers runs and nothing is removed. ToArray avoids enumerating the input
        /// twice.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<User> items)
        {
            var users = items as User[] ?? items.ToArray();
            foreach (var user in users)
            {
                this.ThrowIfCanNotDelete(user);
            }
            this.DeleteUsers(users);
        }

        /// <summary>
        /// Ownership transfer, license row removal and the user delete share one transaction, so a
        /// failure in any step undoes all of them. Audit logging only runs after the transaction
        /// returns without throwing.
        /// </summary>
        private void DeleteUsers(IList<User> users)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                using (this.Privileges.ElevatePrivileges())
                {
                    // The repository service account in the INTERNAL directory receives the owned
                    // objects. If it is missing, the exception rolls back the transaction before
                    // anything changes.
                    var serviceAccountName = SeedConstants.GetServiceAccountName("Repository");
                    var repositoryUser =
                        this.GetOrDefault(x => x.UserId == serviceAccountName && x.UserDirectory == "INTERNAL");
                    if (repositoryUser == null)
                    {
                        _systemLog.Error(new QrsLogData(UserContext),
                            "Cancelling deletion of user because repository service account cannot be found");
                        throw new PersistenceFailedException(() => QRS.repository_core_repository_userrepository_service_account_cannot_be_found);
                    }
                    // Ownership moves before the users are deleted, so their objects are left with
                    // an owner.
                    _ownerShipManager.TransferOwnership(users, repositoryUser);
                }

                // This is a lazy query, so it is enumerated again each time Contains runs in the
                // filters below.
                var userIds = users.Select(item => item.ID);

                // License access rows that point at the deleted users are removed before the users
                // themselves. Rows with no User are skipped.
                this._licenseUserAccessTypeRepository.Value.DeleteMany(this._licenseUserAccessTypeRepository.Value.GetAll(x => x.User != null && userIds.Contains(x.User.ID)));
                this._licenseProfessionalAccessTypeRepository.Value.DeleteMany(this._licenseProfessionalAccessTypeRepository.Value.GetAll(x => x.User != null && userIds.Contains(x.User.ID)));
                this._licenseAnalyzerAccessTypeRepository.Value.DeleteMany(this._licenseAnalyzerAccessTypeRepository.Value.GetAll(x => x.User != null && userIds.Contains(x.User.ID)));
                
                // The base delete runs last, after all dependent data is handled.
                base.ExecuteDeleteMany(users);

            });

            // Each deleted user gets both a security audit entry and an audit log entry. The
            // deleter's name comes from the current real user.
            foreach (var user in users)
            {
                this._logMaster.AddAuditSecurityLogging(this.LogManager, this.GetType(), _userContext, SecurityClass.WarningAndException, string.Empty,
                    user.ID.ToString(), user.UserName(), "/qrs/userdelete", UseCase.UserDelete,
                    0, "Success", string.Format(CultureInfo.InvariantCulture, " User '{0}' was deleted by '{1}'", user.UserName(),
                         _userContext.CurrentRealUser().UserName()));

                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, _userContext, user.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "User '{0}' deleted", user.UserName()));
            }
        }

        /// <summary>
        /// The same instance is mutated and returned. For example, Blacklisted=false with
        /// RemovedExternally=true sets Inactive=true, overwriting whatever the caller supplied.
        /// </summary>
        private static User UpdateInactiveFlag(User item)
        {
            // note: this override is needed to persist the current
            // behavior until we have a better plan to decipher among
            // Inactive, Blacklisted and/or RemovedExternally user flags
            item.Inactive = item.Blacklisted || item.RemovedExternally;
            return item;
        }

        /// <summary>
        /// Each pair is validated in turn, and any broken rule throws before the base update runs.
        /// IDs whose roles changed are collected in the set below so the logging after the update
        /// knows which role-change entries to write.
        /// </summary>
        protected override IEnumerable<User> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<User>> itemPairs)
        {
            var updateRolesForUsersWithId = new HashSet<Guid>();
            foreach (var itemPair in itemPairs)
            {
                var item = itemPair.Item;
                var persistedItem = itemPair.PersistedItem;

                // note: this is to persist current behavior until we have a better plan to decipher among
                // Inactive, Blacklisted and/or RemovedExternally user flags
                item = UpdateInactiveFlag(item);
                // The stored copy gets the same derivation, so the Inactive comparisons below
                // compare like with like. This also mutates the PersistedItem held by the pair.
                persistedItem = UpdateInactiveFlag(persistedItem);

                var currentUser = _userContext.CurrentUser();

                item.UserDirectory = item.UserDirectory.Trim().ToUpperInvariant();
                item.UserId = item.UserId.Trim().ToLowerInvariant();
                // Directory and user ID cannot change. After normalization, "Corp" against a
                // stored "CORP" still passes.
                if (item.UserDirectory != persistedItem.UserDirectory || item.UserId != persistedItem.UserId)
                {
                    throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_userrepository_cannot_modify_name));
                }
                if (item.UserDirectory == "NONE")
                {
                    throw new ValidationFailedException(new BrokenRule(item, "UserDirectory", () => QRS.repository_core_repository_userrepository_update_userdirectory_invalid));
                }

                // These checks only fire on a change from active to inactive. Reactivation skips
                // them.
                if (item.Inactive != persistedItem.Inactive && item.Inactive)
                {
                    // The stored item is checked, so a request cannot bypass this by changing the
                    // flags that IsServiceAccount reads.
                    if (persistedItem.IsServiceAccount())
                    {
                        _systemLog.WarnFormat(new QrsLogData(this.UserContext),
                            "Denying access for deactivation of service account {0} by user {1}", persistedItem.UserName(),
                            currentUser.UserName());
                        throw new SecurityException(() => QRS.repository_core_repository_userrepository_not_allowed_deactivate_service_account);
                    }

                    if (item.ID == currentUser.ID)
                    {
                        throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_userrepository_not_allowed_to_deactivate_own_account));
                    }

                    // Uses the stored delete protection, so the protected root admin cannot be
                    // deactivated even if this update also clears the flag.
                    if (persistedItem.DeleteProhibited && persistedItem.Roles.Contains("RootAdmin"))
                    {
                        _systemLog.InfoFormat(new QrsLogData(this.UserContext),
                            "Denying access for deactivation of the non deleteable root admin account {0} by user {1}", item.UserName(),
                            currentUser.UserName());
                        throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_userrepository_not_allowed_to_deactivate_undeletable_root_admin_account));
                    }
                }

                if (item.DeleteProhibited && !item.Roles.Contains("RootAdmin"))
                {
                    throw new ValidationFailedException(new BrokenRule(item,
                        () => QRS.repository_core_repository_userrepository_non_admin_user_not_not_allowed_to_be_undeletable));
                }
                
                // Removing delete protection is only refused when no other active, protected
                // RootAdmin would remain. IsLastDeleteProhibitedUser decides this.
                if (persistedItem.DeleteProhibited && !item.DeleteProhibited && IsLastDeleteProhibitedUser(item))
                {
                    _systemLog.InfoFormat(new QrsLogData(this.UserContext),
                        "Denying access for making the last non deleteable root admin account {0} deletable by user {1}", item.UserName(),
                        currentUser.UserName());
                    throw new ValidationFailedException(new BrokenRule(item,
                        () => QRS.repository_core_repository_userrepository_not_allowed_to_make_the_last_undeletable_root_admin_account_deletable));
                }

                // SequenceEqual is order-sensitive. Reordering ["A","B"] to ["B","A"] counts as a
                // role change, which triggers these checks and a role-change audit entry.
                if (!item.Roles.SequenceEqual(persistedItem.Roles))
                {
                    if (item.ID == currentUser.ID)
                    {
                        throw new ValidationFailedException(new BrokenRule(item, () => QRS.repository_core_repository_userrepository_update_own_role_forbidden));
                    }
                    // Role changes are refused when the current user is disabled or the security
                    // filter does not allow changing the stored user's roles.
                    if (currentUser.IsDisabledUser() || !_securityFilter.AllowChangeRole(persistedItem))
                    {
                        throw new ValidationFailedException(new BrokenRule(item,
                            () => QRS.repository_core_repository_userrepository_update_roles_forbidden));
                    }
                    if (item.Roles.Distinct().Count() != item.Roles.Length)
                    {
                        throw new ValidationFailedException(new BrokenRule(item,
                            () => QRS.repository_core_repository_userrepository_role_already_exists));
                    }

                    updateRolesForUsersWithId.Add(item.ID);
                }
            }
            // ToList materializes the updated users so the logging loop enumerates them only once.
            var result = base.ExecuteUpdateMany(itemPairs).ToList();

            foreach (var user in result)
            {
                // Matches each updated user to its stored state by ID, enumerating itemPairs again
                // for each user.
                var persistedUser = itemPairs.Select(pair => pair.PersistedItem).FirstOrDefault(pi => pi.ID == user.ID);
                this._logMaster.AddAuditSecurityLogging(this.LogManager, this.GetType(), _userContext, SecurityClass.WarningAndException, string.Empty,
                    user.ID.ToString(), user.UserName(), "/qrs/userupdate", UseCase.UserUpdate,
                    0, "Success", string.Format(CultureInfo.InvariantCulture, "User '{0}' updated by '{1}", user.UserName(), _userContext.CurrentRealUser().UserName()));
                // This compares against the stored state as recomputed by UpdateInactiveFlag
                // above, and logs "deactivated" or "activated".
                if (user.Inactive != persistedUser.Inactive)
                {
                    this._logMaster.AddAuditSecurityLogging(this.LogManager, this.GetType(), _userContext, SecurityClass.WarningAndException, string.Empty,
                        persistedUser.ID.ToString(), persistedUser.UserName(), "/qrs/userupdate", UseCase.UserUpdate,
                        0, "Success", string.Format(CultureInfo.InvariantCulture, "User '{0}' {1}",
                                user.UserName(), user.Inactive ? "deactivated" : "activated"));

                    _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Update, UserContext, persistedUser.ID),
                        () => string.Format(CultureInfo.InvariantCulture, "User {0} {1}",
                        user.UserName(), user.Inactive ? "deactivated" : "activated"));
                }
                // Only users collected in updateRolesForUsersWithId get a role-change entry. An
                // empty role list is written as "".
                if (updateRolesForUsersWithId.Contains(user.ID))
                {
                    this._logMaster.AddAuditSecurityLogging(this.LogManager, this.GetType(), _userContext, SecurityClass.WarningAndException, string.Empty,
                        user.ID.ToString(), user.UserName(), "/qrs/adminrolesupdate", UseCase.UserUpdate,
                        0, "Success", string.Format(CultureInfo.InvariantCulture, "Roles changed for user '{0}' from \"{1}\" to \"{2}\"",
                            user.UserName(), persistedUser.Roles.Any() ? string.Join(", ", persistedUser.Roles) : "", user.Roles.Any() ? string.Join(", ", user.Roles) : ""));
                    _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Update, UserContext, persistedUser.ID),
                        () => string.Format(CultureInfo.InvariantCulture, "Roles changed for user '{0}' from \"{1}\" to \"{2}\"",
                        user.UserName(), persistedUser.Roles.Any() ? string.Join(", ", persistedUser.Roles) : "", user.Roles.Any() ? string.Join(", ", user.Roles) : ""));
                }
           }

            return result;
        }

        /// <summary>
        /// All the actions run in a single transaction, so they commit or fail together.
        /// </summary>
        public void RunInBatch(params Action[] userBatchActions)
        {
            TransactionUtility.RunInTransaction(userBatchActions);
        }

        /// <summary>
        /// Returns the shared static queue itself, not a copy, so callers can enqueue users into
        /// it.
        /// </summary>
        public ConcurrentQueue<User> GetExternalUsers()
        {
            return _usersAddedExternally;
        }

        /// <summary>
        /// Returns the static flag, which is true while AddAndSyncMany's transaction is running.
        /// </summary>
        public bool IsCurrentlySynchronizingUsers()
        {
            return _isInUserSync;
        }

        // The last post step in a successful or not successful user sync
        // changes requirement; remove users of which state ended up changed in the course of user sync;
        // for example, user that started in attribute inactive for a reason of the sync, and logged on in the middle 
        // of user sync; 
        private void DoPostUserSyncActions()
        {
            // A queued user is treated as a duplicate when more than one stored user has its
            // directory and user ID. For example, a user created at logon while the sync also
            // added the same account gives a count of 2, so the queued instance is collected.
            var usersWithDupIds =
                GetExternalUsers()
                    .Where(
                        user =>
                            GetAll(u => u.UserDirectory == user.UserDirectory && u.UserId == user.UserId).Count() > 1)
                    .ToList();

            if (usersWithDupIds.Any())
            {
                try
                {
                    // Goes through ExecuteDeleteMany, so the CanDelete checks, ownership transfer
                    // and license cleanup all apply.
                    this.ExecuteDeleteMany(usersWithDupIds);
                    foreach (var u in usersWithDupIds)
                    {
                        _userSyncLog.Info(() => string.Format(CultureInfo.InvariantCulture, "DoPostUserSyncActions(): Deleting user logged on in the middle of user synchronization; id={0}, uid={1}, dir={2}, name={3}", u.ID, u.UserId, u.UserDirectory, u.Name));
                    }
                }
                catch (Exception ex)
                {
                    // On failure each affected user is logged and the exception is rethrown, so
                    // the queue is left undrained.
                    foreach (var u in usersWithDupIds)
                    {
                        _userSyncLog.Error(() => string.Format(CultureInfo.InvariantCulture, "Could not delete user in user synchronization post step;  id={0}, uid={1}, dir={2}, name={3}, emsg={4}", u.ID, u.UserId, u.UserDirectory, u.Name, ex.Message));
                    }
                    throw;
                }
            }

            // Empties the shared queue. A failed TryDequeue is logged and the loop tries again
            // while items remain.
            while (GetExternalUsers().Count > 0)
            {
                User u;
                if (!GetExternalUsers().TryDequeue(out u))
                {
                    _userSyncLog.Error("Could not clear/dequeue the queue of logged on external users as part of post user synchronizations step");
                }
            }
        }

        /// <summary>
        /// Pops entries off userStack, so the caller's stack is emptied, or left partly consumed if
        /// an exception is thrown. New users are added in one AddMany call at the end. Existing
        /// users the caller may merge are handed to updateAction.
        /// </summary>
        public void AddAndSyncMany(Stack<KeyValuePair<UdcEntity, User>> userStack, Action<UdcEntity, User, string> updateAction)
        {
            try
            {
                TransactionUtility.RunInTransaction(() =>
                {
                    List<User> users = new List<User>();
                    // The flag is set inside the transaction, so IsCurrentlySynchronizingUsers
                    // reports true while the sync runs.
                    _isInUserSync = true;
                    while (userStack.Count > 0)
                    {
                        KeyValuePair<UdcEntity, User> userInfo = userStack.Pop();

                        // A single disallowed user throws, which rolls back the whole transaction,
                        // including users collected earlier.
                        if (_securityFilter.AllowAdd(userInfo.Value))
                        {
                            // ModifyUserName is called with the current real user's name before
                            // the existence checks.
                            userInfo.Value.ModifyUserName(UserContext.CurrentRealUser().UserName());
                            // Users not yet stored are only collected here. The existence check
                            // looks at stored data, not at the users collected so far.
                            if (!Repository.Exists<User>(x => x.UserId == userInfo.Value.UserId && x.UserDirectory == userInfo.Value.UserDirectory))
                            {
                                try
                                {
                                    users.Add(userInfo.Value);
                                }
                                catch
                                {
                                    throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_concurrent_add_failed);
                                }
                            }
                            else if (Repository.Exists<User>(x => x.UserId == userInfo.Value.UserId && x.UserDirectory == userInfo.Value.UserDirectory && (x.UserDirectoryConnectorName == null || x.UserDirectoryConnectorName == userInfo.Value.UserDirectoryConnectorName)))
                            {
                                // An existing user is merged when it has no connector name or the
                                // same connector as the incoming entry. updateAction receives the
                                // entity, the user and that connector name.
                                var logText = Format.AsInvariant($"User logon / creation detected during user directory sync; uid ={userInfo.Value.UserId}, nam ={userInfo.Value.Name}, dir ={userInfo.Value.UserDirectory}; user will be updated/ merged");
                                _userSyncLog.Info(logText); 

                                updateAction.Invoke(userInfo.Key, userInfo.Value, userInfo.Value.UserDirectoryConnectorName);
                            }
                            else
                            {
                                // The user exists but belongs to a different connector, so it is
                                // skipped with a warning.
                                _userSyncLog.Warn(() => string.Format(CultureInfo.InvariantCulture, "AddAndSyncMany(): Sync for the user (UserId={0},UserDirectory={1}) not done, Since it is synced by other userDirectoryConnector", userInfo.Value.UserId, userInfo.Value.UserDirectory));
                            }
                        }
                        else
                        {
                            throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                        }

                    }

                    // Adding all collected users in one call means PreAddMany validates them, and
                    // a failure rolls back the whole sync.
                    AddMany(users);
                });
                // Cleared after the transaction returns, so the post step runs with the flag off.
                _isInUserSync = false;
                DoPostUserSyncActions();

            }
            catch (PersistenceFailedException ex)
            {

                // Wraps PersistenceFailedException from the transaction or the post step in an
                // add-failed exception. Other exceptions propagate unchanged.
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_add_failed, ex);
            }
            finally
            {
                // Ensures the flag is cleared whatever the outcome.
                _isInUserSync = false;
            }
        }

        /// <summary>
        /// Returns true when no other active, delete-protected RootAdmin remains. For example, with
        /// protected admins A and B, making A deletable is allowed. If B was deactivated earlier in
        /// the same transaction, its pending copy is filtered out and this returns true.
        /// </summary>
        private bool IsLastDeleteProhibitedUser(User user)
        {
            // The stored query fetches the other active, protected users, and the RootAdmin role
            // is then filtered in memory.
            var users = GetAll(u => u.ID != user.ID && u.Inactive == false && u.DeleteProhibited).Where(u => u.Roles.Contains("RootAdmin"));
            if (TransactionUtility.IsInTransaction)
            {
                // Inside a transaction, pending state takes precedence. Users marked deleted, and
                // users whose pending copy is inactive or unprotected, no longer count.
                users = users.Where(u =>
                {
                    if (
                        TransactionUtility.GetItemState<User>(u.ID) ==
                        TransactionItemState.Deleted)
                    {
                        return false;
                    }

                    var foundItem = TransactionUtility.FindItem<User>(u.ID);
                    if (foundItem != null)
                    {
                        if (foundItem.Inactive || !foundItem.DeleteProhibited)
                        {
                            return false;
                        }
                    }
                    return true;
                });
            }
            // An empty remaining set means this user is the last one.
            return !users.Any();
        }
    }
}
