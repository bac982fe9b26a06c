/*
 * Adds extension-specific behaviour to the generic model repository's add, update and delete
 * pipeline. New extensions are bound to the seeded default file-extension whitelist and audited
 * after insert. Updates are refused when a name changes. Deletes run in one transaction that
 * removes the entities and their static content references, then queues removal of each
 * extension's folder under the static content root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Core.Repository
{
    internal class ExtensionRepository : ModelRepository<Extension>
    {
        /// <summary>
        /// Resolved by reflection to this class itself, and passed to the logger factory as the
        /// category for the audit log.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IUserContext _userContext;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly ILogMaster _logMaster;
        private readonly IQSLog _auditLog;

        public ExtensionRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<Extension> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IRepositoryFolderInformation repositoryFolderInformation,
            IEntityValidator<Extension> validator,
            ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _userContext = userContext;
            _repositoryFolderInformation = repositoryFolderInformation;
            _logMaster = logMaster;
            // The audit logger is created once per repository instance under the REST facility,
            // and every add audited in PostAddMany goes through it.
            _auditLog = logManager.GetLogger(Facility.Rest, _declaringType);
        }

        protected override Extension PreAddValidation(Extension item)
        {
            // Any whitelist sent by the caller is replaced, so every new extension starts on the
            // seeded default whitelist before the base validation runs.
            item.WhiteList = new FileExtensionWhiteList { ID = SeedConstants.ExtensionLibraryDefaultWhiteListId };
            return base.PreAddValidation(item);
        }

        protected override IEnumerable<Extension> PostAddMany(IEnumerable<Guid> ids, IEnumerable<Extension> items, bool appendPrivileges, long privilegesFilter)
        {
            foreach (var item in items)
            {
                // The message is passed as a lambda, so the formatted text is only built if the
                // logger asks for it. One audit entry is written per added item.
                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, _userContext, item.ID), () => string.Format(CultureInfo.InvariantCulture, "Extension '{0}' added", item.Name));
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        protected override IEnumerable<Extension> ExecuteUpdateMany(
            IEnumerable<RepositoryObjectPair<Extension>> itemPairs)
        {
            // The comparison ignores case, so renaming "Chart" to "chart" passes, while any other
            // rename in the batch rejects the whole batch before the base update runs.
            if (itemPairs.Any(pair => !pair.Item.Name.Equals(pair.PersistedItem.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ValidationFailedException(() =>
                    QRS.repository_core_repository_contentlibraryrepository_cannot_modify_name);
            }

            return base.ExecuteUpdateMany(itemPairs);
        }

        protected override void ExecuteDeleteMany(IEnumerable<Extension> items) 
        {
            // The entity delete, the reference cleanup and the queuing of folder deletions share
            // one transaction.
            TransactionUtility.RunInTransaction(() =>
            {
                base.ExecuteDeleteMany(items);
                try
                {
                    // Security is switched off only for this block, so the static content
                    // references can be removed whatever the caller's rights on them are.
                    using (Privileges.DisableSecurity())
                    {
                        var staticContentReferenceFactory = RepositoryFactory.GetModelRepository<StaticContentReference>();
                        // The references of all items in the batch are flattened into one list, so
                        // they are removed with a single DeleteMany call.
                        var referenceIds = items.SelectMany(item => item.References).ToList();
                        staticContentReferenceFactory.DeleteMany(referenceIds);
                    }
                }
                catch (Exception e)
                {
                    // The service log entry names only the first extension of the batch, although
                    // it lists the IDs of all of them.
                    var extension = items.FirstOrDefault();

                    _logMaster.AddServiceLogging(
                        LogManager,
                        GetType(),
                        QSLogLevel.Warn,
                        _userContext,
                        string.Join(",", items.Select(item => item.ID)),
                        extension.Name,
                        "/qrs/extension/delete",
                        UseCase.EntityDelete,
                        e.HResult,
                        e.Message,
                        string.Format(CultureInfo.InvariantCulture,
                                     "User '{0}' failed to delete extension with id '{1}' and name '{2}'",
                                     _userContext.CurrentRealUser().UserName(), extension.ID, extension.Name));

                    Log.Warn(new QrsLogData(UserContext),
                        QRS.repository_core_extension_files_not_found,
                        e);
                }

                var fileSystemRequests = new List<FileSystemRequest>();

                foreach (var item in items)
                {
                    // Each extension's files are expected under
                    // <StaticContentRootFolder>/Extensions/<Name>, which is why the name is kept
                    // fixed in ExecuteUpdateMany.
                    var directoryDeletePath = Path.Combine(_repositoryFolderInformation.StaticContentRootFolder, "Extensions", item.Name);

                    fileSystemRequests
                        .Add(FileSystemRequest
                            .DirectoryDeleteRequest(directoryDeletePath,
                                item,
                                UserContext));
                }

                // The directory deletions are handed to the transaction utility as queued
                // requests, not run directly here.
                TransactionUtility.QueueFileSystemRequests(fileSystemRequests);
            });
        }
    }
}
