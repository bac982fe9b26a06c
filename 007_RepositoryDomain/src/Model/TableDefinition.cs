/*
 * TableDefinition is a repository entity that keeps all of its state in an InnerTableDefinition
 * and exposes it through delegating properties. A setter creates the inner object if it is missing
 * and, if that object is flagged immutable, replaces it with its ToMutable result before writing.
 * ToImmutable builds a cached form that holds a cache reference and column IDs instead of column
 * objects. SyncRelatedCache and CacheChildRelation use that cache to keep TableDefinitionColumn
 * entries and their back-references in step. The GetScalarCopy overloads and CopyFrom copy scalars
 * and, depending on child depth, the columns.
 */
#pragma warning disable 1591
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
	using Attributes;
	using Garvovex.Sense.ExtendedFramework.Attributes;
	using Garvovex.Sense.ExtendedFramework.Extensions;
    using Interfaces;
    
    using Validation;
	
    [DataContract]
	[Resource(Name = "TableDefinition",
            FullName = "TableDefinition",
            Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Update | SecurityActions.Read | SecurityActions.Export))]
    public class TableDefinition : AbstractRepositoryRootObject, ICopyable<TableDefinition>, IValidatable<TableDefinition>, IRebuildableEntity
    {
	    /// <summary>
	    /// Holds every property value, plus the immutability flag, the column ID list and the cache
	    /// reference; GetCopyFromCache lets several wrappers share one instance.
	    /// </summary>
	    private InnerTableDefinition innerObj;
	   
		/// <summary>
		/// Reads and writes through innerObj, so any access while innerObj is null raises
		/// NullReferenceException.
		/// </summary>
		private ICachedEntity _cache
		{
		    get => this.innerObj._cache;
		    set => this.innerObj._cache = value;
		}
	    /// <summary>
	    /// Only reports the flag by throwing InvalidOperationException; the property setters do not
	    /// call it.
	    /// </summary>
	    public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
				
		[Key]
        [InCondensed]
        [StandardProperty]
		[DataMember(Name="id")]
		public override Guid ID
		{
			get => this.innerObj.ID;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
			    // Writing to an immutable instance does not throw; this wrapper switches to the
			    // ToMutable result, and the write then goes there.
			    if (this.innerObj.Immutable)
					this.innerObj = this.innerObj.ToMutable();
				this.innerObj.ID = value;
			}
		}
		[Required]
        [StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get => this.innerObj.CreatedDate;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
			    if (this.innerObj.Immutable)
					this.innerObj = this.innerObj.ToMutable();
				this.innerObj.CreatedDate = value;
			}
		}
		[Required]
        [StandardProperty]
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get => this.innerObj.ModifiedDate;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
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
			get => this.innerObj.ModifiedByUserName;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
			    if (this.innerObj.Immutable)
					this.innerObj = this.innerObj.ToMutable();
				this.innerObj.ModifiedByUserName = value;
			}
		}
		[IsOptional]
		[MaxLength]
		[DataMember(Name="type")]
		[DefaultValue("")]
		public virtual string Type
		{
			get => this.innerObj.Type;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
			    if (this.innerObj.Immutable)
					this.innerObj = this.innerObj.ToMutable();
				this.innerObj.Type = value;
			}
		}
				
				/// <summary>
		/// Adds Column ID. Specifies the TableDefinition's columns.
		/// </summary>
		public void ColumnsIdsAddId(Guid id)
		{
			// Changes only the inner column ID list; the Columns list of objects is left as it is.
			this.innerObj.ColumnsIdsAddId(id);
		}

		/// <summary>
		/// Deletes Column ID. Specifies the TableDefinition's columns.
		/// </summary>
		public void ColumnsIdsDeleteId(Guid id)
		{
			this.innerObj.ColumnsIdsDeleteId(id);
		}
		/// <summary>
		/// Specifies the TableDefinition's columns.
		/// </summary>
		[Child]
		[DataMember(Name="columns")]
		public virtual List<TableDefinitionColumn> Columns
		{
			get => this.innerObj.Columns;
			set
			{
			    if (this.innerObj == null)
			    {
			        this.innerObj = new InnerTableDefinition();
			    }
			    if (this.innerObj.Immutable)
					this.innerObj = this.innerObj.ToMutable();
				this.innerObj.Columns = value;
			}
		}

		// TableDefinition constructor
		public TableDefinition()
		{
		    // The inner object must exist before the assignments below, because each setter reads
		    // innerObj.Immutable.
		    this.innerObj = new InnerTableDefinition();
            ID = Guid.Empty;
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            Type = "";
			Columns = new List<TableDefinitionColumn>();
		}
		
		// Copy Constructor
        public TableDefinition(IRepositoryObject repositoryObject) : this(false)
		{
            // this(false) has already run the parameterless constructor and Init(false), so
            // base.Copy overwrites those defaults with values from repositoryObject.
            base.Copy(repositoryObject, this);
		}

		// Extensive Constructor
		public TableDefinition(bool populateExtensively) : this()
		{
			// Init is empty in this class, so the only extra content is one default column built
			// with the same flag.
			this.Init(false);
			if (populateExtensively)
			{
				Columns.Add(new TableDefinitionColumn(populateExtensively));
			}
		}

        public void CopyFrom(TableDefinition source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // The copy runs in reverse: source writes into this through the target parameter. A
            // depth of -1 never counts down to 0, so children are copied at every level, while 0
            // skips them.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public TableDefinition GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public TableDefinition GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        internal TableDefinition GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, TableDefinition target = null)
        {
            var result = target ?? new TableDefinition();
            
            // Without standard properties, a new result keeps the constructor's Guid.Empty ID and
            // SQLMinValue dates, while a supplied target keeps its own.
            if (includeStandardProperties)
            {
                result.ID = ID;
                result.CreatedDate = CreatedDate;
                result.ModifiedDate = ModifiedDate;
                result.ModifiedByUserName = ModifiedByUserName;
            }
            result.Type = Type;
			// Example: childDepth 1 copies each column with childDepth 0 passed down, so the
			// columns' own children are skipped; childDepth 0 gives null, which the next line
			// turns into an empty list. refDepth is passed on unchanged.
			result.Columns = childDepth == 0 ? null : Columns?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList();
			result.Columns = result.Columns ?? new List<TableDefinitionColumn>();
			
			
            return result;
        }
		
		/// <summary>
		/// The column list is new, but it holds the same column objects as this instance, and
		/// Privileges is assigned directly.
		/// </summary>
		public TableDefinition GetFullCopy()
		{
			TableDefinition copyObj = new TableDefinition();
			copyObj.ID = this.ID;
			copyObj.CreatedDate = this.CreatedDate;
			copyObj.ModifiedDate = this.ModifiedDate;
			copyObj.ModifiedByUserName = this.ModifiedByUserName;
            copyObj.Type = this.Type;
			copyObj.Columns.AddRange(this.Columns);
			copyObj.Privileges = this.Privileges;
			return copyObj;
		}
		/// <summary>
		/// An already immutable instance is returned as is; otherwise a cache must come from the
		/// argument or from this object, and the argument takes precedence.
		/// </summary>
		public TableDefinition ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
			if (this.innerObj.Immutable)
			{
				return this;
			}
			else if (cache == null && this._cache == null)
			{
				throw InMemoryMissingCacheObjectException("TableDefinition");
			}
			
			var copyObj = new TableDefinition();
            copyObj.innerObj = new InnerTableDefinition();
            copyObj.innerObj._cache = cache ?? this._cache;
			
			copyObj.ID = this.ID;
			copyObj.CreatedDate = this.CreatedDate;
			copyObj.ModifiedDate = this.ModifiedDate;
			copyObj.ModifiedByUserName = this.ModifiedByUserName;
            copyObj.innerObj.Type = this.Type;
			copyObj.innerObj.ColumnsIds = new List<Guid>();
			if (!this.innerObj.Immutable)
			{
				
				if (this.Columns != null)
				{
					// Only the IDs of the current column objects are kept; a null Columns list
					// leaves the ID list empty.
					copyObj.innerObj.ColumnsIds.AddRange(this.Columns.Select(x => x.ID));
				}
			}
			else
			{
				copyObj.innerObj.ColumnsIds.AddRange(this.innerObj.ColumnsIds);
			}

			
			// The flag is set last because, once it is set, the public setters used above would
			// switch the copy to a mutable inner object.
			copyObj.innerObj.Immutable = true;
			
			return copyObj;
		}
   
		public TableDefinition ToMutable()
		{
			if (!this.innerObj.Immutable)
			{
				return this;
			}
			// The result is a new wrapper, and this instance keeps its immutable inner object.
			return new TableDefinition { innerObj=this.innerObj.ToMutable() };
		}
		
		public TableDefinition GetCopyFromCache()
		{
			// Both wrappers share the same inner object, so they see the same values and the same
			// immutability flag.
			return new TableDefinition {innerObj=this.innerObj};
		}	
		
		public void CopyNavigationalProperties(object source)
		{
		    if (source != null)
		    {
		        // The cast throws InvalidCastException for a source of another type; nothing is
		        // copied afterwards.
		        var tableDefinitionCopyObject = (TableDefinition)source;

				
			}
		}
		
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!this.innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for TableDefinition is only for cached objects.");
			}
			if (this._cache == null)
			{
				throw new Exception("Object not in cache.");
			}
			// Columns not found in the cache are skipped. Add points each column back at this ID,
			// Delete resets it to Guid.Empty, and any other action changes nothing.
			foreach(var id in this.innerObj.ColumnsIds)
			{
				var relatedObj = this._cache.Get<TableDefinitionColumn>(id);
				if (relatedObj != null)
				{
					if (syncActionType == SyncActionType.Add)
					{
						relatedObj.TableDefinitionIdSetId(this.ID);
					}
				    else if (syncActionType == SyncActionType.Delete)
				    {
				        relatedObj.TableDefinitionIdSetId(Guid.Empty);
				    }
					
				}
			}
		}
       
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
			// entityObject must be a TableDefinition, and dbObject, when given, as well; Columns
			// is enumerated without a null check.
			TableDefinition tableDefinition = (TableDefinition)entityObject;
            
            
            switch(syncActionType)
            {
				case SyncActionType.Add:
                foreach (var tableDefinitionColumn in tableDefinition.Columns)
                {
					// Add only inserts columns the cache lacks, so existing cache entries are not
					// overwritten.
					if (cache.Get<TableDefinitionColumn>(tableDefinitionColumn.ID) == null)
					{
						cache.Add<TableDefinitionColumn>(tableDefinitionColumn);
					}
                }
				break;
                
				case SyncActionType.Update:
				
				var existingIds = new List<Guid>();
				foreach (var tableDefinitionColumn in tableDefinition.Columns)
                {
					cache.Update<TableDefinitionColumn>(tableDefinitionColumn);
					existingIds.Add(tableDefinitionColumn.ID);
				
                }

                if (dbObject != null)
                {
                    // Columns stored in dbObject but absent from the current list are removed from
                    // the cache; for example, stored A, B, C against current A, C deletes B.
                    var toBeDeletedIds = ((TableDefinition)dbObject).Columns.Where(x => !existingIds.Contains(x.ID)).Select(x=>x.ID).ToList();
                    foreach (var id in toBeDeletedIds)
                    {
                        cache.Delete<TableDefinitionColumn>(id);
                    }
                }
				
				break;
				
				case SyncActionType.Delete:
                foreach (var tableDefinitionColumn in tableDefinition.Columns)
                {
					// Only columns present in the cache are deleted.
					if (cache.Get<TableDefinitionColumn>(tableDefinitionColumn.ID) != null)
					{
						cache.Delete<TableDefinitionColumn>(tableDefinitionColumn.ID);
					}
                }
				break;
			}
        }

		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Returns Guid.Empty for every property name.
			return Guid.Empty;	
		}


		
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Always an empty list.
            return new List<Tuple<Type, Guid>>();
        }

        public override IDictionary<string, string> GetPropertyValues()
		{
			// Only scalar values go in; columns are left out, and null strings become empty.
			var res = new Dictionary<string, string>();
			
			res.Add("ID", ID.ToString());
			// This format gives fixed-width date strings with six fractional-second digits.
			res.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			res.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			res.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
		
			res.Add("Type", Type ?? string.Empty);
			
			return res;

		}

		
		public override Guid GetSingleReferenceID(string referenceName)
		{
			return Guid.Empty;
		}		
		// Set defaults initially
		public override void Init(bool initOptional)
		{
			// Do nothing
		}

		public override bool Equals(object obj)
		{
			var other = obj as TableDefinition;
			// Besides base equality, only Type is compared, with an ordinal string comparison;
			// columns are ignored, and a null Type matches only a null Type.
			if (other != null && base.Equals(other))
			{
				if (Type != null)
				{
					return Type.Equals(other.Type);
				}
				return other.Type == null;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Type's hash, or 0 for null, is multiplied and XORed into the base hash, so objects
			// that Equals treats as equal get equal hashes whenever the base keeps that rule.
			return base.GetHashCode() ^ ((Type != null ? Type.GetHashCode() : 0) * 397);
		}

		public bool Validate(IValidator<TableDefinition> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			// brokenRules is whatever the validator assigns; the result is the validator's
			// verdict.
			return validator.IsValid(this, operation, out brokenRules);
		}
        
        public override void Identify()
        {
            base.Identify();
            // Each column is identified as well; this throws if Columns has been set to null.
            foreach (var child in Columns)
                child.Identify();
        }
                
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            // The same date and flag are applied to every column.
            foreach (var child in Columns)
                child.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            // The user name is applied to every column as well.
            foreach (var child in Columns)
                child.ModifyUserName(modifiedByUserName);
        }

        /// <summary>
        /// Ignores every property name and value.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			
		}
    }
}
#pragma warning restore 1591
