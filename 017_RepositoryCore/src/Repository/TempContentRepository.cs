/*
 * Persists temporary content records while keeping each record's external path in step with its
 * logical path and the local server node. Adds and updates recompute ExternalPath from LogicalPath
 * before the base repository stores the records. Deletes remove the records, then try to remove
 * the backing files through the helper, then write one audit entry per deleted item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;

namespace Repository.Core.Repository
{
	internal class TempContentRepository : ModelRepository<TempContent>
	{
		/// <summary>
		/// Resolves to TempContentRepository when the type loads and names the audit logger's
		/// source.
		/// </summary>
		private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
		private readonly ITempContentHelper _tempContentHelper;
		private readonly IStaticContentFolderUtil _staticContentFolderUtil;
		private readonly ISystemInformation _systemInformation;
		private readonly IQSLog _auditLog;

		public TempContentRepository(
		  ITypeResolver typeResolver,
		  ITransactionRepository repository,
		  ISecurityFilter securityFilter,
		  ICollector<TempContent> collector,
		  IQSLogManager logManager,
		  IRepositoryFactoryFacade repositoryFactory,
		  IAssociatedRulesUtil associatedRulesUtil,
		  IExpressionBuilder expressionBuilder,
		  IUserContext userContext,
		  IPrivileges privileges,
		  ITransactionUtility transactionUtility,
		  global::Repository.Core.INodeConfig nodeConfig,
		  IEntityValidator<TempContent> validator,
		  ITempContentHelper tempContentHelper,
		  IStaticContentFolderUtil staticContentFolderUtil,
		  ISystemInformation systemInformation)
		  : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_tempContentHelper = tempContentHelper;
			_staticContentFolderUtil = staticContentFolderUtil;
			// This audit logger is separate from the base repository's logging and, in this class,
			// records only deletions.
			_auditLog = ((ModelRepository<TempContent>)this).LogManager.GetLogger((Facility)1, TempContentRepository._declaringType);
			_systemInformation = systemInformation;
		}

		protected override bool PreAddMany(ref List<TempContent> items)
		{
			// Any ExternalPath supplied by the caller is overwritten.
			foreach (TempContent tempContent in items)
				tempContent.ExternalPath = this.CreateTempContentExternalPath(tempContent.LogicalPath);
			return base.PreAddMany(ref items);
		}

		protected override IEnumerable<TempContent> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<TempContent>> itemPairs)
		{
			foreach (RepositoryObjectPair<TempContent> itemPair in itemPairs)
			{
				TempContent tempContent = itemPair.Item;
				// The path is recomputed from each incoming item's LogicalPath; the persisted copy
				// is not consulted.
				tempContent.ExternalPath = this.CreateTempContentExternalPath(tempContent.LogicalPath);
			}
			return base.ExecuteUpdateMany(itemPairs);
		}

		protected override void ExecuteDeleteMany(IEnumerable<TempContent> items)
		{
			// Turning a non-list sequence into a list once lets the base delete, the file cleanup
			// and the audit loop all see the same items, instead of re-running a lazy query three
			// times.
			IEnumerable<TempContent> tempContents = (IEnumerable<TempContent>)items as IList<TempContent> ?? (IEnumerable<TempContent>)items.ToList<TempContent>();
			base.ExecuteDeleteMany(tempContents);
			// Files are removed only after the records have been deleted.
			this._tempContentHelper.TryDeleteTempContentFiles(tempContents);
			foreach (TempContent tempContent in tempContents)
				this._auditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, this.UserContext, tempContent.ID), "Temporary content was deleted.");
		}

		/// <summary>
		/// Example: if GetExternalPath returns P and the local node's ID is N, the result is
		/// P?serverNodeId=N.
		/// </summary>
		private string CreateTempContentExternalPath(string path) => this._staticContentFolderUtil.GetExternalPath(path) + "?serverNodeId=" + this._systemInformation.LocalNode.ID.ToString();
	}
}
