/*
 * Records one member of a Selection: a type string, an object id and an object name, plus a link
 * back to the owning Selection. Editable instances read and write plain fields. Frozen ones throw
 * on every set and fetch the Selection from _cache by SelectionId. ToMutable gives an editable
 * copy that shares the cached Selection.
 */
namespace Repository.Domain.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	
    public class InnerSelectionItem : AbstractRepositoryObject {
        public bool Immutable;
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        /// <summary>
        /// _type and _objectName start as empty strings in the constructor, and _objectID keeps the
        /// Guid default.
        /// </summary>
        public System.String _type;
        public System.Guid _objectID;
        public System.String _objectName;
        public Selection _Selection;
        /// <summary>
        /// Key for the Selection lookup in frozen mode. Assigning the Selection property does not
        /// change it.
        /// </summary>
        public System.Guid SelectionId;
        public override System.Guid ID {
            get {
                return _id;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "id");
                _id = value;
            }
        }
        public override System.DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "createdDate");
                _createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate {
            get {
                return _modifiedDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "modifiedDate");
                _modifiedDate = value;
            }
        }
        public override System.String ModifiedByUserName {
            get {
                return _modifiedByUserName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        public virtual System.String Type {
            get {
                return _type;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "type");
                _type = value;
            }
        }
        public virtual System.Guid ObjectID {
            get {
                return _objectID;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "objectID");
                _objectID = value;
            }
        }
        public virtual System.String ObjectName {
            get {
                return _objectName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "objectName");
                _objectName = value;
            }
        }
        public virtual Selection Selection {
            get {
				// Frozen reads go to the cache by SelectionId on every call, while editable reads
				// return _Selection.
				if (Immutable)
                	return _cache.Get<Selection>(SelectionId);
                return _Selection;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SelectionItem", "Selection");
                _Selection = value;
            }
        }
        /// <summary>
        /// Assigns only when the id differs, and skips the Immutable check, so it also works on
        /// frozen instances.
        /// </summary>
        public void SelectionIdSetId(System.Guid id)
        {
            if(SelectionId != id)
                 SelectionId = id;
        }
        public InnerSelectionItem() {
            _id = new System.Guid();
            _createdDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _type = "";
            _objectName = "";
		}
        /// <summary>
        /// An instance that is already editable is returned as is rather than copied.
        /// </summary>
        public InnerSelectionItem ToMutable()
        {
            if (!Immutable)
                return this;
            // Selection is read through this instance's getter, so the copy holds the cached
            // Selection object itself, not an editable copy. It is assigned while the new object
            // is still editable, before Immutable=false.
            return new InnerSelectionItem() {_cache = _cache,ID=ID,CreatedDate=CreatedDate,ModifiedDate=ModifiedDate,ModifiedByUserName=ModifiedByUserName,Type=Type,ObjectID=ObjectID,ObjectName=ObjectName,Selection=this.Selection,Immutable=false};
        }
        /// <summary>
        /// Ignores propertyName and returns Guid.Empty for every name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName) {
            
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so callers may change it freely.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities() {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
