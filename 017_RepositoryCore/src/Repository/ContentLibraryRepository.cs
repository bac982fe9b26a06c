/*
 * Stores content libraries with extra steps around the base model repository. Each new library
 * gets the seeded default file-extension whitelist and is recorded in both the audit log and the
 * audit activity log. Updates are refused when a name changes. Deleting a library, inside one
 * transaction, removes its static content references with security disabled and queues deletion of
 * its folder under the static content root, which is built from the library name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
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
	internal class ContentLibraryRepository : ModelRepository<ContentLibrary>
	{
		private readonly IUserContext _userContext;
		private readonly IRepositoryFolderInformation _repositoryFolderInformation;
		/// <summary>
		/// Set in a static initializer, so GetCurrentMethod returns the static constructor and this
		/// holds ContentLibraryRepository. It names both the audit logger and the audit activity
		/// entries.
		/// </summary>
		private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
		private readonly ILogMaster _logMaster;
		private readonly IQSLog _auditLog;

		public ContentLibraryRepository(ITypeResolver typeResolver,
			ITransactionRepository repository,
			ISecurityFilter securityFilter,
			ICollector<ContentLibrary> collector,
			IQSLogManager logManager,
			IRepositoryFactoryFacade repositoryFactory,
			IAssociatedRulesUtil associatedRulesUtil,
			IExpressionBuilder expressionBuilder,
			IUserContext userContext,
			IPrivileges privileges,
			ITransactionUtility transactionUtility,
			INodeConfig nodeConfig,
			IRepositoryFolderInformation repositoryFolderInformation,
			IEntityValidator<ContentLibrary> validator,
			ILogMaster logMaster)
			: base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_userContext = userContext;
			_repositoryFolderInformation = repositoryFolderInformation;
			_logMaster = logMaster;
			_auditLog = logManager.GetLogger(Facility.Audit, _declaringType);
		}

		//creating a whitelist object for the added content library.
		protected override ContentLibrary PreAddValidation(ContentLibrary item)
		{
			// Any whitelist on the incoming item is replaced by a reference to the seeded default,
			// by ID, before base validation runs.
			item.WhiteList = new FileExtensionWhiteList { ID = SeedConstants.ContentLibraryDefaultWhiteListId };
			return base.PreAddValidation(item);
		}

		protected override IEnumerable<ContentLibrary> PostAddMany(IEnumerable<Guid> ids, IEnumerable<ContentLibrary> items, bool appendPrivileges, long privilegesFilter)
		{
			foreach (ContentLibrary item in items)
			{
				// Each added library yields two records: one in the audit facility log and one
				// audit activity entry naming the real user's ID.
				_auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, _userContext, item.ID), () => $"Content library '{item.Name}' added");
				_logMaster.AddAuditActivityLogging(LogManager, _declaringType, _userContext, item.ID.ToString(), item.Name, "/qrs/contentlibrary", UseCase.CreateContentLibrary, 0, "Success", $"Content library with name ´{item.Name}' was added in QRS database by user '{_userContext.CurrentRealUser().UserId}'", null);
			}

			return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
		}

		protected override IEnumerable<ContentLibrary> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<ContentLibrary>> itemPairs)
		{
			// The comparison ignores case, so renaming 'Logos' to 'logos' passes, while 'Logos' to
			// 'Brand' throws. The delete below builds the content folder path from Name.
			if (itemPairs.Any((pair) => !pair.Item.Name.Equals(pair.PersistedItem.Name, StringComparison.OrdinalIgnoreCase)))
			{
				throw new ValidationFailedException(() => QRS.repository_core_repository_contentlibraryrepository_cannot_modify_name);
			}

			return base.ExecuteUpdateMany(itemPairs);
		}

		protected override void ExecuteDeleteMany(IEnumerable<ContentLibrary> items)
		{
			TransactionUtility.RunInTransaction(() =>
			{
				base.ExecuteDeleteMany(items);

				using (Privileges.DisableSecurity())
				{
					// References of all deleted libraries are collected into one list and deleted
					// in a single call.
					var referencesToDelete = items.SelectMany((item) => item.References).ToList();
					RepositoryFactory.GetModelRepository<StaticContentReference>().DeleteMany(referencesToDelete);
				}

				// deleting the static content directories
				var fileSystemRequests = new List<FileSystemRequest>();
				foreach (ContentLibrary item in items)
				{
					// Example: root R and library 'Logos' give R/Content/Logos with the platform
					// separator. The directory is queued as a request carrying the item and user
					// context, not deleted here.
					string contentFolder = Path.Combine(_repositoryFolderInformation.StaticContentRootFolder, "Content", item.Name);
					fileSystemRequests.Add(FileSystemRequest.DirectoryDeleteRequest(contentFolder, item, UserContext));
				}

				TransactionUtility.QueueFileSystemRequests(fileSystemRequests);
			});
		}
	}
}
