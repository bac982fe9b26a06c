using System;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;


using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework.Attributes;

using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
	/// <summary>
	/// A column of a table definition.
	/// </summary>
	[RootObjectType(typeof(TableDefinition))]
	[BaseObjectType(typeof(ITableDefinitionColumnBase))]
	[Resource(Name = "Column", FullName = "TableDefinition.Column", Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	[DataContract]
	public class TableDefinitionColumn : AbstractRepositoryObject, ICopyable<TableDefinitionColumn>, IValidatable<TableDefinitionColumn>, ITableDefinitionColumnBase, Interfaces.IRebuildableEntity
	{
		/// <summary>
		/// All state lives in this inner object, so several wrappers can share one instance. Every
		/// property setter swaps an immutable inner object for a mutable copy before writing, which
		/// leaves the shared cached instance untouched.
		/// </summary>
		private InnerTableDefinitionColumn innerObj;
		
		/// <summary>
		/// This is the cache of the inner object, so wrappers sharing one inner object also share
		/// one cache.
		/// </summary>
		private global::Repository.Domain.Model.Interfaces.ICachedEntity _cache
		{
			get { return this.innerObj._cache; }
			set { this.innerObj._cache = value; }
		}
		
		/// <summary>
		/// This throws only when the inner object is immutable. Setters do not call it; they switch
		/// to a mutable copy instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

			/// <summary>
			/// Serializable identifier.
			/// </summary>
			[Key]
			[InCondensed]
			[StandardProperty]				[DataMember(Name = "id")]
			public override System.Guid ID { get { return innerObj.ID; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.ID = value; } }
					
			/// <summary>
			/// The utc time this object was created.
			/// </summary>
			[Required]
			[StandardProperty]
			[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]				[DataMember(Name = "createdDate")]
			public override System.DateTime CreatedDate { get { return innerObj.CreatedDate; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.CreatedDate = value; } }
					
			/// <summary>
			/// The utc time this object was last modified.
			/// </summary>
			[Required]
			[StandardProperty]
			[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]				[DataMember(Name = "modifiedDate")]
			public override System.DateTime ModifiedDate { get { return innerObj.ModifiedDate; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.ModifiedDate = value; } }
					
			/// <summary>
			/// The User who has last modified this object. 
			/// </summary>
			[Required]
			[StandardProperty]
			[MaxLength]
			[DefaultValue("")]				[DataMember(Name = "modifiedByUserName")]
			public override string ModifiedByUserName { get { return innerObj.ModifiedByUserName; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.ModifiedByUserName = value; } }
		
		/// <summary>
		/// These change the child ID list that immutable copies keep in place of the List objects.
		/// </summary>
		public void ListIdsAddId(System.Guid id) { innerObj.ListIdsAddId(id); }
		public void ListIdsDeleteId(System.Guid id) { innerObj.ListIdsDeleteId(id); }


		/// <summary>
		/// Child list columns.
		/// </summary>
		[Child]
		[DataMember(Name = "list")]
		virtual public List<TableDefinitionListColumn> List { get { return innerObj.List; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.List = value; } }
				
		/// <summary>
		/// Name of the column. Optional.
		/// </summary>
		[IsOptional]
		[MaxLength]
		[DefaultValue("")]
		[DataMember(Name = "name")]
		virtual public string Name { get { return innerObj.Name; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.Name = value; } }
				
		/// <summary>
		/// Kind of the column. Optional.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "columnType")]
		virtual public ColumnTypeEnum ColumnType { get { return innerObj.ColumnType; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.ColumnType = value; } }
				
		/// <summary>
		/// Definition of the column. Optional.
		/// </summary>
		[IsOptional]
		[MaxLength]
		[DefaultValue("")]
		[DataMember(Name = "definition")]
		virtual public string Definition { get { return innerObj.Definition; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.Definition = value; } }
				
		/// <summary>
		/// C# Type of the column. Optional and not mapped.
		/// </summary>
		[IsOptional]
		[NotMapped]		virtual public Type Type { get { return innerObj.Type; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.Type = value; } }
		[Navigational]
		virtual public TableDefinition TableDefinition { get { return innerObj.TableDefinition; } set { if (innerObj == null) { innerObj = new InnerTableDefinitionColumn(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }  innerObj.TableDefinition = value; } }		public void TableDefinitionIdSetId(System.Guid id) { innerObj.TableDefinitionIdSetId(id); }
		/// <summary>
		/// The inner object is new and mutable here, so the setters below write into it directly
		/// and no copy is made.
		/// </summary>
		public TableDefinitionColumn() : base()
		{
			innerObj = new InnerTableDefinitionColumn();
			
			// The defaults use the SQL minimum date rather than DateTime.MinValue, matching the
			// DefaultValue attributes above.
			this.ID = System.Guid.Empty;
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			
			
			
			
			// List starts empty, not null, because Identify, ModifyDate, ModifyUserName and
			// CacheChildRelation loop over it without a null check.
			this.List = new List<TableDefinitionListColumn>();
			
			this.Name = "";

			this.Definition = "";


			

		}
		/// <summary>
        /// This constructor will copy the values of the passed object into the newly constructed object. 
        /// </summary>
		public TableDefinitionColumn(global::Repository.Domain.Model.Interfaces.IRepositoryObject repositoryObject) : this(false)
		{ 
			// The chain runs the default constructor first and then Init(false). The copy runs
			// last, so the copied values overwrite those defaults.
			base.Copy(repositoryObject, this);
		}
		/// <summary>
		/// Used for UnitTesting to provide the default constructor with default values.
		/// </summary>
		public TableDefinitionColumn(bool populateExtensively) : this()
		{
			Init(false);
			if (populateExtensively)
			{
				List.Add(new TableDefinitionListColumn(populateExtensively));
			}
		}
		/// <summary>
		/// This method sets the calling RepositoryObject's properties with the passed RepositoryObject's property values.
		/// This method does not copy Reference or Children members of the passed RepositoryObject 
		/// unless you specify true for the optional includeRefsAndChildren argument.
		/// </summary>
		/// <param name="source">The <see cref="TableDefinitionColumn"/> object from which to copy.</param>
		/// <param name="includeStandardProperties">Determines if the standard properties are included in the copy operation.</param>
		/// <param name="includeRefsAndChildren">
		/// Determines if the children referenced in parent child relationships 
		/// and all singular references are included in the copy operation.
		/// </param>
		public void CopyFrom(TableDefinitionColumn source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// A depth of -1 never reaches 0 when it is decremented, so references and children are
			// copied at every level. A depth of 0 copies none.
			source.GetScalarCopy(new ModelInstanceCache(),  includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// This method clones the values of the publicly settable properties into a new RepositoryObject. 
		/// This method does not clone the References as Cached Entities as they are considered global. 
		/// This method does not clone the Children as they are considered part of the Aggregate Root.
		/// </summary>
		public TableDefinitionColumn GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		
		public TableDefinitionColumn GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}
		
		internal TableDefinitionColumn GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, TableDefinitionColumn target = null)
		{

			// When a target is given, it is filled in place and returned instead of a new object.
			var newObj = target ?? new TableDefinitionColumn();
			if (includeStandardProperties)
			{
				newObj.ID = ID;
				newObj.CreatedDate = CreatedDate;
				newObj.ModifiedDate = ModifiedDate;
				newObj.ModifiedByUserName = ModifiedByUserName;
			}

			

			
			newObj.Name = Name;

			
			
			newObj.ColumnType = ColumnType;
	
			
			
			newObj.Definition = Definition;

			
			
			newObj.Type = Type;
			// With childDepth 0 the list becomes empty, never null. For example, childDepth 1
			// copies the direct children, each with depth 0, so their own lists are empty.
			TableDefinitionColumn targetObj = newObj;
			targetObj.List = childDepth == 0 ? null : List?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList();if (targetObj.List == null) { targetObj.List = new List<TableDefinitionListColumn>(); };
			



			// The references are not owned by the Entity Aggregate Root,
			// so they are not copied.
			
			

			



						
			newObj.TableDefinition = null;
			
			return newObj;
		}
			
		/// <summary>
		/// Copies all properties, the children and the navigational reference into a new RepositoryObject.
		/// </summary>
		public TableDefinitionColumn GetFullCopy()
		{
			// ID and the other standard properties are set in the initializer, after the
			// constructor has set its defaults.
			var newObj = new TableDefinitionColumn
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName
			};
			
			// These are the same child instances, not copies, so changes to a child show in both
			// objects.
			newObj.List.AddRange(List);
			
						newObj.Name = Name;
						newObj.ColumnType = ColumnType;
						newObj.Definition = Definition;
						newObj.Type = Type;
						// The navigational reference is shared, not copied.
						newObj.TableDefinition = TableDefinition;
						return newObj;
		}

		/// <summary>
        /// Returns an immutable copy bound to the given cache, or to this object's cache when none is given.
        /// </summary>
        public TableDefinitionColumn ToImmutable(global::Repository.Domain.Model.Interfaces.ICachedEntity cache, bool includeNavigational = true)
		{
            // An object that is already immutable is returned as is, even when another cache is
            // passed.
            if (innerObj.Immutable)
            {
                return this;
            }

            // An immutable copy needs a cache to resolve child and reference IDs later, so one
            // must come from the argument or from this object.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("TableDefinitionColumn");
            }
			var newObj = new TableDefinitionColumn();
			// This is a fresh mutable inner object. Setting _cache first and Immutable last
			// matters: if Immutable were set earlier, the setters below would replace innerObj
			// with a copy and the cache just assigned could be lost.
			newObj.innerObj = new InnerTableDefinitionColumn();
			newObj.innerObj._cache = (cache != null) ? cache : _cache;
			
						
						
			newObj.ID = ID;
						newObj.CreatedDate = CreatedDate;
						newObj.ModifiedDate = ModifiedDate;
						newObj.ModifiedByUserName = ModifiedByUserName;
			
			// Children are kept only as IDs in the immutable copy. A null List gives an empty ID
			// list.
			newObj.innerObj.ListIds = new List<System.Guid>();
			 if (!this.innerObj.Immutable) { 
							if(List != null)
			{
				newObj.innerObj.ListIds.AddRange(List.Select(x => x.ID));
			}
			 } else {
			newObj.innerObj.ListIds.AddRange(innerObj.ListIds);
			}
			
						
						
			newObj.innerObj.Name = Name;
			
			newObj.innerObj.ColumnType = ColumnType;
			
			newObj.innerObj.Definition = Definition;
			
			newObj.innerObj.Type = Type;

			// The reference is stored only as an ID. If TableDefinition is null, TableDefinitionId
			// keeps the inner object's default.
			if (includeNavigational) {
			if (!innerObj.Immutable) {
						if ((this.TableDefinition != null))
						{
							newObj.innerObj.TableDefinitionId = this.TableDefinition.ID;
						}
		} else {
			newObj.innerObj.TableDefinitionId = innerObj.TableDefinitionId;
		}
		}
			newObj.innerObj.Immutable = true;
			return newObj;
		}

        public TableDefinitionColumn ToMutable()
        {
            if (!this.innerObj.Immutable)
            {
                return this;
            }

            //copy
            var newObj = new TableDefinitionColumn();
			// The inner object is copied, so edits to the result do not reach the cached instance.
			newObj.innerObj = innerObj.ToMutable();
			return newObj;
        }
        
		public TableDefinitionColumn GetCopyFromCache()
		{
			//copy
			var newObj = new TableDefinitionColumn();
			// The new wrapper shares this inner object. If that object is immutable, a setter on
			// the wrapper switches it to a mutable copy. If it is mutable, a write through either
			// wrapper shows in both.
			newObj.innerObj = innerObj;
			return newObj;
		}

		/// <summary>
		/// Copies item's navigational properties to this instance. 
		/// </summary>
		/// <param name="source">The <see cref="TableDefinitionColumn"/> object from which to copy.</param>
		/// <remarks>
		/// Used for navigational properties.
		/// </remarks>
		public void CopyNavigationalProperties(object source)
		{
            if (source != null)
			{
				// A source that is not a TableDefinitionColumn throws InvalidCastException. A null
				// source does nothing.
				var sourceObj = (TableDefinitionColumn)source;
												this.TableDefinition = sourceObj.TableDefinition;			
			}
		}

		/// <summary>
		/// This is valid only on immutable objects that have a cache. Add points each cached
		/// child's parent ID at this object, and Delete sets it to Guid.Empty. Children missing
		/// from the cache are skipped, and other action types change nothing.
		/// </summary>
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
		{
			if(!this.innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for TableDefinitionColumn is only for cached objects.");
			}

			var cache = this._cache;
			if(cache == null)
			{
				throw new Exception("Object not in cache.");
			}
																{
				foreach(var id in innerObj.ListIds)
				{
					var child = cache.Get<global::Repository.Domain.Model.TableDefinitionListColumn>(id);
					if (child != null)
					{
					if(syncActionType == global::Repository.Domain.Model.Interfaces.SyncActionType.Add)
					{
						child.TableDefinitionColumnIdSetId(this.ID);
					}
					else if(syncActionType == global::Repository.Domain.Model.Interfaces.SyncActionType.Delete)
					{
						child.TableDefinitionColumnIdSetId(Guid.Empty);
					}
					
															}
				}
			}
			
		}
		
		public void CacheChildRelation(object entityObject, global::Repository.Domain.Model.Interfaces.ICachedEntity cache, Interfaces.SyncActionType syncActionType, object dbObject)
		{
			// The object is cast without a check, so any other type throws. On every path below,
			// List must not be null.
			var tableDefinitionColumn = (TableDefinitionColumn)entityObject;
			
			switch(syncActionType)
			{
														// Add only inserts children that are not yet cached,
														// so existing entries are kept.
														case SyncActionType.Add:
					foreach (TableDefinitionListColumn item in tableDefinitionColumn.List)
					{
						if (cache.Get<TableDefinitionListColumn>(item.ID) == null)
						{
							cache.Add<TableDefinitionListColumn>(item);
						}
					}

					return;

				// Every passed child is updated, and then cached children that the stored object
				// had but the new list lacks are deleted. For example, stored A,B and passed A,C
				// update A and C and delete B.
				case SyncActionType.Update:
					//collect the ids of the children that were passed in
					var existingIds = new List<Guid>();
					foreach (TableDefinitionListColumn item in tableDefinitionColumn.List)
					{
						cache.Update<TableDefinitionListColumn>(item);
						existingIds.Add(item.ID);
						
					}
					// With no stored object, nothing is deleted, so children that were removed can
					// stay cached.
					if (dbObject != null)
					{
					// delete anything in the list that wasn't passed in
					foreach (var id in ((TableDefinitionColumn)dbObject).List.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
					{
						cache.Delete<TableDefinitionListColumn>(id);
					}
					}
					return;

				// Only children found in the cache are deleted.
				case SyncActionType.Delete:
					foreach (TableDefinitionListColumn item in tableDefinitionColumn.List)
					{
						if (cache.Get<TableDefinitionListColumn>(item.ID) != null)
						{
							cache.Delete<TableDefinitionListColumn>(item.ID);
						}
					}

					
					return;
				default:
					return;
				}	
				}
		/// <summary>
		/// Given the name of a property, return the ID of the related object. 
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The ID if found. Empty GUID if not found.</returns>
		/// <remarks>If the object does not have related objects, this method will always return Guid.Empty.</remarks>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// There are no related-object properties, so every name gives Guid.Empty.
			return Guid.Empty;
		}

		/// <summary>
		///     Returns the RepositoryObjects that are required for security permission check; none for this type.
		/// </summary>
		/// <returns>All RepositoryObjects required for security permission check</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
		
		/// <summary>
		/// Given the type, return all property values on current object's level. 
		/// </summary>
		/// <returns>All property values on current object's level</returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			// Dates use a fixed pattern with six fractional digits, so the text sorts in time
			// order and does not depend on culture. Null strings become empty.
			var retVal = new Dictionary<string, string>
			{
				
				{ "ID", ID.ToString() },
				{ "CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff")},
				{ "ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff")},
				{ "ModifiedByUserName", ModifiedByUserName ?? string.Empty },
							
								
														{ "Name", Name ?? string.Empty }, 
														{ "Definition", Definition ?? string.Empty }, 
														
				{ "Type", Type?.ToString() ?? string.Empty },   
												

			};

			return retVal;
		}
		
		/// <summary>
		/// Given the name of a reference, return the ID of the reference.
		/// </summary>
		/// <param name="referenceName">Name of the reference.</param>
		/// <returns>The reference ID if found. Empty GUID if not found.</returns>
		/// <remarks>If the object has no Reference or Related types, this method will always return Guid.Empty.</remarks>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// There are no references, so every name gives Guid.Empty.
			return Guid.Empty;
		}
		

		/// <summary>
		/// Override EntityObject's Init() method to appropriately initialize child's optional or required properties.
		/// </summary>
		/// <param name="initOptional">Indicates whether to initialize optional list of properties or not.</param>
		public override void Init(bool initOptional)
		{
		}
		
		public override bool Equals(object obj)
		{
			TableDefinitionColumn other = obj as TableDefinitionColumn;
			if (other != null && base.Equals(other))
			{
				// The base check is followed by the scalar fields. List and TableDefinition do not
				// count toward equality.
				return (Name == null ? other.Name == null : Name.Equals(other.Name)) && ColumnType.Equals(other.ColumnType) && (Definition == null ? other.Definition == null : Definition.Equals(other.Definition)) && (Type == null ? other.Type == null : Type.Equals(other.Type));
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Multiplication binds before ^, so each field hash is multiplied by 397 and then
			// XORed. It covers the same fields as Equals, so equal objects hash alike.
			return base.GetHashCode() ^ (Name != null ? Name.GetHashCode() : 0) * 397 ^ ColumnType.GetHashCode() * 397 ^ (Definition != null ? Definition.GetHashCode() : 0) * 397 ^ (Type != null ? Type.GetHashCode() : 0) * 397;
		}

		public bool Validate(global::Repository.Domain.Validation.IValidator<TableDefinitionColumn> validator, global::Repository.Domain.Validation.ValidatorPersistenceOperation operation, out IEnumerable<global::Repository.Domain.Validation.IBrokenRule> brokenRules)
		{
			// A null validator throws instead of being treated as valid.
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

	    /// <summary>
	    /// This cascades to every child, so List must not be null.
	    /// </summary>
	    public override void Identify()
	    {
	        base.Identify();

	        foreach (var item in this.List)
	        {
	            item.Identify();
	        }
	    }

	    /// <summary>
	    /// The same date and flag are passed down to every child.
	    /// </summary>
	    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
	    {
	        base.ModifyDate(modifyDate, modifyDateFlag: modifyDateFlag);

	        foreach (var item in this.List)
	        {
	            item.ModifyDate(modifyDate, modifyDateFlag);
	        }
	    }
	    /// <summary>
	    /// The same user name is passed down to every child.
	    /// </summary>
	    public override void ModifyUserName(string modifiedByUserName)
	    {
	        base.ModifyUserName(modifiedByUserName);

	        foreach (var item in this.List)
	        {
	            item.ModifyUserName(modifiedByUserName);
	        }
	    }
	    
		/// <summary>
		/// This type has no single child or reference to set, so it does nothing.
		/// </summary>
		void Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

	}
}
