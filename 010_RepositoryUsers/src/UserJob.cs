/*
 * Describes one queued user synchronization job. It is a full import for some directories, an
 * import of selected users for one directory named by UdcName, or a delete of directories. Jobs
 * are built only through the three static factories. Merge folds a later job into this one, either
 * widening its sets or turning it into the other job's type. GetOperationText, also used by
 * ToString, renders the job for messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Users
{
    public class UserJob
    {
        public SyncJobType  Type        { get; private set; }
        public string       UdcName     { get; private set; }
        public HashSet<Guid> UdcIds     { get; private set; }
        public HashSet<string> UserIds  { get; private set; }

        public ICallContext CallContext { get; private set; }

        public string GetOperationText()
        {
            switch (Type)
            {
                case SyncJobType.ImportSingle:
                    // No user ids means all users; one id is shown as is, several as a count, so
                    // three ids give "3 users".
                    var singleUserId = "every user";
                    var userIdCount = UserIds?.Count ?? 0;
                    if (userIdCount == 1)
                    {
                        singleUserId = UserIds.First();
                    }
                    else if (userIdCount > 1)
                    {
                        singleUserId = Format.AsInvariant($"{userIdCount} users");
                    }
                    return $"synchronizing {singleUserId} for {UdcName} ({UdcIds.FirstOrDefault()})";

                case SyncJobType.Import:
                    return $"synchronizing all users for {string.Join(", ", UdcIds)}";

                case SyncJobType.Delete:
                    return $"deleting all users for {string.Join(", ", UdcIds)}";
                default:
                    throw new InvalidEnumArgumentException("Invalid enum value " + Type);
            }
        }

        private UserJob(SyncJobType type, string udcName, Guid[] udcIds, string[] userIds, ICallContext callContext)
        {
            Type        = type;
            // Uppercased invariantly, the same way SafeUserDirectoryConnector returns directory
            // names.
            UdcName     = udcName?.ToUpper(CultureInfo.InvariantCulture);
            UdcIds      = SafeHashSet(udcIds);
            UserIds     = SafeHashSet(userIds);
            CallContext = callContext;
        }

        /// <summary>
        /// Null becomes an empty set, so the UnionWith calls in Merge never get a null set;
        /// duplicate entries collapse.
        /// </summary>
        private HashSet<T> SafeHashSet<T>(T[] array)
        {
            return array != null ? new HashSet<T>(array) : new HashSet<T>();
        }
        
        #region Static Constructors

        public static UserJob DeleteJob(Guid udcId, ICallContext callContext)
        {
            return new UserJob(SyncJobType.Delete, null, new[] { udcId }, null, callContext);
        }

        public static UserJob ImportSome(string udcName, params string[] usersToFilterOn)
        {
            return new UserJob(SyncJobType.ImportSingle, udcName, null, usersToFilterOn, null);
        }

        public static UserJob ImportAll(Guid[] udcIds)
        {
            return new UserJob(SyncJobType.Import, null, udcIds, null, null);
        }
        
        #endregion

        /// <summary>
        /// Rules by current type: Import drops an incoming ImportSingle, unions ids from an Import,
        /// and for a Delete unions ids and then becomes a Delete. Delete unions ids from another
        /// Delete and ignores the other types. ImportSingle unions user ids from another
        /// ImportSingle and is replaced by anything else. For example, Import{A} merged with
        /// Delete{B} becomes Delete{A,B}.
        /// </summary>
        public void Merge(UserJob mergeJob)
        {
            switch (Type)
            {
                case SyncJobType.Import:

                    switch (mergeJob.Type)
                    {
                        case SyncJobType.ImportSingle:
                            break;

                        default:
                            AddUdcIdsFrom(mergeJob);

                            if (mergeJob.Type == SyncJobType.Delete)
                            {
                                ReplaceWith(mergeJob);
                            }
                            break;
                    }
                    break;

                case SyncJobType.Delete:

                    switch (mergeJob.Type)
                    {
                        case SyncJobType.Delete:
                            AddUdcIdsFrom(mergeJob);
                            break;
                    }
                    break;

                case SyncJobType.ImportSingle:

                    switch (mergeJob.Type)
                    {
                        case SyncJobType.ImportSingle:
                            AddFilterUserIdsFrom(mergeJob);
                            break;

                        default:
                            ReplaceWith(mergeJob);
                            break;
                    }
                    break;

                default:
                    throw new InvalidEnumArgumentException("Invalid enum value " + Type);
            }
        }

        /// <summary>
        /// Takes the other job's type and user ids and keeps the union of both id sets. It keeps
        /// the current call context when the other job has none, and UdcName is not changed.
        /// </summary>
        private void ReplaceWith(UserJob mergeJob)
        {
            Type = mergeJob.Type;
            UserIds = mergeJob.UserIds;
            AddUdcIdsFrom(mergeJob);
            CallContext = mergeJob.CallContext ?? CallContext;
        }

        private void AddUdcIdsFrom(UserJob mergeJob)
        {
            UdcIds.UnionWith(mergeJob.UdcIds);
        }
        
        private void AddFilterUserIdsFrom(UserJob mergeJob)
        {
            UserIds.UnionWith(mergeJob.UserIds);
        }

        public override string ToString()
        {
            return GetOperationText();
        }
    }
}
