/*
 * Uploads and deletes shared content and records audit details for the current request. Each
 * method stores the content id and a success message naming the real user in the user context's
 * AdditionalInfo. The actual work is delegated to the shared content references handler.
 */
using System;
using System.Globalization;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Resource.Support;

namespace Repository.Core.Resource
{
    internal class SharedContentResource : ISharedContentResource
    {
        private readonly ISharedContentReferencesHandler _sharedContentReferencesHandler;
        private readonly ITemporaryFileUtil _temporaryFileUtil;
        private readonly IUserContext _userContext;

        public SharedContentResource(ISharedContentReferencesHandler sharedContentReferencesHandler, ITemporaryFileUtil temporaryFileUtil,
            IUserContext userContext)
        {
            _sharedContentReferencesHandler = sharedContentReferencesHandler;
            _temporaryFileUtil = temporaryFileUtil;
            _userContext = userContext;
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.CreateSharedContent, Service = GarvovexService.Repository)]
        public string UploadFile(string path, Guid id, string externalpath)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = id.ToString();
            // Formatted with the invariant culture, so the audit text does not change with the
            // server's locale.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = String.Format(CultureInfo.InvariantCulture,
                "Shared content with id '{0}', external path '{1}', path '{2}' was uploaded by user '{3}'", 
                id, externalpath, path, _userContext.CurrentRealUser().UserName());
            
            // The upload runs as the callback of DeleteFileWhenDone on the uploaded path, and the
            // handler's string result is returned to the caller.
            return _temporaryFileUtil.DeleteFileWhenDone(path, () =>
            {
                var uploadFileInfo = new UploadFileInfo(path, externalpath, null);

                return _sharedContentReferencesHandler.UploadFile(uploadFileInfo, id, true);
            });
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.DeleteSharedContent, Service = GarvovexService.Repository)]
        public void DeleteContent(Guid id, string externalpath)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = id.ToString();
            // The success text is set only after the handler returns, so a failed deletion leaves
            // no success message in the context.
            _sharedContentReferencesHandler.DeleteContent(id, externalpath);
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = String.Format(CultureInfo.InvariantCulture,
                "Shared content with id '{0}', external path '{1}', was deleted by user '{2}'", id, externalpath, _userContext.CurrentRealUser().UserName());
        }

    }
}
