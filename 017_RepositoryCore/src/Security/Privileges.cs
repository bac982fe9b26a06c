/*
 * Temporarily switches the current user for a scope. ElevatePrivileges pushes the repository
 * service account, found in the user cache under the INTERNAL directory, and DisableSecurity
 * pushes the disabled-security user. Each returned object pops its user from the same context when
 * disposed, so callers wrap them in using blocks, and nested scopes unwind in reverse order.
 */
using System;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Security
{
    public class Privileges : IPrivileges
    {
        /// <summary>
        /// Lazy, so the user cache is resolved only when an elevation first needs the service
        /// account.
        /// </summary>
        private readonly Lazy<IUserCache> _userCache;
        /// <summary>
        /// A factory that is called again for each new scope, rather than one context captured at
        /// construction.
        /// </summary>
        private readonly Func<IUserContext> _userContext;

        public Privileges(Lazy<IUserCache> userCache, Func<IUserContext> userContext)
        {
            _userCache = userCache;
            _userContext = userContext;
        }

        public IElevatedPrivileges ElevatePrivileges()
        {
            return new ElevatedPrivileges(_userCache, _userContext());
        }

        public IDisposable DisableSecurity()
        {
            return new InternalDisableSecurity(_userContext());
        }

        private sealed class ElevatedPrivileges : IElevatedPrivileges
        {
            private readonly Lazy<IUserCache> _userCache;
            private readonly IUserContext _userContext;
            private readonly IElevation _elevation;

            public ElevatedPrivileges(Lazy<IUserCache> userCache, IUserContext userContext)
            {
                _userCache = userCache;
                _userContext = userContext;

                // The push happens in the constructor, so the elevation is in force as soon as
                // ElevatePrivileges returns; the elevation handle is kept for AsRealUser.
                _elevation = _userContext.Push(GetSuperUser());
            }

            public IDisposable AsRealUser()
            {
                // Flags the existing elevation instead of pushing again and returns this same
                // object, so disposing it pops the one user pushed in the constructor.
                _elevation.ActAsRealUser = true;
                return this;
            }

            public void Dispose()
            {
                _userContext.Pop();
            }

            private global::Repository.Domain.Model.User GetSuperUser()
            {
                var serviceAccount = global::Repository.Core.Seeding.SeedConstants.GetServiceAccountName("Repository");
                return _userCache.Value.Get("INTERNAL", serviceAccount).ToUser();
            }
        }

        private sealed class InternalDisableSecurity : IDisposable
        {
            private readonly IUserContext _userContext;

            public InternalDisableSecurity(IUserContext userContext)
            {
                _userContext = userContext;
                // Pushing in the constructor means security is off from the moment DisableSecurity
                // returns until Dispose pops.
                _userContext.Push(UserManagement.UserExtensions.DisabledUser);
            }

            public void Dispose()
            {
                _userContext.Pop();
            }
        }

    }
}
