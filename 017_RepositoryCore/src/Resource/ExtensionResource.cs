/*
 * Exposes extension operations: reading schemas, importing extensions from an uploaded temporary
 * file, creating an empty extension with a schema, uploading content files into an extension, and
 * deleting extensions or their content. The real work is passed on to the extension support layer
 * or the references handler. Add, Create, UploadFile and Delete first write an audit message
 * naming the real user into the user context's AdditionalInfo, and Create, UploadFile and Delete
 * also record the extension name as the object name. Methods that take a temporary file run their
 * work inside the file util's DeleteFileWhenDone, keyed on that file path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource
{
    internal class ExtensionResource : IExtensionResource
    {
        private readonly IExtensionResourceSupport _extensionResourceSupport;
        private readonly IExtensionReferencesHandler _extensionReferencesHandler;
        private readonly ITemporaryFileUtil _fileUtil;
        private readonly IUserContext _userContext;

        public ExtensionResource(IExtensionResourceSupport extensionResourceSupport,
            IExtensionReferencesHandler extensionReferencesHandler, ITemporaryFileUtil fileUtil, IUserContext userContext)
        {
            _extensionResourceSupport = extensionResourceSupport;
            _extensionReferencesHandler = extensionReferencesHandler;
            _fileUtil = fileUtil;
            _userContext = userContext;
        }

        public Dictionary<string, object> GetSchemas()
        {
            return _extensionResourceSupport.GetSchemas();
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.Extension_Import, Service = GarvovexService.Repository)]
        public List<Extension> Add(string tmpFile, string password = null, bool appendPrivileges = false)
        {
            // The message is stored before the import runs, so it holds only the temp file name
            // and the user, written as directory, backslash, user id.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                String.Format(CultureInfo.InvariantCulture, "Extension using temp file '{0}' was added by user '{1}\\{2}'", tmpFile, _userContext.CurrentRealUser().UserDirectory, _userContext.CurrentRealUser().UserId);

            // The import runs as a lambda inside DeleteFileWhenDone for the same temp file, and
            // the list of extensions it returns is passed back unchanged. The password and
            // appendPrivileges values go straight to the support layer.
            return _fileUtil.DeleteFileWhenDone(tmpFile,
                () => _extensionResourceSupport.Add(tmpFile, password, appendPrivileges));
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.Extension_Import_from_raw, Service = GarvovexService.Repository)]
        public Extension Create(string tmpFile, string extension, bool appendPrivileges = false)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = extension;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                String.Format(CultureInfo.InvariantCulture, "Extension with name '{0}' using temp file '{1}' was created by user '{2}\\{3}'", extension, tmpFile, _userContext.CurrentRealUser().UserDirectory, _userContext.CurrentRealUser().UserId);
            
            // Passes the caller's extension name and the temp file to
            // CreateEmptyExtensionWithSchema, again inside DeleteFileWhenDone keyed on that file.
            return _fileUtil.DeleteFileWhenDone(tmpFile,
                () => _extensionResourceSupport.CreateEmptyExtensionWithSchema(extension, tmpFile, appendPrivileges));
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.Extension_Upload_file, Service = GarvovexService.Repository)]
        public string UploadFile(string tmpFile, string extension, string externalpath, bool overwrite = false)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = extension;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                String.Format(CultureInfo.InvariantCulture, "Extension with name '{0}' using temp file '{1}' and external path '{2}' was uploaded by user '{3}\\{4}'", extension, tmpFile, externalpath, _userContext.CurrentRealUser().UserDirectory, _userContext.CurrentRealUser().UserId);
            
            // The temp file and target external path are wrapped in an UploadFileInfo whose third
            // argument is left null. The overwrite flag is passed through to the references
            // handler, and the handler's string result is returned.
            return _fileUtil.DeleteFileWhenDone(tmpFile,
                () => _extensionReferencesHandler.UploadFile(new UploadFileInfo(tmpFile, externalpath, null),
                    extension, overwrite));
        }

        public void Delete(string extension)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = extension;
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                String.Format(CultureInfo.InvariantCulture, "Extension with name '{0}' was deleted by user '{1}\\{2}'", extension, _userContext.CurrentRealUser().UserDirectory, _userContext.CurrentRealUser().UserId);
            
            // Removal goes by name through the support layer; no temporary file is involved, so
            // nothing is wrapped.
            _extensionResourceSupport.DeleteByName(extension);
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.Extension_Delete_content, Service = GarvovexService.Repository)]
        public void DeleteContent(string extension, string externalpath)
        {
            // Unlike the other changing methods, this one writes no audit message into the user
            // context before handing off.
            _extensionReferencesHandler.DeleteContent(extension, externalpath);
        }
    }
}
