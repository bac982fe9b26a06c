/*
 * Handles uploading and deleting an app's content files and reading the file-extension whitelist
 * of an app's content. Upload and delete pass the work to the app content references handler and
 * write the app id and a success message into the user context's AdditionalInfo. The whitelist
 * lookup uses the two repositories: it loads the app to find its first content entry, then loads
 * that entry by ID.
 */
using Repository.Core.Validation;
namespace Repository.Core.Resource
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Garvovex.Sense.Common.Exceptions;
    using Garvovex.Sense.Common.Logging;

    using global::Repository.Core.Exceptions;
    using global::Repository.Core.Resource.Support;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Core.StaticContent;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository.Common;
    using global::Repository.Localization;

    internal class AppContentResource : IAppContentResource
    {
        private readonly IAppContentReferencesHandler _appContentReferencesHandler;
        private readonly ITemporaryFileUtil _temporaryFileUtil;
        private readonly IUserContext _userContext;
        private readonly IModelRepository<AppContent> _appContentRepository;
        private readonly IModelRepository<App> _appRepository;

        public AppContentResource(
            IAppContentReferencesHandler appContentReferencesHandler,
            ITemporaryFileUtil temporaryFileUtil,
            IUserContext userContext,
            IModelRepository<AppContent> appContentRepository,
            IModelRepository<App> appRepository)
        {
            _appContentReferencesHandler = appContentReferencesHandler;
            _temporaryFileUtil = temporaryFileUtil;
            _userContext = userContext;
            _appContentRepository = appContentRepository;
            _appRepository = appRepository;
        }

        [RESTMethodLogging(
            AuditActivityLog = true,
            UseCase = UseCase.UploadAppContent,
            Service = GarvovexService.RepositoryService )]
        public string UploadFile(string path, Guid appId, string externalpath, bool overwrite = false)
        {
            // The app id is stored before the upload runs, so it is present in AdditionalInfo even
            // if the upload throws.
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = appId.ToString();
            // The success text is written before the upload, so it is already in AdditionalInfo
            // when the handler runs. DeleteContent does the reverse and writes its success text
            // only after the delete returns.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "App content for app with id '{0}', external path '{1}', path '{2}' was uploaded by user '{3}'", appId, externalpath, path, _userContext.CurrentRealUser().UserName());

            // DeleteFileWhenDone wraps the handler call for the file at path, and its string
            // result is returned. The caller's overwrite flag is passed through, while the last
            // argument is always true.
            return _temporaryFileUtil.DeleteFileWhenDone(path, () => _appContentReferencesHandler.UploadFile(new UploadFileInfo(path, externalpath), appId, overwrite, true));
        }

        [RESTMethodLogging(
            AuditActivityLog = true,
            UseCase = UseCase.DeleteAppContent,
            Service = GarvovexService.RepositoryService)]
        public void DeleteContent(Guid appId, string externalpath)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = appId.ToString();

            _appContentReferencesHandler.DeleteContent(appId, externalpath);
            
            // This is set only after DeleteContent returns, so a delete that throws leaves no
            // success text behind.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "App content for app with id '{0}', external path '{1}', was deleted by user '{2}'", appId, externalpath, _userContext.CurrentRealUser().UserName());
        }

        public FileExtensionWhiteList GetWhiteList(Guid appId)
        {
            // Get is called with false, and only the first entry of the app's AppContents is used.
            // An app with several entries therefore yields the first entry's whitelist.
            var appContent = _appRepository.Get(appId, false).AppContents.FirstOrDefault();

            if (appContent == null)
            {
                // The rule's subject is a new, empty AppContent because there is no stored entry
                // to report.
                throw new EntityNotFoundException(new BrokenRule(new AppContent(), () => QRS.repository_core_repository_common_modelrepository_get_item_missing));
            }

            // The entry is reloaded through the AppContent repository by its ID to read its
            // WhiteList.
            return _appContentRepository.Get(appContent.ID, false).WhiteList;
        }
    }
}
