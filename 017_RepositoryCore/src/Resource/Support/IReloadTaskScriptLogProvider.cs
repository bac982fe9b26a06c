/*
 * Copies a reload task's file from a location and returns a download ticket Guid, which
 * GetFilePath turns into a path for a user context.
 */
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource.Support
{
    public interface IReloadTaskScriptLogProvider
    {
        Guid CopyFile(ReloadTask rt, string location, IUserContext userContext);
        string GetFilePath(Guid downloadTicketId, IUserContext userContext);
    }
}
