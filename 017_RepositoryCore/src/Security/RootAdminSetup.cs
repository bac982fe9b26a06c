/*
 * Promotes one existing user to root administrator while a license seed rule exists. Under
 * elevated privileges and a lock, it checks for the seed, skips anonymous and unknown users, sets
 * the root admin role and delete protection, then saves the user, refreshes the user context and
 * updates the cache. Last, it deletes the seed with security disabled. Once the seed is gone,
 * later calls return early and change no roles.
 */
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Seeding;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Security
{
    internal class RootAdminSetup : IRootAdminSetup
    {
        private readonly IModelRepository<SystemRule> _ruleRepository;
        private readonly IModelRepository<User> _userRepository;
        private readonly IUserContext _userContext;
	    private readonly IUserCache _userCache;
        private readonly IPrivileges _privileges;
		/// <summary>
		/// Per-instance lock, so two calls through this object cannot both find the seed and
		/// promote two users.
		/// </summary>
		private readonly object _lock = new object();

		public RootAdminSetup(IModelRepository<SystemRule> ruleRepository, IModelRepository<User> userRepository, IUserContext userContext, IUserCache userCache, IPrivileges privileges)
        {
            _ruleRepository = ruleRepository;
            _userRepository = userRepository;
            _userContext = userContext;
		    _userCache = userCache;
            _privileges = privileges;
        }

        public void CreateRootAdmin()
        {
            // The process creating the licence seed that triggered this method got the information from reading the current user.
            // Thus must use these IDs when finding the user instead of repeatedly calling the current user instance,
            // as that could in theory result in a mismatch.
            CreateRootAdmin(_userContext.CurrentUser().UserId, _userContext.CurrentUser().UserDirectory);
        }

        public void CreateRootAdmin(string userId, string userDir)
        {
            // Elevation comes first, so the rule and user reads below run as the service account.
            using (_privileges.ElevatePrivileges())
            {
                lock (_lock)
                {
                    // The license seed works as a one-time token; when it is absent there is
                    // nothing to do.
                    var seed = _ruleRepository.GetOrDefault(x => x.SeedId == SecurityRuleSeeder.LICENSE_SEED_ID);

                    if (seed == null)
                    {
                        return;
                    }

                    if (userDir.IsAnonymousUser(userId))
                    {
                        return;
                    }

                    var user = _userRepository.GetOrDefault(x => x.UserId == userId && x.UserDirectory == userDir);

                    if (user == null)
                    {
                        return;
                    }

                    // Replaces all existing roles with the single root admin role rather than
                    // adding to them.
                    user.Roles = new[] {SecurityConstants.ROOT_ADMIN_ROLE_NAME};
                    user.DeleteProhibited = true;
                    _userRepository.Update(user);
	                // The context refresh and the cache put bring the current context and the
	                // cached user in line with the saved roles.
	                _userContext.Refresh(user);
                    _userCache.Put(user);

                    using (_privileges.DisableSecurity())
                    {
                        // The seed is deleted last, so an early return or an exception before this
                        // point leaves it in place for another attempt.
                        _ruleRepository.Delete(seed.ID);
                    }
                }
            }
        }
    }
}
