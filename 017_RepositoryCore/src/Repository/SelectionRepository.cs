/*
 * Serves Selection entities from an in-memory store rather than the base repository's persistence:
 * reads, counts, adds, updates and deletes all go through ISelectionMemoryStore, and only
 * ExistsByID also falls back to the base check. Before a selection is stored on add or update, its
 * entries that point at objects which no longer exist are removed, each entry's object being
 * checked in the model repository resolved from that entry's Type. Stored selections are stamped
 * with the current real user's name. Delete(func) and ItemDeleted let other code prune whole
 * selections or single entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Repository.Core.Repository.Lookup;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;

namespace Repository.Core.Repository
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed. Suppression is OK here.")]
    internal class SelectionRepository : ModelRepository<Selection>, ISelectionRepository
    {
        /// <summary>
        /// Backing store for every selection; the add, update, delete and query overrides below
        /// read and write only this store.
        /// </summary>
        private readonly ISelectionMemoryStore _memoryStore;

        public SelectionRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<Selection> collector,
            IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig, IEntityValidator<Selection> validator, ISelectionMemoryStore memoryStore)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _memoryStore = memoryStore;
        }

        public override bool ExistsByID(Guid id)
        {
            // The memory store is checked first, so the base check runs only for ids not held in
            // memory.
            if (_memoryStore.Exists(id))
            {
                return true;
            }

            return base.ExistsByID(id);
        }

        protected override Selection PreGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            // Only the memory store is consulted; an id missing from it yields null.
            if (_memoryStore.Exists(id))
            {
                return _memoryStore.Get(id);
            }

            return null;
        }

        protected override IEnumerable<Selection> ExecuteInnerGetAll(Expression expression,
            bool appendPrivileges,
            long privilegesFilter,
            bool setVirtualProperties,
            Func<IQueryable<Selection>, IQueryable<Selection>> queryModifier,
            params Expression<Func<Selection, object>>[] forceLoadReferenceProperties)
        {
            // Filtering uses only the expression, applied by Filterer to the full in-memory set of
            // selections.
            return Filterer.Filter(_memoryStore.GetAll(), expression);
        }

        protected override int ExecuteGetCount(Expression expression = null)
        {
            // Counts the same filtered in-memory set, so for one expression the count matches the
            // number of selections GetAll returns.
            return Filterer.Filter(_memoryStore.GetAll(), expression).Count();
        }

        protected override bool PreAddMany(ref List<Selection> items)
        {
            foreach (var item in items)
            {
                // Cleaning changes the item's Items and returns the same instance, so the object
                // stored is the caller's object.
                var clean = CleanSelectionOfNonExistingItems(item);
                clean.ModifyUserName(UserContext.CurrentRealUser().UserName());

                _memoryStore.Add(clean.ID, clean);
            }

            return false;
        }

        protected override IEnumerable<Selection> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<Selection>> itemPairs)
        {
            var itemsToUpdate = new List<Selection>();

            foreach (var itemPair in itemPairs)
            {
                var item = itemPair.Item;

                // Entries are cleaned before the existence check, so even a skipped pair's item
                // has lost its missing entries.
                item = CleanSelectionOfNonExistingItems(item);

                if (!_memoryStore.Exists(item.ID))
                {
                    //Failed to update the selection, because it does not exist
                    //There is possibility that selection has been deleted since the updates of version control issue. 
                    continue;
                }

                item.ModifyUserName(UserContext.CurrentRealUser().UserName());

                _memoryStore.Update(item.ID, item);
                // Only selections still in the store are returned; with three pairs where one id
                // was removed from the store, two items come back.
                itemsToUpdate.Add(item);
            }

            return itemsToUpdate;
        }

        private Selection CleanSelectionOfNonExistingItems(Selection item)
        {
            var selectionItems = item.Items.ToList();
            // The ToList after Where collects the missing entries first, so removing them from
            // selectionItems does not change a sequence that is still being enumerated.
            selectionItems.Where(x => !RepositoryFactory.GetModelRepository(ModelRegistry.GetModelInterfaceType(x.Type)).ExistsByID(x.ObjectID)).ToList().ForEach(x => selectionItems.Remove(x));
            item.Items = selectionItems;

            return item;
        }

        protected override void ExecuteDeleteMany(IEnumerable<Selection> items)
        {
            foreach (var item in items)
            {
                _memoryStore.Delete(item.ID);
            }
        }

        /// <summary>
        /// ToList snapshots the matching selections before any delete, so the store is not changed
        /// while it is being enumerated.
        /// </summary>
        public void Delete(Func<Selection, bool> func)
        {
            foreach (var selection in _memoryStore.GetAll().Where(func).ToList())
            {
                _memoryStore.Delete(selection.ID);
            }
        }

        public void ItemDeleted<T>(Guid id)
            where T : class, IValidatable<T>, IRepositoryObject
        {
            foreach (var selection in _memoryStore.GetContainingSelections(id))
            {
                var newItems = selection.Items.ToList();

                // Iterating backwards keeps RemoveAt from shifting entries not yet visited. An
                // entry is removed only when both its Type equals T's registered name and its
                // ObjectID equals id, so an entry of another type with the same id is kept.
                for (int i = newItems.Count - 1; i >= 0; i--)
                {
                    if (newItems[i].Type == ModelRegistry.LookupResourceFullName(typeof(T)) && newItems[i].ObjectID == id)
                    {
                        newItems.RemoveAt(i);
                    }
                }

                // The pruned list is written back to the store, because changing the local copy
                // alone would not alter the stored selection.
                selection.Items = newItems;
                _memoryStore.Update(selection.ID, selection);
            }
        }
    }
}
