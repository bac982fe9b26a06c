/*
 * Implements the delete, selection and store operations of a generic model repository for one
 * model type. Deletes by ID list, by entity list and by selection all end in ExecuteDeleteMany.
 * Inside one transaction it checks delete permission per item, tells the Selection repository
 * about each item, stamps the real user's name, and removes related data and associated system
 * rules with elevated privileges. Only then does it queue the deletes. Selection reads turn a
 * Selection's items into T objects, either directly by ID or through the collector, then
 * post-process them with an optional expression. Count, synthetic read, synthetic update and
 * delete by selection all build on GetAllBySelection.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using EntityFramework.Extensions;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Repository.Common
{
    public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>
        where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        /// <summary>
        /// Validates the input, then delegates to the overridable ExecuteCleanManyReferencesBy; a
        /// null relatedType is reported with the property-name-missing message.
        /// </summary>
        public override void CleanManyReferencesBy(Type relatedType, IEnumerable<IRepositoryObject> items,
            PropertyInfo property)
        {
            if (relatedType == null)
            {
                throw new ValidationFailedException(new[]
                {
                    new BrokenRule(new T(),
                        () => QRS.repository_core_repository_common_modelrepository_deleteby_property_name_missing)
                });
            }

            // One source item with an empty ID rejects the whole call before any lookup, so no
            // items are partially cleaned.
            if (items.Any(item => item.ID == Guid.Empty))
            {
                throw new ValidationFailedException(new[]
                {
                    new BrokenRule(new T(),
                        () => QRS.repository_core_repository_common_modelrepository_deleteby_id_missing)
                });
            }

            ExecuteCleanManyReferencesBy(relatedType, items, property);
        }

        /// <summary>
        /// Collects every T that the collector finds for each source object, then queues one bulk
        /// update setting the given property to null on all of them. Items reached from several
        /// sources are not de-duplicated here.
        /// </summary>
        protected virtual void ExecuteCleanManyReferencesBy(Type relatedType, IEnumerable<IRepositoryObject> sourceItems,
            PropertyInfo property)
        {
            var items = new List<T>();
            foreach (var sourceItem in sourceItems)
            {
                try
                {
                    // A BackendException from the collector passes through unchanged; any other
                    // error is logged and wrapped as a PersistenceFailedException.
                    items.AddRange(_collector.FindBySourceObject(relatedType, sourceItem));
                }
                catch (Exception e) when (e.IsNot<BackendException>())
                {
                    Log.Error("Unexpected error in ExecuteDeleteBy (1)", e);

                    throw new PersistenceFailedException(
                        () => QRS.repository_core_repository_common_modelrepository_deleteby_find_failed, e);
                }
            }

            // When nothing references the sources, no transaction is started.
            if (items.Any())
            {
                try
                {
                    TransactionUtility.RunInTransaction(() =>
                    {
                        // A single change with a null value is applied to every collected item.
                        var propertyChanges = new List<PropertyChange>
                                              {
                                                  new PropertyChange(property, null)
                                              };

                        TransactionUtility.QueueUpdateMany(items, propertyChanges);
                    });
                }
                catch (PersistenceFailedException e)
                {
                    // Persistence failures are rewrapped with the delete-by message; any other
                    // exception is logged and rethrown as-is.
                    throw new PersistenceFailedException(
                        () => QRS.repository_core_repository_common_modelrepository_deleteby_failed, e);
                }
                catch (Exception e)
                {
                    Log.Error("Unexpected error in ExecuteDeleteBy (2)", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps the ID in a one-element list, so a single delete gets the same empty-ID and
        /// not-found checks as a bulk delete.
        /// </summary>
        public void Delete(Guid id)
        {
            DeleteMany(new[] { id });
        }

        /// <summary>
        /// An empty list returns without work, and any Guid.Empty throws. IDs already marked
        /// Deleted in the current transaction are dropped, so deleting them again is a no-op. All
        /// remaining IDs must exist, or nothing is deleted.
        /// </summary>
        public void DeleteMany(IList<Guid> idList)
        {
            if (!idList.Any())
            {
                return;
            }

            if (idList.Contains(Guid.Empty))
            {
                throw new ValidationFailedException(new[]
                {
                    new BrokenRule(new T(),
                        () => QRS.repository_core_repository_common_modelrepository_delete_id_zero)
                });
            }

            if (TransactionUtility.IsInTransaction)
            {
                // This query is deferred and only runs when Any and Except enumerate it. Example:
                // idList {A,B} with A already Deleted in the transaction leaves idList {B}.
                var deletablePendingEntityIds = idList.Where(id => this.TransactionUtility.GetItemState<T>(id) == TransactionItemState.Deleted);

                if (deletablePendingEntityIds.Any())
                {
                    idList = idList.Except(deletablePendingEntityIds).ToList();
                }
            }

            IEnumerable<T> targetItems;
            // A count of 0 (every ID already pending deletion) also takes this branch. The query
            // then finds nothing, no ID counts as missing, and an empty list reaches
            // ExecuteDeleteMany.
            if (idList.Count != 1)
            {
                targetItems = GetAll(item => idList.Contains(item.ID), false);
            }
            else
            {
                // A single ID is loaded with Get instead of a Contains query over all items.
                var list = new List<T>
                {
                    Get(idList.First(), false)
                };
                targetItems = list;
            }

            // With SingleNodeOnly set, each loaded item is converted with ToMutable before
            // deletion; otherwise it is used as loaded.
            IList<T> items = targetItems.Select(item => NodeConfig.SingleNodeOnly ?
                                                            item.ToMutable() :
                                                            item).ToList();

            // Example: ids {A,B,C} with only A and C loaded gives missing {B}. The exception fires
            // before ExecuteDeleteMany, so A and C are not deleted either.
            var missingIds = idList.Except(items.Select(item => item.ID)).ToList();
            if (missingIds.Any())
            {
                throw new EntityNotFoundException(() => "Entities not found with IDs: " + string.Join(",", missingIds));
            }

            ExecuteDeleteMany(items);
        }

        /// <summary>
        /// Throwing mode: the first item with an empty ID or a failed existence check throws, and
        /// nothing is deleted; the collected broken rules are discarded.
        /// </summary>
        public void DeleteMany(IEnumerable<T> items)
        {
            IDictionary<Guid, IList<IBrokenRule>> ignoredBrokenRules;
            InnerDeleteMany(items, true, out ignoredBrokenRules);
        }

        /// <summary>
        /// Non-throwing mode: valid items are still deleted even when others fail. Failures are
        /// returned per ID, and the result is true only if there were none.
        /// </summary>
        public bool TryDeleteMany(IEnumerable<T> items, out IDictionary<Guid, IList<IBrokenRule>> brokenRules)
        {
            return InnerDeleteMany(items, false, out brokenRules);
        }

        /// <summary>
        /// Items already marked Deleted in the current transaction are skipped. Each remaining item
        /// is checked for an empty ID and then for existence, and deletion runs only after the
        /// whole loop. That is why a throw in strict mode leaves every item untouched.
        /// </summary>
        private bool InnerDeleteMany(IEnumerable<T> items, bool throwExceptionForNonExistingItem,
            out IDictionary<Guid, IList<IBrokenRule>> brokenRules)
        {
            var itemsToDelete = new List<T>();
            brokenRules = new Dictionary<Guid, IList<IBrokenRule>>();

            //Ignoring items to delete which already exists in the session
            var itemsPendigForDeletion = items.Where(
                item =>
                    !TransactionUtility.IsInTransaction || TransactionUtility.GetItemState<T>(item.ID) != TransactionItemState.Deleted);

            foreach (var item in itemsPendigForDeletion)
            {
                IEnumerable<IBrokenRule> brokenRulesForItem;

                if (item.ID == Guid.Empty)
                {
                    BrokenRule brokenRule = new BrokenRule(new T(), () => QRS.repository_core_repository_common_modelrepository_delete_id_zero);

                    if (throwExceptionForNonExistingItem)
                    {
                        throw new ValidationFailedException(new[] { brokenRule });
                    }

                    // Every empty-ID item shares the key Guid.Empty, so their rules are merged
                    // under one entry.
                    AddToBrokenRules(brokenRules, item.ID, new[] { brokenRule });
                }
                else if (!_validator.ValidateExistence(item, ValidatorPersistenceOperation.Delete, out brokenRulesForItem))
                {
                    if (throwExceptionForNonExistingItem)
                    {
                        throw new EntityNotFoundException(brokenRulesForItem);
                    }

                    AddToBrokenRules(brokenRules, item.ID, brokenRulesForItem);
                }
                else
                {
                    itemsToDelete.Add(NodeConfig.SingleNodeOnly ?
                                        item.ToMutable() :
                                        item);
                }
            }

            // ExecuteDeleteMany is skipped when every item failed or was skipped, so no
            // transaction is opened.
            if (itemsToDelete.Count > 0)
            {
                ExecuteDeleteMany(itemsToDelete);
            }

            return brokenRules.Count == 0;
        }

        /// <summary>
        /// Appends to the list already stored for the ID, or stores a new list copied from the
        /// given rules.
        /// </summary>
        private static void AddToBrokenRules(IDictionary<Guid, IList<IBrokenRule>> brokenRules, Guid id,
            IEnumerable<IBrokenRule> brokenRulesForItem)
        {
            if (brokenRules.ContainsKey(id))
            {
                brokenRules[id].AddRange(brokenRulesForItem);
            }
            else
            {
                brokenRules.Add(id, brokenRulesForItem.ToList());
            }
        }

        /// <summary>
        /// Runs as one transaction. A disallowed item throws a SecurityException out of
        /// RunInTransaction before any delete is queued. Items checked before it have already been
        /// passed to ItemDeleted.
        /// </summary>
        protected virtual void ExecuteDeleteMany(IEnumerable<T> items)
        {
            try
            {
                TransactionUtility.RunInTransaction(() =>
                {
                    // The user name is read once and stamped on every item.
                    var userName = UserContext.CurrentRealUser().UserName();

                    // Materialised once so the permission loop, relation cleanup, rule lookup and
                    // queued delete all work on the same items.
                    var itemList = items.ToList();

                    foreach (var item in itemList)
                    {
                        if (SecurityFilter.AllowDelete(item))
                        {
                            ((ISelectionRepository)RepositoryFactory.GetModelRepository<Selection>()).
                                ItemDeleted<T>(item.ID);
                        }
                        else
                        {
                            throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                        }

                        // Stamp username on resource object
                        item.ModifyUserName(userName);
                    }

                    // Relation cleanup and rule deletion run with elevated privileges, unlike the
                    // per-item permission check above. Rules are deleted through the SystemRule
                    // repository's own DeleteMany, which follows this same path for SystemRule.
                    using (Privileges.ElevatePrivileges())
                    {
                        DeleteManyByRelations(itemList);

                        var ruleIds = _associatedRulesUtil.GetAssociatedRuleIds(itemList).ToList();
                        if (ruleIds.Any())
                        {
                            RepositoryFactory.GetModelRepository<SystemRule>().DeleteMany(ruleIds);
                        }
                    }

                    // The items' own deletes are queued last, after their relations and rules have
                    // been handled.
                    TransactionUtility.QueueDeleteMany(itemList);
                });
            }
            catch (PersistenceFailedException e)
            {
                // Persistence failures get the delete-failed message; any other exception is
                // logged and rethrown unchanged.
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_delete_failed, e);
            }
            catch (Exception e)
            {
                Log.Error("Unexpected error in ExecuteDelete", e);
                throw;
            }
        }

        /// <summary>
        /// Appends one SelectionItem per T matching the expression, typed with T's registered
        /// resource name, to any items the selection already has. It then identifies the selection
        /// and adds it through the Selection repository, returning what Add returns.
        /// </summary>
        public Selection CreateSelectionByType(Selection selection, Expression expression)
        {
            var modelRepo = RepositoryFactory.GetModelRepository<Selection>();
            var resourceFullName = ModelRegistry.LookupResourceFullName<T>();

            foreach (var selectionItem in GetAll(expression, false).Select(
                                          obj => new SelectionItem
                                                 {
                                                     ObjectID = obj.ID,
                                                     Type = resourceFullName
                                                 }))
            {
                selection.Items.Add(selectionItem);
            }

            selection.Identify();
            return modelRepo.Add(selection, false);
        }

        public IEnumerable<T> GetAllBySelection(
            Guid selectionId,
            Expression expression = null,
            bool appendPrivileges = false)
        {
            return ExecuteGetAllBySelection(selectionId, expression, appendPrivileges);
        }

        /// <summary>
        /// If the expression uses virtual properties, it cannot run in the query. Loading then runs
        /// unfiltered, and PostProcessItems applies the lambda in memory; otherwise the lambda is
        /// pushed into FindItemsBySelection. Errors other than BackendException are logged and
        /// wrapped.
        /// </summary>
        protected virtual IEnumerable<T> ExecuteGetAllBySelection(
            Guid selectionId,
            Expression expression = null,
            bool appendPrivileges = false,
            bool setVirtualProperties = true)
        {
            try
            {
                var selection = RepositoryFactory.GetModelRepository<Selection>().Get(selectionId);

                bool expressionNeedsPostProcessing = this.CheckExpressionForVirtualProperties(expression);

                Expression<Func<T, bool>> lambda = null;

                if (expression != null)
                {
                    // A null expression leaves lambda null, so no filter is applied at either
                    // stage.
                    lambda = (Expression<Func<T, bool>>)ExpressionBuilder.ToLambda<T>(expression);
                }

                var items = this.FindItemsBySelection(selection, expressionNeedsPostProcessing ? null : lambda);

                return this.PostProcessItems(items, lambda, setVirtualProperties, expressionNeedsPostProcessing, appendPrivileges, AllPrivileges);
            }
            catch (Exception e) when (e.IsNot<BackendException>())
            {
                Log.Error("Unexpected error in ExecuteGetAllBySelection", e);
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getallbyselection_failed, e);
            }
        }

        public int GetCountBySelection(Guid selectionId,
            Expression expression = null)
        {
            return ExecuteGetCountBySelection(selectionId, expression);
        }
        /// <summary>
        /// Loads all matching items, without setting virtual properties, and counts them in memory.
        /// </summary>
        protected virtual int ExecuteGetCountBySelection(Guid selectionId,
            Expression expression = null)
        {
            try
            {
                return ExecuteGetAllBySelection(selectionId, expression, false, false).Count();
            }
            catch (Exception e) when (e.IsNot<BackendException>())
            {
                Log.Error("Unexpected error in ExecuteGetCountBySelection", e);
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getcountbyselection_failed, e);
            }
        }

        public SyntheticRootEntity GetSyntheticBySelection(
            Guid selectionId,
            Expression expression = null,
            bool appendPrivileges = false)
        {
            return ExecuteGetSyntheticBySelection(selectionId, expression, appendPrivileges);
        }

        /// <summary>
        /// Returns null when the selection yields no entities. The read sits outside the try, so
        /// its errors are not rewrapped with the synthetic message.
        /// </summary>
        protected virtual SyntheticRootEntity ExecuteGetSyntheticBySelection(
            Guid selectionId,
            Expression expression = null,
            bool appendPrivileges = false)
        {
            var entities = GetAllBySelection(selectionId, expression, appendPrivileges).ToList();
            try
            {
                return entities.Count > 0 ? (SyntheticRootEntity) CreateSynthetic(entities.Cast<ISchemaPathObject>().ToList(), typeof (T)) : null;
            }
            catch (Exception e) when (e.IsNot<BackendException>())
            {
                Log.Error("Unexpected error in ExecuteGetSyntheticBySelection", e);
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getsyntheticbyselection_failed, e);
            }
        }

        public void UpdateSelectionBySynthetic(SyntheticRootEntity syntheticEntity, Guid selectionId, Expression expression = null)
        {
            ExecuteUpdateSelectionBySynthetic(syntheticEntity, selectionId, expression);
        }

        /// <summary>
        /// Mutable copies of the selected entities are passed through the security filter before
        /// the transaction. Entities the filter removes are left out of the synthetic update.
        /// </summary>
        protected virtual void ExecuteUpdateSelectionBySynthetic(SyntheticRootEntity syntheticEntity,
            Guid selectionId, Expression expression = null)
        {
            var entities = GetAllBySelection(selectionId, expression).ToList();
            var scopedEntities = new List<T>();
            entities.ForEach(x => scopedEntities.Add(x.ToMutable()));
            var filteredEntities = this.SecurityFilter.Filter(scopedEntities, true).ToList();
            try
            {
                TransactionUtility.RunInTransaction(() => 
                {
                    this.UpdateFromSynthetic(syntheticEntity, filteredEntities);
                });
            }
            catch (PersistenceFailedException e)
            {
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_updateselectionbysynthetic_failed, e);
            }
            catch (Exception e)
            {
                Log.Error("Unexpected error in ExecuteUpdateSelectionBySynthetic", e);
                throw;
            }
        }

        public void DeleteBySelection(Guid selectionId, Expression expression = null)
        {
            ExecuteDeleteBySelection(selectionId, expression);
        }

        /// <summary>
        /// Resolves the selection to IDs and reuses DeleteMany by ID, so the same checks apply; an
        /// empty selection ends at its empty-list early return.
        /// </summary>
        protected virtual void ExecuteDeleteBySelection(Guid selectionId, Expression expression = null)
        {
            var toDelete = GetAllBySelection(selectionId, expression).ToList();
            try
            {
                DeleteMany(toDelete.Select(x => x.ID).ToList());
            }
            catch (PersistenceFailedException e)
            {
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_deletebyselection_failed, e);
            }
            catch (Exception e)
            {
                Log.Error("Unexpected error in ExecuteDeleteBySelection", e);
                throw;
            }
        }

        /// <summary>
        /// When the ID is not yet stored, a failed QueueAdd (returning false) falls back to queuing
        /// an update.
        /// </summary>
        public void Store(T item, T persistedItem)
        {
            //For a new item queue it for add instead of modify
            if (Repository.ExistsById<T>(item.ID))
            {
                TransactionUtility.QueueUpdate(item, persistedItem);
            }
            else if (!TransactionUtility.QueueAdd(item))
            {
                TransactionUtility.QueueUpdate(item, persistedItem);
            }
        }

        /// <summary>
        /// Uses a no-op initializer.
        /// </summary>
        public T AddDefault()
        {
            return AddDefault(item => { });
        }

        /// <summary>
        /// The custom action runs after Init and Identify, so it can overwrite what they set, and
        /// before Add persists the item.
        /// </summary>
        public T AddDefault(Action<T> customInitializationAction)
        {
            var item = new T();
            item.Init(false);
            Identify(item);
            customInitializationAction.Invoke(item);

            return Add(item);
        }

        /// <summary>
        /// Each selection item's type name is resolved through ModelRegistry, and names that
        /// resolve to null are dropped. IDs of type T are fetched in one query with the optional
        /// predicate. Every item of another type is expanded through the collector into T objects,
        /// filtered in memory and refreshed. The result is de-duplicated by ID, so an object both
        /// listed directly and reached through another item appears once.
        /// </summary>
        private IEnumerable<T> FindItemsBySelection(Selection selection, Expression<Func<T, bool>> predicate)
        {
            try 
            {
                var resolved =
                    selection.Items.Select(
                        item => new
                                {
                                    Type = ModelRegistry.GetModelInterfaceType(item.Type),
                                    Item = item
                                }).
                        Where(x => x.Type != null).ToList();
                var ids = resolved.Where(f => f.Type == typeof(T)).Select(f => f.Item.ObjectID).ToArray();

                // Get resources that match the selection
                var items = Repository.Find<T>(f => ids.Contains(f.ID));
                if (predicate != null)
                {
                    items = items.Where(predicate);
                }
                var got = items.ToList();

                // Get resources that are subject to filters defined in the filter element
                foreach (var item in resolved.Where(x => x.Type != typeof(T)))
                {
                    // One collector call is made per non-T selection item.
                    var collected = _collector.Find(item.Type, item.Item.ObjectID);
                    if (predicate != null)
                    {
                        collected = Filterer.Filter(collected, predicate);
                    }
                    got.AddRange(this.RefreshReturnedEntities(collected));
                }

                return got.Distinct<T>(IDObjectEqualityComparer.Instance);
            }
            catch (Exception e)
            {
                Log.Error("Unexpected error in FindItemsBySelection", e);
                throw;
            }
        }
    }
}
