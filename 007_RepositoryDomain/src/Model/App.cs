/*
 * App is a repository entity that keeps all of its state in one private InnerApp object; the
 * public properties read from it, and most setters first create it if missing and replace an
 * immutable inner with a mutable copy before writing. An App lives in two forms: a mutable graph
 * where Owner, Stream, Tags, CustomProperties and the navigational lists are object references,
 * and an immutable cached form made by ToImmutable that keeps only related IDs plus a cache
 * handle. ToMutable and GetCopyFromCache lead back out of that form. The copy methods (CopyFrom,
 * GetScalarCopy, GetFullCopy) differ in how deep and how shared their copies are. SyncRelatedCache
 * and CacheChildRelation keep related cached entities in step on add, update and delete, while
 * Equals, GetHashCode and GetPropertyValues cover the scalar fields.
 */
#pragma warning disable 108, 649, 1998, 162
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using Garvovex.Sense.Logging;
namespace Repository.Domain.Model
{
    ///<summary>
    ///This entity represents an App
    ///</summary>
    
    [Resource(Name = @"App", FullName = @"App", Operations = Operations.GetAll | Operations.Get | Operations.Add | Operations.Delete | Operations.Update)]
    [AllowedSecurityActions(2943L)]
    [AllowedSyncActions(1L)]
    [DataContract]
    public class App : AbstractRepositoryRootObject, ICopyable<App>, IValidatable<App>, ICustomPropertiesObject, ICustomPropertyResourceObject, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds every field value of this App; the wrapper stores nothing else. Replacing this
        /// reference, as the setters, ToImmutable, ToMutable and GetCopyFromCache do, swaps the
        /// whole state at once. The getters dereference it without a null check, so it must be set
        /// before any property is read.
        /// </summary>
        private InnerApp innerObj;
        /// <summary>
        /// Forwards to the cache handle stored on innerObj, so the handle travels with the inner
        /// state whenever innerObj is swapped; both accessors throw if innerObj is null.
        /// </summary>
        private ICachedEntity _cache
        {
            get
            {
                return innerObj._cache;
            }
            set
            {
                innerObj._cache = value;
            }
        }
        /// <summary>
        /// Lets a caller fail fast before making changes: it throws InvalidOperationException while
        /// the current inner state is the immutable form. The property setters do not call it; they
        /// copy the inner state instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }
        [Key, InCondensed, StandardProperty, DataMember(Name = @"id", IsRequired = false)]
        public override System.Guid ID
        {
            get
            {
                return this.innerObj.ID;
            }
            set
            {
                // Lazily creates the inner state. The constructors assign innerObj before anything
                // else, so this matters on paths that skip constructors, for example DataContract
                // deserialization, which builds the object without running one.
                if (innerObj == null) innerObj = new InnerApp();
                // Copy-on-write: an immutable inner is never written to. It is replaced by
                // innerObj.ToMutable() and the write lands on that copy, so another wrapper still
                // holding the old inner (see GetCopyFromCache) keeps the old values. Most setters
                // below repeat these two steps.
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = @value;
            }
        }
        ///<summary>
        ///Is the entity record created date.
        ///The value is set by the underlying database layer
        ///when the entity is created.
        ///</summary>
        [System.ComponentModel.DataAnnotations.Required, StandardProperty, DataMember(Name = @"createdDate"), DefaultValue(typeof(System.DateTime), @"01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                // CreatedDate starts at DateTimeUtilities.SQLMinValue, which the constructor
                // assigns. GetScalarCopy carries it over only when includeStandardProperties is
                // true.
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }
        ///<summary>
        ///Is the most recent entity record modified date.
        ///</summary>
        [System.ComponentModel.DataAnnotations.Required, StandardProperty, DataMember(Name = @"modifiedDate"), DefaultValue(typeof(System.DateTime), @"01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }
        ///<summary>
        ///Is the last user who modified the record
        ///</summary>
        [System.ComponentModel.DataAnnotations.Required, StandardProperty, MaxLength(), DataMember(Name = @"modifiedByUserName"), DefaultValue(@"")]
        public override string ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                // ModifiedByUserName starts as an empty string. The base ModifyUserName, called
                // from ModifyUserName below, also pushes a new value down to each custom property.
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }
        /// <summary>
        /// Passes the ID to innerObj's method of the same name, without checking mutability here.
        /// These ID-level methods pair with the ones this class calls on related entities in
        /// SyncRelatedCache, such as AppIdSetId and AppsIdsAddId.
        /// </summary>
        public void CustomPropertiesIdsAddId(System.Guid id)
        {
            innerObj.CustomPropertiesIdsAddId(id);
        }
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {
            innerObj.CustomPropertiesIdsDeleteId(id);
        }
        ///<summary>
        ///Is the set of associated custom properties of this app
        ///</summary>
        [Child, DataMember(Name = @"customProperties", IsRequired = false)]
        public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties
        {
            // CustomProperties is the only Child collection here. GetScalarCopy copies it by
            // childDepth, Identify, ModifyDate and ModifyUserName cascade into it, and
            // CacheChildRelation keeps its members in the cache.
            get
            {
                return innerObj.CustomProperties;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CustomProperties = value;
            }
        }
        /// <summary>
        /// Passes a single owner ID to innerObj without touching the Owner object held by this
        /// wrapper.
        /// </summary>
        public void OwnerIdSetId(System.Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }
        ///<summary>
        ///Is the user who owns an app
        ///</summary>
        [Reference, SecurityAccessible, DataMember(Name = @"owner", IsRequired = false)]
        public virtual User Owner
        {
            // Owner is a single reference. It is copied by refDepth in GetScalarCopy, reduced to
            // OwnerId by ToImmutable, and is one of the two names accepted by GetRelatedObjectID,
            // GetSingleReferenceID and SetSingleChildOrRef.
            get
            {
                return innerObj.Owner;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Owner = value;
            }
        }
        ///<summary>
        ///Is the  name of the app
        ///</summary>
        [System.ComponentModel.DataAnnotations.Required, InCondensed, SecurityAccessible, MaxLength(255), DataMember(Name = @"name"), DefaultValue(@"")]
        public virtual string Name
        {
            get
            {
                // Name is required with MaxLength(255) and starts as an empty string. It takes
                // part in Equals, GetHashCode and GetPropertyValues like the other scalar strings.
                return innerObj.Name;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Name = value;
            }
        }
        ///<summary>
        ///Is the unique id of the app
        ///</summary>
        [IsOptional, InCondensed, MaxLength(500), DataMember(Name = @"appId", IsRequired = false), DefaultValue(@"")]
        public virtual string AppId
        {
            get
            {
                return innerObj.AppId;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppId = value;
            }
        }
        ///<summary>
        ///Is the id of the app the this app app was cloned from
        ///</summary>
        [IsOptional, DataMember(Name = @"sourceAppId", IsRequired = false)]
        public virtual System.Guid SourceAppId
        {
            get
            {
                // SourceAppId is not assigned by the constructor, so a new App carries whatever
                // value a fresh InnerApp starts with. Copies and GetPropertyValues pass it on as a
                // plain Guid.
                return innerObj.SourceAppId;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SourceAppId = value;
            }
        }
        ///<summary>
        ///Is the id of the target app this app was published to
        ///</summary>
        [IsOptional, DataMember(Name = @"targetAppId", IsRequired = false)]
        public virtual System.Guid TargetAppId
        {
            get
            {
                return innerObj.TargetAppId;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.TargetAppId = value;
            }
        }
        ///<summary>
        ///Is the time of when the app was published
        ///</summary>
        [IsOptional, InCondensed, DataMember(Name = @"publishTime", IsRequired = false), DefaultValue(typeof(System.DateTime), @"01/01/1753 00:00:00")]
        public virtual DateTime PublishTime
        {
            get
            {
                // PublishTime starts at DateTimeUtilities.SQLMinValue, like the other dates set in
                // the constructor.
                return innerObj.PublishTime;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.PublishTime = value;
            }
        }
        ///<summary>
        ///Indicates whether the app is published or not
        ///</summary>
        [IsOptional, InCondensed, DataMember(Name = @"published", IsRequired = false), DefaultValue(false)]
        public virtual bool Published
        {
            get
            {
                return innerObj.Published;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Published = value;
            }
        }
        public void TagsIdsAddId(System.Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }
        public void TagsIdsDeleteId(System.Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }
        ///<summary>
        ///Is the set of tags associated with this app
        ///</summary>
        [Reference, IsOptional, DataMember(Name = @"tags", IsRequired = false)]
        public virtual System.Collections.Generic.List<Tag> Tags
        {
            // Tags is a list of references, not children. GetScalarCopy copies it by refDepth,
            // ToImmutable keeps only the tag IDs, SyncRelatedCache updates each cached tag's own
            // list of app IDs, and GetSecurityRelatedEntities leaves it out.
            get
            {
                return innerObj.Tags;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Tags = value;
            }
        }
        ///<summary>
        ///Is a description of the app
        ///</summary>
        [IsOptional, MaxLength(512), DataMember(Name = @"description", IsRequired = false), DefaultValue(@"")]
        public virtual string Description
        {
            get
            {
                return innerObj.Description;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Description = value;
            }
        }
        public void StreamIdSetId(System.Guid id)
        {
            innerObj.StreamIdSetId(id);
        }
        ///<summary>
        ///Is the stream that an app is a member of
        ///</summary>
        [Reference, IsOptional, InCondensed, SecurityAccessible, DataMember(Name = @"stream", IsRequired = false)]
        public virtual Stream Stream
        {
            get
            {
                // Stream is a single reference handled like Owner: copied by refDepth, reduced to
                // StreamId when immutable, and reported by GetRelatedObjectID,
                // GetSingleReferenceID and GetSecurityRelatedEntities.
                return innerObj.Stream;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Stream = value;
            }
        }
        ///<summary>
        ///Is the size of the qvf file associated with this app
        ///</summary>
        [IsOptional, NotMapped, DataMember(Name = @"fileSize", IsRequired = false), DefaultValue(0)]
        public virtual long FileSize
        {
            get
            {
                // FileSize is NotMapped, so Entity Framework gives it no column; it exists only in
                // memory and in the serialized "fileSize" member. Equals and GetHashCode use it,
                // while GetPropertyValues leaves it out.
                return innerObj.FileSize;
            }
            set
            {
                innerObj.FileSize = value;
            }
        }
        ///<summary>
        ///Is the time when the app has last been reloaded
        ///</summary>
        [IsOptional, DataMember(Name = @"lastReloadTime", IsRequired = false), DefaultValue(typeof(System.DateTime), @"01/01/1753 00:00:00")]
        public virtual DateTime LastReloadTime
        {
            get
            {
                return innerObj.LastReloadTime;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.LastReloadTime = value;
            }
        }
        ///<summary>
        ///Is a link to the thumbnail image that represents the app
        ///</summary>
        [IsOptional, MaxLength(512), DataMember(Name = @"thumbnail", IsRequired = false), DefaultValue(@"")]
        public virtual string Thumbnail
        {
            get
            {
                return innerObj.Thumbnail;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Thumbnail = value;
            }
        }
        ///<summary>
        ///Is the version of the product that last modified the app
        ///</summary>
        [IsOptional, InCondensed, MaxLength(512), DataMember(Name = @"savedInProductVersion", IsRequired = false), DefaultValue(@"")]
        public virtual string SavedInProductVersion
        {
            get
            {
                return innerObj.SavedInProductVersion;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SavedInProductVersion = value;
            }
        }
        ///<summary>
        ///Is a hash value to indicate current compatibility/migration a app
        ///</summary>
        [IsOptional, InCondensed, MaxLength(512), DataMember(Name = @"migrationHash", IsRequired = false), DefaultValue(@"")]
        public virtual string MigrationHash
        {
            get
            {
                return innerObj.MigrationHash;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.MigrationHash = value;
            }
        }
        ///<summary>
        ///Is a hex color to use for card on landing page for the app
        ///</summary>
        [IsOptional, MaxLength(100), DataMember(Name = @"dynamicColor", IsRequired = false), DefaultValue(@"")]
        public virtual string DynamicColor
        {
            get
            {
                return innerObj.DynamicColor;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.DynamicColor = value;
            }
        }
        ///<summary>
        ///Indicates which content statuses are present in an app
        ///</summary>
        [IsOptional, NotMapped, InCondensed, DataMember(Name = @"availabilityStatus", IsRequired = false), DefaultValue(AppAvailabilityStatus.NotApplicable)]
        public virtual AppAvailabilityStatus AvailabilityStatus
        {
            get
            {
                // AvailabilityStatus is NotMapped like FileSize and starts as
                // AppAvailabilityStatus.NotApplicable. It takes part in Equals and GetHashCode but
                // not in GetPropertyValues.
                return innerObj.AvailabilityStatus;
            }
            set
            {
                innerObj.AvailabilityStatus = value;
            }
        }
        ///<summary>
        ///Is the set of content blobs associated with this app
        ///</summary>
        [Navigational]
        public virtual System.Collections.Generic.List<AppContent> AppContents
        {
            get
            {
                // The four navigational lists follow one pattern. GetScalarCopy always gives the
                // copy new empty lists, GetFullCopy and CopyNavigationalProperties share the
                // source's list objects, and ToImmutable stores their IDs only when
                // includeNavigational is true.
                return innerObj.AppContents;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppContents = value;
            }
        }
        public void AppContentsIdsAddId(System.Guid id)
        {
            innerObj.AppContentsIdsAddId(id);
        }
        public void AppContentsIdsDeleteId(System.Guid id)
        {
            innerObj.AppContentsIdsDeleteId(id);
        }
        ///<summary>
        ///Is the set of data segments associated with this app
        ///</summary>
        [Navigational]
        public virtual System.Collections.Generic.List<AppDataSegment> AppDataSegments
        {
            get
            {
                return innerObj.AppDataSegments;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppDataSegments = value;
            }
        }
        public void AppDataSegmentsIdsAddId(System.Guid id)
        {
            innerObj.AppDataSegmentsIdsAddId(id);
        }
        public void AppDataSegmentsIdsDeleteId(System.Guid id)
        {
            innerObj.AppDataSegmentsIdsDeleteId(id);
        }
        ///<summary>
        ///Is the set of seed info associated with this app
        ///</summary>
        [Navigational]
        public virtual System.Collections.Generic.List<AppSeedInfo> AppSeedInfos
        {
            get
            {
                return innerObj.AppSeedInfos;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppSeedInfos = value;
            }
        }
        public void AppSeedInfosIdsAddId(System.Guid id)
        {
            innerObj.AppSeedInfosIdsAddId(id);
        }
        public void AppSeedInfosIdsDeleteId(System.Guid id)
        {
            innerObj.AppSeedInfosIdsDeleteId(id);
        }
        ///<summary>
        ///Is the set of status settings of this app
        ///</summary>
        [Navigational]
        public virtual System.Collections.Generic.List<AppStatus> AppStatuss
        {
            get
            {
                return innerObj.AppStatuss;
            }
            set
            {
                if (innerObj == null) innerObj = new InnerApp();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.AppStatuss = value;
            }
        }
        public void AppStatussIdsAddId(System.Guid id)
        {
            innerObj.AppStatussIdsAddId(id);
        }
        public void AppStatussIdsDeleteId(System.Guid id)
        {
            innerObj.AppStatussIdsDeleteId(id);
        }
        ///<summary>
        ///Initializes a new instance of the <see cref="Repository.Domain.Model.App"/> class.
        ///</summary>
        public App() : base()
        {
            // The inner state is created first because the getters do not null-check it; every
            // assignment after it then goes through the normal setters.
            innerObj = new InnerApp();
            ID = default(System.Guid);
            // SQLMinValue serves as the "unset" value for all four dates assigned here. Owner,
            // Stream, SourceAppId and TargetAppId are not assigned, so they keep the starting
            // values of a new InnerApp.
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = @"";
            // Every list property gets an empty list rather than null, so code such as Identify
            // and the AddRange calls in GetFullCopy can iterate or append without null checks.
            CustomProperties = new System.Collections.Generic.List<CustomPropertyValue>();
            Name = @"";
            AppId = @"";
            PublishTime = DateTimeUtilities.SQLMinValue;
            Published = false;
            Tags = new System.Collections.Generic.List<Tag>();
            Description = @"";
            FileSize = 0;
            LastReloadTime = DateTimeUtilities.SQLMinValue;
            Thumbnail = @"";
            SavedInProductVersion = @"";
            MigrationHash = @"";
            DynamicColor = @"";
            AvailabilityStatus = AppAvailabilityStatus.NotApplicable;
            AppContents = new System.Collections.Generic.List<AppContent>();
            AppDataSegments = new System.Collections.Generic.List<AppDataSegment>();
            AppSeedInfos = new System.Collections.Generic.List<AppSeedInfo>();
            AppStatuss = new System.Collections.Generic.List<AppStatus>();
        }
        ///<summary>
        ///Initializes a new instance of the <see cref="Repository.Domain.Model.App"/> class.
        ///</summary>
        ///<param name="repositoryObject">
        ///IRepositoryObject to copy
        ///</param>
        public App(IRepositoryObject repositoryObject) : this(false)
        {
            // Runs after the chain this(false), then this(), then Init(false), which is empty
            // here. The inherited Copy then fills this instance from repositoryObject.
            Copy(repositoryObject, this);
        }
        ///<summary>
        ///Initializes a new instance of the <see cref="Repository.Domain.Model.App"/> class.
        ///</summary>
        ///<param name="populateExtensively">
        ///Deeply calls entity constructors to generate a fully populated model
        ///</param>
        public App(global::System.Boolean populateExtensively) : this()
        {
            // Init is empty in this class, so for populateExtensively false this constructor gives
            // the same state as the parameterless one.
            Init(false);
            if (populateExtensively)
            {
                // With true, the App gets one CustomPropertyValue built the same extensive way, a
                // new User as Owner, one new Tag and a new Stream. That gives a sample graph one
                // level deep for its references.
                CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                Owner = new User();
                Tags.Add(new Tag());
                Stream = new Stream();
            }
        }
        ///<summary>
        ///Copies properties from another object
        ///</summary>
        public void CopyFrom(App source, global::System.Boolean includeStandardProperties = false, global::System.Boolean includeRefsAndChildren = false)
        {
            // Each call uses a fresh instance cache, and source writes into this instance. With
            // both flags false the depths are 0, so this object's Owner and Stream become null and
            // its Tags, CustomProperties and navigational lists become empty. Its ID and dates are
            // kept.
            var instanceCache = new ModelInstanceCache();
            source.GetScalarCopy(instanceCache, includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }
        ///<summary>
        ///Returns a copy of this App object. Depending on flags, the copy can include references and children.
        ///</summary>
        public App GetScalarCopy(global::System.Boolean includeStandardProperties = false, global::System.Boolean includeRefsAndChildren = false)
        {
            // A depth of -1 means no limit. Each level subtracts one, so the values go -1, -2 and
            // so on, and never reach the 0 that stops the traversal.
            return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }
        ///<summary>
        ///Returns a copy of this App object, traversing reference/children graph as far as the depth.
        ///Negative depth means copy until no more valid nodes.
        ///</summary>
        public App GetScalarCopy(global::System.Boolean includeStandardProperties, Int32 refDepth, Int32 childDepth)
        {
            // The top-level call starts a new ModelInstanceCache and passes no target, so the
            // result is a new App.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }
        internal App GetScalarCopy(ModelInstanceCache instanceCache, global::System.Boolean includeStandardProperties, Int32 refDepth, Int32 childDepth, App target = null)
        {
            // With a target, as from CopyFrom, the values are written into that existing object;
            // otherwise a new App with constructor defaults receives them.
            App obj = target ?? new App();
            // When the flag is false, the result keeps its own ID, dates and user name: defaults
            // for a new App, or the target's existing values in CopyFrom.
            if (includeStandardProperties)
            {
                obj.ID = ID;
                obj.CreatedDate = CreatedDate;
                obj.ModifiedDate = ModifiedDate;
                obj.ModifiedByUserName = ModifiedByUserName;
            }
            obj.Name = Name;
            obj.AppId = AppId;
            obj.SourceAppId = SourceAppId;
            obj.TargetAppId = TargetAppId;
            obj.PublishTime = PublishTime;
            obj.Published = Published;
            obj.Description = Description;
            obj.FileSize = FileSize;
            obj.LastReloadTime = LastReloadTime;
            obj.Thumbnail = Thumbnail;
            obj.SavedInProductVersion = SavedInProductVersion;
            obj.MigrationHash = MigrationHash;
            obj.DynamicColor = DynamicColor;
            obj.AvailabilityStatus = AvailabilityStatus;
            // Each reference is copied with refDepth reduced by one and childDepth unchanged. With
            // refDepth 2, Owner is copied at 1 and the owner's own references at 0, so their
            // references end as null. The same instanceCache is handed down through the whole
            // traversal, and GetOrAdd gets the source object plus a factory that fills the
            // destination copy.
            obj.Owner = refDepth == 0 ? null : instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            // A depth of 0 or a null source list both give an empty list, never null.
            obj.Tags = ((refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new System.Collections.Generic.List<Tag>());
            obj.Stream = refDepth == 0 ? null : instanceCache.GetOrAdd(Stream, dst => Stream?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            // Children go the other way: childDepth drops by one, refDepth passes through
            // unchanged, and each element is copied directly rather than through GetOrAdd.
            obj.CustomProperties = ((childDepth == 0 ? null : CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new System.Collections.Generic.List<CustomPropertyValue>());
            // Navigational lists are never copied, whatever the depths are; the result always gets
            // new empty lists.
            obj.AppContents = new System.Collections.Generic.List<AppContent>();
            obj.AppDataSegments = new System.Collections.Generic.List<AppDataSegment>();
            obj.AppSeedInfos = new System.Collections.Generic.List<AppSeedInfo>();
            obj.AppStatuss = new System.Collections.Generic.List<AppStatus>();
            return obj;
        }
        ///<summary>
        ///Returns a copy of this App object, traversing reference/children graph as far as the depth.
        ///Returned copy is disconnected to any context.
        ///</summary>
        public App GetFullCopy()
        {
            // The initializer runs the normal setters on a new App, so the copy gets the same ID
            // and standard dates as the source. Everything after this copies references rather
            // than objects.
            App obj = new App
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName
            };
            {
                // The copy has its own list (the one made by its constructor) holding the same
                // CustomPropertyValue instances. Adding to or removing from one list does not
                // affect the other, but editing an element shows through both.
                obj.CustomProperties.AddRange(CustomProperties);
            }
            // Owner and Stream are the same objects as in the source, not copies.
            obj.Owner = Owner;
            obj.Name = Name;
            obj.AppId = AppId;
            obj.SourceAppId = SourceAppId;
            obj.TargetAppId = TargetAppId;
            obj.PublishTime = PublishTime;
            obj.Published = Published;
            {
                obj.Tags.AddRange(Tags);
            }
            obj.Description = Description;
            obj.Stream = Stream;
            obj.FileSize = FileSize;
            obj.LastReloadTime = LastReloadTime;
            obj.Thumbnail = Thumbnail;
            obj.SavedInProductVersion = SavedInProductVersion;
            obj.MigrationHash = MigrationHash;
            obj.DynamicColor = DynamicColor;
            obj.AvailabilityStatus = AvailabilityStatus;
            // The four navigational list objects themselves are shared, so adding to the copy's
            // AppContents also adds to the source's.
            obj.AppContents = AppContents;
            obj.AppDataSegments = AppDataSegments;
            obj.AppSeedInfos = AppSeedInfos;
            obj.AppStatuss = AppStatuss;
            // Privileges is an inherited member and is assigned across as it stands.
            obj.Privileges = Privileges;
            return obj;
        }
        /// <summary>
        /// Builds the cached form: a new App whose inner state keeps scalar values and related IDs
        /// instead of related objects, tied to a cache handle. The source object is not changed.
        /// </summary>
        public App ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An object already in the immutable form is returned as it is, and the cache argument
            // is then ignored.
            if (innerObj.Immutable)
            {
                return this;
            }
            // A cache handle is needed, either passed in or already held;
            // InMemoryMissingCacheObjectException builds the exception thrown when neither is
            // there.
            if (cache == null && _cache == null)
            {
                throw InMemoryMissingCacheObjectException(nameof(App));
            }
            App immutableObj = new App();
            // Replaces the inner state the constructor just filled with a fresh InnerApp, so none
            // of the constructor's default lists carry over into the cached form.
            immutableObj.innerObj = new InnerApp();
            // A cache passed in takes precedence over the one this object already holds.
            immutableObj.innerObj._cache = cache != null ? cache : _cache;
            // These four go through the setters, which write straight through because Immutable is
            // still false on the new inner.
            immutableObj.ID = ID;
            immutableObj.CreatedDate = CreatedDate;
            immutableObj.ModifiedDate = ModifiedDate;
            immutableObj.ModifiedByUserName = ModifiedByUserName;
            // Relations become ID lists. For example, CustomProperties holding values with IDs X
            // and Y give CustomPropertiesIds [X, Y], and the objects themselves are not kept.
            immutableObj.innerObj.CustomPropertiesIds = new System.Collections.Generic.List<System.Guid>();
            if (!innerObj.Immutable)
            {
                // A null list leaves the ID list empty rather than null.
                if (CustomProperties != null)
                {
                    immutableObj.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
                }
            }
            else
            {
                immutableObj.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            if (!innerObj.Immutable)
            {
                // A null Owner leaves OwnerId unassigned, so it keeps the starting value of the
                // fresh InnerApp.
                if (Owner != null)
                {
                    immutableObj.innerObj.OwnerId = Owner.ID;
                }
            }
            else
            {
                immutableObj.innerObj.OwnerId = innerObj.OwnerId;
            }
            // Scalar fields from here on are written to the inner object directly instead of
            // through the setters.
            immutableObj.innerObj.Name = Name;
            immutableObj.innerObj.AppId = AppId;
            immutableObj.innerObj.SourceAppId = SourceAppId;
            immutableObj.innerObj.TargetAppId = TargetAppId;
            immutableObj.innerObj.PublishTime = PublishTime;
            immutableObj.innerObj.Published = Published;
            // Tags are reduced the same way; SyncRelatedCache later walks this TagsIds list.
            immutableObj.innerObj.TagsIds = new System.Collections.Generic.List<System.Guid>();
            if (!innerObj.Immutable)
            {
                if (Tags != null)
                {
                    immutableObj.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
                }
            }
            else
            {
                immutableObj.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }
            immutableObj.innerObj.Description = Description;
            if (!innerObj.Immutable)
            {
                if (Stream != null)
                {
                    // Only the stream's ID is kept. SetSingleChildOrRef and StreamIdSetId are the
                    // other ways this relation is set.
                    immutableObj.innerObj.StreamId = Stream.ID;
                }
            }
            else
            {
                immutableObj.innerObj.StreamId = innerObj.StreamId;
            }
            immutableObj.innerObj.LastReloadTime = LastReloadTime;
            immutableObj.innerObj.Thumbnail = Thumbnail;
            immutableObj.innerObj.SavedInProductVersion = SavedInProductVersion;
            immutableObj.innerObj.MigrationHash = MigrationHash;
            immutableObj.innerObj.DynamicColor = DynamicColor;
            // All four navigational ID lists are created even when includeNavigational is false,
            // so readers of the cached form find empty lists rather than null.
            immutableObj.innerObj.AppContentsIds = new System.Collections.Generic.List<System.Guid>();
            immutableObj.innerObj.AppDataSegmentsIds = new System.Collections.Generic.List<System.Guid>();
            immutableObj.innerObj.AppSeedInfosIds = new System.Collections.Generic.List<System.Guid>();
            immutableObj.innerObj.AppStatussIds = new System.Collections.Generic.List<System.Guid>();
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (AppContents != null)
                    {
                        immutableObj.innerObj.AppContentsIds.AddRange(AppContents.Select(x => x.ID));
                    }
                }
                else
                {
                    immutableObj.innerObj.AppContentsIds.AddRange(innerObj.AppContentsIds);
                }
                if (!innerObj.Immutable)
                {
                    if (AppDataSegments != null)
                    {
                        immutableObj.innerObj.AppDataSegmentsIds.AddRange(AppDataSegments.Select(x => x.ID));
                    }
                }
                else
                {
                    immutableObj.innerObj.AppDataSegmentsIds.AddRange(innerObj.AppDataSegmentsIds);
                }
                if (!innerObj.Immutable)
                {
                    if (AppSeedInfos != null)
                    {
                        immutableObj.innerObj.AppSeedInfosIds.AddRange(AppSeedInfos.Select(x => x.ID));
                    }
                }
                else
                {
                    immutableObj.innerObj.AppSeedInfosIds.AddRange(innerObj.AppSeedInfosIds);
                }
                if (!innerObj.Immutable)
                {
                    if (AppStatuss != null)
                    {
                        immutableObj.innerObj.AppStatussIds.AddRange(AppStatuss.Select(x => x.ID));
                    }
                }
                else
                {
                    immutableObj.innerObj.AppStatussIds.AddRange(innerObj.AppStatussIds);
                }
            }
            // Immutable is set last on purpose. If it were set earlier, the setter calls above
            // would trigger copy-on-write and swap out the inner object being built.
            immutableObj.innerObj.Immutable = true;
            return immutableObj;
        }
        /// <summary>
        /// An already mutable object is returned as it is. Otherwise the result is a new wrapper
        /// around innerObj.ToMutable(), and the original stays immutable. The inner built by new
        /// App() is immediately discarded.
        /// </summary>
        public App ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }
            App obj = new App();
            obj.innerObj = innerObj.ToMutable();
            return obj;
        }
        /// <summary>
        /// The new wrapper shares this object's InnerApp instance. While that inner is immutable, a
        /// setter on either wrapper copies it first, so the shared state stays unchanged. While it
        /// is mutable, changes made through one wrapper show through the other.
        /// </summary>
        public App GetCopyFromCache()
        {
            App obj = new App();
            obj.innerObj = innerObj;
            return obj;
        }
        
        /// <summary>
        /// The source must be an App, or the cast throws InvalidCastException; a null source
        /// changes nothing. The list objects are shared, not copied.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            // This function assumes that the argument is a root object.
            if (source != null)
            {
                var sourceObj = (App)source;
                {
                    AppContents = sourceObj.AppContents;
                }
                {
                    AppDataSegments = sourceObj.AppDataSegments;
                }
                {
                    AppSeedInfos = sourceObj.AppSeedInfos;
                }
                {
                    AppStatuss = sourceObj.AppStatuss;
                }
            }
        }
        /// <summary>
        /// Only valid on the cached form with a cache handle; otherwise it throws. It walks the
        /// stored ID lists, not object lists, and updates the related entities it finds in the
        /// cache.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw new System.Exception($"Invalid operation. SyncRelatedCache for App is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new System.Exception($"Object not in cache.");
            }
            // Example: Add with CustomPropertiesIds [X] sets X's app ID to this ID, and Delete
            // sets it to Guid.Empty. IDs missing from the cache are skipped, and any other action
            // value, such as Update, changes nothing.
            foreach (System.Guid pk in innerObj.CustomPropertiesIds)
            {
                var obj = _cache.Get<CustomPropertyValue>(pk);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        obj.AppIdSetId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.AppIdSetId(System.Guid.Empty);
                    }
                }
            }
            // Tags hold a list of app IDs, so here this ID is added to, or removed from, each
            // cached tag's own list instead of being overwritten.
            foreach (System.Guid pk in innerObj.TagsIds)
            {
                var obj = _cache.Get<Tag>(pk);
                if (obj != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        obj.AppsIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        obj.AppsIdsDeleteId(ID);
                    }
                }
            }
        }
        /// <summary>
        /// Works on entityObject, not on this instance, and only on the CustomProperties children;
        /// references such as Owner and Tags are not cached here.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            App root = (App)entityObject;
            switch (syncActionType)
            {
                // Adds only the children not yet cached, so a repeated Add does not duplicate
                // them; children already in the cache are not refreshed.
                case SyncActionType.Add:
                    {
                        foreach (CustomPropertyValue customPropertyValue in root.CustomProperties)
                        {
                            if (cache.Get<CustomPropertyValue>(customPropertyValue.ID) == null)
                            {
                                cache.Add(customPropertyValue);
                            }
                        }
                    }
                    break;
                case SyncActionType.Update:
                    {
                        // Example: current children [A, B] and a database version with [A, C] give
                        // updates for A and B, and C is deleted from the cache. Without a
                        // dbObject, removed children stay cached.
                        var existingIds = new System.Collections.Generic.List<System.Guid>();
                        foreach (CustomPropertyValue customPropertyValue in root.CustomProperties)
                        {
                            cache.Update(customPropertyValue);
                            existingIds.Add(customPropertyValue.ID);
                        }
                        if (dbObject != null)
                        {
                            foreach (var dbChild in ((IList<CustomPropertyValue>)((App)dbObject).CustomProperties).Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                            {
                                cache.Delete<CustomPropertyValue>(dbChild);
                            }
                        }
                    }
                    break;
                case SyncActionType.Delete:
                    {
                        // Removes each current child that is still in the cache; children missing
                        // from the cache are skipped.
                        foreach (CustomPropertyValue customPropertyValue in root.CustomProperties)
                        {
                            if (cache.Get<CustomPropertyValue>(customPropertyValue.ID) != null)
                            {
                                cache.Delete<CustomPropertyValue>(customPropertyValue.ID);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Matching is exact and case-sensitive and covers only Owner and Stream. Guid.Empty is
        /// returned both for other names and for an unset reference, so callers cannot tell those
        /// cases apart.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case @"Owner":
                    {
                        if (this.Owner != null)
                        {
                            return this.Owner.ID;
                        }
                        break;
                    }
                case @"Stream":
                    {
                        if (this.Stream != null)
                        {
                            return this.Stream.ID;
                        }
                        break;
                    }
            }
            return System.Guid.Empty;
        }
        /// <summary>
        /// The list holds each custom property, then Owner, then Stream when they are set; Tags are
        /// not included.
        /// </summary>
        public override List<System.Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            var entities = new List<System.Tuple<Type, System.Guid>>();
            if (CustomProperties != null)
            {
                entities.AddRange(CustomProperties.Select(x => new System.Tuple<Type, System.Guid>(typeof(CustomPropertyValue), x.ID)));
            }
            if (Owner != null)
            {
                entities.Add(new System.Tuple<Type, System.Guid>(typeof(User), Owner.ID));
            }
            if (Stream != null)
            {
                entities.Add(new System.Tuple<Type, System.Guid>(typeof(Stream), Stream.ID));
            }
            return entities;
        }
        /// <summary>
        /// Gives a flat string view of the scalar fields. Dates use "yyyyMMddTHHmmss.ffffff": eight
        /// date digits, a literal T, six time digits, a dot and six fraction digits. Published
        /// gives "True" or "False", and null strings give empty strings. References appear only as
        /// "Owner.ID" and "Stream.ID" (empty when unset), and FileSize, AvailabilityStatus and the
        /// collections are left out.
        /// </summary>
        public override System.Collections.Generic.IDictionary<System.String, System.String> GetPropertyValues()
        {
            var dict = new System.Collections.Generic.Dictionary<System.String, System.String>();
            dict.Add(@"ID", ID.ToString());
            dict.Add(@"CreatedDate", CreatedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));
            dict.Add(@"ModifiedDate", ModifiedDate.ToString(@"yyyyMMddTHHmmss.ffffff"));
            dict.Add(@"ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName);
            dict.Add(@"Name", Name == null ? string.Empty : Name);
            dict.Add(@"AppId", AppId == null ? string.Empty : AppId);
            dict.Add(@"SourceAppId", SourceAppId.ToString());
            dict.Add(@"TargetAppId", TargetAppId.ToString());
            dict.Add(@"PublishTime", PublishTime.ToString(@"yyyyMMddTHHmmss.ffffff"));
            dict.Add(@"Published", Published.ToString());
            dict.Add(@"Description", Description == null ? string.Empty : Description);
            dict.Add(@"LastReloadTime", LastReloadTime.ToString(@"yyyyMMddTHHmmss.ffffff"));
            dict.Add(@"Thumbnail", Thumbnail == null ? string.Empty : Thumbnail);
            dict.Add(@"SavedInProductVersion", SavedInProductVersion == null ? string.Empty : SavedInProductVersion);
            dict.Add(@"MigrationHash", MigrationHash == null ? string.Empty : MigrationHash);
            dict.Add(@"DynamicColor", DynamicColor == null ? string.Empty : DynamicColor);
            dict.Add(@"Owner.ID", Owner == null ? string.Empty : Owner.ID.ToString());
            dict.Add(@"Stream.ID", Stream == null ? string.Empty : Stream.ID.ToString());
            return dict;
        }
        /// <summary>
        /// Like GetRelatedObjectID, this uses an exact, case-sensitive match, unlike
        /// SetSingleChildOrRef, which lowercases its input; a null referenceName throws on the
        /// Equals call.
        /// </summary>
        public override System.Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals(@"Owner") && Owner != null)
            {
                return Owner.ID;
            }
            if (referenceName.Equals(@"Stream") && Stream != null)
            {
                return Stream.ID;
            }
            return System.Guid.Empty;
        }
        /// <summary>
        /// Has no body here; the constructors still call it, so anything added here runs for every
        /// App built through them.
        /// </summary>
        public override void Init(global::System.Boolean initOptional)
        {
        }
        /// <summary>
        /// base.Equals runs first; after it, only scalar fields are compared, with strings compared
        /// ordinally and null equal only to null. References, tags, custom properties and
        /// navigational lists are not compared, so two Apps that differ only in their Tags count as
        /// equal when their scalars and base state match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as App;
            if (other != null && base.Equals(other))
            {
                if (Name == null ? (other.Name == null) : Name.Equals(other.Name))
                {
                    if (AppId == null ? (other.AppId == null) : AppId.Equals(other.AppId))
                    {
                        if (SourceAppId.Equals(other.SourceAppId))
                        {
                            if (TargetAppId.Equals(other.TargetAppId))
                            {
                                if (PublishTime.Equals(other.PublishTime))
                                {
                                    if (Published.Equals(other.Published))
                                    {
                                        if (Description == null ? (other.Description == null) : Description.Equals(other.Description))
                                        {
                                            if (FileSize.Equals(other.FileSize))
                                            {
                                                if (LastReloadTime.Equals(other.LastReloadTime))
                                                {
                                                    if (Thumbnail == null ? (other.Thumbnail == null) : Thumbnail.Equals(other.Thumbnail))
                                                    {
                                                        if (SavedInProductVersion == null ? (other.SavedInProductVersion == null) : SavedInProductVersion.Equals(other.SavedInProductVersion))
                                                        {
                                                            if (MigrationHash == null ? (other.MigrationHash == null) : MigrationHash.Equals(other.MigrationHash))
                                                            {
                                                                if (DynamicColor == null ? (other.DynamicColor == null) : DynamicColor.Equals(other.DynamicColor))
                                                                {
                                                                    if (AvailabilityStatus.Equals(other.AvailabilityStatus))
                                                                    {
                                                                        return true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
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
                // Multiplication binds tighter than XOR, so each field hash is multiplied by 397,
                // wrapping on overflow, and then XORed in. Because every term uses the same
                // multiplier, order does not matter: swapping the values of Name and AppId gives
                // the same hash. The fields match those in Equals, so equal objects hash alike
                // whenever the base pair does.
                return base.GetHashCode()
                    ^ (Name == null ? 0 : Name.GetHashCode()) * 397
                    ^ (AppId == null ? 0 : AppId.GetHashCode()) * 397
                    ^ SourceAppId.GetHashCode() * 397
                    ^ TargetAppId.GetHashCode() * 397
                    ^ PublishTime.GetHashCode() * 397
                    ^ Published.GetHashCode() * 397
                    ^ (Description == null ? 0 : Description.GetHashCode()) * 397
                    ^ FileSize.GetHashCode() * 397
                    ^ LastReloadTime.GetHashCode() * 397
                    ^ (Thumbnail == null ? 0 : Thumbnail.GetHashCode()) * 397
                    ^ (SavedInProductVersion == null ? 0 : SavedInProductVersion.GetHashCode()) * 397
                    ^ (MigrationHash == null ? 0 : MigrationHash.GetHashCode()) * 397
                    ^ (DynamicColor == null ? 0 : DynamicColor.GetHashCode()) * 397
                    ^ AvailabilityStatus.GetHashCode() * 397;
        }
        /// <summary>
        /// A null validator throws ArgumentNullException. Otherwise the result and the broken rules
        /// come entirely from the validator for the given operation.
        /// </summary>
        public bool Validate(IValidator<App> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return validator.IsValid(this, operation, out brokenRules);
        }
        public override void Identify()
        {
            // The base step comes first, then each custom property; references and navigational
            // lists are not cascaded into.
            base.Identify();
            foreach (var obj in CustomProperties)
            {
                obj.Identify();
            }
        }
        public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // The new date goes to this App and then to each CustomPropertyValue, so child
            // timestamps follow the parent's. Tags, Owner and Stream are left alone.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (var obj in CustomProperties)
            {
                obj.ModifyDate(modifyDate, modifyDateFlag);
            }
        }
        public override void ModifyUserName(System.String modifiedByUserName)
        {
            // Same cascade as ModifyDate: this App first, then every custom property.
            base.ModifyUserName(modifiedByUserName);
            foreach (var obj in CustomProperties)
            {
                obj.ModifyUserName(modifiedByUserName);
            }
        }
        /// <summary>
        /// Reachable only through IRebuildableEntity. The name is lowercased with the invariant
        /// culture, so "Owner" and "OWNER" both match. Unknown names are ignored, a value of the
        /// wrong type throws InvalidCastException, and null clears the reference through the
        /// setter.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "owner":
                    this.Owner = (User)singleChildOrRef;
                    break;
                case "stream":
                    this.Stream = (Stream)singleChildOrRef;
                    break;
            }
        }
    }
}
