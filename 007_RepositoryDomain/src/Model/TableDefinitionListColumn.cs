/*
 * Represents one list column of a table definition as a repository entity whose property values
 * all live in a private inner object. That inner object can be frozen as immutable and shared with
 * a cache, so each setter works copy-on-write: it swaps in the inner object's mutable form before
 * writing, leaving a shared frozen instance untouched. Scalar copies always drop the link to the
 * related TableDefinitionColumn, while GetFullCopy keeps the same reference. ToImmutable builds a
 * frozen, cache-bound copy that keeps only the related column's ID. Equality and hashing combine
 * the base result with Name, ColumnType, Definition and Type.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Repository.Domain.Validation;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
namespace Repository.Domain.Model
{
  [RootObjectType(typeof (TableDefinition))]
  [BaseObjectType(typeof (ITableDefinitionColumnBase))]
  [Resource(Name="ListColumn", FullName="TableDefinition.ListColumn", Operations=Operations.All)]
  [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
  [DataContract]
  public class TableDefinitionListColumn: AbstractRepositoryObject, ICopyable<TableDefinitionListColumn>, IValidatable<TableDefinitionListColumn>, ITableDefinitionColumnBase, IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IRebuildableEntity
  {
    /// <summary>
    /// Holds every property value of this wrapper; GetCopyFromCache and ToMutable can put an inner
    /// object shared with another wrapper here, so writes must go through the copy-on-write
    /// setters.
    /// </summary>
    private InnerTableDefinitionListColumn innerObj;
    /// <summary>
    /// Forwards to the inner object, so the cache binding travels with the inner object when
    /// wrappers share it.
    /// </summary>
    private ICachedEntity _cache
    {
      get
      {
        return this.innerObj._cache;
      }
      set
      {
        this.innerObj._cache = value;
      }
    }
    /// <summary>
    /// Throws only when the inner object is frozen; the property setters do not call it and copy
    /// the inner object instead.
    /// </summary>
    public void CheckIsMutable()
    {
      if (this.innerObj.Immutable)
        throw new InvalidOperationException("Immutable object is not abled to be updated.");
    }

    [Key]
    [InCondensed]
    [StandardProperty]
    [DataMember(Name="id")]
    public override Guid ID
    {
      get
      {
        return this.innerObj.ID;
      }
      // Every setter follows this pattern: create an inner object if none exists, swap a frozen
      // one for its mutable form, then write, so a frozen inner object held elsewhere is never
      // changed.
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ID = value;
      }
    }

    [Required]
    [StandardProperty]
    [DataMember(Name="createdDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime CreatedDate
    {
      get
      {
        return this.innerObj.CreatedDate;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.CreatedDate = value;
      }
    }

    [Required]
    [StandardProperty]
    [DataMember(Name="modifiedDate")]
    [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
    public override DateTime ModifiedDate
    {
      get
      {
        return this.innerObj.ModifiedDate;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedDate = value;
      }
    }

    [Required]
    [StandardProperty]
    [MaxLength]
    [DataMember(Name="modifiedByUserName")]
    [DefaultValue("")]
    public override string ModifiedByUserName
    {
      get
      {
        return this.innerObj.ModifiedByUserName;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ModifiedByUserName = value;
      }
    }

    [IsOptional]
    [MaxLength]
    [DataMember(Name="name")]
    [DefaultValue("")]
    public virtual string Name
    {
      get
      {
        return this.innerObj.Name;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.Name = value;
      }
    }

    [IsOptional]
    [DataMember(Name="columnType")]
    public virtual ColumnTypeEnum ColumnType
    {
      get
      {
        return this.innerObj.ColumnType;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.ColumnType = value;
      }
    }

    [IsOptional]
    [MaxLength]
    [DataMember(Name="definition")]
    [DefaultValue("")]
    public virtual string Definition
    {
      get
      {
        return this.innerObj.Definition;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.Definition = value;
      }
    }

    /// <summary>
    /// Not mapped for persistence, yet it is still copied by the copy methods and compared in
    /// Equals.
    /// </summary>
    [IsOptional]
    [NotMapped]
    public virtual Type Type
    {
      get
      {
        return this.innerObj.Type;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.Type = value;
      }
    }

    /// <summary>
    /// ToImmutable keeps only this reference's ID, not the object itself.
    /// </summary>
    [Navigational]
    public virtual TableDefinitionColumn TableDefinitionColumn
    {
      get
      {
        return this.innerObj.TableDefinitionColumn;
      }
      set
      {
        if (this.innerObj == null)
          this.innerObj = new InnerTableDefinitionListColumn();
        if (this.innerObj.Immutable)
          this.innerObj = this.innerObj.ToMutable();
        this.innerObj.TableDefinitionColumn = value;
      }
    }

    /// <summary>
    /// Sets the related column's ID directly on the inner object; unlike the setters, it does not
    /// swap a frozen inner object first.
    /// </summary>
    public void TableDefinitionColumnIdSetId(Guid id)
    {
      this.innerObj.TableDefinitionColumnIdSetId(id);
    }

    /// <summary>
    /// Starts from a fresh inner object with a default Guid, both dates at
    /// DateTimeUtilities.SQLMinValue and empty strings rather than null; ColumnType, Type and the
    /// reference keep their defaults.
    /// </summary>
    public TableDefinitionListColumn()
    {
      this.innerObj = new InnerTableDefinitionListColumn();
      this.ID = new Guid();
      this.CreatedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedDate = DateTimeUtilities.SQLMinValue;
      this.ModifiedByUserName = "";
      this.Name = "";
      this.Definition = "";
    }

    /// <summary>
    /// Chains through the bool constructor, which runs Init, and then fills the fields from the
    /// given object via the inherited Copy.
    /// </summary>
    public TableDefinitionListColumn(IRepositoryObject repositoryObject): this(false)
    {
      this.Copy(repositoryObject, this);
    }

    /// <summary>
    /// The flag is not read; this constructor always calls Init(false), which is empty in this
    /// class.
    /// </summary>
    public TableDefinitionListColumn(bool populateExtensively): this()
    {
      this.Init(false);
    }
    #region ICopyable Implementation
    /// <summary>
    /// Fills this instance from source by passing this as the target of the internal scalar copy,
    /// so the reference to the related column is cleared here as well.
    /// </summary>
    public void CopyFrom(TableDefinitionListColumn source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
    }
    #endregion

    #region Scalar Copy
    public TableDefinitionListColumn GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
    {
      return GetScalarCopy(includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1 : 0));
    }

    public TableDefinitionListColumn GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
    {
      return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
    }

    /// <summary>
    /// Reuses target when given, otherwise creates a new instance. Standard properties are copied
    /// only on request, and TableDefinitionColumn is always set to null, so refDepth, childDepth
    /// and instanceCache do not change the result.
    /// </summary>
    internal TableDefinitionListColumn GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, TableDefinitionListColumn target = null)
    {

      TableDefinitionListColumn returnVal = target ?? new TableDefinitionListColumn();


      if (includeStandardProperties)
      {
        returnVal.ID = ID;
        returnVal.CreatedDate = CreatedDate;
        returnVal.ModifiedDate = ModifiedDate;
        returnVal.ModifiedByUserName = ModifiedByUserName;
      }
      returnVal.Name = Name;
      returnVal.ColumnType = ColumnType;
      returnVal.Definition = Definition;
      returnVal.Type = Type;
      returnVal.TableDefinitionColumn = null;
      return returnVal;
    }
    #endregion

    #region Full Copy

    /// <summary>
    /// Copies every property, including the same TableDefinitionColumn object, so both instances
    /// point to one related column.
    /// </summary>
    public TableDefinitionListColumn GetFullCopy()
    {
      return new TableDefinitionListColumn() {
                    ID = ID,
                    CreatedDate = CreatedDate,
                    ModifiedDate = ModifiedDate,
                    ModifiedByUserName = ModifiedByUserName,
                    Name = Name,
                    ColumnType = ColumnType,
                    Definition = Definition,
                    Type = Type,
                    TableDefinitionColumn = this.TableDefinitionColumn};
    }
    #endregion

    #region Cacheable Object Methods
    /// <summary>
    /// This method should return an instance of this entity class that is immutable.
    /// </summary>
    /// <param name="cache">If null, will attempt to use _cache in the event this instance has already cached scalars</param>
    /// <param name="includeNavigational">Whether or not to include navigational properties in the entity references</param>
    public TableDefinitionListColumn ToImmutable(ICachedEntity cache, bool includeNavigational = true)
    {
      // A frozen instance is returned unchanged, so everything below runs only for a mutable
      // source.
      if (this.innerObj.Immutable) return this;
      // A cache must come from the argument or from the one this instance already holds.
      if(cache == null && _cache == null) { throw InMemoryMissingCacheObjectException("TableDefinitionListColumn"); }
      // The constructor's inner object is replaced at once, and the given cache takes precedence
      // over this instance's own.
      var returnObj = new TableDefinitionListColumn();
      returnObj.innerObj = new InnerTableDefinitionListColumn();
      returnObj.innerObj._cache = cache ?? _cache;
      // The standard properties go through setters, which write straight into the fresh mutable
      // inner object; the remaining fields are written to the inner object directly.
      returnObj.ID = this.ID;
      returnObj.CreatedDate = this.CreatedDate;
      returnObj.ModifiedDate = this.ModifiedDate;
      returnObj.ModifiedByUserName = this.ModifiedByUserName;
      returnObj.innerObj.Name = Name;
      returnObj.innerObj.ColumnType = ColumnType;
      returnObj.innerObj.Definition = Definition;
      returnObj.innerObj.Type = Type;

      if (includeNavigational)
      {
      // For a mutable source, only the related column's ID is stored, and only when the reference
      // is set; a null reference leaves the ID at its default.
      if (!innerObj.Immutable)
        {
          //No need to populate id's if this object came from cache
        if(this.TableDefinitionColumn != null) returnObj.innerObj.TableDefinitionColumnId = this.TableDefinitionColumn.ID;
        }
        else
        {
          returnObj.innerObj.TableDefinitionColumnId = innerObj.TableDefinitionColumnId;
        }
      }

      // Freezing comes last because any setter call after this point would swap in a mutable inner
      // object.
      returnObj.innerObj.Immutable = true;
      return returnObj;
    }

    /// <summary>
    /// Returns this instance when it is already mutable; otherwise it wraps the inner object's
    /// mutable form in a new wrapper, leaving the frozen original in place.
    /// </summary>
    public TableDefinitionListColumn ToMutable()
    {
      if (!innerObj.Immutable) return this;
      return new TableDefinitionListColumn()
      {
         innerObj = innerObj.ToMutable()
      };
    }


    /// <summary>
    /// The new wrapper shares this inner object rather than copying it; while the inner object is
    /// mutable, writes through either wrapper are visible to both.
    /// </summary>
    public TableDefinitionListColumn GetCopyFromCache()
    {
      return new TableDefinitionListColumn()
      {
         innerObj = innerObj
      };
    }

    /// <summary>
    /// Ignores null; any other type than this class fails at the cast.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
      if (source == null) return;
      var typedEntity = (TableDefinitionListColumn)source;
      this.TableDefinitionColumn = typedEntity.TableDefinitionColumn;
    }

    /// <summary>
    /// Only checks its preconditions: the instance must be frozen and bound to a cache. No related
    /// caches are updated.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
      if (!innerObj.Immutable)
      { throw new Exception("Invalid operation. SyncRelatedCache for TableDefinitionListColumn is only for cached objects."); }
      if (_cache == null) { throw new Exception("Object not in cache."); }

    }

    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
    }
    #endregion

    #region IRepositoryObject Methods
    /// <summary>
    /// Returns Guid.Empty for every property name, and GetSingleReferenceID below does the same.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
      return Guid.Empty;
    }

    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {
      return new List<Tuple<Type, Guid>>();
    }
    /// <summary>
    /// Dates are formatted down to microseconds and null strings become empty. ColumnType and
    /// TableDefinitionColumn are not included.
    /// </summary>
    public override IDictionary<string, string> GetPropertyValues()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("ID", ID.ToString());
      dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
      dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
      dictionary.Add("Name", Name ?? string.Empty);
      dictionary.Add("Definition", Definition ?? string.Empty);
      dictionary.Add("Type", Type != null ? Type.ToString() : string.Empty);
      return dictionary;
    }

    public override Guid GetSingleReferenceID(string referenceName)
    {
      return Guid.Empty;
    }

    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "initOptional")]
    public override void Init(bool initOptional)
    {
    }
    #endregion
    #region Operators
    /// <summary>
    /// Requires base equality and then equal Name, ColumnType, Definition and Type, with two nulls
    /// counting as equal; TableDefinitionColumn is not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
      TableDefinitionListColumn other = obj as TableDefinitionListColumn;
      if (other == null) return false;
      if (base.Equals(other))
      {
        if ((Name == null ? other.Name == null : Name.Equals(other.Name)))
        {
          if (ColumnType.Equals(other.ColumnType))
          {
            if ((Definition == null ? other.Definition == null : Definition.Equals(other.Definition)))
            {
              // A null Type on both sides passes; a null on only one side fails.
              if (Type != null ? !Type.Equals(other.Type) : other.Type != null)
              {
                return false;
              }
              return true;
            }
          }
        }
      }
      return false;
    }

    public override int GetHashCode()
    {
      // Overflow wraps instead of throwing.
      unchecked
      {
        var hashCode = base.GetHashCode();
          // Multiplication binds tighter than XOR, so each field's hash is multiplied by 397
          // before being XORed in; a null field contributes 0. The same fields as in Equals are
          // used, so equal instances hash equally.
          hashCode = hashCode ^ (Name != null ? Name.GetHashCode() : 0) * 397;
          hashCode = hashCode ^ ColumnType.GetHashCode() * 397;
          hashCode = hashCode ^ (Definition != null ? Definition.GetHashCode() : 0) * 397;
          hashCode = hashCode ^ (Type != null ? Type.GetHashCode() : 0) * 397;
        
        return hashCode;
      }
    }
    #endregion
    #region IValidatable Implementation
    /// <summary>
    /// Performs validation of this object
    /// </summary>
    /// <param name="validator">Entity specific validation object</param>
    /// <param name="operation">Persistence action to be performed (Save or Delete)</param>
    /// <param name="brokenRules">List of discovered invalid properties</param>
    /// <returns>True if valid, false otherwise</returns>
    public bool Validate(IValidator<TableDefinitionListColumn> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
      // A null validator throws; otherwise the result and the broken rules come entirely from the
      // validator.
      if (validator == null)
        throw new ArgumentNullException("validator");

      return validator.IsValid(this, operation, out brokenRules);
    }
    #endregion

    /// <summary>
    /// These overrides only delegate to the base class.
    /// </summary>
    public override void Identify()
    {
      base.Identify();
      }
    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
      base.ModifyDate(modifyDate, modifyDateFlag);
    }
    public override void ModifyUserName(string modifiedByUserName)
    {
      base.ModifyUserName(modifiedByUserName);
    }
    /// <summary>
    /// No-op; this class exposes no single child or reference to set by property name.
    /// </summary>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
    }
  }
}
