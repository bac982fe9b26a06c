using System;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Resource
{
    public class DownloadAppResource : IDownloadAppResource
    {
        private readonly IAppExporter _appExporter;
        private readonly IUserContext _userContext;

        public DownloadAppResource(IAppExporter appExporter, IUserContext userContext)
        {
            _appExporter = appExporter;
            _userContext = userContext;
        }
        
        /// <summary>
        /// The export ticket and user context are passed on so the exporter can resolve the app
        /// file for this caller; the content type marks it as a Garvovex Sense app.
        /// </summary>
        public FileDownloadInfo Download(Guid id, Guid exportTicketId, string localFilename)
        {
            return new FileDownloadInfo(_appExporter.GetAppPath(id, exportTicketId, _userContext), localFilename,
            "application/vnd.garvovex.sense.app");
        }
    }
}
