/*
 * Synchronizes users and groups from configured user directory connectors into the user
 * repository. A Work overload resolves valid connectors through the factory and passes them to
 * SaveUsers. Under elevated privileges, SaveUsers fetches each directory's entities, retrying
 * once, rewrites group links between them and flattens nested memberships, then StoreUsers
 * persists all directories in a single call. Each directory's database record moves through
 * ExternalFetch, DBStore and Idle, and every such change runs in a transaction that is repeated on
 * ConflictException. DecideSavingMethod picks, per directory, whether every user or only a list of
 * account names is fetched, and FlattenState holds the memo for the recursive flattening.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Repository.Core.Communication;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Users.Factories;
using Repository.Users.Support;
using System.Globalization;
using IUserDirectoryRepository = Repository.Domain.Repository.Common.IModelRepository<Repository.Domain.Model.UserDirectory>;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Garvovex.Sense.UserDirectoryConnector.Exceptions;

namespace Repository.Users
{
    /// <summary>
    /// The worker class that performs the user sync task.
    /// </summary>
    public class SyncUsersWorker : ISyncUsersWorker, IUserSyncEngineWorker
    {
        /// <summary>
        /// Resolved once by reflection and handed to the log manager, so the sync logger is tied to
        /// this class.
        /// </summary>
        private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// Above this many names the connector is asked for all entities and the filtering is done
        /// locally in FetchUdcEntities.
        /// </summary>
        private const int MAXIMUM_NUMBER_OF_ALLOWED_USERS_TO_FILTER_ON = 250;

        private readonly IUserDirectoryFactory _udFactory;
        private readonly ISyncUserRepository _userRepository;
        private readonly IModelRepository<UserDirectory> _userDirectoryRepository;
        private readonly IPrivileges _privileges;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IQSLog _userSyncLog;

        public SyncUsersWorker(
            IUserDirectoryFactory udFactory,
            ISyncUserRepository userRepository, IUserDirectoryRepository userDirectoryRepository,
            IPrivileges privileges, ITransactionUtility transactionUtility, IQSLogManager logManager)
        {
            _udFactory = udFactory;
            _userRepository = userRepository;
            _userDirectoryRepository = userDirectoryRepository;
            _privileges = privileges;
            _transactionUtility = transactionUtility;
            // Only stores the collaborators; the logger comes from the user-sync facility.
            _userSyncLog = logManager.GetLogger(Facility.UserSync, _declaringType);
        }

        /// <summary>
        /// Do a complete scan of the specified data source or [all data sources if the ID referes to a data source group],
        /// list the users from there and save them in the internal QV data model.
        /// </summary>
        /// <param name="userDirectoryIds">The id of the data source/group.</param>
        /// <exception cref="Exception">When some unanticipated exception occurred in the scan/store process.</exception>
        public void Work(params Guid[] userDirectoryIds)
        {
            // A null id array skips de-duplication and goes to the factory as is.
            if (userDirectoryIds != null)
            {
                var distinctIds = userDirectoryIds.Distinct().ToList();
                // For example, ids [A, A, B] give 3 > 2, so a warning is logged and [A, B] is used
                // from then on.
                if (userDirectoryIds.Count() > distinctIds.Count)
                {
                    _userSyncLog.WarnFormat("Duplicate udc id:s found in list: {0}", string.Concat(userDirectoryIds));
                    userDirectoryIds = distinctIds.ToArray();
                }
            }
            _userSyncLog.Info("Started syncing users");
            var okUdcs = _udFactory.GetValidUserDirectories(userDirectoryIds);
            // The empty filter makes DecideSavingMethod fall through to its per-directory
            // SyncOnlyLoggedInUsers check.
            SaveUsers(okUdcs, Array.Empty<string>());
            _userSyncLog.Info("Ended saving users in repository");
        }

        /// <summary>
        /// Syncs a single directory, limited to the given account names; with no names it behaves
        /// like a full sync of that directory.
        /// </summary>
        public void Work(Guid udcId, params string[] usersToFilterOn)
        {
            SaveUsers(_udFactory.GetValidUserDirectories(new[] {udcId}), usersToFilterOn);
        }

        /// <summary>
        /// Each connector's failure is caught inside the loop, so one broken directory does not
        /// stop the others. Only directories that reach newUsersPerUd are passed on to storage.
        /// </summary>
        private void SaveUsers(IDictionary<Guid, IUserDirectoryConnector> configuredUdcs, params string[] usersToFilterOn)
        {
            // With nothing operational, no database status is changed and StoreUsers is not
            // called.
            if (!configuredUdcs.Any())
            {
                _userSyncLog.Warn("Sync work started, but no operational udcs were available; ending job");
                return;
            }

            // Keyed by (upper-cased directory name, directory id), holding the entities to store
            // for each directory that was fetched successfully.
            var newUsersPerUd = new System.Collections.Concurrent.ConcurrentDictionary<Tuple<string, Guid>, IEnumerable<UdcEntity>>();

            // Computed before elevation, from the user directory records and the existing users in
            // the repository.
            var udToOldUsers = DecideSavingMethod(configuredUdcs, usersToFilterOn);

            // Elevation covers only the fetch loop; the status updates and StoreUsers below run
            // after the scope is disposed.
            using (_privileges.ElevatePrivileges())
            {
                configuredUdcs.ToList().ForEach(pair =>
                {
                    var udcId = pair.Key;
                    var udc = pair.Value;
                    var udcName = udc.UserDirectoryName;
                    // This normalized name is the key used for storage and for the old-user lookup
                    // in DecideSavingMethod.
                    var udName = udcName.Trim().ToUpperInvariant();
                    var udcFullName = UserSyncWorkerHelper.TryGetUdcName(udc, udName);
                    try
                    {
                        // Marks the fetch start in its own transaction before the connector is
                        // contacted, so the record shows ExternalFetch while the fetch runs.
                        UpdateDbUds(dbUd =>
                        {
                            dbUd.SyncStatus = SyncStatusEnum.ExternalFetch;
                            dbUd.SyncLastStarted = DateTime.UtcNow;
                        }, _userDirectoryRepository, _transactionUtility, udcId);

                        // Replaces the loop's connector with the factory's current one; if the id
                        // is gone, the throw lands in the catch below.
                        if (!_udFactory.TryGetValue(udcId, out udc))
                            throw new Exception(string.Format(CultureInfo.InvariantCulture,
                                "The UDC could not be found {0}", udcFullName));

                        _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture,
                            "Started syncing users from directory {0}",
                            udcFullName));
                        DebugLogSettingsOf(udcFullName, udc);
                        // udToOldUsers is keyed by the directory name as the connector reports it,
                        // so the lookup uses udcName rather than the trimmed, upper-cased udName.
                        var onlySyncOldUsers = udToOldUsers.ContainsKey(udcName);
                        // For a directory in the map, only these account names are fetched.
                        var onlyOldUsers = onlySyncOldUsers ? udToOldUsers[udcName].ToArray() : new string[] {};
                        // A directory limited to logged-in users that has no existing users yields
                        // an empty set without calling the connector at all; an empty set is still
                        // stored for it.
                        var udcEntities = onlySyncOldUsers && !onlyOldUsers.Any()
                            ? new Dictionary<string, UdcEntity>()
                            : RetrieveUdcEntities(udc, udName, onlyOldUsers, udcFullName);
                            

                        // Unify must run before Flatten, because flattening follows the MEMBER
                        // attributes that unify rewrites.
                        UnifyGroupMemberships(udcEntities, udName, udcFullName);
                        FlattenGroupMemberships(udcEntities, udName, udcFullName);

                        // A second connector with the same name and id is logged and its entities
                        // are dropped; the first one wins.
                        if (!newUsersPerUd.TryAdd(new Tuple<string, Guid>(udName, udcId), udcEntities.Values))
                        {
                            _userSyncLog.ErrorFormat("Duplicate UDC of {0} already stored! (original name {1})", udName, udc.UserDirectoryName);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure resets every configured directory to Idle, not only the one
                        // that failed, and leaves this directory out of newUsersPerUd.
                        UpdateDbUds(userdir => userdir.SyncStatus = SyncStatusEnum.Idle, _userDirectoryRepository,
                            _transactionUtility, configuredUdcs.Keys.ToArray());
                        _userSyncLog.Error("Exception when fetching data from " + udcFullName, e);
                    }
                });
            }
            // Only the ids of directories that were fetched successfully; these alone get DBStore
            // status and a new successful-end time.
            var newUserUdIds = newUsersPerUd.Keys.Where(udData => configuredUdcs.ContainsKey(udData.Item2)).Select(udData => udData.Item2).ToArray();

            UpdateDbUds(ud => ud.SyncStatus = SyncStatusEnum.DBStore, _userDirectoryRepository, _transactionUtility,
                newUserUdIds);
            // The filter is passed through so the repository knows the sync covered only those
            // names.
            _userRepository.StoreUsers(newUsersPerUd, usersToFilterOn);
            // Captured once, so every successful directory records the same end time.
            var now = DateTime.UtcNow;
            // All configured directories end Idle, including the ones that failed, which keep
            // their previous SyncLastSuccessfulEnded.
            UpdateDbUds(ud =>
            {
                ud.SyncStatus = SyncStatusEnum.Idle;
                if (newUserUdIds.Contains(ud.ID)) ud.SyncLastSuccessfulEnded = now;
            }, _userDirectoryRepository, _transactionUtility, configuredUdcs.Keys.ToArray());
        }

        /// <summary>
        /// Returns a map from the directory name as the connector reports it to the account names
        /// to fetch; a directory missing from the map gets a full sync.
        /// </summary>
        private IDictionary<string, IEnumerable<string>> DecideSavingMethod(IDictionary<Guid, IUserDirectoryConnector> configuredUdcs, string[] usersToFilterOn)
        {
            var udsOnlySyncLoggedInUsers = _userDirectoryRepository.GetAll(ud => configuredUdcs.Keys.Contains(ud.ID) && ud.SyncOnlyLoggedInUsers).ToList();
            IDictionary<string, IEnumerable<string>> udcToOldUsers;
            // An explicit filter comes only from the single-directory Work overload, so the first
            // connector is the one it targets.
            if (usersToFilterOn != null && usersToFilterOn.Length > 0)
            {
                udcToOldUsers = new Dictionary<string, IEnumerable<string>> {{ Enumerable.First(configuredUdcs.Values).UserDirectoryName, usersToFilterOn }};
            }
            else if (udsOnlySyncLoggedInUsers.Any())
            {
                var udcsOnlySyncLoggedInUsers = udsOnlySyncLoggedInUsers.Select(dbUd => configuredUdcs[dbUd.ID].UserDirectoryName).ToArray();
                // The repository is queried with normalized names, while the result map below is
                // keyed by the raw connector names that SaveUsers looks up.
                var udToAllOldUsers = _userRepository.GetOldQrsUsers(udcsOnlySyncLoggedInUsers.Select(udc => udc.Trim().ToUpperInvariant()).ToArray());

                udcToOldUsers = new Dictionary<string, IEnumerable<string>>();
                foreach (var udc in udcsOnlySyncLoggedInUsers)
                {
                    var udName = udc.Trim().ToUpperInvariant();
                    // A directory with no existing users gets an empty list, which SaveUsers takes
                    // as "fetch nothing".
                    udcToOldUsers.Add(udc, udToAllOldUsers.ContainsKey(udName) ? udToAllOldUsers[udName].Keys : new List<string>());
                }
            }
            else
            {
                udcToOldUsers = new Dictionary<string, IEnumerable<string>>();
            }

            return udcToOldUsers;
        }

        /// <summary>
        /// Tries the fetch twice. A ThreadAbortException on the first attempt is rethrown without a
        /// retry, and a second failure becomes a UserSyncException that SaveUsers catches per
        /// directory.
        /// </summary>
        private IDictionary<string, UdcEntity> RetrieveUdcEntities(IUserDirectoryConnector udc, string ud, string[] onlyOldUsers, string udcFullName)
        {
            IDictionary<string, UdcEntity> entities;
            try
            {
                entities = FetchUdcEntities(udc, ud, onlyOldUsers);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                _userSyncLog.Error("Failed to fetch users from " + udcFullName, e);
                _userSyncLog.Info("Retrying fetch from " + udcFullName);
                try
                {
                    entities = FetchUdcEntities(udc, ud, onlyOldUsers);
                }
                catch (Exception e2)
                {
                    var msg = "Couldn't retrieve users from directory: " + udcFullName;
                    _userSyncLog.Warn(msg, e2);
                    throw new UserSyncException(msg, e2);
                }
            }
            // Formatted invariantly so the count does not depend on the thread culture.
            var nEntities = Format.AsInvariant($"{entities.Count} entities");
            _userSyncLog.InfoFormat("Retrieved {0} from directory {1}", nEntities, udcFullName);

            return entities;
        }

        /// <summary>
        /// Settings are listed only when debug logging is on; values flagged Secret are printed as
        /// a placeholder.
        /// </summary>
        private void DebugLogSettingsOf(string udcFullName, IUserDirectoryConnector udc)
        {
            if (_userSyncLog.IsDebugEnabled)
            {
                _userSyncLog.DebugFormat("Settings for UDC {0}:", udcFullName);
                foreach (var setting in udc.GetConfiguration())
                    _userSyncLog.DebugFormat("--- Setting <{0}> = {1}", setting.IdName, setting.Secret ? "<encrypted>" : setting.Value);
                _userSyncLog.Debug("---");
            }
        }
        
        /// <summary>
        /// Loads, mutates and saves each listed directory in a single transaction. With no ids the
        /// transaction runs and touches nothing.
        /// </summary>
        private void UpdateDbUds(Action<UserDirectory> updateAction,
            IModelRepository<UserDirectory> userDirectoryRepository, ITransactionUtility transactionUtility, params Guid[] udIds)
        {
            MakeTransaction(
                () =>
                {
                    foreach (var udId in udIds.Select(udId => userDirectoryRepository.Get(udId)))
                    {
                        // ModifiedDate is set before updateAction, so an action that sets it would
                        // win.
                        udId.ModifiedDate = DateTime.MaxValue;
                        updateAction(udId);
                        userDirectoryRepository.Update(udId);
                    }
                }, transactionUtility);
        }

        /// <summary>
        /// Loops until the transaction finishes without a ConflictException. Other exceptions
        /// propagate at once, and a conflict that never clears keeps the loop running.
        /// </summary>
        private void MakeTransaction(Action transaction, ITransactionUtility transactionUtility, string op = null)
        {
            op = op ?? "database operation";
            _userSyncLog.Debug(()=> string.Format(CultureInfo.InvariantCulture, "About to perform {0}", op));
            while (true)
            {
                try
                {
                    transactionUtility.RunInTransaction(transaction);
                    _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, "Finished {0}", op));
                    break;
                }
                catch (ConflictException e)
                {
                    _userSyncLog.Warn("Conflict when trying to do "+op+"; retrying...", e);
                }
            }
        }

        /// <summary>
        /// Raises UserSyncException when the connector is not operational; otherwise it returns the
        /// entities keyed by ExternalId.
        /// </summary>
        private IDictionary<string, UdcEntity> FetchUdcEntities(IUserDirectoryConnector udc, string ud, params string[] usersToFilterOn)
        {
            IDictionary<String, UdcEntity> newUdcEntities = new Dictionary<string, UdcEntity>();
            var udcName = UserSyncWorkerHelper.TryGetUdcName(udc, ud);

            if (!udc.IsOperational)
            {
                _userSyncLog.WarnFormat("Didn't sync users for {0} because status was not 'Operational'", udcName);
                throw new UserSyncException("User Directory " + udcName + " was not operational");
            }

            // With 300 names, null is passed and the connector returns everything. With 3 names
            // the list itself is passed, and the same names are also checked locally below.
            var rawEntities = udc.SyncUsers(usersToFilterOn.Length > MAXIMUM_NUMBER_OF_ALLOWED_USERS_TO_FILTER_ON ? null : usersToFilterOn);
            var lookLikeTheseUsers = UserSyncWorkerHelper.MakeHash(usersToFilterOn);

            foreach (var udEntity in rawEntities)
            {
                var userDirectoryKey = udEntity.ExternalId;
                // The first entity seen for an ExternalId is kept; later duplicates are logged and
                // skipped.
                if (newUdcEntities.ContainsKey(userDirectoryKey))
                    _userSyncLog.WarnFormat("Duplicate entity with userId '{0}' found in UDC {1}; not saving this one", userDirectoryKey, udcName);
                else if (lookLikeTheseUsers != null && !lookLikeTheseUsers.Contains(udEntity.Account) && udEntity.IsUser)
                    _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, 
                        "User {0} from user directory {1} was not part of the user(s) to filter on; ignored", 
                        userDirectoryKey, udcName));
                else
                    newUdcEntities.Add(userDirectoryKey, udEntity);
            }
            return newUdcEntities;
        }

        /// <summary>
        /// Runs execOnValue on the entity with the given id. For a null or unknown id it logs at
        /// debug level and returns default(T), which is null for the reference results used here.
        /// </summary>
        private T TryIfKeyExists<T>(IDictionary<string, UdcEntity> udcEntities, string ud, string entityKeyId, Func<UdcEntity, T> execOnValue)
        {
            if (entityKeyId != null && udcEntities.ContainsKey(entityKeyId))
                return execOnValue(udcEntities[entityKeyId]);

            _userSyncLog.Debug(()=> string.Format(CultureInfo.InvariantCulture, 
                "Referred entity {0} not found among the imported entities of UserDirectory {1}", entityKeyId, ud));
            return default(T);
        }

        #region unify group memberships
        /// <summary>
        /// Given a set of udcEntities.
        ///
        /// For any parent group - child group relation, unify the data so that both entites reference each other's name instead of just id.
        /// This is to reduce number of queries to the UDC during flatten phase.
        /// </summary>
        /// <param name="udcEntities">A set of user directories read from a user directory</param>
        /// <param name="ud">An identifier used for logging</param>
        /// <param name="udcFullName">The udc name that will be part of security rule usage</param>
        private void UnifyGroupMemberships(IDictionary<string, UdcEntity> udcEntities, string ud, string udcFullName)
        {
            // Rewrites links only among entities fetched in this run; references to ids outside
            // the set are logged and left alone.
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // Iterate over each user directory read from user directory
            foreach (var udcEntityKeyPair in udcEntities)
            {
                // Get currently iterated user attribute
                var udcEntity = udcEntityKeyPair.Value;

                // Check if user directory have group membership
                foreach (var ga in UserSyncWorkerHelper.AttrsOf(udcEntity, AttributeType.ISMEMBEROF))
                {
                    // Will update
                    var udcEntityId = udcEntity.ExternalId;

                    // Update group name relation
                    var udcEntityFullName = udcEntity.FullName;
                    // On the referenced entity, puts in a MEMBER attribute carrying this entity's
                    // id and full name; the return value is unused.
                    TryIfKeyExists(udcEntities, ud, ga.Id,
                        member =>
                            // replace existing key with name
                            member.Attributes.Replace(new UdcAttribute(AttributeType.MEMBER, udcEntityId,
                                udcEntityFullName)));
                }

                // Check if user directory have member
                foreach (var ma in UserSyncWorkerHelper.AttrsOf(udcEntity, AttributeType.MEMBER))
                {
                    // Will update
                    var groupId = ma.Id;
                    // Captured outside the lambda so the replacement lands on this entity's
                    // attributes, not the looked-up group's.
                    var attributes = udcEntity.Attributes;

                    // Update member name relation
                    TryIfKeyExists(udcEntities, ud, groupId,
                        group =>
                            
                        // replace existing key with name
                            attributes.Replace(new UdcAttribute(AttributeType.MEMBER, groupId, group.FullName))
                    );
                }
            }
            stopWatch.Stop();
            var ts = stopWatch.Elapsed;
            _userSyncLog.DebugFormat("Time measured for UnifyGroups: {0}", ts);
            _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, 
                "Unified group membership structure for user directory {0}", udcFullName));
        }
        #endregion

        #region flatten all groups in each userdirectory
        /// <summary>
        /// For each entity (user or group) discovered in the particular user directory, recursively upwards flatten
        /// the group membership structure.
        /// </summary>
        /// <param name="udcEntities">The set of entities that were read from the user directory</param>
        /// <param name="ud">An identifier used for logging</param>
        /// <param name="udcFullName">The udc name that will be part of security rule usage</param>
        private void FlattenGroupMemberships(IDictionary<string, UdcEntity> udcEntities, string ud, string udcFullName)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // One state for the whole directory, so each entity's ancestors are resolved once and
            // reused through ResolvedEntityIds.
            var state = new FlattenState(udcEntities);
            foreach (var userDirectoryKeyPair in udcEntities)
            {
                // Flatten group and direct memberships, from top to bottom; recursively
                FlattenAbove(userDirectoryKeyPair.Value, ud, state);
            }

            stopWatch.Stop();
            var ts = stopWatch.Elapsed;
            _userSyncLog.DebugFormat("Time measured for FlattenGroups: {0}", ts);
            _userSyncLog.Debug(
                () => string.Format(CultureInfo.InvariantCulture, 
                "Flattened group memberships of all users in directory {0}", 
                udcFullName));
        }

        /// <summary>
        /// Memoized depth-first walk up MEMBER links: each entity unions in the MEMBER attributes
        /// of every group above it and returns its own MEMBER set. Example: user U in G1, G1 in G2;
        /// flattening G1 adds G2's parents to G1, then U unions G1's set, so U ends with both G1
        /// and G2.
        /// </summary>
        private IEnumerable<UdcAttribute> FlattenAbove(UdcEntity entity, string ud, FlattenState currentState)
        {
            var userDirectoryKey = entity.ExternalId;
            // Get flattened states
            var resolvedEntityIds = currentState.ResolvedEntityIds;
            var udcEntities = currentState.UDCEntities;
            var recursivelyPassedEntityIds = currentState.RecursivelyPassedEntityIds;
            
            // Already flattened, so the stored set is returned without walking up again.
            if (resolvedEntityIds.Contains(userDirectoryKey))
            {
                // We know that everything above user directory has been resolved
                return UserSyncWorkerHelper.AttrsOf(entity, AttributeType.MEMBER);
            }

            // The key is on the current path, so this group leads back to itself; it returns its
            // current attributes without descending.
            if (recursivelyPassedEntityIds.Contains(userDirectoryKey))
            {
                // Hmm, we have actually found a recursive hierarchy upwards.
                // Log and continue, but don't flatten further just to prevent 'Method too long' errors (and a lot of recursive loops).
                // Eventually there is an entity 'above' us for which .Contains will return false and we'll flatten properly from there.
                _userSyncLog.WarnFormat(
                    "Recursive group hierarchy discovered at {0} in {1}; breaking the chain here", 
                    userDirectoryKey, ud);
            }
            else
            {
                // Moving to group unvisited group, mark path
                recursivelyPassedEntityIds.Add(userDirectoryKey);
                // TryIfKeyExists yields null for groups not fetched in this run, such as groups
                // outside this directory, and these are skipped below.
                foreach (var ga in UserSyncWorkerHelper.AttrsOf(entity, AttributeType.MEMBER))
                {
                    // aggregated membership set of upper directory and current directory
                    var groupAttribute = TryIfKeyExists(udcEntities, ud, ga.Id,
                        group => FlattenAbove(group, ud, currentState));

                    // union current and upper directory membership set
                    if (groupAttribute != null)
                        entity.Attributes.UnionWith(groupAttribute);
                }
            }

            // Free up path memory
            recursivelyPassedEntityIds.Remove(userDirectoryKey);
            // Marked resolved even after a cycle break, so later callers reuse whatever set it has
            // now.
            resolvedEntityIds.Add(userDirectoryKey);
            return UserSyncWorkerHelper.AttrsOf(entity, AttributeType.MEMBER);
        }
        #endregion
    }

    /// <summary>
    /// Per-directory memo for FlattenAbove: the entity lookup, the ids already flattened, and the
    /// ids on the current recursion path.
    /// </summary>
    internal class FlattenState
    {
        private readonly IDictionary<string, UdcEntity> _udcEntities;
        private readonly HashSet<string> _resolvedEntityIds;
        private readonly HashSet<string> _recursivelyPassedEntityIds; 

        public FlattenState(IDictionary<string, UdcEntity> udcEntities)
        {
            // A null map fails here rather than during the walk.
            if (udcEntities == null)
                throw new ArgumentNullException("udcEntities");
            _udcEntities = udcEntities;
            _resolvedEntityIds = new HashSet<string>();
            _recursivelyPassedEntityIds = new HashSet<string>();
        }

        public HashSet<string> RecursivelyPassedEntityIds { get { return _recursivelyPassedEntityIds; } }

        public HashSet<string> ResolvedEntityIds { get { return _resolvedEntityIds; } }

        public IDictionary<string, UdcEntity> UDCEntities { get { return _udcEntities; } }
    }

    /// <summary>
    /// Static extension methods to convert exceptions to backend exceptions.
    /// </summary>
    public static class UdcExceptionExtensions
    {
        /// <summary>
        /// Keeps the connector exception's status code, localized text with arguments, and inner
        /// exception; the outer connector exception itself is not kept as the cause.
        /// </summary>
        public static Garvovex.Sense.Common.Exceptions.BackendException ConvertToBackendException(this UdcException ex)
        {
            return Garvovex.Sense.Common.Exceptions.BackendException.Status(ex.StatusCode,
                new Garvovex.Sense.Common.LocalizedResource(ex.LocalizedResource.LocalizedText, ex.LocalizedResource.Args),
                ex.InnerException);
        }
    }
}
