/*
 * Manages the AppContent entity. It fills in quota-based virtual properties on items that are
 * read, gives a new item without a whitelist its own copy of the default static-content file
 * extension whitelist, and on bulk delete clears related data and disk folders.
 * PrepareVirtualProperties loads the quota into the _appContentQuota field, which
 * SetVirtualProperties then reads for each item. Both methods skip their work when the
 * CopyAllAppContent user action is set. Bulk deletion runs in one transaction: the base delete,
 * then references and whitelists removed with security disabled, then directory delete requests
 * queued.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    /// <summary>
    /// A <see cref="AbstractModelRepository{T,TK}"/> that provides functionality for the <see cref="AppContent"/> entity.
    /// </summary>
    internal class AppContentRepository : ModelRepository<AppContent>
    {
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly IDefaultFileExtensionWhiteListCache _defaultFileExtensionWhiteListCache;
        private readonly IPrivileges _privileges;
        private readonly IModelRepository<AppContentQuota> _appContentQuotaRepository;
        /// <summary>
        /// Quota shared between PrepareVirtualProperties and SetVirtualProperties. It stays unset
        /// when CopyAllAppContent is set, and SetVirtualProperties returns early in that same case,
        /// so the field is never read without being loaded.
        /// </summary>
        private AppContentQuota _appContentQuota;

        /// <summary>
        /// Main constructor of the <see cref="AppContentRepository"/>
        /// </summary>
        public AppContentRepository(ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<AppContent> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IRepositoryFolderInformation repositoryFolderInformation,
            IEntityValidator<AppContent> validator,
            IDefaultFileExtensionWhiteListCache defaultFileExtensionWhiteListCache,
            IModelRepository<AppContentQuota> appContentQuotaRepository)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _repositoryFolderInformation = repositoryFolderInformation;
            _defaultFileExtensionWhiteListCache = defaultFileExtensionWhiteListCache;
            _privileges = privileges;
            _appContentQuotaRepository = appContentQuotaRepository;
        }

        /// <summary>
        /// Prepares any virtual properties of <see cref="AppContent"/>.
        /// </summary>
        protected override void PrepareVirtualProperties()
        {
            // With CopyAllAppContent set, the quota is not loaded at all. The matching check in
            // SetVirtualProperties keeps the unloaded field from being used.
            if (UserContext.UserActions.IsAnySet(UserActions.CopyAllAppContent))
            {
                return;
            }

            // The quota lookup runs inside an elevated-privileges scope that ends with this using
            // block.
            using (_privileges.ElevatePrivileges())
            {
                // When no quota is stored, both limits fall back to -1, which SetVirtualProperties
                // passes through as "no limit".
                _appContentQuota = _appContentQuotaRepository.GetOrDefault() ?? new AppContentQuota
                {
                    MaxFileSize = -1,
                    MaxLibrarySize = -1
                };
            }
        }

        /// <summary>
        /// Set any virtual properties of <see cref="AppContent"/>.
        /// </summary>
        /// <param name="appContent"></param>
        protected override AppContent SetVirtualProperties(AppContent appContent)
        {
            if (UserContext.UserActions.IsAnySet(UserActions.CopyAllAppContent))
            {
                return appContent;
            }

            appContent.MaxFileSize = _appContentQuota.MaxFileSize;
            // A limit of -1 stays -1. Otherwise the sizes of all references are subtracted, with
            // null references counted as 0. For example, a limit of 1000 with references of 300,
            // 200 and null gives 1000 - 500 = 500. The result goes negative if the references
            // exceed the limit.
            appContent.RemainingLibrarySpace = _appContentQuota.MaxLibrarySize == -1
                ? -1
                : _appContentQuota.MaxLibrarySize - appContent.References.Sum(x => x?.Size ?? 0);

            return appContent;
        }

        /// <summary>
        /// Validates a new <see cref="AppContent"/>.
        /// </summary>
        /// <param name="item"></param>
        protected override AppContent PreAddValidation(AppContent item)
        {
            // Only an item arriving without a whitelist gets one. A supplied whitelist is left as
            // it is.
            if (item.WhiteList == null)
            {
                var defaultWhiteList = _defaultFileExtensionWhiteListCache.Get(ContentLibraryType.StaticContent);
                using (_privileges.ElevatePrivileges())
                {
                    // The new whitelist is a non-default static-content list that takes its
                    // extensions from the cached default, so the item gets its own entry rather
                    // than the default one.
                    var contentExtensionWhiteList = new FileExtensionWhiteList
                    {
                        LibraryType = ContentLibraryType.StaticContent,
                        IsDefault = false,
                        FileExtensions = defaultWhiteList.FileExtensions
                    };
                    contentExtensionWhiteList.Identify();
                    item.WhiteList = contentExtensionWhiteList;

                    // The whitelist is stored through its own repository inside the elevated
                    // scope, before base validation of the item runs.
                    var fileExtensionWhiteListRepository = RepositoryFactory.GetModelRepository<FileExtensionWhiteList>();
                    fileExtensionWhiteListRepository.Add(contentExtensionWhiteList, false);
                }
            }

            // Base validation always runs, whether or not a whitelist was created above.
            return base.PreAddValidation(item);
        }

        /// <summary>
        /// Deletes many <see cref="AppContent"/>, removing all references
        /// and creating a request to delete any static content stored on disk.
        /// </summary>
        /// <param name="items"></param>
        protected override void ExecuteDeleteMany(IEnumerable<AppContent> items)
        {
            // The record deletes, the reference and whitelist deletes, and the queued file
            // requests all happen inside this single transaction callback.
            TransactionUtility.RunInTransaction(() =>
            {
                base.ExecuteDeleteMany(items);

                List<StaticContentReference> references = new List<StaticContentReference>();
                List<FileSystemRequest> requests = new List<FileSystemRequest>();
                IModelRepository<StaticContentReference> staticContentReferenceRepository = RepositoryFactory.GetModelRepository<StaticContentReference>();
                IModelRepository<FileExtensionWhiteList> fileExtensionWhiteListRepository = RepositoryFactory.GetModelRepository<FileExtensionWhiteList>();
                foreach (var appContent in items)
                {
                    // References of every deleted item are gathered so they can be removed in one
                    // DeleteMany call below.
                    references.AddRange(appContent.References);
                    // Each item maps to a folder StaticContentRootFolder/AppContent/<App ID>, and
                    // one directory delete request is built per item.
                    string path = Path.Combine(_repositoryFolderInformation.StaticContentRootFolder, "AppContent", appContent.App.ID.ToString());

                    requests.Add(FileSystemRequest.DirectoryDeleteRequest(path, appContent, UserContext));
                }

                // Reference and whitelist removal runs with security disabled, inside a scope that
                // ends with this block.
                using (Privileges.DisableSecurity())
                {
                    staticContentReferenceRepository.DeleteMany(references);
                    // Whitelists are deleted by ID, and only for items that have one.
                    fileExtensionWhiteListRepository.DeleteMany(items.Where(appContent => appContent.WhiteList != null).Select(appContent => appContent.WhiteList.ID).ToList());
                }

                // Folders are not deleted here directly. The requests are handed to the
                // transaction utility's queue after the database deletes.
                TransactionUtility.QueueFileSystemRequests(requests);
            });
        }
    }
}
