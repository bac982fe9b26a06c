/*
 * Serialises work per user by turning a User into a single string key for the keyed lock.
 */
using System.Globalization;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Security.UserManagement
{
    internal class UserManagerLock : KeyedLock<string>, IUserManagerLock
    {
        public new void Lock(User user)
        {
            base.Lock(GetUserName(user));
        }

        public new void Release(User user)
        {
            base.Release(GetUserName(user));
        }

        private static string GetUserName(User user)
        {
            return string.Format(CultureInfo.CurrentCulture, @"{0}\{1}", user.UserDirectory.Trim().ToUpperInvariant(), user.UserId.Trim().ToLowerInvariant());
        }
    }
}
