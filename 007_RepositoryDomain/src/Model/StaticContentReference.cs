/*
 * Represents a stored reference to static content as a repository entity whose state lives
 * entirely in a private inner object. Every property reads through to that inner object. Every
 * setter first creates the inner object if it is missing, then swaps an immutable inner object for
 * a mutable copy before writing, so writes never reach an immutable inner object. ToImmutable
 * builds a cache-bound form that stores related entities as ID lists instead of object lists, and
 * SyncRelatedCache then uses the file IDs to update the matching FileReference entries in that
 * cache. The copy methods differ in what they carry over: standard properties, file references up
 * to a depth, or the same navigational lists.
 */
namespace Repository.Domain.Model
{
	using Garvovex.RulesEngine.Interfaces;
using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;
	using System.Runtime.Serialization;

	using Attributes = global::Repository.Domain.Attributes;
	using global::Repository.Domain.Attributes;
	
	using global::Repository.Domain;
	using global::Repository.Domain.Model;
	using global::Repository.Domain.Model.Interfaces;
	using Garvovex.RulesEngine;
	using global::Repository.Domain.Validation;
	
	using Garvovex.Sense.ExtendedFramework.Attributes;
	using Garvovex.Sense.ExtendedFramework.Extensions;

	/// <summary>
	/// Reference to a piece of static content.
	/// </summary>
	[DataContract]
	[Attributes.BaseObjectType(typeof(IStaticContentReferenceBase))]
[global::Repository.Domain.Attributes.Resource(Name = "StaticContentReference", FullName = "StaticContentReference", Operations = global::Repository.Domain.Attributes.Operations.Add | global::Repository.Domain.Attributes.Operations.Get | global::Repository.Domain.Attributes.Operations.Update )]
[global::Repository.Domain.Attributes.AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Create | SecurityActions.Delete))]
	public class StaticContentReference : AbstractRepositoryRootObject, Model.Interfaces.ICopyable<StaticContentReference>, Validation.IValidatable<StaticContentReference>, IStaticContentReferenceBase, Model.Interfaces.IRebuildableEntity
	{
		/// <summary>
		/// Holds every property value, the immutability flag and the cache link. Wrappers made by
		/// GetCopyFromCache and ToMutable point at an inner object instead of holding their own
		/// fields, so two wrappers can share one.
		/// </summary>
		private InnerStaticContentReference innerObj = null; 
		
		/// <summary>
		/// Reads and writes the cache on the inner object, so wrappers that share an inner object
		/// also share its cache.
		/// </summary>
		ICachedEntity _cache
		{
			get { return innerObj._cache; }
		    set { innerObj._cache = value; }
		}
		
		/// <summary>
		/// Lets callers reject a write up front. The property setters do not throw on an immutable
		/// object; they switch to a mutable copy instead.
		/// </summary>
		public void CheckIsMutable()
        {
            if (innerObj.Immutable == true) throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

		/// <summary>
		/// Default ID of ID
		/// </summary>
		[Key]
		[InCondensed()]
		[Attributes.StandardProperty()]
		[DataMember(Name="id")]
		public override System.Guid ID
		{
			get
		   { return innerObj.ID; }
			// This setter pattern repeats for every property: create the inner object when it is
			// null, replace an immutable inner object with innerObj.ToMutable(), and only then
			// assign. Because of the swap, other wrappers still pointing at the old immutable
			// inner object do not see the write.
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ID = value;
			}
		}	
		
		
		
		
		/// <summary>
		/// CreatedDate of CreatedDate
		/// </summary>
		[Required()]
		[Attributes.StandardProperty()]
		[DataMember(Name="createdDate")]
		[System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime CreatedDate
		{
			get
		   { return innerObj.CreatedDate; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				// A wrapper obtained from GetCopyFromCache stops sharing its inner object at this
				// point, because the write goes to a new mutable copy.
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.CreatedDate = value;
			}
		}	
		
		
		
		
		/// <summary>
		/// ModifiedDate of ModifiedDate
		/// </summary>
		[Required()]
		[Attributes.StandardProperty()]
		[DataMember(Name="modifiedDate")]
		[System.ComponentModel.DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override System.DateTime ModifiedDate
		{
			get
		   { return innerObj.ModifiedDate; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ModifiedDate = value;
			}
		}	
		
		
		
		
		/// <summary>
		/// ModifiedByUserName of ModifiedByUserName
		/// </summary>
		[Required()]
		[Attributes.StandardProperty()]
		[MaxLength()]
		[DataMember(Name="modifiedByUserName")]
		[System.ComponentModel.DefaultValue("")]
		public override System.String ModifiedByUserName
		{
			get
		   { return innerObj.ModifiedByUserName; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ModifiedByUserName = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: Added
		/// </summary>
		[IsOptional()]
		[DataMember(Name="creationType")]
		[DefaultValue(CreationTypeEnum.Added)]
		public virtual CreationTypeEnum CreationType
		{
			// Not marked as a standard property, so GetScalarCopy copies it even when
			// includeStandardProperties is false.
			get
		   { return innerObj.CreationType; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.CreationType = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: None
		/// </summary>
		[IsOptional()]
		[SecurityAccessible()]
		[DataMember(Name="staticContentSecurityType")]
		public virtual StaticContentSecurityTypeEnum StaticContentSecurityType
		{
			// The default constructor does not assign this property, so a new object keeps
			// whatever value the new inner object starts with.
			get
		   { return innerObj.StaticContentSecurityType; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.StaticContentSecurityType = value;
			}
		}	
/// <summary>
/// Edits the inner object's file ID list directly. Unlike the setters, it makes no mutable copy
/// first, so on a shared immutable inner object the change is seen by every wrapper holding it.
/// </summary>
public void FilesIdsAddId(Guid id)
        {
            innerObj.FilesIdsAddId(id);
        }
        
        /// <summary>
        /// Removes the ID from the same inner list that FilesIdsAddId edits, again without a
        /// mutable copy.
        /// </summary>
        public void FilesIdsDeleteId(Guid id)
        {
            innerObj.FilesIdsDeleteId(id);
        }
        
		/// <summary>
		/// Default Value: Empty
		/// </summary>
		[Attributes.Reference()]
		[IsOptional()]
		[DataMember(Name="files")]
		public virtual List<FileReference> Files
		{
			// Returns the object list. After ToImmutable, the related files are recorded in
			// FilesIds, and ToImmutable fills no Files list on the new object.
			get
		   { return innerObj.Files; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.Files = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 
		/// </summary>
		[IsOptional()]
		[InCondensed()]
		[MaxLength()]
		[DataMember(Name="dataLocation")]
		[System.ComponentModel.DefaultValue("")]
		public virtual System.String DataLocation
		{
			get
		   { return innerObj.DataLocation; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.DataLocation = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 00000000-0000-0000-0000-000000000000
		/// </summary>
		[IsOptional()]
		[DataMember(Name="blobId")]
		public virtual System.Guid BlobId
		{
			// Not set by the default constructor, so a new object keeps the inner object's
			// starting value rather than an explicit empty GUID.
			get
		   { return innerObj.BlobId; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.BlobId = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: -1
		/// </summary>
		[IsOptional()]
		[DataMember(Name="size")]
		[System.ComponentModel.DefaultValue(-1)]
		public virtual System.Int64 Size
		{
			// The default constructor sets this to -1, unlike the other numeric properties.
			get
		   { return innerObj.Size; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.Size = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 
		/// </summary>
		[IsOptional()]
		[MaxLength()]
		[DataMember(Name="fileName")]
		[System.ComponentModel.DefaultValue("")]
		public virtual System.String FileName
		{
			get
		   { return innerObj.FileName; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.FileName = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: File
		/// </summary>
		[Required()]
		[DataMember(Name="staticContentDataType")]
		[System.ComponentModel.DefaultValue(StaticContentDataTypeEnum.File)]
		public virtual StaticContentDataTypeEnum StaticContentDataType
		{
			get
		   { return innerObj.StaticContentDataType; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.StaticContentDataType = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 
		/// </summary>
		[Required()]
		[InCondensed()]
		[MaxLength()]
		[DataMember(Name="logicalPath")]
		[System.ComponentModel.DefaultValue("")]
		public virtual System.String LogicalPath
		{
			get
		   { return innerObj.LogicalPath; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.LogicalPath = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 
		/// </summary>
		[IsOptional()]
		[InCondensed()]
		[MaxLength()]
		[DataMember(Name="externalPath")]
		[System.ComponentModel.DefaultValue("")]
		public virtual System.String ExternalPath
		{
			get
		   { return innerObj.ExternalPath; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ExternalPath = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: None
		/// </summary>
		[IsOptional()]
		[SecurityAccessible()]
		[DataMember(Name="cachePolicy")]
		public virtual CachePolicyEnum CachePolicy
		{
			get
		   { return innerObj.CachePolicy; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.CachePolicy = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: 0
		/// </summary>
		[Required()]
		[InCondensed()]
		[DataMember(Name="serveOptions")]
		[System.ComponentModel.DefaultValue(0)]
		public virtual System.Int64 ServeOptions
		{
			// Required and included in the condensed form. The default constructor sets it to 0.
			get
		   { return innerObj.ServeOptions; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ServeOptions = value;
			}
		}	
		
		
/// <summary>
/// This and the ContentLibrarys, Extensions and SharedContents ID helpers below all forward to the
/// inner object without the immutability swap. They match the ID lists that ToImmutable fills when
/// includeNavigational is true.
/// </summary>
public void AppContentsIdsAddId(Guid id)
        {
            innerObj.AppContentsIdsAddId(id);
        }
        
        public void AppContentsIdsDeleteId(Guid id)
        {
            innerObj.AppContentsIdsDeleteId(id);
        }
        
public void ContentLibrarysIdsAddId(Guid id)
        {
            innerObj.ContentLibrarysIdsAddId(id);
        }
        
        public void ContentLibrarysIdsDeleteId(Guid id)
        {
            innerObj.ContentLibrarysIdsDeleteId(id);
        }
        
public void ExtensionsIdsAddId(Guid id)
        {
            innerObj.ExtensionsIdsAddId(id);
        }
        
        public void ExtensionsIdsDeleteId(Guid id)
        {
            innerObj.ExtensionsIdsDeleteId(id);
        }
        
public void SharedContentsIdsAddId(Guid id)
        {
            innerObj.SharedContentsIdsAddId(id);
        }
        
        public void SharedContentsIdsDeleteId(Guid id)
        {
            innerObj.SharedContentsIdsDeleteId(id);
        }
        
		/// <summary>
		/// Default Value: Empty
		/// </summary>
		[Attributes.Navigational()]
		[SecurityAccessible()]
		public virtual List<AppContent> AppContents
		{
			// Navigational and not serialized as a data member. GetScalarCopy always replaces it
			// with an empty list, whatever the depths.
			get
		   { return innerObj.AppContents; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.AppContents = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: Empty
		/// </summary>
		[Attributes.Navigational()]
		[SecurityAccessible()]
		public virtual List<ContentLibrary> ContentLibrarys
		{
			get
		   { return innerObj.ContentLibrarys; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.ContentLibrarys = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: Empty
		/// </summary>
		[Attributes.Navigational()]
		[SecurityAccessible()]
		public virtual List<Extension> Extensions
		{
			get
		   { return innerObj.Extensions; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.Extensions = value;
			}
		}	
		
		
		/// <summary>
		/// Default Value: Empty
		/// </summary>
		[Attributes.Navigational()]
		[SecurityAccessible()]
		public virtual List<SharedContent> SharedContents
		{
			get
		   { return innerObj.SharedContents; }
			set
			{
				if(innerObj == null) 
				{
					innerObj = new InnerStaticContentReference(); 
				}
				if(innerObj.Immutable == true) innerObj = innerObj.ToMutable();
			    innerObj.SharedContents = value;
			}
		}	
		
		
		
		
        /// <summary>
		/// Initializes a new instance of the <see cref="StaticContentReference"/> class with default values.
        /// </summary>
		public StaticContentReference()
		{
		    // Creates the inner object before any property is assigned. The assignments below then
		    // go through the setters, which take no mutable-copy step on this fresh inner object.
		    innerObj = new InnerStaticContentReference();
			
			// ID, the dates and the user name are assigned here as well as by the
			// standard-property copy steps, so every new object starts from these values.
			ID = default(System.Guid);
			CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			CreationType = CreationTypeEnum.Added;
			// Each list property gets its own new list, so appending to one object's collections
			// cannot touch another freshly constructed object.
			Files = new List<FileReference>();
			DataLocation = "";
			Size = -1L;
			FileName = "";
			StaticContentDataType = StaticContentDataTypeEnum.File;
			LogicalPath = "";
			ExternalPath = "";
			ServeOptions = 0L;
			AppContents = new List<AppContent>();
			ContentLibrarys = new List<ContentLibrary>();
			Extensions = new List<Extension>();
			SharedContents = new List<SharedContent>();
		}
		
		
		/// <summary>
        /// Initializes a new instance of the <see cref="StaticContentReference"/> class.
		/// </summary>
		/// <param name="repositoryObject">Object to populate the class instance with.</param>
		public StaticContentReference(IRepositoryObject repositoryObject) : this(false)
		{
			// Starts from the defaults set by this(false), then has Copy fill in this instance
			// from repositoryObject.
			this.Copy(repositoryObject,this);
		}
		
		
	    /// <summary>
        /// Initializes a new instance of the <see cref="StaticContentReference"/> class.
        /// </summary>
        /// <param name="populateExtensively">If set to <c>true</c>, an empty file reference is added to the files.</param>
		public StaticContentReference(bool populateExtensively) : this() 
		{
			// Init is empty in this class, so this call changes nothing here.
			Init(false);
			if(populateExtensively)
			{
				// Adds one empty FileReference, so Files.Count is 1 rather than 0 when
				// populateExtensively is true.
				Files.Add(new FileReference());
			}
		}
		
		/// <summary>
		/// Copies in the reverse direction: source is copied into this instance by passing this as
		/// the target. includeRefsAndChildren=true maps to depth -1, and false maps to 0, which
		/// leaves Files empty.
		/// </summary>
		public void CopyFrom(StaticContentReference source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        /// <summary>
        /// With the defaults (false, false), both depths are 0. The result has its scalars copied,
        /// an empty Files list and empty navigational lists.
        /// </summary>
        public StaticContentReference GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }
        /// <summary>
        /// Starts a new ModelInstanceCache for every top-level call. Only the recursive calls
        /// inside one copy reuse the same cache.
        /// </summary>
        public StaticContentReference GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// refDepth limits how deep file references are copied. 0 stops, and a positive n follows n
        /// levels. For example, refDepth 1 copies each FileReference with refDepth 0, so their own
        /// references are not followed. -1 never reaches 0 when it is decremented (-1, -2, …), so
        /// it follows every level. childDepth is handed to the nested copies unchanged.
        /// </summary>
        internal StaticContentReference GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth,
                    int childDepth, StaticContentReference target = null)
        {
            // When CopyFrom passes a target, the values are written into that existing object
            // instead of a new one.
            var other = target ?? new StaticContentReference();
            // ID, CreatedDate, ModifiedDate and ModifiedByUserName are copied only on request.
            // Otherwise the target keeps its own values, which are the constructor defaults for a
            // new object.
            if (includeStandardProperties)
            {
            
            other.ID = this.ID;
            other.CreatedDate = this.CreatedDate;
            other.ModifiedDate = this.ModifiedDate;
            other.ModifiedByUserName = this.ModifiedByUserName;
            }
            other.CreationType = this.CreationType;
            other.StaticContentSecurityType = this.StaticContentSecurityType;
            other.DataLocation = this.DataLocation;
            other.BlobId = this.BlobId;
            other.Size = this.Size;
            other.FileName = this.FileName;
            other.StaticContentDataType = this.StaticContentDataType;
            other.LogicalPath = this.LogicalPath;
            other.ExternalPath = this.ExternalPath;
            other.CachePolicy = this.CachePolicy;
            other.ServeOptions = this.ServeOptions;
            // When refDepth is 0, the conditional gives null, and when Files is null the ?. gives
            // null. Both cases fall back to a new empty list, so the target never ends up with a
            // null Files. Each FileReference is copied through instanceCache.GetOrAdd, with the
            // same cache passed down.
            other.Files = (refDepth == 0 ? null : this.Files?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<FileReference>();
            // Navigational collections are never copied here. The target always gets empty lists
            // for them.
            other.AppContents =  new List<AppContent>();
            other.ContentLibrarys =  new List<ContentLibrary>();
            other.Extensions =  new List<Extension>();
            other.SharedContents =  new List<SharedContent>();
			return other;
        }
		
		/// <summary>
		/// Create an exact copy of the class instance with all the navigational/file stream properties populated.
		/// </summary>
		/// <returns>A new StaticContentReference.</returns>
		public StaticContentReference GetFullCopy()
        {
        	// Copies every scalar and the Privileges. It does not copy the immutability flag or
        	// the cache, so the copy is a mutable object with a new inner object.
        	StaticContentReference copy= new StaticContentReference()
        	{
        		ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				CreationType = CreationType,
				StaticContentSecurityType = StaticContentSecurityType,
        	};
			// Appends the source's file references into the list the constructor created, instead
			// of assigning the source list object.
			copy.Files.AddRange(Files);
			copy.DataLocation = DataLocation;
			copy.BlobId = BlobId;
			copy.Size = Size;
			copy.FileName = FileName;
			copy.StaticContentDataType = StaticContentDataType;
			copy.LogicalPath = LogicalPath;
			copy.ExternalPath = ExternalPath;
			copy.CachePolicy = CachePolicy;
			copy.ServeOptions = ServeOptions;
			// The navigational lists are assigned with the setters, with the source's list objects
			// passed as the values.
			copy.AppContents = AppContents;
			copy.ContentLibrarys = ContentLibrarys;
			copy.Extensions = Extensions;
			copy.SharedContents = SharedContents;
        	copy.Privileges = Privileges;
			return copy;
        }
		
		/// <summary>
		/// Returns this unchanged if it is already immutable. Otherwise it builds a new immutable
		/// object that stores the related entities as ID lists. The cache argument wins over the
		/// object's own cache, and at least one of the two must be set.
		/// </summary>
		public StaticContentReference ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
            if(innerObj.Immutable == true) return this;
			// Throws the exception that InMemoryMissingCacheObjectException returns when neither
			// the cache argument nor the object's own cache is available.
			if(cache == null && _cache == null) throw InMemoryMissingCacheObjectException("StaticContentReference");

			var immutableObj = new StaticContentReference();
			// Replaces the inner object the constructor created, then attaches the cache to it.
			immutableObj.innerObj = new InnerStaticContentReference();
			immutableObj.innerObj._cache = cache != null ? cache : _cache;
			// These four go through the setters, which is allowed because the new inner object is
			// not yet immutable. The rest are written straight to the inner object.
			immutableObj.ID = ID;
			immutableObj.CreatedDate = CreatedDate;
			immutableObj.ModifiedDate = ModifiedDate;
			immutableObj.ModifiedByUserName = ModifiedByUserName;
			immutableObj.innerObj.CreationType = CreationType;
			immutableObj.innerObj.StaticContentSecurityType = StaticContentSecurityType;
			// Starts with an empty list and copies each file's ID from Files when Files is not
			// null. Files with IDs a and b give FilesIds [a, b].
			immutableObj.innerObj.FilesIds = new List<Guid>();
			if(innerObj.Immutable != true)
            {
               		if(Files != null) 
               		    immutableObj.innerObj.FilesIds.AddRange(Files.Select(x => x.ID));
            }
            else 
            {
				if(innerObj.FilesIds != null) 
					immutableObj.innerObj.FilesIds.AddRange(innerObj.FilesIds);
            }
			immutableObj.innerObj.DataLocation = DataLocation;
			immutableObj.innerObj.BlobId = BlobId;
			immutableObj.innerObj.Size = Size;
			immutableObj.innerObj.FileName = FileName;
			immutableObj.innerObj.StaticContentDataType = StaticContentDataType;
			immutableObj.innerObj.LogicalPath = LogicalPath;
			immutableObj.innerObj.ExternalPath = ExternalPath;
			immutableObj.innerObj.CachePolicy = CachePolicy;
			immutableObj.innerObj.ServeOptions = ServeOptions;
			// The four navigational ID lists are always created. They stay empty unless
			// includeNavigational is true.
			immutableObj.innerObj.AppContentsIds = new List<Guid>();
			immutableObj.innerObj.ContentLibrarysIds = new List<Guid>();
			immutableObj.innerObj.ExtensionsIds = new List<Guid>();
			immutableObj.innerObj.SharedContentsIds = new List<Guid>();
			// When includeNavigational is false, the immutable object records no relations to app
			// contents, libraries, extensions or shared contents.
			if(includeNavigational)
			{
				if(innerObj.Immutable != true)
            	{
               		if(AppContents != null) 
               		    immutableObj.innerObj.AppContentsIds.AddRange(AppContents.Select(x => x.ID));
            	}
            	else 
            	{
					if(innerObj.AppContentsIds != null) 
						immutableObj.innerObj.AppContentsIds.AddRange(innerObj.AppContentsIds);
            	}
				if(innerObj.Immutable != true)
            	{
               		if(ContentLibrarys != null) 
               		    immutableObj.innerObj.ContentLibrarysIds.AddRange(ContentLibrarys.Select(x => x.ID));
            	}
            	else 
            	{
					if(innerObj.ContentLibrarysIds != null) 
						immutableObj.innerObj.ContentLibrarysIds.AddRange(innerObj.ContentLibrarysIds);
            	}
				if(innerObj.Immutable != true)
            	{
               		if(Extensions != null) 
               		    immutableObj.innerObj.ExtensionsIds.AddRange(Extensions.Select(x => x.ID));
            	}
            	else 
            	{
					if(innerObj.ExtensionsIds != null) 
						immutableObj.innerObj.ExtensionsIds.AddRange(innerObj.ExtensionsIds);
            	}
				if(innerObj.Immutable != true)
            	{
               		if(SharedContents != null) 
               		    immutableObj.innerObj.SharedContentsIds.AddRange(SharedContents.Select(x => x.ID));
            	}
            	else 
            	{
					if(innerObj.SharedContentsIds != null) 
						immutableObj.innerObj.SharedContentsIds.AddRange(innerObj.SharedContentsIds);
            	}
			}
			// Set last on purpose. Every earlier setter call on immutableObj would otherwise swap
			// in a mutable copy and drop the cache and ID lists already placed on the inner
			// object.
			immutableObj.innerObj.Immutable = true;
			
			return immutableObj;
		}
		
		/// <summary>
		/// Returns this when the inner object is mutable. Otherwise it wraps a mutable copy of the
		/// inner object, and the immutable original stays unchanged.
		/// </summary>
		public StaticContentReference ToMutable()
		{
            if(innerObj.Immutable == false) return this;
            return new StaticContentReference{innerObj = innerObj.ToMutable()};
        }
		
		
		public StaticContentReference GetCopyFromCache()
        {
            // Makes a new wrapper around the same inner object, sharing its values, immutability
            // and cache. The first setter call on an immutable one detaches it.
            return new StaticContentReference{innerObj = innerObj};
        }		
        /// <summary>
        /// Throws an InvalidCastException if a non-null source is not a StaticContentReference. A
        /// null source leaves this object unchanged.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
			if(source != null)
			{
				var entity = (StaticContentReference)source;
				// Assigns the source's lists through the setters, so an immutable target first
				// switches to a mutable inner object.
				AppContents =  entity.AppContents;
				ContentLibrarys =  entity.ContentLibrarys;
				Extensions =  entity.Extensions;
				SharedContents =  entity.SharedContents;
			}
		}
		
		/// <summary>
		/// Only valid on an immutable object that has a cache. For each stored file ID, it adds or
		/// removes this object's ID in the cached FileReference's StaticContentReferences ID list.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if(innerObj.Immutable != true) throw new Exception("Invalid operation. SyncRelatedCache for StaticContentReference is only for cached objects.");
			if(_cache == null) throw new Exception("Object not in cache.");
			
			if(innerObj.FilesIds != null)
			{
				foreach(var childId in innerObj.FilesIds)
				{
					// File IDs with no entry in the cache are skipped without an error.
					var child = _cache.Get<FileReference>(childId);
					if(child != null)
						{
							// Only Add and Delete have an effect. Any other SyncActionType leaves
							// the cached FileReference unchanged.
							switch(syncActionType)
							{
							case SyncActionType.Add:
							child.StaticContentReferencesIdsAddId(ID);
							break;
							case SyncActionType.Delete:
							child.StaticContentReferencesIdsDeleteId(ID);
							break;
							}
						}
				}
			}

		}
		
		/// <summary>
		/// Has an empty body, so the call has no effect for this entity.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		/// <summary>
		/// Returns Guid.Empty for every property name.
		/// </summary>
		public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// Always returns a new empty list, so no other entities are reported for security checks.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedSecurityEntities = new List<Tuple<Type, Guid>>();

        
            return relatedSecurityEntities;
        }
        /// <summary>
        /// Builds a new map of the scalar values as strings. Null strings become "". Enum and
        /// collection properties are left out. Dates use a fixed layout: four-digit year, month and
        /// day, a literal T, 24-hour time, then six fractional-second digits.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues( ) 
        { 
			var pv = new Dictionary<string, string>();
				pv.Add("ID",this.ID.ToString());
				pv.Add("CreatedDate",this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				pv.Add("ModifiedDate",this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
				pv.Add("ModifiedByUserName",this.ModifiedByUserName ?? string.Empty);
				pv.Add("DataLocation",this.DataLocation ?? string.Empty);
				pv.Add("BlobId",this.BlobId.ToString());
				pv.Add("Size",this.Size.ToString());
				pv.Add("FileName",this.FileName ?? string.Empty);
				pv.Add("LogicalPath",this.LogicalPath ?? string.Empty);
				pv.Add("ExternalPath",this.ExternalPath ?? string.Empty);
				pv.Add("ServeOptions",this.ServeOptions.ToString());

		return pv; 
		}
		
		

		/// <summary>
		/// Returns Guid.Empty for any reference name.
		/// </summary>
		public override System.Guid GetSingleReferenceID(string referenceName)
		{
			    return Guid.Empty;
		}
		/// <summary>
		/// Init method for populations
		/// </summary>
		/// <param name="initOptional">Whether optional properties should be initialized.</param>
		public override void Init(bool initOptional)
		{
		}
	    /// <summary>
		/// Check if one object is the same as another
        /// 
		/// <remarks>Two objects are equal if the base comparison holds and
        /// all their scalar properties are the same.</remarks>
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns><c>true</c> if both objects are the same.</returns>
        public override bool Equals(object obj)
        {
            // A null obj, or one of another type, makes the cast give null, and the method returns
            // false.
            var toCompareTo = obj as StaticContentReference;

            // Only scalars are compared here, beyond whatever base.Equals checks. Files and the
            // navigational lists are ignored, so two objects with different file lists can be
            // equal. A string compares equal when both sides are null or both hold the same text.
            return toCompareTo != null &&
				base.Equals(toCompareTo) &&
				CreationType.Equals(toCompareTo.CreationType) &&
				StaticContentSecurityType.Equals(toCompareTo.StaticContentSecurityType) &&
				(DataLocation == null ? toCompareTo.DataLocation == null : DataLocation.Equals(toCompareTo.DataLocation)) &&
				BlobId.Equals(toCompareTo.BlobId) &&
				Size.Equals(toCompareTo.Size) &&
				(FileName == null ? toCompareTo.FileName == null : FileName.Equals(toCompareTo.FileName)) &&
				StaticContentDataType.Equals(toCompareTo.StaticContentDataType) &&
				(LogicalPath == null ? toCompareTo.LogicalPath == null : LogicalPath.Equals(toCompareTo.LogicalPath)) &&
				(ExternalPath == null ? toCompareTo.ExternalPath == null : ExternalPath.Equals(toCompareTo.ExternalPath)) &&
				CachePolicy.Equals(toCompareTo.CachePolicy) &&
				ServeOptions.Equals(toCompareTo.ServeOptions)
					;
        }
		
		/// <summary>
		/// Helper method to get the hashcode of the property of the object.
		/// </summary>
		/// <returns>The hashcode of the property.</returns> 
		public override int GetHashCode ()
		{
			// Since * binds tighter than ^, each field hash is multiplied by 397 before the XOR,
			// while the base hash is not multiplied. The terms use the same fields as Equals, so
			// equal objects get equal hashes. The products wrap around on overflow in an unchecked
			// context.
			return base.GetHashCode() ^ 
				CreationType.GetHashCode() * 397 ^ 
				StaticContentSecurityType.GetHashCode() * 397 ^ 
				(DataLocation != null ? DataLocation.GetHashCode() : 0) * 397 ^ 
				BlobId.GetHashCode() * 397 ^ 
				Size.GetHashCode() * 397 ^ 
				(FileName != null ? FileName.GetHashCode() : 0) * 397 ^ 
				StaticContentDataType.GetHashCode() * 397 ^ 
				(LogicalPath != null ? LogicalPath.GetHashCode() : 0) * 397 ^ 
				(ExternalPath != null ? ExternalPath.GetHashCode() : 0) * 397 ^ 
				CachePolicy.GetHashCode() * 397 ^ 
				ServeOptions.GetHashCode() * 397
				;
		}
		
		public bool Validate(IValidator<StaticContentReference> validator, global::Repository.Domain.Validation.ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws an ArgumentNullException before any rule runs. Otherwise the
			// result and the brokenRules out value come straight from validator.IsValid.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}
		
		/// <summary>
		/// This override, ModifyDate and ModifyUserName below pass straight to the base class with
		/// no extra steps.
		/// </summary>
		public override void Identify()
        {
            base.Identify();
        }
		
		/// <summary>
		/// By default only the ModifiedDate flag is passed to the base.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate,  ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }
		
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        /// <summary>
        /// The explicit interface implementation has an empty body, so single child or reference
        /// values passed during a rebuild are ignored.
        /// </summary>
        void Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
