/*
 * Treats a user directory as valid only when it is both configured and operational.
 */
using Repository.Domain.Model;

namespace Repository.Users
{
    public static class UserDirectoryExtensions
    {
        public static bool IsValid(this UserDirectory userDirectory)
        {
            return userDirectory.Configured && userDirectory.Operational;
        }
    }
}
