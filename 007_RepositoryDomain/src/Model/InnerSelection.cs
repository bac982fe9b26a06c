/*
 * Groups SelectionItem entries under one root record. Editable instances keep the items in a list
 * created by the constructor. Frozen ones resolve the items from _cache through ItemsIds on each
 * read, under a lock on that id list. ToMutable rebuilds the list by converting every cached item
 * into an editable one.
 */
namespace Repository.Domain.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	
    public class InnerSelection : AbstractRepositoryRootObject {
        public bool Immutable;
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        /// <summary>
        /// Locked during every add, delete and frozen read. The constructor does not create it, so
        /// it must be supplied before those paths run.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> ItemsIds;
        public System.Collections.Generic.List<SelectionItem> _items;
        public override System.Guid ID {
            get {
                return _id;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("Selection", "id");
                _id = value;
            }
        }
        public override System.DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("Selection", "createdDate");
                _createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate {
            get {
                return _modifiedDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("Selection", "modifiedDate");
                _modifiedDate = value;
            }
        }
        public override System.String ModifiedByUserName {
            get {
                return _modifiedByUserName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("Selection", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Skips duplicate ids, and the delete below ignores absent ids. Neither method checks
        /// Immutable.
        /// </summary>
        public void ItemsIdsAddId(System.Guid id)
        {
            lock(ItemsIds)
            	if (!ItemsIds.Contains(id))
            		ItemsIds.Add(id);
        }
        public void ItemsIdsDeleteId(System.Guid id)
        {
            lock(ItemsIds)
            	if (ItemsIds.Contains(id))
            		ItemsIds.Remove(id);
        }
        public virtual List<SelectionItem> Items {
            get {
				if (Immutable) {
                	List<SelectionItem> tmp;
					// Keeps the id add and delete methods from changing ItemsIds while the cache
					// reads it.
					lock (ItemsIds) {
						tmp = _cache.Get<SelectionItem>(ItemsIds);
					}
					return tmp;
				}
                else
					return _items;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("Selection", "items");
                _items = value;
            }
        }
        public InnerSelection() {
            _id = new System.Guid();
            _createdDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            // Only the object list is created, so a new selection starts with zero items.
            _items = new List<SelectionItem>();
		}
        public InnerSelection ToMutable()
        {
            if (!Immutable)
                return this;
            // The initializer leaves Items out because the new object's constructor already made
            // an empty _items list, which the loop below fills.
            var ret = new InnerSelection() {_cache = _cache,ID=ID,CreatedDate=CreatedDate,ModifiedDate=ModifiedDate,ModifiedByUserName=ModifiedByUserName,Privileges=this.Privileges,Immutable=false};
			// Items here is this frozen instance's cache view, and each element gets its own
			// ToMutable. Because ret is editable, ret.Items returns ret's _items, so each Add
			// lands in the copy. Example: two cached items give a copy whose list holds two
			// editable items.
			foreach(var e in Items)
				ret.Items.Add(e.ToMutable());
            return ret;
        }
        /// <summary>
        /// Ignores propertyName and returns Guid.Empty for every name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName) {
            
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities() {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
