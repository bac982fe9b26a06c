/*
 * AppDataSegment is a repository entity whose values all live in a private inner object: the
 * public properties read through to it, and each setter first creates that object if it is missing
 * and swaps an immutable one for a mutable copy before writing. An instance exists in two forms.
 * The mutable form holds Owner, App and File as objects. The immutable cached form, built by
 * ToImmutable, holds only their IDs plus a cache link. ToMutable and GetCopyFromCache turn a
 * cached instance back into a wrapper, the first by copying the inner object and the second by
 * sharing it. The copy methods produce new or target instances with a reference depth counter and
 * one shared ModelInstanceCache. The remaining members expose references and values by name for
 * security, property listing, rebuilding, equality and validation, and SyncRelatedCache updates
 * the cached App and FileReference when this segment is added or deleted.
 */
using Newtonsoft.Json;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    [BaseObjectType(typeof(IAppComponent))]
    [Resource(Name = "DataSegment", FullName = "App.DataSegment", Operations = (Operations)65512 | Operations.Add | Operations.Get)]
    [AllowedSecurityActions(79)]
    [DataContract]
    public class AppDataSegment : AbstractRepositoryRootObject, ICopyable<AppDataSegment>, IValidatable<AppDataSegment>, IOwnedObject, IAppComponent, IModelObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds every stored value of this wrapper. The getters read it with no null check, while
        /// the setters recreate it when null and replace it when immutable. Several wrappers can
        /// hold the same instance (see GetCopyFromCache).
        /// </summary>
        private InnerAppDataSegment innerObj;
        /// <summary>
        /// The cache link is stored on whichever inner object this wrapper currently holds, so
        /// reading or writing it needs innerObj to be non-null.
        /// </summary>
        private ICachedEntity _cache { get { return innerObj._cache; } set { innerObj._cache = value; } }

        // Check object is Mutable
        public void CheckIsMutable()
        {
            // The setters copy an immutable inner object rather than fail, so this is the member
            // that turns an attempted edit of an immutable instance into an exception.
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException($"Immutable object is not abled to be updated.");
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        [InCondensed]
        [StandardProperty]
        [Key, DataMember(Name = "id")]
        public override Guid ID { get => innerObj.ID; set 
			{
			    // Every setter follows this order: create the inner object if absent, then, if it
			    // is immutable, replace this wrapper's reference with innerObj.ToMutable() before
			    // writing. The write therefore lands on the object ToMutable returns, not on the
			    // immutable one that other wrappers may share.
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ID = value; }
        }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        [StandardProperty]
        [Required]
        [DataMember(Name = "createdDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate { get => innerObj.CreatedDate; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreatedDate = value; }
        }

        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        /// <value>
        /// The modified date.
        /// </value>
        [StandardProperty]
        [Required]
        [DataMember(Name = "modifiedDate"), DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate { get => innerObj.ModifiedDate; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedDate = value; }
        }

        /// <summary>
        /// Gets or sets name of the modified by user.
        /// </summary>
        /// <value>
        /// The name of the modified by user.
        /// </value>
        [StandardProperty]
        [Required]
        [DataMember(Name = "modifiedByUserName"), DefaultValue("")]
        [MaxLength]
        public override string ModifiedByUserName { get => innerObj.ModifiedByUserName; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByUserName = value; }
        }
		#endregion
				
        // Set Object ID
        public void OwnerIdSetId(Guid id)
        {
            // Forwards straight to the inner object without the create-or-copy step the setters
            // use, so whatever happens on a null or immutable inner object is decided there.
            innerObj.OwnerIdSetId(id);
        }

        /// <summary>
        /// Gets or sets the Owner of this type.
        /// </summary>
        /// <value>
        /// The Owner of this type.
        /// </value>
        [Garvovex.RulesEngine.SecurityAccessible]
        [Reference]
        [DataMember(Name = "owner")]
        public virtual User Owner { get => innerObj.Owner; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.Owner = value; }
        }
		#region Properties

        /// <summary>
        /// Gets or sets the meta data object.
        /// </summary>
        /// <value>
        /// The meta data object.
        /// </value>
        [InCondensed]
        [Required]
        [DataMember(Name = "metaDataObject"), DefaultValue("")]
        [MaxLength]
        public virtual string MetaDataObject { get => innerObj.MetaDataObject; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MetaDataObject = value; }
        }

        /// <summary>
        /// Gets or sets the app data identifier.
        /// </summary>
        [DataMember(Name = "appDataSegmentBlobId"), DefaultValue("")]
        [IsOptional]
        [MaxLength]
        public virtual string AppDataSegmentBlobId { get => innerObj.AppDataSegmentBlobId; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AppDataSegmentBlobId = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [InCondensed]
        [IsOptional]
        [Garvovex.RulesEngine.SecurityAccessible]
        [DataMember(Name = "name"), DefaultValue("")]
        [MaxLength(256)]
        public virtual string Name { get => innerObj.Name; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.Name = value; }
        }

        /// <summary>
        /// Gets or sets the engine object identifier.
        /// </summary>
        [InCondensed]
        [IsOptional]
        [DataMember(Name = "engineObjectId"), DefaultValue("")]
        [MaxLength]
        public virtual string EngineObjectId { get => innerObj.EngineObjectId; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.EngineObjectId = value; }
        }
		#endregion
				
        // Set Object ID
        public void AppIdSetId(Guid id)
        {
            // Like OwnerIdSetId, this skips the setters' copy-on-write step and writes through the
            // inner object as held.
            innerObj.AppIdSetId(id);
        }

        /// <summary>
        /// Gets or sets the App of this type.
        /// </summary>
        /// <value>
        /// The App of this type.
        /// </value>
        [Garvovex.RulesEngine.SecurityAccessible]
        [Reference]
        [DataMember(Name = "app")]
        public virtual App App { get => innerObj.App; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.App = value; }
        }
		#region Properties

        /// <summary>
        /// Gets or sets the content hash.
        /// </summary>
        /// <value>
        /// The content hash.
        /// </value>
        [InCondensed]
        [IsOptional]
        [DataMember(Name = "contentHash"), DefaultValue("")]
        [MaxLength]
        public virtual string ContentHash { get => innerObj.ContentHash; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ContentHash = value; }
        }
		#endregion
				
        // Set Object ID
        public void FileIdSetId(Guid id)
        {
            // Like OwnerIdSetId, this skips the setters' copy-on-write step and writes through the
            // inner object as held.
            innerObj.FileIdSetId(id);
        }

        /// <summary>
        /// Gets or sets the File of this type.
        /// </summary>
        /// <value>
        /// The File of this type.
        /// </value>
        [Reference]
        [Internal]
        [IsOptional]
        [DataMember(Name = "file")]
        public virtual FileReference File { get => innerObj.File; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.File = value; }
        }
		#region Properties

        /// <summary>
        /// An unset size reads -1, which keeps it distinct from a recorded size of 0; the
        /// constructor assigns the same value.
        /// </summary>
        [DefaultValue(-1)]
        [IsOptional]
        [DataMember(Name = "size")]
        public virtual long Size { get => innerObj.Size; set 
			{
			    if (innerObj == null) { innerObj = new InnerAppDataSegment(); } 
			    if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.Size = value; }
        }
		#endregion

        #region Constructor

		public AppDataSegment() 
        {
            // The inner object is created first, so the default assignments below take the
            // setters' direct-write path.
            innerObj = new InnerAppDataSegment();
			#region Init defaults values
            // Defaults go through the public setters onto the fresh mutable inner object. The
            // dates start at DateTimeUtilities.SQLMinValue, the strings start empty rather than
            // null, and Size starts at -1.
            ID = default(System.Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = @"";
			MetaDataObject = @"";
			AppDataSegmentBlobId = @"";
			Name = @"";
			EngineObjectId = @"";
			ContentHash = @"";
			Size = -1L;
			#endregion
        }
        
        /// <summary>
        /// Chains through the bool constructor with false, so no reference objects are created.
        /// Then base.Copy fills this instance from the given repository object, and the base class
        /// decides what is copied.
        /// </summary>
        public AppDataSegment(IRepositoryObject repositoryObject) : this(false) { base.Copy(repositoryObject, this); }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppDataSegment" /> class.
        /// </summary>
        /// <param name="populateExtensively">if set to <c>true</c> [populate extensively].</param>
        public AppDataSegment(bool populateExtensively) : this()
        {
            // Init is overridden below with an empty body, so this call does nothing for this
            // type.
            Init(false);
            // With true, Owner, App and File get fresh empty objects instead of null, each
            // assigned through its setter.
            if (populateExtensively)
            {
                Owner = new User();
                App = new App();
                File = new FileReference();
            }
        }

        #endregion



        #region Copy From
        // Copy from
        public void CopyFrom(AppDataSegment source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Runs the copy on the source with this instance as the target, so values flow from
            // source into this. With true, both depths are -1 and references are copied. With
            // false, both are 0, so a plain CopyFrom(source) sets this instance's Owner, App and
            // File to null.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        #endregion
        #region Copy to
        public AppDataSegment GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths: true gives -1 for both, and false gives 0, which drops all
            // references.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public AppDataSegment GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Starts a fresh ModelInstanceCache for each top-level copy; the internal overload
            // hands that same cache to every nested copy it makes.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        // Deep clone to target if not null.
        internal AppDataSegment GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppDataSegment target = null)
        {
            // With a target, values are written into it and it is returned; otherwise a new
            // default instance is filled.
            AppDataSegment ret = target ?? new AppDataSegment();
            // Without the flag, ID, dates and user name keep the target's values, or on a new
            // instance the constructor defaults: empty Guid, SQLMinValue dates and an empty name.
            if (includeStandardProperties)
            {
				ret.ID = ID;
				ret.CreatedDate = CreatedDate;
				ret.ModifiedDate = ModifiedDate;
				ret.ModifiedByUserName = ModifiedByUserName;
			}
			ret.MetaDataObject = MetaDataObject;
			ret.AppDataSegmentBlobId = AppDataSegmentBlobId;
			ret.Name = Name;
			ret.EngineObjectId = EngineObjectId;
			ret.ContentHash = ContentHash;
			ret.Size = Size;
            // Depth 0 sets each reference to null. A nested copy receives refDepth - 1, so from 1
            // the Owner copy runs with 0. From -1 the value goes to -2, -3 and so on and never
            // reaches 0, so this counter sets no limit. childDepth is passed on unchanged, and a
            // null Owner makes the factory return null through ?..
            ret.Owner =  refDepth == 0 ? null :
                instanceCache.GetOrAdd<User>(Owner, x => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, x));
            ret.App =  refDepth == 0 ? null :
                instanceCache.GetOrAdd<App>(App, x => App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, x));
            ret.File =  refDepth == 0 ? null :
                instanceCache.GetOrAdd<FileReference>(File, x => File?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, x));
            return ret;
        }

        // Deep clone including properties of owned types
        public AppDataSegment GetFullCopy()
        {
            // Every property is assigned, including Privileges. Owner, App and File, however,
            // receive the very instances this object holds, not copies; GetScalarCopy with depth
            // -1 is the path that copies them. The result starts from the default constructor, so
            // its inner object is mutable.
            return new AppDataSegment
            {
                                ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Owner = Owner,
				MetaDataObject = MetaDataObject,
				AppDataSegmentBlobId = AppDataSegmentBlobId,
				Name = Name,
				EngineObjectId = EngineObjectId,
				App = App,
				ContentHash = ContentHash,
				File = File,
				Size = Size,
				Privileges = Privileges

			};
        }

        #endregion

        
        public AppDataSegment ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as is, and the cache argument is
            // then ignored.
            if (innerObj.Immutable)
            {
                return this;
            }

            // The cache comes from the argument or, failing that, from this object's inner object.
            // When both exist, the argument wins.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException("AppDataSegment");
            }

            AppDataSegment proxyObject = new AppDataSegment();
            // The inner object made by the constructor is replaced with a blank one, so
            // constructor defaults such as Size -1 don't carry over. Every stored field is
            // therefore set explicitly below.
            proxyObject.innerObj = new InnerAppDataSegment();
            proxyObject.innerObj._cache = cache != null ? cache : _cache;        

            // These four go through the outer setters, which write directly because the new inner
            // object is still mutable. They must run before Immutable becomes true, or each setter
            // would swap in a mutable copy.
            proxyObject.ID = ID;
            proxyObject.CreatedDate = CreatedDate;
            proxyObject.ModifiedDate = ModifiedDate;
            proxyObject.ModifiedByUserName = ModifiedByUserName;
            if (!innerObj.Immutable)
            {
                // References are kept only as IDs. A non-null Owner stores its ID in OwnerId, and
                // a null Owner leaves OwnerId at the blank inner object's default.
                if(Owner != null)
                {
                    proxyObject.innerObj.OwnerId = Owner.ID;
                }
            }
            else
            {
                proxyObject.innerObj.OwnerId = innerObj.OwnerId;
            }
            // Scalars are written to the inner object directly, bypassing the setters.
            proxyObject.innerObj.MetaDataObject = MetaDataObject;
            proxyObject.innerObj.AppDataSegmentBlobId = AppDataSegmentBlobId;
            proxyObject.innerObj.Name = Name;
            proxyObject.innerObj.EngineObjectId = EngineObjectId;
            if (!innerObj.Immutable)
            {
                // App is reduced to AppId the same way; SyncRelatedCache later looks the App up by
                // this ID.
                if(App != null)
                {
                    proxyObject.innerObj.AppId = App.ID;
                }
            }
            else
            {
                proxyObject.innerObj.AppId = innerObj.AppId;
            }
            proxyObject.innerObj.ContentHash = ContentHash;
            if (!innerObj.Immutable)
            {
                // File is reduced to FileId the same way, which SyncRelatedCache uses for its
                // FileReference lookup.
                if(File != null)
                {
                    proxyObject.innerObj.FileId = File.ID;
                }
            }
            else
            {
                proxyObject.innerObj.FileId = innerObj.FileId;
            }
            proxyObject.innerObj.Size = Size;

            // This must come last: after it, any setter called on proxyObject would replace its
            // inner object with a mutable copy instead of writing to this one.
            proxyObject.innerObj.Immutable = true;

                                                                                    

            // The caller gets a new object, and this instance stays mutable and unchanged.
            return proxyObject;
        }
                    
        public AppDataSegment ToMutable()
        {
            // A mutable instance is returned itself, not a copy, so edits to the result also
            // change this object.
            if(!innerObj.Immutable)
            {
                return this;
            }
            // The new wrapper's inner object is the result of innerObj.ToMutable(); the default
            // one made by the constructor is discarded.
            return new AppDataSegment()
            {
                innerObj = innerObj.ToMutable()

            };
        }
                    
        public AppDataSegment GetCopyFromCache()
        {
            // The new wrapper shares this instance's inner object rather than copying it, so both
            // see the same values and cache link. When that object is immutable, a setter on
            // either wrapper swaps only that wrapper's reference.
            return new AppDataSegment()
            {
                innerObj = innerObj

            };
        }
                    
        public void CopyNavigationalProperties(object source)
        {
            // A null source is ignored. A source that is not an AppDataSegment makes the cast
            // throw InvalidCastException, and nothing is copied after the cast.
            if(source == null)
            {
                return;
            }
            AppDataSegment copyfrom = (AppDataSegment)source;
            // Does not have navigational references

        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only immutable instances with a cache can sync, because the lookups below use the
            // stored AppId and FileId. A mutable instance throws here, and so does one with no
            // cache.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for AppDataSegment is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }

					// The App is looked up by the stored AppId, and if it is not in the cache,
					// nothing happens for it. Add registers this segment's ID on the App and
					// Delete removes it; any other action value leaves it unchanged.
					App appCachedAppIdObject = _cache.Get<App>(innerObj.AppId);
			if (appCachedAppIdObject != null)
			{
                if (syncActionType == SyncActionType.Add)
                {
                    appCachedAppIdObject.AppDataSegmentsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    appCachedAppIdObject.AppDataSegmentsIdsDeleteId(this.ID);
                }
            }
			// The FileReference found by FileId is handled the same way. Owner is not looked up in
			// this method.
			FileReference fileReferenceCachedFileIdObject = _cache.Get<FileReference>(innerObj.FileId);
			if (fileReferenceCachedFileIdObject != null)
			{
                if (syncActionType == SyncActionType.Add)
                {
                    fileReferenceCachedFileIdObject.AppDataSegmentsIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    fileReferenceCachedFileIdObject.AppDataSegmentsIdsDeleteId(this.ID);
                }
            }
        }

        /// <summary>
        /// The empty body means this type does nothing when a child relation is cached.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        /// <summary>
        /// Gets the related object identifier.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Matching is exact and case-sensitive, unlike SetSingleChildOrRef, which lowercases
            // first. For example, "App" with App set returns App.ID. "app", an unknown name, a
            // null name or a null App all fall through to Guid.Empty.
            switch (propertyName)
            {
                
                    
                    case "Owner":
                        if (Owner != null)
                        {
                            return Owner.ID;
                        }
                        break;
                    case "App":
                        if (App != null)
                        {
                            return App.ID;
                        }
                        break;
                    case "File":
                        if (File != null)
                        {
                            return File.ID;
                        }
                        break;
				
            }
            return Guid.Empty;
        }
						
        /// <summary>
        /// Gets the related objects' type and ID's that this object is derived from for security.
        /// Type should be a type that inherits from AbstractRepositoryRootObject.
        /// </summary>
        /// <returns></returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Owner is listed as a User and then App, with nulls skipped; File is not included.
            // With neither set, the result is an empty list, not null.
            List<Tuple<Type, Guid>> ret = new List<Tuple<Type,Guid>>();
            if (Owner != null)
            {
                ret.Add(new Tuple<Type,Guid>(typeof(User), Owner.ID));
            }
            if (App != null)
            {
                ret.Add(new Tuple<Type,Guid>(typeof(App), App.ID));
            }
						
            return ret;
        }

        /// <summary>
        /// Gets the property values.
        /// </summary>
        /// <returns>Dictionary of property (key) and value (value<string>) as strings.</returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // The keys are fixed and each is added once, so Add never meets a duplicate. In the
            // date format, T and the dot are copied literally, and ffffff gives six fractional
            // digits. Null strings and absent references become empty strings, so every key is
            // present.
            IDictionary<string, string> ret = new Dictionary<string, string>();
			ret.Add("ID", ID.ToString());
			ret.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedByUserName", ModifiedByUserName ?? String.Empty);
			ret.Add("MetaDataObject", MetaDataObject ?? String.Empty);
			ret.Add("AppDataSegmentBlobId", AppDataSegmentBlobId ?? String.Empty);
			ret.Add("Name", Name ?? String.Empty);
			ret.Add("EngineObjectId", EngineObjectId ?? String.Empty);
			ret.Add("ContentHash", ContentHash ?? String.Empty);
			ret.Add("Size", Size.ToString());
            ret.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : String.Empty);
            ret.Add("App.ID", App != null ? App.ID.ToString() : String.Empty);
            ret.Add("File.ID", File != null ? File.ID.ToString() : String.Empty);
            return ret;
        }

        /// <summary>
        /// Gets the single Reference ID.
        /// </summary>
        /// <param name="referenceName">Name of the reference.</param>
        /// <returns></returns>
        public override Guid GetSingleReferenceID(String referenceName)
        {
            // Gives the same results as GetRelatedObjectID, but it calls Equals on referenceName,
            // so a null name throws NullReferenceException instead of returning Guid.Empty.
            if (referenceName.Equals("Owner") && Owner != null)
            {
                return Owner.ID;
            }
            if (referenceName.Equals("App") && App != null)
            {
                return App.ID;
            }
            if (referenceName.Equals("File") && File != null)
            {
                return File.ID;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Initializes the specified init optional.
        /// </summary>
        /// <param name="initOptional">if set to <c>true</c> [init optional].</param>
        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            AppDataSegment other = obj as AppDataSegment;
            // Compares base equality plus the six scalar values. Owner, App and File are not
            // compared, so segments with different references can still be equal. Strings compare
            // ordinally, two nulls count as equal, and a null or non-AppDataSegment argument gives
            // false.
            return ( other != null && base.Equals(other)
										&& (MetaDataObject == null ? other.MetaDataObject == null : MetaDataObject.Equals(other.MetaDataObject))
										&& (AppDataSegmentBlobId == null ? other.AppDataSegmentBlobId == null : AppDataSegmentBlobId.Equals(other.AppDataSegmentBlobId))
										&& (Name == null ? other.Name == null : Name.Equals(other.Name))
										&& (EngineObjectId == null ? other.EngineObjectId == null : EngineObjectId.Equals(other.EngineObjectId))
										&& (ContentHash == null ? other.ContentHash == null : ContentHash.Equals(other.ContentHash))
										&& (Size.Equals(other.Size)));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so each field's hash is multiplied by 397 and then
            // XORed into the base hash; null strings contribute 0. The fields match those in
            // Equals, so equal objects hash alike as long as the base class keeps that rule too.
            return base.GetHashCode() 
								^ (MetaDataObject != null ? MetaDataObject.GetHashCode() : 0) * 397
								^ (AppDataSegmentBlobId != null ? AppDataSegmentBlobId.GetHashCode() : 0) * 397
								^ (Name != null ? Name.GetHashCode() : 0) * 397
								^ (EngineObjectId != null ? EngineObjectId.GetHashCode() : 0) * 397
								^ (ContentHash != null ? ContentHash.GetHashCode() : 0) * 397
								^ (Size.GetHashCode() * 397);
        }

        /// <summary>
        /// Validates this instance using the specified validator.
        /// </summary>
        /// <param name="validator">The validator.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="brokenRules">The broken rules.</param>
        /// <returns>True if instance is valid</returns>
        public bool Validate(IValidator<AppDataSegment> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws before anything is checked; otherwise the result and broken
            // rules come from the validator for the given operation.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }
		
		/// Identify the object
		public override void Identify()
        {
            // This and the two overrides below only forward to the base class and add nothing for
            // this type.
            base.Identify();
        }

        /// <summary>
        /// Modifies the date.
        /// </summary>
        /// <param name="modifyDate">The modify date.</param>
        /// <param name="modifyDateFlag">The modify date flag.</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Modifies the name of the user.
        /// </summary>
        /// <param name="modifiedByUserName">The name of the modified by user.</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        /// <summary>
        /// Sets the single child or reference.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="singleChildOrRef">The single child or reference.</param>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lowercasing with the invariant culture makes matching case-insensitive and
            // independent of the current culture, so "Owner" and "OWNER" both set Owner. A null
            // name throws here, and an unknown name is silently ignored.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                
				case "owner":
					// The assignment goes through the setter, so copy-on-write applies. A value of
					// the wrong type makes the cast throw InvalidCastException, while null clears
					// the reference.
					this.Owner = (User)singleChildOrRef;
					return;
				case "app":
					this.App = (App)singleChildOrRef;
					return;
				case "file":
					this.File = (FileReference)singleChildOrRef;
					return;
				
            }
        }
	}
}
