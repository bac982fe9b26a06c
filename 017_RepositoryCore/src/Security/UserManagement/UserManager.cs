/*
 * Resolves an incoming user identity to a stored user record, creating the record when none
 * exists. Anonymous users get an unsaved record with an empty ID. Otherwise the lookup by
 * directory and user ID runs with security disabled: one match is returned, several raise
 * DuplicateUserException, and an unknown service account is refused. The User overload also copies
 * a changed name or changed attributes onto the stored record before returning it. Creation takes
 * a per-user lock and looks the user up again inside a separate transaction before inserting, so a
 * record added in the meantime is returned instead of being added twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Localization;

namespace Repository.Core.Security.UserManagement
{
  public class UserManager : IUserManager
  {
    private readonly IUserManagerLock _userManagerLock;
    private readonly IUserRepository _userRepository;
    private readonly IPrivileges _privileges;
    private readonly ITransactionUtility _transactionUtility;
    private readonly IQSLog _systemLog;

    public UserManager(
      IUserManagerLock userManagerLock,
      IUserRepository userRepository,
      IPrivileges privileges,
      ITransactionUtility transactionUtility,
      IQSLogManager logManager)
    {
      _userManagerLock = userManagerLock;
      _userRepository = userRepository;
      _privileges = privileges;
      _transactionUtility = transactionUtility;
      _systemLog = logManager.GetLogger(Facility.LocalAgent, typeof(UserManager));
    }

    public User GetOrCreate(User user)
    {
      // Anonymous users are never stored; they get an unsaved record with an empty ID.
      if (CallContextExtensions.IsAnonymousUser(user.UserDirectory, user.UserId))
      {
        return new User
        {
          ID = Guid.Empty,
          UserDirectory = user.UserDirectory,
          UserId = user.UserId
        };
      }

      using (_privileges.DisableSecurity())
      {
        // Matching uses exact equality on both directory and user ID.
        var users = _userRepository.GetAll(u => u.UserDirectory == user.UserDirectory && u.UserId == user.UserId).ToList();

        switch (users.Count)
        {
          case 1:
            //Compare user items against database entry
            if (!IsUpdateRequired(user, users[0]))
            {
              return users[0];
            }

            //Update user item if comparison result is not identical
            if (!string.IsNullOrEmpty(user.Name))
              users[0].Name = user.Name;

            // When Attributes is null, the null-conditional makes the comparison false, so the
            // stored attributes are kept.
            if (user.Attributes?.Count > 0)
              UpdateAttributes(users[0].Attributes, user.Attributes);

            // The update is stamped with the time in UTC, then saved through Identify and Update.
            users[0].ModifiedDate = DateTime.UtcNow;
            _userRepository.Identify(users[0]);
            return _userRepository.Update(users[0], false);
          // A relational pattern. A count of zero matches neither case and falls through to the
          // service-account check and creation.
          case > 1:
            _systemLog.ErrorFormat("Multiple entries for user {0} found in the user database", users[0].UserName());
            throw new DuplicateUserException(new LocalizedResource(() => QRS.repository_core_security_usermanager_multiple_entries_found_for_the_same_user, users[0].UserName()));
        }

        // Service accounts are never created here. The warning is logged only for names that are
        // not known service accounts, but the exception is thrown either way.
        if (CallContextExtensions.IsServiceAccount(user.UserDirectory, user.UserId))
        {
          if (!CommunicationConstants.IsValidServiceAccount(user.UserDirectory, user.UserId))
            _systemLog.WarnFormat("Denying access for non-existing service account user {0}", user.UserId);

          throw new SecurityException(new LocalizedResource(() => QRS.repository_core_security_usermanager_service_account_does_not_exist, user.UserId));
        }
      }

      _systemLog.DebugFormat("Cannot find User in database. UserId: {0}, UserDirectory: {1}. Create a new user.", user.UserId, user.UserDirectory);
      return CreateUser(user);

      #region local functions

      void UpdateAttributes(List<UserAttribute> oldAttributes, IReadOnlyCollection<UserAttribute> newAttributes)
      {
        foreach (var newAttribute in newAttributes)
        {
          // Incoming attributes replace stored ones per type, ignoring case, and other types are
          // kept. Example: stored {Group:a, Group:b, Email:x} with incoming {group:c} ends as
          // {Email:x, group:c}.
          oldAttributes.RemoveAll(a => a.AttributeType.Equals(newAttribute.AttributeType, StringComparison.OrdinalIgnoreCase));
        }

        oldAttributes.AddRange(newAttributes);
      }

      bool IsUpdateRequired(User loggedInUserInfo, User dbUserInfo)
      {
        // An update is needed when a non-empty incoming name differs exactly from the stored name,
        // or when any incoming attribute has changed.
        return !string.IsNullOrEmpty(loggedInUserInfo.Name) && !string.Equals(loggedInUserInfo.Name, dbUserInfo.Name)
                                                            || IsUserAttributesChanged(dbUserInfo.Attributes, loggedInUserInfo.Attributes);
      }

      bool IsUserAttributesChanged(IEnumerable<UserAttribute> oldAttributes, IEnumerable<UserAttribute> newAttributes)
      {
        // An incoming attribute counts as changed when no stored attribute matches both its type
        // and its value, ignoring case. Example: stored Group:a with incoming group:A is
        // unchanged, but Group:b is changed. Null stored attributes report no change.
        return newAttributes.Any(attribute => oldAttributes != null && !oldAttributes.Any(a => a.AttributeType.Equals(attribute.AttributeType, StringComparison.OrdinalIgnoreCase) && a.AttributeValue.Equals(attribute.AttributeValue, StringComparison.OrdinalIgnoreCase)));
      }

      #endregion
    }

    /// <summary>
    /// Get the user from the database, or create it if it does not exist
    /// </summary>
    /// <param name="userDirectory"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public User GetOrCreate(string userDirectory, string userId)
    {
      // Same flow as the User overload, but with no update step.
      if (CallContextExtensions.IsAnonymousUser(userDirectory, userId))
      {
        return new User
        {
          ID = Guid.Empty,
          UserDirectory = userDirectory,
          UserId = userId
        };
      }

      using (_privileges.DisableSecurity())
      {
        var users = _userRepository.GetAll(u => u.UserDirectory == userDirectory && u.UserId == userId).ToList();

        switch (users.Count)
        {
          case 1:
            // Returned as stored; nothing is compared or updated.
            return users[0];
          case > 1:
            _systemLog.ErrorFormat("Multiple entries for user {0} found in the user database", UserExtensions.UserName(users[0]));
            throw new DuplicateUserException(new LocalizedResource(() => QRS.repository_core_security_usermanager_multiple_entries_found_for_the_same_user, UserExtensions.UserName(users[0])));
        }

        if (Garvovex.Sense.Common.Communication.REST.Server.CallContextExtensions.IsServiceAccount(userDirectory, userId))
        {
          if (!CommunicationConstants.IsValidServiceAccount(userDirectory, userId))
            _systemLog.WarnFormat("Denying access for non-existing service account user {0}", userId);

          throw new SecurityException(new LocalizedResource(() => QRS.repository_core_security_usermanager_service_account_does_not_exist, userId));
        }
      }

      _systemLog.DebugFormat("Cannot find User in database. UserId: {0}, UserDirectory: {1}. Create a new user.", userId, userDirectory);
      return CreateUser(userDirectory, userId);
    }

    /// <summary>
    /// Create new user by first checking if a matching user exist in db, otherwise insert user in database.
    /// </summary>
    /// <param name="user"></param>
    /// <returns></returns>
    private User CreateUser(User user)
    {
      // The name falls back to the user ID when empty.
      var newUser = new User
      {
        ID = Guid.Empty,
        UserDirectory = user.UserDirectory,
        UserId = user.UserId,
        Name = string.IsNullOrEmpty(user.Name) ? user.UserId : user.Name,
        Attributes = user.Attributes
      };

      using (_privileges.DisableSecurity())
      {
        try
        {
          // Lock only per user (not across all users)
          _userManagerLock.Lock(newUser);
          
          _transactionUtility.RunInSeparateTransaction(() =>
          {
            using (_privileges.DisableSecurity()) 
            {
              // Get user again from DB to make sure the user doesn't exist
              var existingUser = _userRepository
                  .GetAll(x => x.UserDirectory == user.UserDirectory
                              && x.UserId == user.UserId).SingleOrDefault();

              // User already exists in DB, do not insert; only return it
              if (existingUser != null)
              {
                // Assigning the captured variable inside the lambda changes what the method
                // returns, so the caller gets the existing record.
                newUser = existingUser;                            
                return;
              }

              // User does not already exist in DB, insert it
              using (_privileges.ElevatePrivileges())
              {
                _userRepository.Identify(newUser);
                newUser = _userRepository.Add(newUser, false);

                // While a user synchronization is running, the new user is also queued in the
                // external users collection.
                if (_userRepository.IsCurrentlySynchronizingUsers())
                {
                  _userRepository.GetExternalUsers().Enqueue(newUser);
                }
              }
            }
          });
        }
        finally
        {
          _userManagerLock.Release(newUser);
        }
      }

      return newUser;
    }

    private User CreateUser(string userDirectory, string userId)
    {
      // The record starts with only its identity; the name is set just before insert.
      var newUser = new User { ID = Guid.Empty, UserDirectory = userDirectory, UserId = userId };

      using (_privileges.DisableSecurity())
      {
        try
        {
          // Lock only per user (not across all users)
          _userManagerLock.Lock(newUser);


          _transactionUtility.RunInSeparateTransaction(() =>
          {
            using (_privileges.DisableSecurity())
            {
              // Get user again from DB to make sure the user doesn't exist
              var existingUser = _userRepository
                .GetAll(x => x.UserDirectory == userDirectory 
                             && x.UserId == userId).SingleOrDefault();

              // User already exists in DB, do not insert; only return it
              if (existingUser != null)
              {
                // Returns the concurrently inserted record instead of adding a duplicate.
                newUser = existingUser;
                return;
              }

              // User does not already exist in DB, insert it
              using (_privileges.ElevatePrivileges())
              {
                // With no display name available, the user ID is used as the name.
                newUser.Name = newUser.UserId;
                _userRepository.Identify(newUser);
                newUser = _userRepository.Add(newUser, false);

                if (_userRepository.IsCurrentlySynchronizingUsers())
                {
                  _userRepository.GetExternalUsers().Enqueue(newUser);
                }
              }
            }
          });
        }
        finally
        {
          _userManagerLock.Release(newUser);
        }
      }

      return newUser;
    }
  }
}
