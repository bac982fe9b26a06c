/*
 * Keeps each static content reference's external path derived from its logical path on add and
 * update, and tracks whether its data was created dynamically. For users where IsDisabledUser() is
 * false, new references are marked Dynamic and updates keep the stored creation type. After the
 * base delete, references marked Dynamic get a file or directory delete queued for their data on
 * disk.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Repository
{
	internal class StaticContentReferenceRepository : ModelRepository<StaticContentReference>
	{
		private readonly IStaticContentFolderUtil _staticContentFolderUtil;
		private readonly IFileDataLocationTranslator _fileDataLocationTranslator;

		public StaticContentReferenceRepository(ITypeResolver typeResolver,
			ITransactionRepository repository,
			ISecurityFilter securityFilter,
			ICollector<StaticContentReference> collector,
			IQSLogManager logManager,
			IRepositoryFactoryFacade repositoryFactory,
			IAssociatedRulesUtil associatedRulesUtil,
			IExpressionBuilder expressionBuilder,
			IUserContext userContext,
			IPrivileges privileges,
			ITransactionUtility transactionUtility,
			INodeConfig nodeConfig,
			IEntityValidator<StaticContentReference> validator,
			IStaticContentFolderUtil staticContentFolderUtil,
			IFileDataLocationTranslator fileDataLocationTranslator)
			: base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_staticContentFolderUtil = staticContentFolderUtil;
			_fileDataLocationTranslator = fileDataLocationTranslator;
		}

		protected override bool PreAddMany(ref List<StaticContentReference> items)
		{
			foreach (StaticContentReference item in items)
			{
				// ExternalPath is recomputed from LogicalPath, so any caller-supplied ExternalPath
				// is overwritten.
				item.ExternalPath = _staticContentFolderUtil.GetExternalPath(item.LogicalPath);
				// When IsDisabledUser() is true, the caller's creation type is kept; otherwise it
				// is forced to Dynamic.
				if (!UserContext.CurrentUser().IsDisabledUser())
				{
					item.CreationType = CreationTypeEnum.Dynamic;
				}
			}

			return base.PreAddMany(ref items);
		}

		protected override IEnumerable<StaticContentReference> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<StaticContentReference>> itemPairs)
		{
			foreach (RepositoryObjectPair<StaticContentReference> itemPair in itemPairs)
			{
				StaticContentReference item = itemPair.Item;
				StaticContentReference persistedItem = itemPair.PersistedItem;

				item.ExternalPath = _staticContentFolderUtil.GetExternalPath(item.LogicalPath);
				// Other users cannot change CreationType through an update; only when
				// IsDisabledUser() is true is the sent value written.
				if (!UserContext.CurrentUser().IsDisabledUser())
				{
					item.CreationType = persistedItem.CreationType;
				}
			}

			return base.ExecuteUpdateMany(itemPairs);
		}

		protected override void ExecuteDeleteMany(IEnumerable<StaticContentReference> items)
		{
			base.ExecuteDeleteMany(items);

			foreach (StaticContentReference item in items)
			{
				// Only Dynamic references have their on-disk data removed. A BLOB maps to a file
				// delete and any other data type to a directory delete, queued through the
				// transaction utility.
				if (item.CreationType == CreationTypeEnum.Dynamic)
				{
					string contentFilePath = _fileDataLocationTranslator.GetDataLocationOnDisk(item.DataLocation);
					FileSystemRequest.TargetTypeEnum isDirectory = item.StaticContentDataType == StaticContentDataTypeEnum.BLOB ? FileSystemRequest.TargetTypeEnum.File : FileSystemRequest.TargetTypeEnum.Directory;
					TransactionUtility.QueueFileSystemRequests(FileSystemRequest.DeleteRequest(contentFilePath, isDirectory, item, UserContext));
				}
			}
		}
	}
}
