/*
 * Holds one column of a table definition. It carries an identifier, audit dates, a name, a
 * ColumnTypeEnum value, a definition string, a System.Type, a list of list columns and a link back
 * to its parent table definition. The public Immutable flag controls it. While the flag is false,
 * setters write their fields and the List and TableDefinition getters return the objects the
 * instance holds. Once the flag is true, every setter throws, List is resolved through _cache from
 * ListIds, and TableDefinition is resolved through _cache from TableDefinitionId. ToMutable builds
 * an editable copy from an immutable instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    public class InnerTableDefinitionColumn : AbstractRepositoryObject
    {
        #region REGION Generated GENERATED-FOR-EACH-PROPERTY
        /// 
        /// member variables for property values of Repository.Domain.Model.TableDefinitionColumn
        /// 
        public bool Immutable;
        /// <summary>
        /// Only the immutable branches of the List and TableDefinition getters read _cache, and
        /// ToMutable passes the same reference on to its copy.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// ListIds is left unset by the constructor and must hold a list before the ListIds methods
        /// or an immutable List read lock on it.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> ListIds;
        /// <summary>
        /// While the instance is mutable, List returns this list object itself, so additions made
        /// through the returned list are kept on this instance.
        /// </summary>
        public System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionListColumn> _list;
        public string _name;
        public global::Repository.Domain.Model.ColumnTypeEnum _columnType;
        public string _definition;
        public System.Type _type;
        /// <summary>
        /// _TableDefinition is the parent object used while mutable. TableDefinitionId is the key
        /// the cache uses once Immutable is set, and the two fields are maintained separately.
        /// </summary>
        public global::Repository.Domain.Model.TableDefinition _TableDefinition;
        public System.Guid TableDefinitionId;
        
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
                // Like every setter here, this throws once Immutable is true, naming the entity
                // and the field, and leaves the stored value as it was.
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "id");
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
                    throw InMemorySetException("TableDefinitionColumn", "createdDate");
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
                    throw InMemorySetException("TableDefinitionColumn", "modifiedDate");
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
                    throw InMemorySetException("TableDefinitionColumn", "modifiedByUserName");
                }
                _modifiedByUserName = value;
                return;
            }
        }
        
        /// 
        /// Add a single ID that is part of the List property.
        /// 
        public void ListIdsAddId(System.Guid id)
        {
            // Locking on ListIds serializes this method with ListIdsDeleteId and with the
            // immutable List read. The Contains test stops an ID from being stored twice, so a
            // repeated add has no effect.
            lock (ListIds)
            {
                if (!ListIds.Contains(id))
                {
                    ListIds.Add(id);
                }
            }
        }
        
        /// 
        /// Delete a single ID from the the List property.
        /// 
        public void ListIdsDeleteId(System.Guid id)
        {
            // Removing an ID that is not present is a no-op.
            lock (ListIds)
            {
                if (ListIds.Contains(id))
                {
                    ListIds.Remove(id);
                }
            }
        }
        
        /// 
        /// Property List
        /// 
        public virtual System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionListColumn> List
        {
            get
            {
                System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionListColumn> actualItem = null;
                // When immutable, the list is never taken from _list. The cache builds it from the
                // IDs held at the moment of the read, and this happens under the same lock that
                // the add and delete methods use.
                if (this.Immutable)
                {
                      lock (ListIds)
                      {
                        actualItem = _cache.Get<global::Repository.Domain.Model.TableDefinitionListColumn>(this.ListIds);
                      }
                }
                else
                {
                    return this._list;
                }
                return actualItem;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "list");
                }
                _list = value;
                return;
            }
        }
        
        /// 
        /// Property Name
        /// 
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "name");
                }
                _name = value;
                return;
            }
        }
        
        /// 
        /// Property ColumnType
        /// 
        public virtual global::Repository.Domain.Model.ColumnTypeEnum ColumnType
        {
            get
            {
                return _columnType;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "columnType");
                }
                _columnType = value;
                return;
            }
        }
        
        /// 
        /// Property Definition
        /// 
        public virtual string Definition
        {
            get
            {
                return _definition;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "definition");
                }
                _definition = value;
                return;
            }
        }
        
        /// 
        /// Property Type
        /// 
        public virtual System.Type Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "type");
                }
                _type = value;
                return;
            }
        }
        
        /// 
        /// Property TableDefinition
        /// 
        public virtual global::Repository.Domain.Model.TableDefinition TableDefinition
        {
            get
            {
                // The parent is looked up in the cache by TableDefinitionId on every read, so
                // changing TableDefinitionId changes what this getter returns.
                if (Immutable)
                {
                    return _cache.Get<global::Repository.Domain.Model.TableDefinition>(this.TableDefinitionId);
                }
                else
                {
                    return _TableDefinition;
                }
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionColumn", "TableDefinition");
                }
                _TableDefinition = value;
                return;
            }
        }
                
        /// <summary>
        /// This method does not check Immutable, so the parent ID can change even after the
        /// instance is frozen. The comparison only skips writing an equal value.
        /// </summary>
        public void TableDefinitionIdSetId(System.Guid id)
        {
            if (TableDefinitionId != id)
            {
                TableDefinitionId = id;
            }
        }
        
        /// 
        /// Default creator of the InnerTableDefinitionColumn class, needed for serialization.
        /// 
        public InnerTableDefinitionColumn()
        {
            // _columnType keeps the enum's default value and _type stays null, because the
            // constructor does not set them.
            _id = default(System.Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            // A new column starts with an empty _list, so the mutable List getter returns an empty
            // collection rather than null.
            _list = new System.Collections.Generic.List<global::Repository.Domain.Model.TableDefinitionListColumn>();
            _name = "";
            _definition = "";
        }
        
        public InnerTableDefinitionColumn ToMutable()
        {
            // A mutable instance is returned as itself, without copying.
            if (!Immutable)
            {
                return this;
            }
            // The copy is still mutable here, so each setter call below stores its value instead
            // of throwing.
            InnerTableDefinitionColumn result = new InnerTableDefinitionColumn();
            result._cache = _cache;
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            // On the immutable source, List comes from the cache. Each entry is converted through
            // its own ToMutable before it is added to the copy's _list.
            foreach (var subitem in List)
            {
                result.List.Add(subitem.ToMutable());
            }
            result.Name = Name;
            result.ColumnType = ColumnType;
            result.Definition = Definition;
            result.Type = Type;
            // The parent is resolved from the cache here and stored as an object in the copy's
            // _TableDefinition. The copy's TableDefinitionId is not assigned.
            result.TableDefinition = this.TableDefinition;
            result.Immutable = false;
            return result;
        }
       
        /// 
        /// Get a referenced relation, for propertyName GetRelatedObject 
        /// 
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            // Always returns Guid.Empty, whichever property name is given.
            return System.Guid.Empty;
        }
        /// <summary>
        /// A new empty list is created for every call.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
        #endregion
    }
}
