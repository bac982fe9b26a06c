/*
 * Serves the download of an exported app. The export ticket is resolved to a file path by the
 * exporter, which also checks that the ticket belongs to the current user. The path is then
 * wrapped with the caller's filename and a fixed content type.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Security.UserManagement;
using System;

namespace Repository.Core.Resource
{
    public class AppDownloadResource : IAppDownloadResource
    {
        private readonly IAppExporter _appExporter;
        private readonly IUserContext _userContext;

        public AppDownloadResource(IAppExporter appExporter, IUserContext userContext)
        {
            _appExporter = appExporter;
            _userContext = userContext;
        }

        public FileDownloadInfo Download(Guid id, Guid exportTicketId, string localFilename)
        {
            var path = _appExporter.GetAppPath(id, exportTicketId, _userContext);

            return new FileDownloadInfo(path, localFilename, "application/vnd.garvovex.sense.app");
        }
    }
}
