/*
 * Holds a table definition: an identifier, audit dates, the name of the user who last changed it,
 * a type string and a list of columns. Its behaviour depends on the public Immutable flag. While
 * Immutable is false, each setter writes its backing field and Columns returns the list the object
 * holds. Once Immutable is true, each setter throws the exception that InMemorySetException
 * returns, and Columns is looked up in the shared _cache using the ColumnsIds list. ToMutable
 * turns an immutable instance into a new editable copy and converts each column with that column's
 * own ToMutable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    public class InnerTableDefinition : AbstractRepositoryRootObject
    {
        #region REGION Generated GENERATED-FOR-EACH-PROPERTY
        /// 
        /// member variables for property values of Repository.Domain.Model.TableDefinition
        /// 
        public bool Immutable;
        /// <summary>
        /// Only the immutable branch of the Columns getter reads _cache, and ToMutable hands the
        /// same reference on to the copy it builds.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _type;
        /// <summary>
        /// The constructor does not create ColumnsIds, so it must be assigned before
        /// ColumnsIdsAddId, ColumnsIdsDeleteId or an immutable Columns read locks on it.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> ColumnsIds;
        /// <summary>
        /// While the instance is mutable, Columns hands out this list itself, so items a caller
        /// adds to the returned list become part of this instance.
        /// </summary>
        public System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionColumn> _columns;
        
        /// 
        /// Property ID
        /// 
        public override System.Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                // Every setter in this class has this guard. Once Immutable is set, any write
                // throws, the exception names the entity and the field, and the stored value stays
                // unchanged.
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "id");
                }
                _id = value;
                return;
            }
        }
        
        /// 
        /// Property CreatedDate
        /// 
        public override System.DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "createdDate");
                }
                _createdDate = value;
                return;
            }
        }
        
        /// 
        /// Property ModifiedDate
        /// 
        public override System.DateTime ModifiedDate
        {
            get
            {
                return _modifiedDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "modifiedDate");
                }
                _modifiedDate = value;
                return;
            }
        }
        
        /// 
        /// Property ModifiedByUserName
        /// 
        public override string ModifiedByUserName
        {
            get
            {
                return _modifiedByUserName;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "modifiedByUserName");
                }
                _modifiedByUserName = value;
                return;
            }
        }
        
        /// 
        /// Property Type
        /// 
        public virtual string Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "type");
                }
                _type = value;
                return;
            }
        }
        
        /// 
        /// Add a single ID that is part of the Columns property.
        /// 
        public void ColumnsIdsAddId(System.Guid id)
        {
            // Locking on the ID list itself serializes this method with ColumnsIdsDeleteId and
            // with the immutable Columns read. The Contains check keeps each ID in the list at
            // most once, so adding an ID that is already there does nothing.
            lock (ColumnsIds)
            {
                if (!ColumnsIds.Contains(id))
                {
                    ColumnsIds.Add(id);
                }
            }
        }
        
        /// 
        /// Delete a single ID from the the Columns property.
        /// 
        public void ColumnsIdsDeleteId(System.Guid id)
        {
            // Deleting an ID that is not in the list leaves the list unchanged.
            lock (ColumnsIds)
            {
                if (ColumnsIds.Contains(id))
                {
                    ColumnsIds.Remove(id);
                }
            }
        }
        
        /// 
        /// Property Columns
        /// 
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionColumn> Columns
        {
            get
            {
                System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionColumn> actualItem = null;
                // An immutable instance never returns _columns. Each read asks the cache again,
                // passing the current ColumnsIds, and the result is returned after the lock is
                // released.
                if (this.Immutable)
                {
                      lock (ColumnsIds)
                      {
                        actualItem = _cache.Get<global::Repository.Domain.Model.TableDefinitionColumn>(this.ColumnsIds);
                      }
                }
                else
                {
                    return this._columns;
                }
                return actualItem;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinition", "columns");
                }
                _columns = value;
                return;
            }
        }
        
        /// 
        /// Default creator of the InnerTableDefinition class, needed for serialization.
        /// 
        public InnerTableDefinition()
        {
            // Immutable stays false, so every new instance starts out editable and its Columns
            // getter needs neither _cache nor ColumnsIds.
            _id = default(System.Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _type = "";
            _columns = new System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionColumn>();
        }
        
        public InnerTableDefinition ToMutable()
        {
            // An instance that is already mutable is returned as itself rather than copied, so
            // edits to the result change the caller's object.
            if (!Immutable)
            {
                return this;
            }
            // The new object is not yet immutable, which is why the setter calls that follow do
            // not throw.
            InnerTableDefinition result = new InnerTableDefinition();
            result._cache = _cache;
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            result.Type = Type;
            // This reads Columns on the immutable source, so the items come from the cache. Each
            // item is converted by its own ToMutable and added to the copy's _columns list.
            foreach (var subitem in Columns)
            {
                result.Columns.Add(subitem.ToMutable());
            }
            result.Privileges = Privileges;
            result.Immutable = false;
            return result;
        }
        
        /// 
        /// Get a referenced relation, for propertyName GetRelatedObject 
        /// 
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty whatever propertyName is passed.
            return System.Guid.Empty;
        }
        /// <summary>
        /// Each call builds and returns a new, empty list.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
        #endregion
    }
}
