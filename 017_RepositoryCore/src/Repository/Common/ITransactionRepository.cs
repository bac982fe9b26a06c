/*
 * Declares entity access: existence checks, IQueryable queries, single reads by key, predicate or
 * runtime type, and counts. It also has factory methods that turn adds, updates and deletes into
 * TransactionItem values, and ExecuteMany, which takes a dictionary of such items with a commit
 * time and returns ChangeInfo records. The Create methods' parameters mirror ITransaction's Queue
 * methods, with an itemAction callback added.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public interface ITransactionRepository
    {
        bool ExistsById<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;

        bool Exists<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// forceLoadReferenceProperties is a params array of selectors, so All and Find can be
        /// called with none.
        /// </summary>
        System.Linq.IQueryable<T> All<T>(params Expression<Func<T, object>>[] forceLoadReferenceProperties)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Takes a predicate but no forced-load selectors.
        /// </summary>
        System.Linq.IQueryable<T> InitialLoad<T>(Expression<Func<T, bool>> expression)
            where T : class, IPersistableObject, ICopyable<T>;

        T Single<T>(object key) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Reads by Guid only, whereas Single accepts any object key or a predicate.
        /// </summary>
        T GetSingleFromDatabase<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;

        T Single<T>(Expression<Func<T, bool>> expression) 
            where T : class, IPersistableObject, ICopyable<T>;

        IPersistableObject SingleByType(Type type, object key);

        System.Linq.IQueryable<T> Find<T>(Expression<Func<T, bool>> expression, params Expression<Func<T, object>>[] forceLoadReferenceProperties) 
            where T : class, IPersistableObject, ICopyable<T>;

        int GetCount<T>(Expression<Func<T, bool>> expression)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Keying by Tuple&lt;Type, Guid&gt; allows at most one TransactionItem per entity type and
        /// ID; a second Dictionary.Add with the same type and Guid throws ArgumentException, while
        /// the indexer replaces the first item.
        /// </summary>
        IEnumerable<ChangeInfo> ExecuteMany(Dictionary<Tuple<Type, Guid>, TransactionItem> queries, DateTime commitTime);

        /// <summary>
        /// Every Create method returns a single TransactionItem, batch variants included, and
        /// receives an Action&lt;IPersistableObject&gt; itemAction.
        /// </summary>
        TransactionItem CreateInsertItem<T>(T item, Action<IPersistableObject> itemAction, bool ignoreRefs)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateInsertManyItems<T>(IEnumerable<T> items, Action<IPersistableObject> itemAction, bool ignoreRefs)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateUpdateItem<T>(T item, T persistedItem, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateUpdateManyItems<T>(IEnumerable<PersistableObjectPair<T>> itemPairs, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Unlike the pair-based overload, this form carries property changes, a cleanRef switch
        /// and a batchAction receiving a Type and a list of PropertyChange.
        /// </summary>
        TransactionItem CreateUpdateManyItems<T>(IEnumerable<T> idList, Action<IPersistableObject> itemAction, List<EntityFramework.Extensions.PropertyChange> propertyChanges, Action<Type, List<EntityFramework.Extensions.PropertyChange>> batchAction, bool cleanRef)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateDeleteItem<T>(T item, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateDeleteItem<T>(Guid itemId, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateDeleteManyItems<T>(IEnumerable<T> items, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Batch deletes can be built from entities, a predicate or a sequence of IDs.
        /// </summary>
        TransactionItem CreateDeleteManyItems<T>(Expression<Func<T, bool>> expression, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;

        TransactionItem CreateDeleteManyItems<T>(IEnumerable<Guid> itemIds, Action<IPersistableObject> itemAction)
            where T : class, IPersistableObject, ICopyable<T>;
    }
}
