/*
 * Serves a reload task script log as a plain-text download. The provider turns the ticket id into
 * a file path for the current user, and that path is wrapped with the caller's local filename and
 * a text/plain content type.
 */
using System;

using Garvovex.Sense.Common.Communication.REST.Server;

using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Resource
{
    public class ReloadTaskScriptLogDownloadResource : IReloadTaskScriptLogDownloadResource
    {
        private readonly IUserContext _userContext;
        private readonly IReloadTaskScriptLogProvider _reloadTaskScriptLogProvider;

        public ReloadTaskScriptLogDownloadResource(IUserContext userContext, IReloadTaskScriptLogProvider reloadTaskScriptLogProvider)
        {
            _userContext = userContext;
            _reloadTaskScriptLogProvider = reloadTaskScriptLogProvider;
        }

        public FileDownloadInfo DownloadFile(Guid downloadTicketId, string localFilename)
        {
            var path = _reloadTaskScriptLogProvider.GetFilePath(downloadTicketId, _userContext);
            return new FileDownloadInfo(path, localFilename, "text/plain");
        }
    }
}
