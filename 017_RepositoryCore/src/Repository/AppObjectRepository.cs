/*
 * Applies app-object rules around the base model repository's add, update and delete steps. On
 * add, published objects take their app's stream and a publish time, and published or approved
 * objects are passed to the security allowance. On update, changes to the published and approved
 * flags are checked against the user's actions before the base update runs in a transaction.
 * Deletes run the base delete, write an audit entry and clear the draft and source links on paired
 * objects in one transaction. A cascade delete from a related type gathers the objects itself,
 * audits them, then reuses the same delete path without relinking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
	public class AppObjectRepository : ModelRepository<AppObject>, IAppObjectRepository
	{
		private readonly IModelRepository<App> _appRepository;
		private readonly ISecurityAllowance _securityAllowance;
		private readonly IUserContext _userContext;
		private readonly ILogMaster _logMaster;

		public AppObjectRepository(ITypeResolver typeResolver,
			ITransactionRepository repository,
			ISecurityFilter securityFilter,
			ICollector<AppObject> collector,
			IQSLogManager logManager,
            IModelRepository<App> appRepository,
			IRepositoryFactoryFacade repositoryFactory,
			IAssociatedRulesUtil associatedRulesUtil,
			IExpressionBuilder expressionBuilder,
			ISecurityAllowance securityAllowance,
			IUserContext userContext,
			IPrivileges privileges,
			ITransactionUtility transactionUtility,
			INodeConfig nodeConfig,
			IEntityValidator<AppObject> validator,
			ILogMaster logMaster) 
			: base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_appRepository = appRepository;
			_securityAllowance = securityAllowance;
			_userContext = userContext;
			_logMaster = logMaster;
			logManager.GetLogger(Facility.AppObjects, GetType());
		}

		/// <summary>
		/// Runs for each new object in list order. A published object must belong to an app whose
		/// stream is set; otherwise a validation error on the Published property stops the whole
		/// add, even though earlier objects in the list have already been changed. Unpublished
		/// objects get the SQL minimum time as PublishTime.
		/// </summary>
		protected override bool PreAddMany(ref List<AppObject> appObjects)
		{
			foreach (AppObject appObject in appObjects)
			{
                if (appObject.Published)
                {
                    // The app is read from the app repository to get its stream, and that stream
                    // is copied onto the object's own App reference before publishing.
                    Stream stream = _appRepository.Get(appObject.App.ID).Stream;
                    if (stream == null)
                        throw new ValidationFailedException(new BrokenRule(appObject, "Published", () => QRS.repository_core_repository_appobjectrepository_add_app_not_published));

                    appObject.App.Stream = stream;

                    _securityAllowance.PublishAppObjects(new[] { appObject });
                    appObject.PublishTime = DateTime.UtcNow;
                }
                else
                    appObject.PublishTime = DateTimeUtilities.SQLMinValue;

                // Approval is applied whether or not the object is published.
                if (appObject.Approved)
                    _securityAllowance.ApproveAppObjects(new[] { appObject });
			}

			return true;
		}

		/// <summary>
		/// All publish and approve checks run on every pair before anything is written, so one
		/// forbidden change throws a SecurityException and no item in the batch is updated. The
		/// list built first is replaced by the base result inside the transaction.
		/// </summary>
		protected override IEnumerable<AppObject> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<AppObject>> itemPairs)
		{
			List<AppObject> ret = itemPairs.Select(pair => pair.Item).ToList();

			foreach (var itemPair in itemPairs)
			{
				AppObject appObject = itemPair.Item;
				AppObject persistedAppObject = itemPair.PersistedItem;

				HandlePublishProperties(appObject, persistedAppObject);
				HandleApproveProperties(appObject, persistedAppObject);
			}

			TransactionUtility.RunInTransaction(() =>
			{
				ret = base.ExecuteUpdateMany(itemPairs).ToList();
			});

			return ret;
		}

		protected override void ExecuteDeleteMany(IEnumerable<AppObject> items)
		{
            // Ordinary deletes take the full path: an audit entry plus draft and source relinking.
            InternalExecuteDelete(items);
		}

        /// <summary>
        /// The skipDraftCleanup flag lets a cascade delete skip the source and draft relinking and
        /// the audit entry, which the cascade delete writes itself.
        /// </summary>
        private void InternalExecuteDelete(IEnumerable<AppObject> items, bool skipDraftCleanup = false)
        {
            // The base delete, the audit entries and the relinking update all run inside one
            // transaction call.
            TransactionUtility.RunInTransaction(() =>
            {
                base.ExecuteDeleteMany(items);

                // Related objects are looked up and updated inside the DisableSecurity scope,
                // which ends before the transaction call returns.
                using (Privileges.DisableSecurity())
                {
                    var itemsToUpdate = new List<AppObject>();

                    foreach (AppObject item in items)
                    {
						if (!skipDraftCleanup)
							_logMaster.AddAuditActivityLogging(LogManager, GetType(), _userContext, item.ID.ToString(), item.Name, "/qrs/appobjectdelete", UseCase.DeleteAppOject, 0, "Success", $"Object of type '{item.ObjectType}' in app with id '{item.App?.ID.ToString() ?? "0"}' was deleted by '{_userContext.CurrentRealUser().UserName()}'", null);

                        if (!skipDraftCleanup)
                        {
                            // clear related draft from source item (eg. sheet --> sheetsDraft)
                            if (!string.IsNullOrEmpty(item.SourceObject))
                            {
                                // Example: deleting a draft whose SourceObject is S finds the
                                // object with EngineObjectId S and empties its DraftObject if set.
                                // A null result from GetOrDefault is covered by the
                                // null-conditional check.
                                var sourceItem = GetOrDefault(x => x.EngineObjectId == item.SourceObject);
                                if (!string.IsNullOrEmpty(sourceItem?.DraftObject))
                                {
                                    sourceItem.DraftObject = string.Empty;
                                    itemsToUpdate.Add(sourceItem);
                                }
                            }

                            // clear related master source from draft item (eg. sheetsDraft --> sheet)
                            if (!string.IsNullOrEmpty(item.DraftObject))
                            {
                                // The mirror case: deleting a sheet whose DraftObject is D empties
                                // SourceObject on the object with EngineObjectId D.
                                var draftItem = GetOrDefault(x => x.EngineObjectId == item.DraftObject);
                                if (!string.IsNullOrEmpty(draftItem?.SourceObject))
                                {
                                    draftItem.SourceObject = string.Empty;
                                    itemsToUpdate.Add(draftItem);
                                }
                            }
                        }
                    }
                    
                    // All relinked objects are saved in one batch after the loop. With
                    // skipDraftCleanup set, the list stays empty.
                    UpdateMany(itemsToUpdate);
                }
            });
        }

		//Specific method to comply with DB constrains
		protected override void ExecuteDeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> sourceItems)
		{
			// Gathers every app object linked to each source item first. A BackendException from
			// the collector passes through unchanged; any other error is logged and wrapped as a
			// find failure before anything is deleted.
			IEnumerable<AppObject> items;
			var itemList = new List<AppObject>();
			foreach (IRepositoryObject sourceItem in sourceItems)
			{
				try
				{
					items = _collector.FindBySourceObject(relatedType, sourceItem);
					itemList.AddRange(items);
				}
				catch (Exception e) when (e.IsNot<BackendException>())
				{
					Log.Error("Unexpected error in ExecuteDeleteBy (1)", e);
					throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_deleteby_find_failed, e);
				}
			}

			try
			{
				TransactionUtility.RunInTransaction(() =>
				{
					foreach (var item in itemList)
					{
						// Items the current transaction already marks as Deleted get no second
						// audit entry, but the whole list is still handed to
						// InternalExecuteDelete.
						if (TransactionUtility.GetItemState<AppObject>(item.ID) != TransactionItemState.Deleted)
						{
							Log.Debug(()=>$"Deleting item '{typeof(AppObject).Name}' with ID = '{item.ID}'), related to '{relatedType.Name}' (ID = '{item.App?.ID}'");
							_logMaster.AddAuditActivityLogging(LogManager, GetType(), _userContext, item.ID.ToString(), item.Name, "/qrs/appobjectdelete", UseCase.DeleteAppOject, 0, "Success", $"Object of type '{item.ObjectType}' in app with id '{item.App?.ID}' was deleted by '{_userContext.CurrentRealUser().UserName()}'", null);
						}

					}

                    // skipDraftCleanup is true because the audit entries were just written above;
                    // the draft and source links are not cleared on this path.
                    InternalExecuteDelete(itemList, true);
				});
			}
			catch (PersistenceFailedException e)
			{
                        // A persistence failure is rewrapped as the delete-by failure, with the
                        // original as the inner exception. Any other exception is logged and
                        // rethrown as is.
                        throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_deleteby_failed, e, null);
			}
			catch (Exception e)
			{
				Log.Error("Unexpected error in ExecuteDeleteBy (2)", e);
				throw;
			}
		}

		/// <summary>
		/// Publishing needs PublishApp or PublishAppObject, and unpublishing needs UnpublishApp or
		/// UnpublishAppObject; either flag of a pair is enough. When the flag is unchanged,
		/// PublishTime is taken from the stored object, so any PublishTime sent by the caller is
		/// dropped.
		/// </summary>
		private void HandlePublishProperties(AppObject appObject, AppObject persistedAppObject)
		{
			if (appObject.Published != persistedAppObject.Published)
			{
				if (appObject.Published && !_userContext.UserActions.IsAnySet(UserActions.PublishApp | UserActions.PublishAppObject))
				{
					throw new SecurityException(() => QRS.repository_core_repository_appobjectrepository_update_publish_forbidden);
				}
				if (!appObject.Published && !_userContext.UserActions.IsAnySet(UserActions.UnpublishApp | UserActions.UnpublishAppObject))
				{
					throw new SecurityException(() => QRS.repository_core_resource_appobjectresource_unpublish_forbidden);
				}
			}
			else
			{
				appObject.PublishTime = persistedAppObject.PublishTime;
			}
		}

		private void HandleApproveProperties(AppObject appObject, AppObject persistedAppObject)
		{
			if (appObject.Approved != persistedAppObject.Approved)
			{
				if (appObject.Approved)
				{
					// state new approved object differs from persisted overall approve state
					if (!appObject.Published || (!_userContext?.UserActions?.IsAnySet(UserActions.PublishApp | UserActions.ApproveAppObject) ?? true) && !_securityAllowance.AllowApproveAppObjects(new[] { appObject }))
					{
						throw new SecurityException(() => QRS.repository_core_repository_appobjectrepository_update_approve_forbidden);
					}
				}
                else if ((!_userContext?.UserActions?.IsAnySet(UserActions.UnpublishApp | UserActions.UnapproveAppObject) ?? true) && !_securityAllowance.AllowUnapproveAppObjects(new[] { appObject }))
				{
					throw new SecurityException(() => QRS.repository_core_repository_appobjectrepository_update_unapprove_forbidden);
				}
			}
		}
	}
}
