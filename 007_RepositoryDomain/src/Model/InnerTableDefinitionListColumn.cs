/*
 * Holds a single list column that belongs to a table definition column. It carries an identifier,
 * audit dates, a name, a ColumnTypeEnum value, a definition string, a System.Type and a link to
 * its owning column. Setters write their backing fields only while the public Immutable flag is
 * false and throw once it is true. The owner link switches between a stored object and a cache
 * lookup by TableDefinitionColumnId according to the same flag. ToMutable produces an editable
 * copy of an immutable instance, and unlike the two related classes this one has no child list to
 * convert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
    public class InnerTableDefinitionListColumn : AbstractRepositoryObject
    {
        #region REGION Generated GENERATED-FOR-EACH-PROPERTY
        /// 
        /// member variables for property values of Repository.Domain.Model.TableDefinitionListColumn
        /// 
        public bool Immutable;
        /// <summary>
        /// The only read of _cache inside this class is the immutable branch of the
        /// TableDefinitionColumn getter, and ToMutable hands the same reference to its copy.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        public string _name;
        public global::Repository.Domain.Model.ColumnTypeEnum _columnType;
        public string _definition;
        public System.Type _type;
        /// <summary>
        /// The mutable getter returns _TableDefinitionColumn, while the immutable getter uses
        /// TableDefinitionColumnId as the cache key. Setting one of the two does not update the
        /// other.
        /// </summary>
        public global::Repository.Domain.Model.TableDefinitionColumn _TableDefinitionColumn;
        public System.Guid TableDefinitionColumnId;
        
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
                if (Immutable)
                {
                    // Every setter repeats this guard: after Immutable is set, the write is
                    // rejected with an exception that names the entity and the field.
                    throw InMemorySetException("TableDefinitionListColumn", "id");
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
                    throw InMemorySetException("TableDefinitionListColumn", "createdDate");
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
                    throw InMemorySetException("TableDefinitionListColumn", "modifiedDate");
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
                    throw InMemorySetException("TableDefinitionListColumn", "modifiedByUserName");
                }
                _modifiedByUserName = value;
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
                    throw InMemorySetException("TableDefinitionListColumn", "name");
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
                    throw InMemorySetException("TableDefinitionListColumn", "columnType");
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
                    throw InMemorySetException("TableDefinitionListColumn", "definition");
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
                    throw InMemorySetException("TableDefinitionListColumn", "type");
                }
                _type = value;
                return;
            }
        }
        
        /// 
        /// Property TableDefinitionColumn
        /// 
        public virtual global::Repository.Domain.Model.TableDefinitionColumn TableDefinitionColumn
        {
            get
            {
                // A frozen instance never returns _TableDefinitionColumn. The owner is fetched
                // from the cache with the current TableDefinitionColumnId each time this getter is
                // read.
                if (Immutable)
                {
                    return _cache.Get<global::Repository.Domain.Model.TableDefinitionColumn>(this.TableDefinitionColumnId);
                }
                else
                {
                    return _TableDefinitionColumn;
                }
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("TableDefinitionListColumn", "TableDefinitionColumn");
                }
                _TableDefinitionColumn = value;
                return;
            }
        }
                
        /// <summary>
        /// There is no Immutable check here, so the owner key can still be changed on a frozen
        /// instance. The inequality test only avoids rewriting an identical value.
        /// </summary>
        public void TableDefinitionColumnIdSetId(System.Guid id)
        {
            if (TableDefinitionColumnId != id)
            {
                TableDefinitionColumnId = id;
            }
        }
        
        /// 
        /// Default creator of the InnerTableDefinitionListColumn class, needed for serialization.
        /// 
        public InnerTableDefinitionListColumn()
        {
            // Starts editable with an empty ID and both dates at DateTimeUtilities.SQLMinValue.
            // _columnType keeps its enum default, and _type and _cache remain null.
            _id = default(System.Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _name = "";
            _definition = "";
        }
        
        public InnerTableDefinitionListColumn ToMutable()
        {
            // Returns the same object when it is already mutable, so nothing is copied.
            if (!Immutable)
            {
                return this;
            }
            // The fresh instance has Immutable false, so the assignments below go through the
            // setters without throwing.
            InnerTableDefinitionListColumn result = new InnerTableDefinitionListColumn();
            result._cache = _cache;
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            result.Name = Name;
            result.ColumnType = ColumnType;
            result.Definition = Definition;
            result.Type = Type;
            // This reads the owner from the cache through TableDefinitionColumnId and stores the
            // object in the copy's _TableDefinitionColumn. The copy's TableDefinitionColumnId
            // keeps its default value.
            result.TableDefinitionColumn = this.TableDefinitionColumn;
            result.Immutable = false;
            return result;
        }
        
        /// 
        /// Get a referenced relation, for propertyName GetRelatedObject 
        /// 
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty for every propertyName.
            return System.Guid.Empty;
        }
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            // Returns a newly allocated, empty list each time.
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
        #endregion
    }
}
