/*
 * Helpers that format user names and classify a User or CachedUser by its directory and id.
 * UserName renders directory, backslash, id, and FullName puts that in parentheses after the
 * display name. The anonymous and service-account checks defer to CallContextExtensions, while the
 * repository service account and the bootstrap user are matched here against the INTERNAL
 * directory.
 */
using System.Globalization;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Seeding;
using Repository.Domain.Model;

namespace Repository.Core.Security.UserManagement
{
    public static class UserExtensions
    {
        public static string UserName(this User user)
        {
            return UserName(user.UserDirectory, user.UserId);
        }

        public static string UserName(this CachedUser user)
        {
            return UserName(user.UserDirectory, user.UserId);
        }

        private static string UserName(string userDirectory, string userId)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}", userDirectory, userId);
        }

        public static string FullName(this User user)
        {
            // For example, name "Admin" in directory INTERNAL with id bootstrap gives "Admin
            // (INTERNAL\bootstrap)".
            return user.Name + " (" + user.UserName() + ")";
        }

        public static bool IsAnonymous(this User user)
        {
            return CallContextExtensions.IsAnonymousUser(user.UserDirectory, user.UserId);
        }

        public static bool IsAnonymous(this CachedUser user)
        {
            return CallContextExtensions.IsAnonymousUser(user.UserDirectory, user.UserId);
        }
        
        public static bool IsServiceAccount(this User user)
        {
            return CallContextExtensions.IsServiceAccount(user.UserDirectory, user.UserId);
        }

        public static bool IsServiceAccount(this CachedUser user)
        {
            return CallContextExtensions.IsServiceAccount(user.UserDirectory, user.UserId);
        }

        public static bool IsRepositoryServiceAccount(this User user)
        {
            // Both id and directory must match. String == compares ordinally and is
            // case-sensitive.
            return user.UserId == SeedConstants.GetServiceAccountName("Repository") &&
                   user.UserDirectory == "INTERNAL";
        }

        public static bool IsBootstrapUser(this User user)
        {
            return user.UserId == "bootstrap" && user.UserDirectory == "INTERNAL";
        }

        /// <summary>
        /// The check is by reference, so only this exact instance counts as disabled. A new User
        /// with the same empty fields does not.
        /// </summary>
        public static User DisabledUser = new User();
        public static bool IsDisabledUser(this User user)
        {
            return ReferenceEquals(user, DisabledUser);
        }
    }
}
