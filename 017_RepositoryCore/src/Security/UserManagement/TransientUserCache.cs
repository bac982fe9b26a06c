/*
 * Sits in front of another IUserCache. A lookup asks that inner cache first. Only on a miss does
 * it ask the user manager to get or create the user, then it stores the result through Put, so
 * later lookups hit the inner cache. Both Get overloads run the same inactive check on cache hits
 * and on freshly loaded users.
 */
using System;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Core.Security.UserManagement
{
    /// <summary>
    /// Resolves users through the static cache, fetching or creating and caching them when missing.
    /// Access is denied for users marked as inactive.
    /// </summary>
    internal class TransientUserCache : IUserCache
    {
        private readonly IUserCache _staticCache;
        /// <summary>
        /// This is Lazy, so the user manager is resolved only on the first cache miss.
        /// </summary>
        private readonly Lazy<IUserManager> _userManager;
        private readonly IQSLog _systemLog;

        public TransientUserCache(IUserCache staticCache, Lazy<IUserManager> userManager, IQSLogManager logManager)
        {
            _staticCache = staticCache;
            _userManager = userManager;
            _systemLog = logManager.GetLogger(Facility.CORE, GetType());
        }

        public CachedUser Get(string userDirectory, string userId)
        {
            CachedUser user = _staticCache.Get(userDirectory, userId) ?? Put(_userManager.Value.GetOrCreate(userDirectory, userId));
            // A cached entry is checked too, so a user flagged inactive is refused even when no
            // load was needed.
            if (user.Inactive)
            {
                _systemLog.WarnFormat("Denying access for user {0} which is marked as inactive", user.UserName());
                // Throwing instead of returning means no caller receives an inactive user. The
                // warning is logged before the exception.
                throw new SecurityException(()=>QRS.repository_core_security_transientusercache_account_marked_as_inactive);
            }
            return user;
        }

        public CachedUser Get(User user)
        {
            // The lookup uses the directory and id of the given user. On a miss, GetOrCreate
            // receives the whole User rather than just those two values.
            CachedUser cachedUser = _staticCache.Get(user.UserDirectory, user.UserId) ?? Put(_userManager.Value.GetOrCreate(user));
            if (cachedUser.Inactive)
            {
                _systemLog.WarnFormat("Denying access for user {0} which is marked as inactive", cachedUser.UserName());
                throw new SecurityException(() => QRS.repository_core_security_transientusercache_account_marked_as_inactive);
            }
            return cachedUser;
        }

        public CachedUser Put(User user)
        {
            return _staticCache.Put(user);
        }
    }
}
