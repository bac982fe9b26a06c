/*
 * Pairs an item with its persisted counterpart, in repository and persistable forms, each with a
 * plain and a generic version. The one-argument constructors leave PersistedItem null, and the
 * properties are set only in constructors.
 */
namespace Repository.Domain.Model
{
    using global::Repository.Domain.Model.Interfaces;


    public class RepositoryObjectPair
    {
        public IRepositoryObject Item { get; private set; }

        public IRepositoryObject PersistedItem { get; private set; }

        public RepositoryObjectPair(IRepositoryObject item, IRepositoryObject persistedItem)
        {
            Item = item;
            PersistedItem = persistedItem;
        }
        public RepositoryObjectPair(IRepositoryObject item)
        {
            Item = item;
        }

        /* Implements Explicit conversion */
        public PersistableObjectPair ToPersistableObjectPair()
        {
            // Both casts are explicit, so an item that is not an IPersistableObject throws
            // InvalidCastException here, while a null PersistedItem passes through as null.
            return new PersistableObjectPair((IPersistableObject)Item, (IPersistableObject)PersistedItem);
        }
    }

    public class PersistableObjectPair
    {
        public IPersistableObject Item { get; private set; }

        public  IPersistableObject PersistedItem { get; private set; }

        public PersistableObjectPair(IPersistableObject item, IPersistableObject persistedItem)
        {
            Item = item;
            PersistedItem = persistedItem;
        }

        public PersistableObjectPair(IPersistableObject item)
        {
            Item = item;
        }

        /// <summary>
        /// Copies both members, so a pair built with one argument gives a null PersistedItem here
        /// too.
        /// </summary>
        public PersistableObjectPair(RepositoryObjectPair itemPair)
        {
            Item = itemPair.Item;
            PersistedItem = itemPair.PersistedItem;
        }
    }

    public class RepositoryObjectPair<T> where T: class, IRepositoryObject
    {
        public T Item { get; private set; }

        public T PersistedItem { get; private set; }

        public RepositoryObjectPair(T item, T persistedItem)
        {
            Item = item;
            PersistedItem = persistedItem;
        }
        public RepositoryObjectPair(T item)
        {
            Item = item;
        }

        /* Implements Explicit conversion */
        public PersistableObjectPair<T> ToPersistableObjectPair()
        {
            // Passes both members unchanged into the generic persistable pair; no cast is needed
            // because T stays the same type.
            return new PersistableObjectPair<T>(Item, PersistedItem);
        }
    }
    
    public class PersistableObjectPair<T> where T : class, IPersistableObject
    {
        public T Item { get; private set; }

        public T PersistedItem { get; private set; }

        public PersistableObjectPair(T item, T persistedItem)
        {
            Item = item;
            PersistedItem = persistedItem;
        }

        /// <summary>
        /// PersistedItem stays null, as in the one-argument repository pair.
        /// </summary>
        public PersistableObjectPair(T item)
        {
            Item = item;
        }
    }
}
