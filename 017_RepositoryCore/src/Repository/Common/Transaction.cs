/*
 * Collects the inserts, updates and deletes queued during a unit of work in a dictionary keyed by
 * entity type and ID. It writes them all in one call to the transaction repository when the
 * outermost Commit is reached. Begin, Commit and Rollback nest through a generation counter, so
 * only the call that brings it back to zero or below executes work or frees tokens. Adding an
 * entity first claims a creation token for its ID, and the tokens of every ID in the queued items
 * are released after execution or on the outermost rollback. A successful commit then runs queued
 * file system requests, signals the change monitor, logs deleted root entities and runs registered
 * post-commit actions, while the Find and GetItemState methods let callers see pending work before
 * it is written.
 */
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Garvovex.Sense.Logging;
using Garvovex.RulesEngine.Interfaces;
using EntityFramework.Extensions;
using Repository.Core.Database;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model.Synchronization;
using Repository.Localization;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Repository.Core.Repository.Common
{
    public class Transaction : ITransaction
    {
        private readonly ITransactionRepository _transactionRepository;
        private readonly ICreationTokenPool _creationTokenPool;
        private readonly IChangeMonitor _changeMonitor;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IQSLog _logger;
        /// <summary>
        /// Post-commit actions keyed by name. The dictionary is created only when an action is
        /// first registered or when a commit reads it, and the first action registered for a key is
        /// the one kept.
        /// </summary>
        private readonly Lazy<ConcurrentDictionary<string, Action>> _postCommitActions = new Lazy<ConcurrentDictionary<string, Action>>();
        private readonly ISystemInformation _systemInformation;
        private readonly IFileSystemRequestManager _fileSystemRequestManager;
        private readonly IUserContext _userContext;
        private readonly IDeletedEntityLog _deletedEntityLog;

        /// <summary>
        /// Synchronization transactions need a transaction object, checked here and again in
        /// InnerCommit. A new transaction starts at generation zero, so IsOutOfGenerations is
        /// already true before any Begin. CommitTime holds DateTime.MaxValue until InnerCommit
        /// stamps the real time.
        /// </summary>
        public Transaction(TransactionType type, 
            TransactionObject transactionObject, 
            ITransactionRepository transactionRepository, 
            ICreationTokenPool creationTokenPool, 
            IChangeMonitor changeMonitor,
            IQSLogManager logManager,
            IExpressionBuilder expressionBuilder,
            ISystemInformation systemInformation,
            IFileSystemRequestManager fileSystemRequestManager,
            IUserContext userContext,
            IDeletedEntityLog deletedEntityLog)
        {
            if (type == TransactionType.Synchronization && transactionObject == null)
            {
                throw new ArgumentNullException("transactionObject", "Transaction object must be supplied for Synchronization transactions");
            }

            _transactionRepository = transactionRepository;
            _creationTokenPool = creationTokenPool;
            _changeMonitor = changeMonitor;
            _expressionBuilder = expressionBuilder;
            _logger = logManager.GetLogger(Facility.Repository, GetType());

            ID = Guid.NewGuid();
            CommitTime = DateTime.MaxValue;
            Type = type;
            TransactionObject = transactionObject;
            Generation = 0;
            // Each entry is stored under its own type and ID, while the IDs a batch touches live
            // in its FinalItemPairs; that is why the lookups below also search batch entries.
            TransactionItems = new Dictionary<Tuple<Type, Guid>, TransactionItem>();
            FileSystemRequests = new List<FileSystemRequest>();
            MinReqMark = false;
            _systemInformation = systemInformation;
            _fileSystemRequestManager = fileSystemRequestManager;
            _userContext = userContext;
            _deletedEntityLog = deletedEntityLog;
        }

        public Guid ID
        {
            get;
            private set;
        }

        public DateTime CommitTime
        {
            get;
            private set;
        }

        public TransactionType Type
        {
            get;
            private set;
        }

        private TransactionObject TransactionObject
        {
            get;
            set;
        }

        private int Generation
        {
            get;
            set;
        }

        private Dictionary<Tuple<Type, Guid>, TransactionItem> TransactionItems
        {
            get;
            set;
        }

        private List<FileSystemRequest> FileSystemRequests
        {
            get;
            set;
        }

        /// <summary>
        /// Example: after Begin, Begin, Commit the value is 1 and this is false; a second Commit
        /// takes it to 0 and makes it true.
        /// </summary>
        public bool IsOutOfGenerations
        {
            get { return Generation <= 0; }
        }

        private bool MinReqMark
        {
            get;
            set;
        }

        /// <summary>
        /// Only MinReqMark is recognized and other flags are ignored. Once set, it is never cleared
        /// for the life of the transaction.
        /// </summary>
        public void Set(TransactionFlags flags)
        {
            if (flags.IsSet(TransactionFlags.MinReqMark))
            {
                MinReqMark = true;
            }
        }

        private void IncrementGeneration()
        {
            Generation++;
        }

        private void DecrementGeneration()
        {
            Generation--;
        }

        /// <summary>
        /// Date modifier handed to insert items. Normal transactions stamp CommitTime but leave the
        /// create date alone. Server node registrations force the SQL minimum date, and any other
        /// type, such as Synchronization, leaves the item's dates untouched.
        /// </summary>
        private void InsertItemModification(IPersistableObject item)
        {
            if (Type == TransactionType.Normal)
                item.ModifyDate(CommitTime, ModifyDateFlag.IgnoreCreateDate);

            if (Type == TransactionType.ServerNodeRegistration)
                item.ModifyDate(DateTimeUtilities.SQLMinValue, ModifyDateFlag.OverrideModifyDate);
        }

        /// <summary>
        /// Only Normal transactions restamp updated items; other types keep the dates the caller
        /// supplied.
        /// </summary>
        private void UpdateItemModification(IPersistableObject item)
        {
            if (Type == TransactionType.Normal)
                item.ModifyDate(CommitTime, ModifyDateFlag.OverrideModifyDate);
        }

        /// <summary>
        /// Deletes are stamped in every transaction type, not only Normal ones.
        /// </summary>
        private void DeleteItemModification(IPersistableObject item)
        {
            item.ModifyDate(CommitTime, ModifyDateFlag.OverrideModifyDate);
        }

        /// <summary>
        /// Used for property-change batches. It appends a ModifiedDate change set to CommitTime
        /// unless the list already changes ModifiedDate, in which case the caller's value wins. The
        /// list passed in is modified in place.
        /// </summary>
        private void UpdateBatchModifiedDate(Type type, List<PropertyChange> propertyChanges)
        {
            if (propertyChanges.All(prop => prop.Property.Name != "ModifiedDate")) // update modified date only when the batch wasn't updating it manually.
                propertyChanges.Add(new PropertyChange(PropertyInfoCache.ModifiedDateProperty(type), CommitTime));
        }

        private void AddInsertOperation<T>(T item, bool ignoreRefs, bool ignoreInsertItemModifier) where T : class, IPersistableObject, ICopyable<T>
        {
            Action<IPersistableObject> inserModifer = InsertItemModification;

            // With ignoreInsertItemModifier the stamp is skipped only when the item does not have
            // both dates equal to the SQL minimum. An item whose created and modified dates are
            // both the SQL minimum is still stamped, which matches the per-item check in the batch
            // overload.
            if (ignoreInsertItemModifier && !CreatedAndModifiedDateSet(item))
            {
                inserModifer = o => { };
            }

            AddTransactionItem<T>(_transactionRepository.CreateInsertItem(item, inserModifer, ignoreRefs));
        }

        private void AddInsertManyOperation<T>(IEnumerable<T> items, bool ignoreRefs) where T : class, IPersistableObject, ICopyable<T>
        {
            // An empty sequence adds nothing, so no batch entry without members is ever stored.
            if (items.Any())
            {
                AddTransactionItem<T>(_transactionRepository.CreateInsertManyItems(items, InsertItemModification, ignoreRefs));
            }
        }

        private void AddInsertManyOperation<T>(IEnumerable<T> items, bool ignoreRefs, bool ignoreInsertItemModifier) where T : class, IPersistableObject, ICopyable<T>
        {
            if (items.Any())
            {
                Action<IPersistableObject> inserModifer = InsertItemModification;
                if (ignoreInsertItemModifier)
                {
                    // Per item, only those whose created and modified dates both equal the SQL
                    // minimum are stamped; items that already carry other dates keep them.
                    inserModifer = o => { if (CreatedAndModifiedDateSet(o)) InsertItemModification(o); };
                }

                AddTransactionItem<T>(_transactionRepository.CreateInsertManyItems(items, inserModifer, ignoreRefs));
            }
        }

        private void AddUpdateOperation<T>(T item, T persistedItem) where T : class, IPersistableObject, ICopyable<T>
        {
            AddTransactionItem<T>(_transactionRepository.CreateUpdateItem(item, persistedItem, UpdateItemModification));
        }

        private void AddUpdateManyOperation<T>(IEnumerable<PersistableObjectPair<T>> itemPairs) where T : class, IPersistableObject, ICopyable<T>
        {
            AddTransactionItem<T>(_transactionRepository.CreateUpdateManyItems<T>(itemPairs, UpdateItemModification));
        }

        /// <summary>
        /// The same propertyChanges list is used for the whole batch, and UpdateBatchModifiedDate
        /// may append a ModifiedDate change to it. cleanRef is passed through to the repository.
        /// </summary>
        private void AddUpdateManyOperation<T>(IEnumerable<T> items, List<PropertyChange> propertyChanges, bool cleanRef) where T : class, IPersistableObject, ICopyable<T>
        {
            if (items.Any())
            {
                AddTransactionItem<T>(_transactionRepository.CreateUpdateManyItems(items, UpdateItemModification, propertyChanges, UpdateBatchModifiedDate, cleanRef));
            }
        }

        private void AddDeleteOperation<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
        {
            // A delete for Guid.Empty queues nothing and raises no error.
            if (id != Guid.Empty)
            {
                AddTransactionItem<T>(_transactionRepository.CreateDeleteItem<T>(id, DeleteItemModification));
            }
        }

        private void AddDeleteManyOperation<T>(IEnumerable<T> items) where T : class, IPersistableObject, ICopyable<T>
        {
            if (items.Any())
            {
                // Duplicates by ID are dropped first. Example: three instances sharing one ID
                // become a single member of the batch.
                AddTransactionItem<T>(_transactionRepository.CreateDeleteManyItems(items.Distinct<T>(IDObjectEqualityComparer.Instance), DeleteItemModification));
            }
        }

        private void AddDeleteManyOperation<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
        {
            // An expression delete has no member list at queue time, and GetItemState reports such
            // entries as Inconclusive.
            AddTransactionItem<T>(_transactionRepository.CreateDeleteManyItems(expression, DeleteItemModification));
        }

        /// <summary>
        /// Requests are only stored here. They run after the repository write in InnerCommit, and a
        /// rollback never runs them.
        /// </summary>
        public void QueueFileSystemRequests(IEnumerable<FileSystemRequest> requests)
        {
            FileSystemRequests.AddRange(requests);
        }


        /// <summary>
        /// Rejects a second modification of the same entity within the transaction. A delete
        /// arriving over an existing delete or batch delete is dropped quietly; any other clash is
        /// logged and thrown. Entries with IsCleanRef set skip these checks altogether.
        /// </summary>
        private void AddTransactionItem<T>(TransactionItem transactionItem) where T : class, IPersistableObject
        {
            if (!transactionItem.IsCleanRef)
            {
                if (!transactionItem.IsBatch)
                {
                    TransactionItem existingTransactionItem;
                    // The exact-key lookup uses the item's own Type, while the fallback scan over
                    // batch members compares against typeof(T).
                    if (!TransactionItems.TryGetValue(Tuple.Create(transactionItem.Type, transactionItem.ID), out existingTransactionItem))
                    {
                        existingTransactionItem = TransactionItems
                            .Where(item => item.Key.Item1 == typeof(T) && item.Value.FinalItemPairs != null && item.Value.FinalItemPairs.ContainsKey(transactionItem.ID))
                            .FirstOrDefault().Value;
                    }

                    if (existingTransactionItem != null)
                    {
                        // Deleting an already deleted entity is treated as harmless, so the new
                        // entry is discarded instead of being reported as a conflict.
                        if (transactionItem.IsDelete && (existingTransactionItem.IsDelete || existingTransactionItem.IsBatchDelete))
                        {
                            return;
                        }

                        this._logger.Error(() => string.Format(CultureInfo.InvariantCulture, "AddTransactionItem: multiple modifications, ItemId={0}, ItemType={1}, Operation={2}", transactionItem.ID, transactionItem.Type, transactionItem.Operation));
                        throw BackendException.InternalServerError(() => QRS.repository_core_repository_common_transaction_multiple_modifications_of_item, null);
                    }
                }
                else
                {
                    // Each ID the incoming batch touches is checked the same way, except that
                    // clean-ref entries are ignored in the fallback scan.
                    foreach (Guid id in transactionItem.FinalItemPairs.Keys)
                    {
                        TransactionItem existingTransactionItem;
                        if (!TransactionItems.TryGetValue(Tuple.Create(transactionItem.Type, id), out existingTransactionItem))
                        {
                            existingTransactionItem = TransactionItems
                                .Where(item => item.Key.Item1 == typeof(T) && !item.Value.IsCleanRef && item.Value.FinalItemPairs != null && item.Value.FinalItemPairs.ContainsKey(id))
                                .FirstOrDefault().Value;
                        }

                        if (existingTransactionItem != null)
                        {
                            // Returning here drops the whole incoming batch delete, not only the
                            // overlapping ID, so none of its other IDs are queued by this call.
                            if (transactionItem.IsBatchDelete && (existingTransactionItem.IsDelete || existingTransactionItem.IsBatchDelete))
                            {
                                return;
                            }

                            _logger.Error(() => string.Format(CultureInfo.InvariantCulture, "AddTransactionItem: multiple modifications, ItemId={0}, ItemType={1}, Operation={2}", transactionItem.ID, transactionItem.Type, transactionItem.Operation));
                            throw BackendException.InternalServerError(() => QRS.repository_core_repository_common_transaction_multiple_modifications_of_item, null);
                        }
                    }
                }
            }

            // Dictionary.Add throws ArgumentException if the key is already present; Queue wraps
            // that in TransactionException.
            TransactionItems.Add(Tuple.Create(transactionItem.Type, transactionItem.ID), transactionItem);
        }

        /// <summary>
        /// Each Begin is meant to be matched by one Commit or Rollback. Only the call that brings
        /// the counter back to zero or below executes the work or releases tokens.
        /// </summary>
        public void Begin()
        {
            IncrementGeneration();
        }

        public void Commit()
        {
            try
            {
                // The counter is decremented before any work, so a commit that later fails still
                // closes its generation.
                DecrementGeneration();

                // Inner commits return without doing anything. Example: with two nested Begin
                // calls, the first Commit leaves Generation at 1 and returns here.
                if (!IsOutOfGenerations)
                {
                    return;
                }

                // An empty transaction skips InnerCommit entirely, so no file system requests,
                // change notifications or post-commit actions run.
                if (TransactionItems.Count > 0)
                {
                    InnerCommit();
                }
            }
            catch (TargetInvocationException ex)
            {
                // if called by reflection, ex.InnerException contains the actual exception
                throw ex.InnerException;
            }
            catch (Exception ex)
            {
                // Every other failure, including those from InnerCommit, reaches the caller
                // wrapped in TransactionException.
                throw new TransactionException(ex);
            }
        }

        private void InnerCommit()
        {
            if (Type == TransactionType.Synchronization && TransactionObject == null)
            {
                throw new InvalidOperationException("Transaction object cannot be null for Synchronization transactions");
            }

            // CommitTime is fixed once here and passed to ExecuteMany. The date modifier delegates
            // read this same property.
            CommitTime = DateTime.UtcNow;
            IEnumerable<ChangeInfo> changes;

            try
            {
                changes = _transactionRepository.ExecuteMany(TransactionItems, CommitTime);
            }
            finally
            {
                // The finally frees the creation tokens even when execution throws. The steps that
                // follow run only if execution succeeded.
                ReleaseCreationTokens();
            }
            
            // File system requests run only after the repository write has returned without error.
            _fileSystemRequestManager.Execute(FileSystemRequests);

            NotifyChangeMonitor(changes);

            // Collects the entities removed by deletes of repository root types, taking them from
            // each entry's FinalItemPairs. They are handed to the deleted-entity log in a single
            // call, and only when at least one was found.
            var deletedEntities = TransactionItems.Values
                .Where(item => ModelRegistry.IsRepositoryRootObjectType(item.Type) && (item.IsBatchDelete || item.IsDelete))
                .SelectMany(item => item.FinalItemPairs)
                .Select(pair => pair.Value.Item)
                .ToList();

            if (deletedEntities.Any())
                _deletedEntityLog.Log(deletedEntities);

            // Post-commit actions run last, after the change monitor and the deleted-entity log.
            ExecutePostCommitActions();
        }

        /// <summary>
        /// Each action is isolated. A throwing action is logged under its key, the remaining
        /// actions still run, and the commit does not fail because of it.
        /// </summary>
        private void ExecutePostCommitActions()
        {
            foreach (var action in GetPostCommitActionDictionary())
            {
                try
                {
                    action.Value();
                }
                catch (Exception ex)
                {
                    _logger.Error($"Error when executing post commit action '{action.Key}'", ex);
                }
            }
        }

        /// <summary>
        /// Rollback clears neither TransactionItems nor FileSystemRequests. At the outermost level
        /// it only frees the creation tokens of the queued items.
        /// </summary>
        public void Rollback()
        {
            DecrementGeneration();

            if (IsOutOfGenerations)
            {
                ReleaseCreationTokens();
            }
        }

        /// <summary>
        /// Tries to claim the creation token for the item's ID under this transaction's ID. If the
        /// claim fails, the insert still goes ahead when no stored entity has that ID. Returns
        /// false only when the token cannot be acquired and the entity already exists.
        /// </summary>
        public bool QueueAdd<T>(T item, bool ignoreRefs = false, bool ignoreInsertItemModifier = false) where T : class, IPersistableObject, ICopyable<T>
        {
            Guid id = item.ID;
            bool completed = false;
            try
            {
                if (_creationTokenPool.AcquireToken(id, ID) || !_transactionRepository.ExistsById<T>(id))
                {
                    Queue(() => AddInsertOperation(item, ignoreRefs, ignoreInsertItemModifier));
                    completed = true;

                    return true;
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // The token is released whenever the insert was not queued: on the false return
                // and on any exception from the checks or from Queue.
                if (!completed)
                {
                    _creationTokenPool.ReleaseToken(id, ID);
                }
            }
        }

        /// <summary>
        /// Checks each item as QueueAdd does before queuing anything, then queues all of them as
        /// one batch insert. The first item that fails the check ends the call with false and
        /// nothing is queued. The sequence is enumerated again when the batch is built.
        /// </summary>
        public bool QueueAddMany<T>(IEnumerable<T> items, bool ignoreRefs = false, bool ignoreInsertItemModifier = false) where T : class, IPersistableObject, ICopyable<T>
        {
            foreach (var item in items)
            {
                Guid id = item.ID;
                bool completed = false;
                try
                {
                    if (!_creationTokenPool.AcquireToken(id, ID) && _transactionRepository.ExistsById<T>(id))
                    {
                        return false;
                    }

                    completed = true;
                }
                finally
                {
                    if (!completed)
                    {
                        // Only the token of the item that failed the check or threw is released
                        // here.
                        _creationTokenPool.ReleaseToken(id, ID);
                    }
                }
            }

            Queue(() => AddInsertManyOperation(items, ignoreRefs, ignoreInsertItemModifier));

            return true;
        }

        public void QueueUpdate<T>(T item, T persistedItem) where T : class, IPersistableObject, ICopyable<T>
        {
            Queue(() => AddUpdateOperation(item, persistedItem));
        }

        public void QueueUpdateMany<T>(IEnumerable<PersistableObjectPair<T>> itemPairs) where T : class, IPersistableObject, ICopyable<T>
        {
            Queue(() => AddUpdateManyOperation(itemPairs));
        }

        public void QueueUpdateMany<T>(IEnumerable<T> items, List<PropertyChange> propertyChanges, bool cleanRef) where T : class, IPersistableObject, ICopyable<T>
        {
            Queue(() => AddUpdateManyOperation(items, propertyChanges, cleanRef));
        }

        public void QueueDelete<T>(T item) where T : class, IPersistableObject, ICopyable<T>
        {
            // A single-item delete goes through the batch path, so it is deduplicated and recorded
            // as a batch delete.
            QueueDeleteMany<T>(new T[] { item });
        }

        public void QueueDelete<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
        {
            // Deleting by ID uses the single-item path instead, and is checked against existing
            // entries by exact key first.
            Queue(() => AddDeleteOperation<T>(id));
        }

        public void QueueDeleteMany<T>(IEnumerable<T> items) where T : class, IPersistableObject, ICopyable<T>
        {
            Queue(() => AddDeleteManyOperation(items));
        }

        public void QueueDeleteMany<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
        {
            Queue(() => AddDeleteManyOperation(expression));
        }

        /// <summary>
        /// Every queuing call goes through here, so failures, including the multiple-modification
        /// error, reach the caller as TransactionException.
        /// </summary>
        private static void Queue(Action queueAction)
        {
            try
            {
                queueAction();
            }
            catch (Exception ex)
            {
                throw new TransactionException(ex);
            }
        }

        /// <summary>
        /// Reports how pending work affects the entity with this ID. An add or delete stored under
        /// the exact key answers at once; otherwise every entry of type T is scanned.
        /// </summary>
        public TransactionItemState GetItemState<T>(Guid id) where T : class, IPersistableObject
        {
            try
            {
                TransactionItem transactionItem = null;
                if (TransactionItems.TryGetValue(Tuple.Create(typeof(T), id), out transactionItem))
                {
                    if (transactionItem.IsAdd)
                        return TransactionItemState.Added;
                    else if (transactionItem.IsDelete)
                        return TransactionItemState.Deleted;
                }

                // NoReference is returned when no entry of type T mentions the ID.
                TransactionItemState state = TransactionItemState.NoReference;
                foreach (var item in TransactionItems.Values.Where(x => x.Type == typeof(T)))
                {
                    if (item.IsBatchAdd && item.FinalItemPairs != null && item.FinalItemPairs.ContainsKey(id))
                    {
                        state = TransactionItemState.Added;
                        break;
                    }

                    // An expression delete may cover any ID, so it sets Inconclusive without
                    // stopping the scan, and a later entry can still settle the result to Added or
                    // Deleted.
                    if (item.IsDelete && item.HasExpression)
                    {
                        state = TransactionItemState.Inconclusive;
                    }
                    else if (item.ID == id)
                    {
                        // An add by ID does not stop the scan, so a later delete of the same ID
                        // found in the scan turns the result into Deleted.
                        if (item.IsAdd)
                        {
                            state = TransactionItemState.Added;
                        }
                        else if (item.IsDelete)
                        {
                            state = TransactionItemState.Deleted;
                            break;
                        }
                    }

                    if (item.IsBatchDelete && item.FinalItemPairs != null && item.FinalItemPairs.ContainsKey(id))
                    {
                        state = TransactionItemState.Deleted;
                        break;
                    }
                }

                return state;
            }
            catch (Exception ex)
            {
                throw new TransactionException(ex);
            }
        }

        /// <summary>
        /// Returns the pending object for an ID, or null when there is none. It checks the entry
        /// stored under the exact key first, then the first batch of that type listing the ID. The
        /// object may come from a delete entry, not only from adds and updates.
        /// </summary>
        public IPersistableObject FindItemByType(Type type, Guid id)
        {
            try
            {
                TransactionItem transactionItem = null;
                if (TransactionItems.TryGetValue(Tuple.Create(type, id), out transactionItem))
                {
                    return transactionItem.Item;
                }

                transactionItem = TransactionItems
                    .Where(item => item.Key.Item1 == type && item.Value.IsBatch)
                    .Select(item => item.Value)
                    .FirstOrDefault(item => item.FinalItemPairs != null && item.FinalItemPairs.ContainsKey(id));

                if (transactionItem != null)
                {
                    return transactionItem.FinalItemPairs[id].Item;
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new TransactionException(ex);
            }
        }

        public T FindItem<T>(Guid id) where T : class, IPersistableObject
        {
            var item = FindItemByType(typeof(T), id);
            // A null result passes through the cast unchanged.
            return (T)item;
        }

        /// <summary>
        /// Searches only pending objects, not the store. Single entries must be adds or updates
        /// without an expression, while batch entries of type T are included whatever their
        /// operation. A null predicate matches everything, Union drops duplicates by T's equality,
        /// and ToArray evaluates everything inside the try.
        /// </summary>
        public IEnumerable<T> FindItems<T>(Expression<Func<T, bool>> predicate) where T : class, IPersistableObject
        {
            try
            {
                IEnumerable<T> basicTransactionItems = TransactionItems
                    .Where(x => x.Value.Item != null && (!x.Value.HasExpression) && x.Value.Type == typeof(T) && (x.Value.IsAdd || x.Value.IsUpdate))
                    .Select(x => x.Value.Item)
                    .Cast<T>()
                    .Where(predicate != null ? predicate.Compile() : x => true);

                IEnumerable<T> batchTransactionItems = TransactionItems
                    .Where(x => x.Value.IsBatch && x.Key.Item1 == typeof(T) && x.Value.FinalItemPairs != null)
                    .SelectMany<KeyValuePair<Tuple<Type, Guid>, TransactionItem>, PersistableObjectPair>(x => x.Value.FinalItemPairs.Values)
                    .Select(x => x.Item)
                    .Cast<T>()
                    .Where(predicate != null ? predicate.Compile() : x => true);

                var res = basicTransactionItems.Union(batchTransactionItems).ToArray();

                return res;
            }
            catch (Exception ex)
            {
                throw new TransactionException(ex);
            }
        }
        /// <summary>
        /// Finds pending objects whose selected property equals any of the keys; null or empty keys
        /// give an empty result. Keys are copied as given, duplicates included, and split into
        /// chunks of at most 150. Each chunk becomes an OR of lower-case equality tests run through
        /// FindItems. Example: 320 keys give chunks of 150, 150 and 20, and three searches whose
        /// results are concatenated, so an object matched in two chunks appears twice.
        /// </summary>
        public IEnumerable<T> FindItemsByMany<T, TKey>(Expression<Func<T, TKey>> propertySelector, IEnumerable<TKey> keys) where T : class, IPersistableObject
        {
            try
            {
                IEnumerable<T> items = Enumerable.Empty<T>();
                if (keys != null)
                {
                    TKey[] distinctKeys = keys.ToArray();
                    if (distinctKeys.Length > 0)
                    {
                        string propertyName = propertySelector.GetMemberName();
                        items = distinctKeys.Chunk(150)
                            .Select(key => _expressionBuilder.MakeConditionalExpression<T>(ConditionalOperator.Or, ComparisonOperator.Eq, CaseComparator.Lower, key
                                .Select(k => new PropertyValuePair(propertyName, k))
                                .ToArray()))
                            .Aggregate(items, (current, findExp) => current.Concat(FindItems((Expression<Func<T, bool>>)ExpressionBuilder.ToLambda(typeof(T), findExp))));

                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                throw new TransactionException(ex);
            }
        }

        /// <summary>
        /// Frees the token of every ID the transaction touched: each batch member plus each entry's
        /// own non-empty ID. Union removes repeats, so each ID is released once. It is called after
        /// execution and on the outermost rollback.
        /// </summary>
        private void ReleaseCreationTokens()
        {
            var pairs = TransactionItems
                .Where(item => item.Value.FinalItemPairs != null)
                .SelectMany(item => item.Value.FinalItemPairs.Values)
                .Select(pair => pair.Item.ID)
                .Union(
                    TransactionItems
                    .Where(item => item.Value.ID != default(Guid))
                    .Select(item => item.Value.ID)
                );

            foreach (Guid objectId in pairs)
            {
                _creationTokenPool.ReleaseToken(objectId, ID);
            }
        }

        private void NotifyChangeMonitor(IEnumerable<ChangeInfo> changes)
        {
            var node = _systemInformation.LocalNode;
            // Each change is tagged with the local node and the user context's originator ID,
            // which is null when no user context was supplied.
            _changeMonitor.SignalEntityChanged(changes.Select(x => x.WithOriginator(node, _userContext?.OriginatorContextId)));
        }

        private static bool CreatedAndModifiedDateSet<T>(T item) where T : class, IPersistableObject
        {
            // True only when both the created and modified dates equal
            // DateTimeUtilities.SQLMinValue.
            return item.CreatedDate == DateTimeUtilities.SQLMinValue && item.ModifiedDate == DateTimeUtilities.SQLMinValue;
        }

        public void RegisterPostCommitAction(string actionKey, Action action)
        {
            var dictionary = GetPostCommitActionDictionary();

            // When the key already exists, the earlier action is kept and the new one is
            // discarded.
            dictionary.AddOrUpdate(
                actionKey,
                key => action,
                (key, oldValue) => oldValue);
        }

        private ConcurrentDictionary<string, Action> GetPostCommitActionDictionary()
        {
            // Reading Value creates the dictionary on first use.
            return _postCommitActions.Value;
        }
    }
}
