/*
 * Removes user directories by id together with the users that belong to them. Work drops duplicate
 * ids, loads the matching directories and hands each one to TryDeleteUserDirectoryWithUsers in its
 * own transaction. Inside the transaction the directory record is deleted first;
 * GetValidUsersToDelete then selects the users, and one DeleteMany call removes them. Failures are
 * logged per directory and not rethrown, so one failing directory does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Users
{
    /// <summary>
    ///     Responsible for deleting every user that belongs to a specific USER DIRECTORY.
    ///     The users that are not objected to deletion will stay forever.
    /// </summary>
    public class UserDeleteWorker : IUserDeleteWorker, IUserSyncEngineWorker
    {
        private readonly IModelRepository<UserDirectory> _udRepository;
        private readonly IUserRepository _userRepository;
        private readonly IQSLog _userManLog;
        private readonly ITransactionUtility _transactionUtility;

        public UserDeleteWorker(IModelRepository<UserDirectory> udRepository, IUserRepository userRepository, IQSLogManager logManager, ITransactionUtility transactionUtility)
        {
            _udRepository = udRepository;
            _userRepository = userRepository;
            _userManLog = logManager.GetLogger(Facility.UserMan, _declaringType);
            _transactionUtility = transactionUtility;
        }

        public void Work(params Guid[] userDirectoryIds)
        {
            // A null array is ignored without logging.
            if (userDirectoryIds == null)
            {
                return;
            }

            // Ids with no matching directory are skipped without a message, unless none of the ids
            // match.
            var foundUdsToDelete = _udRepository.GetAllByMany(ud => ud.ID, userDirectoryIds.Distinct()).ToList();
            if (!foundUdsToDelete.Any())
            {
                _userManLog.Debug(Format.AsInvariant($"No user directories with id {string.Join(", ", userDirectoryIds)} found "));
            }
            else
            {
                foreach (UserDirectory udToDelete in foundUdsToDelete)
                {
                    TryDeleteUserDirectoryWithUsers(udToDelete);
                }
            }
        }

        private List<User> GetValidUsersToDelete(UserDirectory userDirectory)
        {
            // Matches on connector name when a user has one, otherwise on the UserDirectory field,
            // both case-insensitively. For directory CORP, a user with connector name "corp"
            // matches, as does a user with no connector name and UserDirectory "Corp". A user with
            // connector name "OTHER" does not match, even if UserDirectory is "CORP".
            var usersFromUserDirectory = _userRepository.GetAll(user =>
                user.UserDirectoryConnectorName != null && user.UserDirectoryConnectorName.ToUpperInvariant() == userDirectory.UserDirectoryName.ToUpperInvariant()
                || user.UserDirectoryConnectorName == null && user.UserDirectory.ToUpperInvariant() == userDirectory.UserDirectoryName.ToUpperInvariant());
            // Users for which CanDelete returns false are left in place.
            var usersValidatedToDelete = usersFromUserDirectory.Where(user => _userRepository.CanDelete(user)).ToList();

            return usersValidatedToDelete;
        }

        private void TryDeleteUserDirectoryWithUsers(UserDirectory userDirectory)
        {
            try
            {
                _transactionUtility.RunInTransaction(() =>
                {
                    // The directory is removed before its users are looked up, inside the same
                    // transaction.
                    _udRepository.Delete(userDirectory.ID);
                    var usersToDelete = GetValidUsersToDelete(userDirectory);
                    _userManLog.Info(Format.AsInvariant($"Starting to delete {usersToDelete.Count} users from user directory {userDirectory.UserDirectoryName} with id {userDirectory.ID}"));
                    _userRepository.DeleteMany(usersToDelete);
                    _userManLog.Info(Format.AsInvariant($"Finished deleting users from user directory {userDirectory.UserDirectoryName} id {userDirectory.ID.ToString()}. {usersToDelete.Count} were deleted."));
                });
            }
            catch (Exception e) when (e is ValidationFailedException || e is SecurityException)
            {
                // Validation and security failures are logged at debug level and anything else at
                // info; neither is rethrown, so Work moves on to the next directory.
                _userManLog.Debug(Format.AsInvariant($"Failed to delete user directory {userDirectory.UserDirectoryName} id {userDirectory.ID}."), e);
            }
            catch (Exception e)
            {
                _userManLog.Info(Format.AsInvariant($"Unexpected exception while deleting {userDirectory.UserDirectoryName} id {userDirectory.ID}."), e);
            }
        }

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
    }
}
