/*
 * Defines a repository entity that keeps all of its data in an inner state object and exposes it
 * through properties with copy-on-write behaviour. Setters create the inner state if it is missing
 * and swap an immutable inner state for a mutable copy before writing, so a frozen instance is
 * never changed in place. ToImmutable freezes a copy bound to an entity cache and stores the App
 * and File references as IDs; SyncRelatedCache then needs that frozen, cached form. Depth-limited
 * and full copies, property dumps, equality and reference lookups by name serve the surrounding
 * repository and rules code.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Repository.Domain.Model.Interfaces;
using JsonString = System.String;
using DateTime = System.DateTime;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;
using Garvovex.RulesEngine;

namespace Repository.Domain.Model
{	
	[DataContract]
	[BaseObjectType(typeof(IAppComponent))]
	[ResourceAttribute(Name = "Internal", 
						FullName = "App.Internal",
						Operations = Operations.All)]
	[AllowedSecurityActions(15L)]
	
	public class AppInternal: AbstractRepositoryRootObject, ICopyable<AppInternal>, IValidatable<AppInternal>, IAppComponent, IRebuildableEntity
	{
        /// <summary>
        /// Holds every value of this entity. Each wrapper method reads from it or replaces it.
        /// GetCopyFromCache makes two wrappers share one instance.
        /// </summary>
        private InnerAppInternal innerObj; 

        /// <summary>
        /// Proxies the entity cache kept on the inner state, so the cache moves with innerObj when
        /// it is swapped or shared.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws when the inner state is frozen. The property setters do not call this; they
        /// replace a frozen inner state with a mutable copy.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }		

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // Getters read innerObj directly with no null check, unlike the setters.
            get { return innerObj.ID; }
            set
            {
                // Every setter follows the same pattern. It creates the inner state if it is
                // absent, then replaces a frozen inner state with its mutable copy before writing.
                // Wrappers that share the old frozen instance keep the old value.
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ID = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                // Same copy-on-write step as in ID, so setting a date on a cached, frozen entity
                // detaches this wrapper instead of failing.
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.CreatedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [MaxLength]
        [StandardProperty]
        [DefaultValue("")]
        [DataMember(Name = "modifiedByUserName")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                // Copy-on-write as in ID. Because the setter replaces a frozen inner state,
                // ModifyUserName and ModifyDate in the base class can change a frozen entity
                // without throwing.
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ModifiedByUserName = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "engineObjectType")]
        public virtual string EngineObjectType
        {
            get { return innerObj.EngineObjectType; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.EngineObjectType = value;
            }
        }

        [IsOptional]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "attributes")]
        public virtual string Attributes
        {
            get { return innerObj.Attributes; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Attributes = value;
            }
        }


        /// <summary>
        /// Writes straight to innerObj without the copy-on-write step the property setters use.
        /// </summary>
        public void AppIdSetId(Guid id)
        {
            innerObj.AppIdSetId(id);
        }

        [Reference]	
        [SecurityAccessible]
		[DataMember(Name = "app")]
        public virtual App App
        {
            get { return innerObj.App; }
            set
            {
                // Stores the App object itself. ToImmutable reduces it to AppId, and
                // GetPropertyValues reports only its ID.
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.App = value;
            }
        }

        [IsOptional]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "appInternalBlobId")]
        public virtual string AppInternalBlobId
        {
            get { return innerObj.AppInternalBlobId; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.AppInternalBlobId = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(256)]
        [DefaultValue("")]
		[DataMember(Name = "name")]
        public virtual string Name
        {
            get { return innerObj.Name; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Name = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "engineObjectId")]
        public virtual string EngineObjectId
        {
            get { return innerObj.EngineObjectId; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.EngineObjectId = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name = "contentHash")]
        public virtual string ContentHash
        {
            get { return innerObj.ContentHash; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.ContentHash = value;
            }
        }

        /// <summary>
        /// Like AppIdSetId, this bypasses the copy-on-write check and writes the file ID on the
        /// current inner state.
        /// </summary>
        public void FileIdSetId(Guid id)
        {
            innerObj.FileIdSetId(id);
        }

        [Reference]	
		[IsOptional]
		[Internal]
		[DataMember(Name = "file")]
        public virtual FileReference File
        {
            get { return innerObj.File; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.File = value;
            }
        }

        /// <summary>
        /// A value of -1 is the default set by the parameterless constructor and by the
        /// DefaultValue attribute.
        /// </summary>
        [IsOptional]
        [DefaultValue(-1)]
        [DataMember(Name = "size")]
        public virtual Int64 Size
        {
            get { return innerObj.Size; }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppInternal();
                }

                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }

                innerObj.Size = value;
            }
        }


        public AppInternal()
		{
			// The inner state is created before the setters run. Otherwise each setter would
			// create its own and the defaults would still apply, just less directly.
			innerObj = new InnerAppInternal();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.EngineObjectType = "";
            this.Attributes = "";
            this.AppInternalBlobId = "";
            this.Name = "";
            this.EngineObjectId = "";
            this.ContentHash = "";
            this.Size = -1;
		}

		/// <summary>
		/// Chains through the (false) constructor, so App and File stay unset before the base Copy
		/// fills this instance from repositoryObject.
		/// </summary>
		public AppInternal(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public AppInternal(bool populateExtensively) : this()
		{
            // Init is empty in this class, so it adds nothing here.
            Init(false);
            // When true, App and File get fresh empty instances instead of staying unset.
            if (populateExtensively)
            {
                this.App = new App();
                this.File = new FileReference();
            }
		}
		
		
				
		/// <summary>
		/// Reverses the usual direction: source is copied into this instance by passing it as the
		/// target. Standard properties of this instance stay as they are unless
		/// includeStandardProperties is true.
		/// </summary>
		public void CopyFrom(AppInternal source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}
		
        public AppInternal GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
			// Maps the flag to depths: true gives -1 and false gives 0. Starting at -1, each
			// nested call subtracts one (-2, -3, …) and never reaches 0, so references are
			// followed without a depth limit.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}
		
		public AppInternal GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// A fresh ModelInstanceCache is created per top-level call and is handed to every
			// nested copy made by that call.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal AppInternal GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppInternal target = null)
        {
			// With a target supplied, the values are written onto it through its setters. A frozen
			// target therefore gets a mutable copy of its inner state.
			var copy = target ?? (new AppInternal());
            // ID, dates and user name are copied only on request, so a default copy carries the
            // defaults set by the constructor, such as an empty Guid.
            if (includeStandardProperties)
            {
                copy.ID = this.ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
            }
            copy.EngineObjectType = this.EngineObjectType;
            copy.Attributes = this.Attributes;
            copy.AppInternalBlobId = this.AppInternalBlobId;
            copy.Name = this.Name;
            copy.EngineObjectId = this.EngineObjectId;
            copy.ContentHash = this.ContentHash;
            copy.Size = this.Size;

            // refDepth 0 sets the reference to null on the copy. Otherwise the copy is routed
            // through instanceCache.GetOrAdd, and the nested copy gets refDepth - 1 with an
            // unchanged childDepth. For example, refDepth 1 copies App with depth 0.
            copy.App = refDepth == 0 ? null : instanceCache.GetOrAdd(this.App, dst => this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            // File is handled exactly like App. A null source reference yields a null result from
            // the ?. call inside the factory.
            copy.File = refDepth == 0 ? null : instanceCache.GetOrAdd(this.File, dst => this.File?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            return copy;
        }
		
        public AppInternal GetFullCopy()
        {			
            // A shallow copy: App, File and Privileges are the same instances as the source's, and
            // every value goes through the setters onto a new mutable inner state.
            return new AppInternal
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                EngineObjectType = this.EngineObjectType,
                Attributes = this.Attributes,
                App = this.App,
                AppInternalBlobId = this.AppInternalBlobId,
                Name = this.Name,
                EngineObjectId = this.EngineObjectId,
                ContentHash = this.ContentHash,
                File = this.File,
                Size = this.Size,
                Privileges = this.Privileges,
            };
        }

        public AppInternal ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already frozen entity is returned as is, so the cache argument is ignored in that
            // case.
            if (this.innerObj.Immutable)
            {
                return this;
            }

            // A frozen entity must be bound to a cache. The argument wins over the entity's own
            // cache, and the method fails only when both are null.
            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("AppInternal");
            }


            // Builds a separate instance. This wrapper stays mutable and is not changed.
            var entity = new AppInternal();
            entity.innerObj = new InnerAppInternal();
            entity.innerObj._cache = cache ?? this._cache;
            // Standard properties go through the setters, which write to entity.innerObj because
            // it is still mutable at this point. The other fields are written on the inner state
            // directly.
            entity.ID = this.ID;
            entity.CreatedDate = this.CreatedDate;
            entity.ModifiedDate = this.ModifiedDate;
            entity.ModifiedByUserName = this.ModifiedByUserName;
            entity.innerObj.EngineObjectType = this.EngineObjectType;
            entity.innerObj.Attributes = this.Attributes;
            if (!innerObj.Immutable)
            {
                // Only the referenced ID is kept in the frozen form. A null App leaves AppId at
                // whatever the new inner state holds by default.
                if (this.App != null)
                {
                    entity.innerObj.AppId = this.App.ID;
                }
            }
            else
            {
                entity.innerObj.AppId = this.innerObj.AppId;
            }

            entity.innerObj.AppInternalBlobId = this.AppInternalBlobId;
            entity.innerObj.Name = this.Name;
            entity.innerObj.EngineObjectId = this.EngineObjectId;
            entity.innerObj.ContentHash = this.ContentHash;
            if (!innerObj.Immutable)
            {
                // File is reduced to FileId in the same way as App, which SyncRelatedCache later
                // uses for its cache lookup.
                if (this.File != null)
                {
                    entity.innerObj.FileId = this.File.ID;
                }
            }
            else
            {
                entity.innerObj.FileId = this.innerObj.FileId;
            }

            entity.innerObj.Size = this.Size;


            // Freezing happens last, after all fields are written. A later setter call on the
            // result then copies instead of writing through.
            entity.innerObj.Immutable = true;
            return entity;
        }

        public AppInternal ToMutable()
        {
            // A mutable entity is returned itself, not copied, so changes to the result affect the
            // caller's instance.
            if (!this.innerObj.Immutable)
            {
                return this;
            }

            var entity = new AppInternal();
            // The new wrapper gets a mutable copy from the inner state, and the frozen original
            // stays in place for other wrappers that share it.
            entity.innerObj = this.innerObj.ToMutable();

            return entity;
        }

        public AppInternal GetCopyFromCache()
        {
            var copy = new AppInternal();
            // The wrapper shares the same inner state instance. While that state is frozen, the
            // first setter call detaches this copy and leaves the shared state unchanged.
            copy.innerObj = this.innerObj;
            return copy;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            // The cast throws InvalidCastException when source is not an AppInternal. A null
            // source returns before the cast.
            var target = (AppInternal)source;

        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Works only on the frozen form, because it relies on FileId, which only ToImmutable
            // fills.
            if (!this.innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for AppInternal is only for cached objects.");
            }

            if (this._cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            
            // The file reference is looked up in the same cache this entity is bound to. A missing
            // entry means nothing is updated.
            var fileReference = _cache.Get<FileReference>(innerObj.FileId);
            if (fileReference != null)
            {
                // Add registers this entity's ID on the cached file reference and Delete removes
                // it. Any other action type changes nothing.
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        fileReference.AppInternalsIdsAddId(ID);
                        return;
                    case SyncActionType.Delete:
                        fileReference.AppInternalsIdsDeleteId(ID);
                        break;
                }
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType,
            object dbObject)
        {
            //This method intentionally left blank
        }
		



		/// <summary>
		/// Matches names case-sensitively, so only "App" and "File" resolve. Unknown names and null
		/// references both give Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				case "App":
					if (this.App != null)
					{
						return this.App.ID;
					}
					return Guid.Empty;
				case "File":
					if (this.File != null)
					{
						return File.ID;
					}
					return Guid.Empty;
					
				default:
					return Guid.Empty;
			}
		}


		/// <summary>
		/// Only App is reported. File is never included, and the list is empty when App is null.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			var list = new List<Tuple<Type, Guid>>();
            if (this.App != null)
            {
                list.Add(new Tuple<Type, Guid>(typeof(App), this.App.ID));
            }

            return list;
		}


		/// <summary>
		/// Null strings become empty strings, so null and "" give the same output. Dates use the
		/// fixed pattern yyyyMMddTHHmmss.ffffff. Size keeps its sign, so the default appears as
		/// "-1".
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var dict = new Dictionary<string, string>();
			dict["ID"] = this.ID.ToString();
			dict["CreatedDate"] = this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff");
			dict["ModifiedDate"] = this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff");
			dict["ModifiedByUserName"] = this.ModifiedByUserName ?? string.Empty;
			dict["EngineObjectType"] = this.EngineObjectType ?? string.Empty;
			dict["Attributes"] = this.Attributes ?? string.Empty;
			dict["AppInternalBlobId"] = this.AppInternalBlobId ?? string.Empty;
			dict["Name"] = this.Name ?? string.Empty;
			dict["EngineObjectId"] = this.EngineObjectId ?? string.Empty;
			dict["ContentHash"] = this.ContentHash ?? string.Empty;
			dict["Size"] = this.Size.ToString();
            // References are reported by ID only, with an empty string when unset.
            dict["App.ID"] = this.App != null ? this.App.ID.ToString() : string.Empty;
            dict["File.ID"] = this.File != null ? this.File.ID.ToString() : string.Empty;
            return dict;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Like GetRelatedObjectID, the name must match exactly. A null referenceName throws
			// from the Equals call.
			if (referenceName.Equals("App") && this.App != null)
			{
			    return this.App.ID;
			}
			if (referenceName.Equals("File") && this.File != null)
			{
			    return File.ID;
			}
			return Guid.Empty;
		}

		public override void Init(bool initOptional)
		{
		}
		
		
		/// <summary>
		/// Requires the base equality check first, then compares the scalar fields with ordinal,
		/// case-sensitive string equality, treating two nulls as equal. App and File are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var entity = obj as AppInternal;
            if (entity != null && base.Equals(entity))
            {
				if (this.EngineObjectType == null ? entity.EngineObjectType == null : this.EngineObjectType.Equals(entity.EngineObjectType))
				{	
					if (this.Attributes == null ? entity.Attributes == null : this.Attributes.Equals(entity.Attributes))
					{	
						if (this.AppInternalBlobId == null ? entity.AppInternalBlobId == null : this.AppInternalBlobId.Equals(entity.AppInternalBlobId))
						{	
							if (this.Name == null ? entity.Name == null : this.Name.Equals(entity.Name))
							{	
								if (this.EngineObjectId == null ? entity.EngineObjectId == null : this.EngineObjectId.Equals(entity.EngineObjectId))
								{	
									if (this.ContentHash == null ? entity.ContentHash == null : this.ContentHash.Equals(entity.ContentHash))
									{	
										return this.Size.Equals(entity.Size);
									}
								}
							}
						}
					}
				}
            }
 
            return false;
		}

		
		public override int GetHashCode()
		{

			// Multiplication binds tighter than XOR, so each term is multiplied by 397 on its own
			// and then XORed. The fields are the ones Equals uses, so equal entities hash equally
			// as long as the base hash follows the base Equals.
			return base.GetHashCode() ^        
                   (this.EngineObjectType != null ? this.EngineObjectType.GetHashCode() : 0) * 397 ^                   
                    (this.Attributes != null ? this.Attributes.GetHashCode() : 0) * 397 ^                   
                    (this.AppInternalBlobId != null ? this.AppInternalBlobId.GetHashCode() : 0) * 397 ^                   
                    (this.Name != null ? this.Name.GetHashCode() : 0) * 397 ^                   
                    (this.EngineObjectId != null ? this.EngineObjectId.GetHashCode() : 0) * 397 ^                   
                    (this.ContentHash != null ? this.ContentHash.GetHashCode() : 0) * 397 ^                   
                    this.Size.GetHashCode() * 397; 
        }
		
		public bool Validate(IValidator<AppInternal> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
            // A null validator is rejected before anything else runs. Otherwise the result and
            // broken rules come entirely from the validator.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }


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

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lowercasing with the invariant culture makes this lookup case-insensitive, unlike
            // GetRelatedObjectID. A null name throws here.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {					
					case "app":
                    // The cast throws InvalidCastException for an object of the wrong type, while
                    // null is accepted and clears the reference. Unknown names fall through and
                    // are ignored.
                    this.App = (App)singleChildOrRef;
                    break;
					case "file":
                    File = (FileReference)singleChildOrRef;
                    break;	
            }
        }
    }
}
