using System;
using Repository.Domain.Model;

namespace Repository.Core.Users
{
    /// <summary>
    /// Keeps the user directory connectors in step with the stored user directories: the
    /// repository calls it when a directory is read, added, updated or deleted. Implemented by the
    /// user directory factory (Repository.Users).
    /// </summary>
    public interface IUserDirectoryHandler
    {
        UserDirectory GetUserDirectory(UserDirectory userDirectory);

        UserDirectory UpdateUserDirectory(UserDirectory userDirectory);

        UserDirectory AddUserDirectory(UserDirectory userDirectory);

        void DeleteUserDirectory(Guid deleteId);
    }
}
