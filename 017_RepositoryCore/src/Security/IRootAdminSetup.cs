/*
 * Creates a root admin either with no arguments or for a given user id and user directory.
 */
namespace Repository.Core.Security
{
    public interface IRootAdminSetup
    {
        void CreateRootAdmin();

        void CreateRootAdmin(string userId, string userDir);
    }
}
