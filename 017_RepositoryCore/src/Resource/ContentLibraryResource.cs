/*
 * Records audit details for content-library uploads and deletions, and hands the actual work to a
 * references handler. Each method stores the library name under the object-name key and a success
 * message under the success-info key in the user context's AdditionalInfo. The upload call is
 * wrapped so that the file at the given local path goes through DeleteFileWhenDone around the
 * handler call. The two methods write the success message at different points: before the work for
 * uploads, and after it for deletions.
 */
using System;
using System.Globalization;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Resource
{
    internal class ContentLibraryResource : IContentLibraryResource
    {
        private readonly IContentLibraryReferencesHandler _contentLibraryReferencesHandler;
        private readonly ITemporaryFileUtil _temporaryFileUtil;
        private readonly IUserContext _userContext;

        public ContentLibraryResource(IContentLibraryReferencesHandler contentLibraryReferencesHandler, ITemporaryFileUtil temporaryFileUtil, IUserContext userContext)
        {
            _contentLibraryReferencesHandler = contentLibraryReferencesHandler;
            _temporaryFileUtil = temporaryFileUtil;
            _userContext = userContext;
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ContentLibraryUploadFile, Service = GarvovexService.Repository)]
        public string UploadFile(string path, string libname, string externalpath, bool overwrite = false)
        {
            // Object Name (done in outer method as Library name is more interesting here than the content's external path)
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = libname;

            // Success Info
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Content library content with name '{0}', external path '{1}', path '{2}' was uploaded by user '{3}'", libname, externalpath, path, _userContext.CurrentRealUser().UserName());

            // The handler receives an UploadFileInfo built from the local path and the external
            // path, with null as the third argument, and its returned string becomes this method's
            // result. The success info was written before this call runs, so it is already set
            // even if the upload throws.
            return _temporaryFileUtil.DeleteFileWhenDone(path, () => _contentLibraryReferencesHandler.UploadFile(new UploadFileInfo(path, externalpath, null), libname, overwrite));
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ContentLibraryDeleteFile, Service = GarvovexService.Repository)]
        public void DeleteContent(string libname, string externalpath)
        {
            // Object Name (done in outer method as Library name is more interesting here than the content's external path)
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = libname;

            // The success message below is written only after this call returns, so a delete that
            // throws leaves no success info in AdditionalInfo.
            _contentLibraryReferencesHandler.DeleteContent(libname, externalpath);

            // Success Info
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Content library content with name '{0}', external path '{1}', was deleted by user '{2}'", libname, externalpath, _userContext.CurrentRealUser().UserName());
        }

    }

}
