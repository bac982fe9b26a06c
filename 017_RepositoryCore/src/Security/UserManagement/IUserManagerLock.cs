/*
 * Declares a per-user lock in which Lock and Release each take the User concerned.
 */
using System.Globalization;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Security.UserManagement
{
    public interface IUserManagerLock
    {
        void Lock(User user);
        void Release(User user);
    }
}
