/*
 * Writes directory-connector users into the user repository. StoreUsers loads the stored users,
 * grouped by directory and keyed by user id. For each directory, AddOrUpdateUsers updates the
 * stored users that the connector reports and removes them from that directory's dictionary; new
 * users are queued on _users and handed to AddAndSyncMany. What remains in the dictionary was not
 * reported and is then flagged RemovedExternally. That order matters, because flagging before
 * pruning would mark every stored user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.ExtendedFramework.Collections;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Core.Exceptions;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Core.Validation;

namespace Repository.Users.Support
{
    public class SyncUserRepository : ISyncUserRepository
    {
        /// <summary>
        /// Shared empty dictionary used for directories that have no stored users, so the loop
        /// needs no null checks.
        /// </summary>
        private static readonly IDictionary<string, User> _mt = new ReadOnlyDictionary<string, User>();
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IQSLog _userSyncLog;

        private readonly IUserRepository _userRepository;

        /// <summary>
        /// Holds entity/user pairs queued for insertion; it is an instance field, so it persists
        /// across calls on the same object.
        /// </summary>
        private readonly Stack<KeyValuePair<UdcEntity, User>> _users;


        public SyncUserRepository(IQSLogManager logManager, IModelRepository<User> userModelRepository)
        {
            _userSyncLog = logManager.GetLogger(Facility.UserSync, _declaringType);
            _users = new Stack<KeyValuePair<UdcEntity, User>>(50000);
            // An `as` cast yields null for repositories that do not implement IUserRepository, so
            // construction fails immediately instead of on first use.
            _userRepository = userModelRepository as IUserRepository;
            if (_userRepository == null)
                throw new InvalidCastException("Cannot cast 'IModelRepository<User>' to 'IUserRepository'.");
        }

        public IDictionary<string, IDictionary<string, User>> GetOldQrsUsers(ICollection<string> onlyGetUdNames)
        {
            try
            {
                // A user matches by connector name, or, when that is empty, by its UserDirectory;
                // e.g. a user with no connector name and directory "CORP" is included when the
                // list holds "CORP".
                var allUsersInRepo = _userRepository.GetAll(usr => onlyGetUdNames.Contains(usr.UserDirectoryConnectorName)
                                                                   || (string.IsNullOrEmpty(usr.UserDirectoryConnectorName) && onlyGetUdNames.Contains(usr.UserDirectory)));
                IDictionary<string, IDictionary<string, User>> oldQrsUsers = new Dictionary<string, IDictionary<string, User>>();
                foreach (var user in allUsersInRepo)
                {
                    // Grouping uses the same fallback as the filter, so every fetched user lands
                    // under a name from the requested list.
                    var userDirectory = string.IsNullOrEmpty(user.UserDirectoryConnectorName) ? user.UserDirectory : user.UserDirectoryConnectorName;
                    var name = user.Name;
                    if (!oldQrsUsers.ContainsKey(userDirectory))
                        oldQrsUsers.Add(userDirectory, new Dictionary<string, User>());
                    var usersInDirectory = oldQrsUsers[userDirectory];
                    var uid = user.UserId; 
                    // Keys use the default case-sensitive string comparison; the first user with a
                    // given uid wins and later ones are skipped with a warning.
                    if (usersInDirectory.ContainsKey(uid))
                    {
                        _userSyncLog.Warn(() => string.Format(CultureInfo.InvariantCulture, "Duplicate user found in database: uid={0}, dir={1}, name={2}; this user will not be added", uid, userDirectory, name));
                        continue;
                    }
                    usersInDirectory.Add(uid, user);
                }

                _userSyncLog.Debug("Got old users from repository");

                return oldQrsUsers;
            }
            catch (Exception e)
            {
                _userSyncLog.Error("Error when getting old users from QRS during user synchronization", e);
                // Any failure returns null, which StoreUsers treats as fatal.
                return null;
            }
        }

        public void StoreUsers(IDictionary<Tuple<string, Guid>, IEnumerable<UdcEntity>> newUsersPerUd, string[] usersToFilterOn)
        {
            var udNames = newUsersPerUd.Keys;
            // Only Item1, the directory name, of each key is used for lookups.
            var oldQrsUsersPerUd = GetOldQrsUsers(UserSyncWorkerHelper.ToList(udNames.Select(udData => udData.Item1)));
            var usersToFilterOnSet = UserSyncWorkerHelper.MakeHash(usersToFilterOn);
            // Checked after the filter set is built; a null result aborts the whole store with a
            // UserSyncException.
            if (oldQrsUsersPerUd == null)
            {
                _userSyncLog.Fatal("The dictionary with the old users was <null>");
                throw new UserSyncException("The dictionary with the old users was <null>");
            }

            foreach (var ud in udNames)
            {
                var entities = UserSyncWorkerHelper.ToList(newUsersPerUd[ud]);
                // Only user entities are synced; the remainder are counted as groups in the log,
                // e.g. 120 entities with 100 users logs "100 users and 20 groups".
                var userEntities = UserSyncWorkerHelper.ToList(entities.Where(entity => entity.IsUser));

                var udKey = ud.Item1;
                var oldQrsUsers = oldQrsUsersPerUd.ContainsKey(udKey) ? oldQrsUsersPerUd[udKey] : _mt;
                // With a non-empty filter, only stored users whose uid is listed are considered,
                // so others are neither updated here nor flagged removed. The copy made by
                // ToDictionary also means later removals leave the cached per-directory dictionary
                // untouched.
                if (usersToFilterOnSet != null)
                    oldQrsUsers = oldQrsUsers.Where(oldDbUser => usersToFilterOnSet.Contains(oldDbUser.Key)).ToDictionary(oldDbUser => oldDbUser.Key, oldDbUser => oldDbUser.Value);

                // Must run before UsersRemovedExternally, because it removes matched users from
                // oldQrsUsers.
                AddOrUpdateUsers(udKey, oldQrsUsers, userEntities);
                UsersRemovedExternally(oldQrsUsers.Values);

                var userCount = userEntities.Count();
                _userSyncLog.Info(() => string.Format(CultureInfo.InvariantCulture, "Database done with {0} users and {1} groups in user directory {2}", userCount, entities.Count() - userCount, ud));
            }
        }

        private void UsersRemovedExternally(IEnumerable<User> users)
        {
            //Do not remove users that we don't want to remove (allowed to be changed bys syncuser task max +x users filter on)
            foreach (var userToDelete in users)
            {
                // Service accounts are never flagged as removed.
                if (!userToDelete.IsServiceAccount())
                {
                    // A delete-prohibited user holding the "RootAdmin" role is only warned about
                    // and stays active.
                    if (userToDelete.DeleteProhibited && userToDelete.Roles.Contains("RootAdmin"))
                    {
                        _userSyncLog.Warn(() => string.Format(CultureInfo.InvariantCulture, "The RootAdmin user {0} in user directory {1} was removed externally " + "but is not allowed to be inactivated since it is marked as delete prohibited",
                            userToDelete.UserId, userToDelete.UserDirectory));
                    }
                    else
                    {
                        userToDelete.RemovedExternally = true;
                        _userRepository.Update(userToDelete);
                    }
                }
            }
        }

        public void UpdateUserIfNeeded(UdcEntity entity, User u, string udName)
        {
            // Only writes when name, connector name, removed flag or attributes differ, which
            // avoids a repository update for unchanged users.
            if (HasUserChange(udName, entity, u))
            {
                _userSyncLog.Info(() => string.Format(CultureInfo.InvariantCulture, "UpdateUserIfNeeded: User has changes that will be applied: onam={0}, nnam={1}; user credential(s) will be updated", u.Name, entity.FullName));
                u.Name = entity.FullName;
                u.UserDirectoryConnectorName = udName;
                // Attributes are replaced wholesale with the connector's non-blank ones; a null
                // list is created first so Clear and AddRange work.
                if (u.Attributes == null)
                    u.Attributes = new List<UserAttribute>();
                u.Attributes.Clear();
                u.Attributes.AddRange(AttrExternToDb(entity));
                // Clearing the flag reactivates a user who reappears at the connector after being
                // flagged removed.
                u.RemovedExternally = false;
                SyncUpdateRepositoryUser(u);
                return;
            }
            _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, "UpdateUserIfNeeded: User with oid={0}, name={1}, dir={2} doesn't need to be updated. User credentials are equal",
                u.UserId, u.Name, u.UserDirectory));
        }

        private void AddOrUpdateUsers(string ud, IDictionary<string, User> oldQrsUsers, IEnumerable<UdcEntity> udcUsers)
        {
            // The same handler is also passed to AddAndSyncMany, so existing users found there are
            // updated the same way.
            Action<UdcEntity, User, string> handleExistingUser = UpdateUserIfNeeded;

            foreach (var entity in udcUsers)
            {
                var account = entity.Account;
                // Matching is on the raw Account against stored uid keys.
                if (oldQrsUsers.ContainsKey(account))
                {
                    var user = oldQrsUsers[account];
                    if (!user.IsServiceAccount())
                        handleExistingUser(entity, user, ud);

                    // Matched entries, service accounts included, are removed so only unreported
                    // users are left for UsersRemovedExternally.
                    oldQrsUsers.Remove(entity.Account);
                }
                else
                {
                    // Directory names are trimmed and upper-cased; e.g. " corp " becomes "CORP".
                    // The entity's own directory takes precedence over ud.
                    var newUser = new User
                    {
                        UserDirectory = entity.UserDirectory != null ? entity.UserDirectory.Trim().ToUpperInvariant() : ud.Trim().ToUpperInvariant(),
                        UserId = account,
                        Name = entity.FullName,
                        RemovedExternally = false,
                        Attributes = AttrExternToDb(entity),
                        UserDirectoryConnectorName = ud.Trim().ToUpperInvariant()
                    };

                    if (!newUser.IsServiceAccount())
                    {
                        newUser.Identify();
                        // The uid is stored trimmed and lower-cased, e.g. " JDoe " becomes "jdoe".
                        newUser.UserId = newUser.UserId.Trim().ToLowerInvariant();

                        // A "NONE" directory throws, which leaves the loop before AddAndSyncMany
                        // runs for this directory.
                        if (newUser.UserDirectory == "NONE")
                        {
                            throw new ValidationFailedException(new BrokenRule(newUser, "UserDirectory", () => Localization.QRS.repository_core_repository_userrepository_add_userdirectory_invalid));
                        }

                        _users.Push(new KeyValuePair<UdcEntity, User>(entity, newUser));
                    }
                }
            }

            // All queued new users are handed over in a single call.
            _userRepository.AddAndSyncMany(_users, handleExistingUser);
        }

        private static bool HasUserChange(string udName, UdcEntity udcEntity, User oldQrsUser)
        {
            // Null stored attributes are compared as an empty list, so a user with none matches a
            // connector entity with no attributes.
            return udcEntity.FullName != oldQrsUser.Name ||
                   oldQrsUser.UserDirectoryConnectorName != udName ||
                   oldQrsUser.RemovedExternally ||
                   !UserSyncWorkerHelper.AreEqual(udcEntity.Attributes, oldQrsUser.Attributes ?? new List<UserAttribute>());
        }
        

        private void SyncUpdateRepositoryUser(User user)
        {
            HandleValidation(dummy => _userRepository.Update(dummy), user);
        }

        /// <summary>
        /// Only validation failures are caught and logged as warnings; any other exception reaches
        /// the caller. Identify runs before the action on every call.
        /// </summary>
        private void HandleValidation(Action<User> userAction, User user)
        {
            try
            {
                _userRepository.Identify(user);
                userAction(user);
            }
            catch (ValidationFailedException vfe)
            {
                _userSyncLog.Warn(() => string.Format(CultureInfo.InvariantCulture, "Update of user with uid={0}, dir={1}, name={2} failed. Broken rules: {3}", user.UserId, user.UserDirectory, user.Name, vfe.Message));
            }
        }

        /// <summary>
        /// Attributes whose FullName is null or whitespace are skipped; each kept one stores the
        /// connector attribute Id as its ExternalId.
        /// </summary>
        private List<UserAttribute> AttrExternToDb(UdcEntity udcEntity)
        {
            var attrs = new List<UserAttribute>();
            foreach (var attribute in udcEntity.Attributes)
            {
                var attrVal = attribute.FullName;
                if (string.IsNullOrWhiteSpace(attrVal))
                {
                    _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, "Ignored attribute <{0}> for user {1} ({2})", attrVal, udcEntity.Account, udcEntity.FullName));
                    continue;
                }

                attrs.Add(new UserAttribute {AttributeType = attribute.Type, AttributeValue = attrVal, ExternalId = attribute.Id});
            }

            return attrs;
        }
    }
}
