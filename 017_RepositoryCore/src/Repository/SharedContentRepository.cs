/*
 * Handles shared content records on top of the base repository. Each add is pointed at the seeded
 * default file extension whitelist and audited, updates may not change an item's Type, and deletes
 * remove the records, their static content references and their folders on disk. A delete does all
 * three inside one RunInTransaction call, and the folder removals are queued as file system
 * requests rather than done directly.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using System.IO;
using System.Linq;
using System.Reflection;
using Repository.Core.Seeding;
using Repository.Core.Licensing;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Repository.Localization;

using Garvovex.Sense.Logging;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Repository
{
    internal class SharedContentRepository : ModelRepository<SharedContent>
    {
        /// <summary>
        /// Resolved once by reflection during static initialization to this class; it serves as the
        /// logger source and as the type passed to audit activity logging.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IQSLog _auditLog;

        public SharedContentRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<SharedContent> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<SharedContent> validator,
            IRepositoryFolderInformation repositoryFolderInformation,
            ILogMaster logMaster)
            : base(typeResolver,
                repository,
                securityFilter,
                collector,
                logManager,
                repositoryFactory,
                associatedRulesUtil,
                expressionBuilder,
                userContext,
                privileges,
                transactionUtility,
                nodeConfig,
                validator)
        {
            LogMaster = logMaster;
            RepositoryFolderInformation = repositoryFolderInformation;
            // Audit logger for the Qrs facility, used by PostAddMany alongside LogMaster's
            // activity logging.
            _auditLog = logManager.GetLogger(Facility.Qrs, _declaringType);
        }

        protected ILogMaster LogMaster { get; }
        protected IRepositoryFolderInformation RepositoryFolderInformation { get; }

        protected override SharedContent PreAddValidation(SharedContent item)
        {
            // Overwrites any whitelist the caller supplied with a reference, by ID only, to the
            // seeded default, before base validation runs on the item.
            item.WhiteList = new FileExtensionWhiteList { ID = SeedConstants.SharedContentDefaultWhiteListId };
            return base.PreAddValidation(item);
        }

        protected override IEnumerable<SharedContent> PostAddMany(IEnumerable<Guid> ids, IEnumerable<SharedContent> items,
            bool appendPrivileges, long privilegesFilter)
        {
            foreach (var item in items)
            {
                // Each added item gets two entries: an audit log line and an activity log record
                // naming the item and the real user who added it.
                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, UserContext, item.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "Shared content '{0}' added", item.Name));
                LogMaster.AddAuditActivityLogging(LogManager
                                                , _declaringType
                                                , UserContext
                                                , item.ID.ToString()
                                                , item.Name
                                                , "/qrs/sharedcontent"
                                                , UseCase.AddSharedContent
                                                , 0
                                                , "Success"
                                                , string.Format(CultureInfo.InvariantCulture, "Shared content with name '{0}' was added in QRS database by user '{1}'", item.Name, UserContext.CurrentRealUser().UserName()));
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }

        protected override IEnumerable<SharedContent> ExecuteUpdateMany(
            IEnumerable<RepositoryObjectPair<SharedContent>> itemPairs)
        {
            // Type is compared ordinally, so even a change only in case, such as "Html" to "html",
            // counts; a single such pair rejects the whole batch before the base call.
            if (itemPairs.Any(pair => !pair.Item.Type.Equals(pair.PersistedItem.Type, StringComparison.Ordinal)))
                throw new SecurityException(() => QRS.repository_core_repository_sharedcontent_typechange_not_allowed);

            return base.ExecuteUpdateMany(itemPairs);
        }

        protected override void ExecuteDeleteMany(IEnumerable<SharedContent> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                // References are gathered after this call from the in-memory items passed in.
                base.ExecuteDeleteMany(items);

                // Delete references
                using (Privileges.DisableSecurity())
                {
                    // Security is disabled only within this using block, so the caller's
                    // privileges do not limit deletion of the references belonging to the deleted
                    // items.
                    var references = items.SelectMany(item => item.References).ToList();
                    RepositoryFactory.GetModelRepository<StaticContentReference>()
                                     .DeleteMany(references);
                }

                // Delete files on disk
                var fileSystemRequests = new List<FileSystemRequest>();
                foreach (var item in items)
                {
                    // Each item's files live in a folder named by its ID, under the SharedContent
                    // folder of the static content root.
                    var filePath = Path.Combine(RepositoryFolderInformation.StaticContentRootFolder, "SharedContent", item.ID.ToString());
                    fileSystemRequests.Add(FileSystemRequest.DirectoryDeleteRequest(filePath, item, UserContext));
                }
                // The directory deletions are handed to TransactionUtility as one list of
                // requests, built only after the records and references have been deleted.
                TransactionUtility.QueueFileSystemRequests(fileSystemRequests);
            });
        }
    }
}
