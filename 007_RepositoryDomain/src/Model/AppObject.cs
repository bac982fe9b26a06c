/*
 * Defines a repository entity whose public properties all read from and write to a private
 * InnerAppObject, so one wrapper can hold either a mutable instance or an immutable cached one.
 * Setters switch an immutable inner object to its mutable form before writing. ToImmutable builds
 * a separate cached copy that keeps Owner, Tags, App and File only as IDs and is marked immutable
 * at the end. GetScalarCopy, CopyFrom and GetFullCopy produce copies at different depths, and
 * SyncRelatedCache pushes this object's ID into cached Tag and FileReference entries. The
 * remaining overrides expose IDs, property strings, equality and validation to the base class and
 * its callers.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Collections;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain;
using Repository.Domain.Model;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
namespace Repository.Domain.Model
{
    /// <summary>
    /// Every public property delegates to innerObj, so the wrapper and its data are separate
    /// objects: several wrappers can share one inner object, and a wrapper can swap its inner
    /// object without callers seeing a different AppObject reference.
    /// </summary>
    [DataContract]
    [BaseObjectType(typeof(IAppComponent))]
    [Resource(Name = "Object", FullName = "App.Object", Operations = (Operations.Get | Operations.Add | Operations.Update | Operations.Delete))]
    [AllowedSecurityActions(4207L)]
    public class AppObject :AbstractRepositoryRootObject, ICopyable<AppObject>, global::Repository.Domain.Validation.IValidatable<AppObject>, IOwnedObject, IOwnedResourceObject, IAppComponent, IRebuildableEntity
    {
        /// <summary>
        /// Holds all field values, the cache handle and the Immutable flag. Every constructor
        /// assigns it before any getter runs, and that matters because the getters read it without
        /// a null check.
        /// </summary>
        private InnerAppObject innerObj;
        /// <summary>
        /// Forwards to innerObj, so the cache reference belongs to the inner object and is shared
        /// by every wrapper over that inner object, such as those made by GetCopyFromCache.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }
        /// <summary>
        /// Lets callers fail fast on a cached instance. The property setters do not call it; they
        /// replace an immutable inner object with its mutable form instead.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }
                    /// <summary>
                    /// ID is the key. GetScalarCopy copies it only when includeStandardProperties
                    /// is true, while GetFullCopy and ToImmutable always copy it.
                    /// </summary>
                    [InCondensedAttribute]
        [Key]
        [StandardProperty]
        [DataMember(Name="id")]
        public override global::System.Guid ID
        {
            get
            {
                return innerObj.ID;
            }
            // This pattern is shared by every property setter: create innerObj if it is missing,
            // then, if it is immutable, replace it with innerObj.ToMutable() before writing. If
            // ToMutable returns a different object, other wrappers still holding the previous
            // inner object do not see the write.
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ID = value;
            }
            
        }

        /// <summary>
        /// Like ModifiedDate, ModifiedByUserName and ID, this is a standard property. GetScalarCopy
        /// skips these unless includeStandardProperties is true, so CopyFrom keeps the target's own
        /// values by default.
        /// </summary>
        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name="createdDate")]
        public override global::System.DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.CreatedDate = value;
            }
            
        }

        [Required]
        [StandardProperty]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name="modifiedDate")]
        public override global::System.DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedDate = value;
            }
            
        }

        /// <summary>
        /// MaxLength here has no length argument, unlike Description (512), Attributes (1024) and
        /// Name (2560).
        /// </summary>
        [Required]
        [MaxLength]
        [StandardProperty]
        [DefaultValue("")]
        [DataMember(Name="modifiedByUserName")]
        public override global::System.String ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ModifiedByUserName = value;
            }
            
        }

        
        /// <summary>
        /// Passes the ID straight to innerObj with no ToMutable switch first. The call therefore
        /// acts on whatever inner object the wrapper holds at the moment, whether it is immutable
        /// or shared with another wrapper.
        /// </summary>
        public void OwnerIdSetId(System.Guid id)
        {
            innerObj.OwnerIdSetId(id);
        }

        /// <summary>
        /// Held as a full User on a mutable instance; ToImmutable keeps only its ID.
        /// GetSecurityRelatedEntities, GetRelatedObjectID, GetSingleReferenceID and
        /// GetPropertyValues report it, but Equals and GetHashCode ignore it.
        /// </summary>
        [Reference]
        [SecurityAccessible]
        [DataMember(Name="owner")]
        public virtual User Owner
        {
            get
            {
                return innerObj.Owner;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Owner = value;
            }
        }


                [InCondensedAttribute]
        [IsOptional]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name="engineObjectType")]
        public virtual System.String EngineObjectType
        {
            get
            {
                return innerObj.EngineObjectType;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EngineObjectType = value;
            }
            
        }

                /// <summary>
                /// Limited to 512 characters by MaxLength. The constructor starts it as the empty
                /// string, which matches its DefaultValue.
                /// </summary>
                [InCondensedAttribute]
        [SecurityAccessible]
        [MaxLength(512)]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="description")]
        public virtual System.String Description
        {
            get
            {
                return innerObj.Description;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Description = value;
            }
            
        }

                [MaxLength(1024)]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="attributes")]
        public virtual System.String Attributes
        {
            get
            {
                return innerObj.Attributes;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Attributes = value;
            }
            
        }

                /// <summary>
                /// Marked Required even though the constructor sets it to the empty string. Equals,
                /// GetHashCode and GetPropertyValues all include it.
                /// </summary>
                [Required]
        [InCondensedAttribute]
        [SecurityAccessible]
        [MaxLength]
        [DefaultValue("")]
        [DataMember(Name="objectType")]
        public virtual System.String ObjectType
        {
            get
            {
                return innerObj.ObjectType;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ObjectType = value;
            }
            
        }

                [InCondensedAttribute]
        [IsOptional]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        [DataMember(Name="publishTime")]
        public virtual global::System.DateTime PublishTime
        {
            get
            {
                return innerObj.PublishTime;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.PublishTime = value;
            }
            
        }

                /// <summary>
                /// Published and Approved are plain booleans that the constructor sets to false.
                /// Equals and GetHashCode include both, and GetPropertyValues writes them as "True"
                /// or "False".
                /// </summary>
                [InCondensedAttribute]
        [SecurityAccessible]
        [IsOptional]
        [DefaultValue(false)]
        [DataMember(Name="published")]
        public virtual System.Boolean Published
        {
            get
            {
                return innerObj.Published;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Published = value;
            }
            
        }

                [SecurityAccessible]
        [IsOptional]
        [DefaultValue(false)]
        [DataMember(Name="approved")]
        public virtual System.Boolean Approved
        {
            get
            {
                return innerObj.Approved;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Approved = value;
            }
            
        }

        
        /// <summary>
        /// Delegates to innerObj without the setters' immutable check, like OwnerIdSetId.
        /// </summary>
        public void TagsIdsAddId(System.Guid id)
        {
            innerObj.TagsIdsAddId(id);
        }

        /// <summary>
        /// Counterpart of TagsIdsAddId, and also without the immutable check.
        /// </summary>
        public void TagsIdsDeleteId(System.Guid id)
        {
            innerObj.TagsIdsDeleteId(id);
        }

        /// <summary>
        /// Tags is the only reference collection. ToImmutable turns it into TagsIds, GetScalarCopy
        /// copies each Tag through the instance cache, and GetFullCopy makes a new list of the same
        /// Tag objects. Equals, GetHashCode and GetPropertyValues leave it out.
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name="tags")]
        public virtual List<Tag> Tags
        {
            // Returns whatever innerObj.Tags holds. Adding to or removing from that list does not
            // pass through the setter's immutable check.
            get
            {
                return innerObj.Tags;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Tags = value;
            }
        }


                [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="sourceObject")]
        public virtual System.String SourceObject
        {
            get
            {
                return innerObj.SourceObject;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.SourceObject = value;
            }
            
        }

                [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="draftObject")]
        public virtual System.String DraftObject
        {
            get
            {
                return innerObj.DraftObject;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.DraftObject = value;
            }
            
        }

                /// <summary>
                /// Limited to 2560 characters, the largest explicit MaxLength on this type.
                /// </summary>
                [InCondensedAttribute]
        [SecurityAccessible]
        [MaxLength(2560)]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="name")]
        public virtual System.String Name
        {
            get
            {
                return innerObj.Name;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Name = value;
            }
            
        }

        
        /// <summary>
        /// Same direct delegation as OwnerIdSetId, here for the App reference.
        /// </summary>
        public void AppIdSetId(System.Guid id)
        {
            innerObj.AppIdSetId(id);
        }

        [Reference]
        [SecurityAccessible]
        [DataMember(Name="app")]
        public virtual App App
        {
            get
            {
                return innerObj.App;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.App = value;
            }
        }


                [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="appObjectBlobId")]
        public virtual System.String AppObjectBlobId
        {
            get
            {
                return innerObj.AppObjectBlobId;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.AppObjectBlobId = value;
            }
            
        }

                [InCondensedAttribute]
        [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="engineObjectId")]
        public virtual System.String EngineObjectId
        {
            get
            {
                return innerObj.EngineObjectId;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.EngineObjectId = value;
            }
            
        }

                /// <summary>
                /// Compared in Equals and hashed in GetHashCode like the other strings. Nothing in
                /// this class computes its value.
                /// </summary>
                [InCondensedAttribute]
        [MaxLength]
        [IsOptional]
        [DefaultValue("")]
        [DataMember(Name="contentHash")]
        public virtual System.String ContentHash
        {
            get
            {
                return innerObj.ContentHash;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.ContentHash = value;
            }
            
        }

        
        /// <summary>
        /// Same direct delegation as OwnerIdSetId, here for the File reference.
        /// </summary>
        public void FileIdSetId(System.Guid id)
        {
            innerObj.FileIdSetId(id);
        }

        /// <summary>
        /// Unlike Owner and App, File is not reported by GetSecurityRelatedEntities.
        /// SyncRelatedCache updates the cached FileReference named by the inner FileId.
        /// </summary>
        [Reference]
        [Internal]
        [IsOptional]
        [DataMember(Name="file")]
        public virtual FileReference File
        {
            get
            {
                return innerObj.File;
            }
            set
            {
                if (innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if (innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.File = value;
            }
        }


                /// <summary>
                /// -1 is the starting value: the constructor sets it as well as declaring it in
                /// DefaultValue, and GetPropertyValues then reports "-1".
                /// </summary>
                [IsOptional]
        [DefaultValue(-1)]
        [DataMember(Name="size")]
        public virtual System.Int64 Size
        {
            get
            {
                return innerObj.Size;
            }
            set
            {
                if(innerObj == null)
                {
                    innerObj = new InnerAppObject();
                }
                if(innerObj.Immutable)
                {
                    innerObj = innerObj.ToMutable();
                }
                innerObj.Size = value;
            }
            
        }

        /// <summary>
        /// Creates innerObj first and then assigns every scalar through the property setters. Tags
        /// gets an empty list so that GetFullCopy and the populating constructor can add to it.
        /// Owner, App and File are not assigned here.
        /// </summary>
        public AppObject()
        {
            innerObj = new InnerAppObject();
            ID = default(System.Guid);
                    CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            EngineObjectType = "";
            Description = "";
            Attributes = "";
            ObjectType = "";
                    PublishTime = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            Published = false;
            Approved = false;

            
            Tags = new List<Tag>();

            SourceObject = "";
            DraftObject = "";
            Name = "";

            
            AppObjectBlobId = "";
            EngineObjectId = "";
            ContentHash = "";

            
            Size = -1;
        }

        /// <summary>
        /// Chains through AppObject(false) and AppObject(), so all defaults are in place before the
        /// base-class Copy overwrites values from repositoryObject.
        /// </summary>
        public AppObject(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init is overridden with an empty body, so Init(false) changes nothing. When
        /// populateExtensively is true, Owner, App and File each get a fresh default object and
        /// Tags gets one new Tag.
        /// </summary>
        public AppObject(bool populateExtensively) : this()
        {
            Init(false);
            if (populateExtensively)
            {
                            Owner = new User();
            Tags.Add(new Tag());
            App = new App();
            File = new FileReference();
            }
        }

        /// <summary>
        /// Copies from source into this object by passing this as the target. With
        /// includeRefsAndChildren false, a depth of 0 makes GetScalarCopy set Owner, App and File
        /// to null and Tags to an empty list, so this object's existing references are cleared.
        /// </summary>
        public void CopyFrom(AppObject source, bool includeStandardProperties=false, bool includeRefsAndChildren=false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, (includeRefsAndChildren ? -1 : 0),(includeRefsAndChildren ? -1 : 0),(AppObject)this);
        }

        /// <summary>
        /// Maps the flag to depth -1 or 0. Each nested call receives refDepth - 1, so starting from
        /// -1 the value never reaches 0 in this class's check and references are followed at every
        /// level.
        /// </summary>
        public AppObject GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Starts a fresh ModelInstanceCache on each call, so no cache state carries over between
        /// separate copy calls.
        /// </summary>
        public AppObject GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth) { return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null); }

        /// <summary>
        /// Copies the scalar fields, then copies each reference only when refDepth is nonzero. For
        /// example, refDepth 1 copies Owner by calling User.GetScalarCopy with refDepth 0, while
        /// refDepth 0 gives null references and an empty Tags list. GetOrAdd receives the source
        /// object and a factory, so one copy pass can reuse an instance it has already copied.
        /// childDepth is passed through unchanged because this type copies no child collections.
        /// </summary>
        internal AppObject GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppObject target = null)
        {
            // When a target is supplied it is filled in place; this is how CopyFrom writes into an
            // existing object.
            var copy = target ?? new AppObject();
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.EngineObjectType = EngineObjectType;
            copy.Description = Description;
            copy.Attributes = Attributes;
            copy.ObjectType = ObjectType;
            copy.PublishTime = PublishTime;
            copy.Published = Published;
            copy.Approved = Approved;
                        copy.SourceObject = SourceObject;
            copy.DraftObject = DraftObject;
            copy.Name = Name;
            
                        copy.AppObjectBlobId = AppObjectBlobId;
            copy.EngineObjectId = EngineObjectId;
            copy.ContentHash = ContentHash;
            
            copy.Size = Size;

                                                                    copy.Owner = (refDepth != 0 ? instanceCache.GetOrAdd<User>(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null);

                                                // A null Tags with nonzero refDepth, and any
                                                // refDepth of 0, both end up as a new empty list
                                                // because of the final ??. The copy therefore never
                                                // has null Tags.
                                                copy.Tags = (refDepth != 0 ? Tags?.Select(src => instanceCache.GetOrAdd<Tag>(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList() : null) ?? new List<Tag>();
                                            copy.App = (refDepth != 0 ? instanceCache.GetOrAdd<App>(App, dst => App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null);
                                                        copy.File = (refDepth != 0 ? instanceCache.GetOrAdd<FileReference>(File, dst => File?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null);
            
            return copy;
        }
        
        /// <summary>
        /// Makes a shallow copy. Scalars, standard properties and Privileges are copied, Owner, App
        /// and File are the same instances as on this object, and Tags is a new list holding the
        /// same Tag objects.
        /// </summary>
        public AppObject GetFullCopy()
        {
            AppObject copyObj = new AppObject
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Owner = this.Owner,
                EngineObjectType =                 this.EngineObjectType,
                Description =                 this.Description,
                Attributes =                 this.Attributes,
                ObjectType =                 this.ObjectType,
                PublishTime =                 this.PublishTime,
                Published =                 this.Published,
                Approved =                 this.Approved
                            };
                                                // The constructor already gave copyObj an empty
                                                // list, so AddRange fills that list rather than
                                                // replacing it. If this.Tags is null, List.AddRange
                                                // throws ArgumentNullException.
                                                copyObj.Tags.AddRange(this.Tags);
            copyObj.SourceObject =                 this.SourceObject;
            copyObj.DraftObject =                 this.DraftObject;
            copyObj.Name =                 this.Name;
                        copyObj.App = this.App;
            copyObj.AppObjectBlobId =                 this.AppObjectBlobId;
            copyObj.EngineObjectId =                 this.EngineObjectId;
            copyObj.ContentHash =                 this.ContentHash;
                        copyObj.File = this.File;
            copyObj.Size =                 this.Size;
                                    copyObj.Privileges = Privileges;
            return copyObj;
        }

        /// <summary>
        /// Returns this if it is already immutable. Otherwise it builds a new wrapper and inner
        /// object bound to the given cache, or to this object's cache when cache is null. When
        /// neither cache exists it throws the exception built by
        /// InMemoryMissingCacheObjectException. Immutable is set only at the end, after the
        /// standard properties have gone through the setters, because a setter on an immutable
        /// inner object would swap it out via ToMutable.
        /// </summary>
        public AppObject ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (innerObj.Immutable)
                return this;
            if(cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("AppObject");

            AppObject copyObj = new AppObject();

            copyObj.innerObj = new InnerAppObject();
            copyObj.innerObj._cache = cache != null ? cache : _cache;
            copyObj.ID = ID;
                        copyObj.CreatedDate = CreatedDate;
            copyObj.ModifiedDate = ModifiedDate;
            copyObj.ModifiedByUserName = ModifiedByUserName;
                        if(!innerObj.Immutable)
            {
                // References are reduced to IDs here. When Owner is null, OwnerId keeps whatever
                // value the new inner object starts with.
                if(Owner != null)
                {
                    copyObj.innerObj.OwnerId = Owner.ID;
                }
            }
            else
            {
                copyObj.innerObj.OwnerId = innerObj.OwnerId;
            }
            copyObj.innerObj.EngineObjectType = EngineObjectType;
            copyObj.innerObj.Description = Description;
            copyObj.innerObj.Attributes = Attributes;
            copyObj.innerObj.ObjectType = ObjectType;
            copyObj.innerObj.PublishTime = PublishTime;
            copyObj.innerObj.Published = Published;
            copyObj.innerObj.Approved = Approved;
                        // TagsIds becomes a new list each time, left empty when Tags is null, so
                        // SyncRelatedCache can iterate it without a null check.
                        copyObj.innerObj.TagsIds = new List<System.Guid>();
            if(!innerObj.Immutable)
            {
                if(Tags != null)
                {
                    copyObj.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
                }
            }
            else
            {
                copyObj.innerObj.TagsIds.AddRange(innerObj.TagsIds);
            }
            copyObj.innerObj.SourceObject = SourceObject;
            copyObj.innerObj.DraftObject = DraftObject;
            copyObj.innerObj.Name = Name;
                        if(!innerObj.Immutable)
            {
                if(App != null)
                {
                    copyObj.innerObj.AppId = App.ID;
                }
            }
            else
            {
                copyObj.innerObj.AppId = innerObj.AppId;
            }
            copyObj.innerObj.AppObjectBlobId = AppObjectBlobId;
            copyObj.innerObj.EngineObjectId = EngineObjectId;
            copyObj.innerObj.ContentHash = ContentHash;
                        if(!innerObj.Immutable)
            {
                if(File != null)
                {
                    copyObj.innerObj.FileId = File.ID;
                }
            }
            else
            {
                copyObj.innerObj.FileId = innerObj.FileId;
            }
            copyObj.innerObj.Size = Size;
            
            copyObj.innerObj.Immutable = true;
            
            return copyObj;
        }

        /// <summary>
        /// Returns this when it is already mutable. Otherwise the new wrapper takes
        /// innerObj.ToMutable(), and this cached wrapper keeps its own inner object.
        /// </summary>
        public AppObject ToMutable()
        {
            if (!innerObj.Immutable)
                return this;

            AppObject copyObj = new AppObject();
            copyObj.innerObj = innerObj.ToMutable();

            return copyObj;
        }

        /// <summary>
        /// Creates a second wrapper over the same innerObj, so both wrappers see the same data and
        /// the same cache reference. While that inner object is immutable, a setter on either
        /// wrapper switches only that wrapper to the ToMutable result. The SetId and AddId/DeleteId
        /// methods skip that switch, so they act on the shared inner object.
        /// </summary>
        public AppObject GetCopyFromCache()
        {
            AppObject copyObj = new AppObject();
            copyObj.innerObj = innerObj;

            return copyObj;
        }

        /// <summary>
        /// A null source returns at once. Any other value is cast to AppObject, and the cast throws
        /// InvalidCastException for another type.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            
            if (source == null) return;
            var template = (AppObject)source;
        }

        /// <summary>
        /// Requires an immutable instance that has a cache, and throws otherwise. For Add, this
        /// object's ID is added to each cached Tag listed in TagsIds and to the cached
        /// FileReference named by FileId; for Delete, the ID is removed from them. IDs with no
        /// cached entity are skipped, and any other SyncActionType changes nothing. Owner and App
        /// are not touched.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for AppObject is only for cached objects.");

            if (_cache == null)
                throw new Exception("Object not in cache.");
            foreach (var parentId in innerObj.TagsIds)
            {
                var cacheEntity = _cache.Get<Tag>(parentId);
                if (cacheEntity != null)
                {
                    if(syncActionType == SyncActionType.Add)
                    {
                        cacheEntity.AppObjectsIdsAddId(ID);
                    }
                    else if(syncActionType == SyncActionType.Delete)
                    {
                        cacheEntity.AppObjectsIdsDeleteId(ID);
                    }
                }
            }
            var f_cacheEntity = _cache.Get<FileReference>(innerObj.FileId);
            if (f_cacheEntity != null)
            {
                if(syncActionType == SyncActionType.Add)
                {
                    f_cacheEntity.AppObjectsIdsAddId(ID);
                }
                else if(syncActionType == SyncActionType.Delete)
                {
                    f_cacheEntity.AppObjectsIdsDeleteId(ID);
                }
            }
        }
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        
        /// <summary>
        /// Returns the ID of Owner, App or File by exact, case-sensitive name. A null reference,
        /// any other name including "Tags", or a null propertyName all give Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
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
        /// Lists only Owner (as User) and App, skipping any that are null. File and Tags are never
        /// added, so an object with neither Owner nor App yields an empty list.
        /// </summary>
        public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            List<Tuple<Type, System.Guid>> securityRelatedEntities = new List<Tuple<Type, Guid>>();
                                                if (Owner != null)
            {
                securityRelatedEntities.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
            }
                                            if (App != null)
            {
                securityRelatedEntities.Add(new Tuple<Type, Guid>(typeof(App), App.ID));
            }
                                    return securityRelatedEntities;
        }

        /// <summary>
        /// Builds a string map of every scalar plus the single-reference IDs, turning null strings
        /// into empty strings. Dates use yyyyMMddTHHmmss.ffffff: T is a literal, hours are 24-hour,
        /// and six fraction digits follow the dot. Tags are left out, and a missing Owner, App or
        /// File maps to an empty string rather than the empty Guid.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> propertyValueMap = new Dictionary<string, string>();
            propertyValueMap.Add("ID", ID.ToString());
            propertyValueMap.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValueMap.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValueMap.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());
            propertyValueMap.Add("EngineObjectType", EngineObjectType == null ? string.Empty : EngineObjectType.ToString());
            propertyValueMap.Add("Description", Description == null ? string.Empty : Description.ToString());
            propertyValueMap.Add("Attributes", Attributes == null ? string.Empty : Attributes.ToString());
            propertyValueMap.Add("ObjectType", ObjectType == null ? string.Empty : ObjectType.ToString());
            propertyValueMap.Add("PublishTime", PublishTime.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValueMap.Add("Published", Published.ToString());
            propertyValueMap.Add("Approved", Approved.ToString());
            propertyValueMap.Add("SourceObject", SourceObject == null ? string.Empty : SourceObject.ToString());
            propertyValueMap.Add("DraftObject", DraftObject == null ? string.Empty : DraftObject.ToString());
            propertyValueMap.Add("Name", Name == null ? string.Empty : Name.ToString());
            propertyValueMap.Add("AppObjectBlobId", AppObjectBlobId == null ? string.Empty : AppObjectBlobId.ToString());
            propertyValueMap.Add("EngineObjectId", EngineObjectId == null ? string.Empty : EngineObjectId.ToString());
            propertyValueMap.Add("ContentHash", ContentHash == null ? string.Empty : ContentHash.ToString());
            propertyValueMap.Add("Size", Size.ToString());
                                                propertyValueMap.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
                                            propertyValueMap.Add("App.ID", App != null ? App.ID.ToString() : string.Empty);
                                                propertyValueMap.Add("File.ID", File != null ? File.ID.ToString() : string.Empty);
                                                return propertyValueMap;
        }

        /// <summary>
        /// Gives the same results as GetRelatedObjectID for the three names, except that a null
        /// referenceName throws NullReferenceException from Equals instead of returning Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName) {
            if (referenceName.Equals("Owner") && Owner != null) return Owner.ID;
            if (referenceName.Equals("App") && App != null) return App.ID;
            if (referenceName.Equals("File") && File != null) return File.ID;
            return Guid.Empty;
        }

        /// <summary>
        /// The empty body means initOptional has no effect.
        /// </summary>
        public override void Init(bool initOptional)
        {
        }

        /// <summary>
        /// Compares base state first, then every scalar field. Strings use ordinal string.Equals,
        /// and two nulls count as equal. Owner, Tags, App and File are not compared, so two objects
        /// that differ only in their references are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            AppObject toCompare = obj as AppObject;
            if (toCompare == null)
                return false;
            if (!base.Equals(toCompare))
                return false;
            if (EngineObjectType == null ? toCompare.EngineObjectType != null : !EngineObjectType.Equals(toCompare.EngineObjectType))
                return false;
            if (Description == null ? toCompare.Description != null : !Description.Equals(toCompare.Description))
                return false;
            
            
            if (Attributes == null ? toCompare.Attributes != null : !Attributes.Equals(toCompare.Attributes))
                return false;
            if (ObjectType == null ? toCompare.ObjectType != null : !ObjectType.Equals(toCompare.ObjectType))
                return false;
            if (!PublishTime.Equals(toCompare.PublishTime))
                return false;
            if (!Published.Equals(toCompare.Published))
                return false;
            if (!Approved.Equals(toCompare.Approved))
                return false;
            
            
            if (SourceObject == null ? toCompare.SourceObject != null : !SourceObject.Equals(toCompare.SourceObject))
                return false;
            if (DraftObject == null ? toCompare.DraftObject != null : !DraftObject.Equals(toCompare.DraftObject))
                return false;
            if (Name == null ? toCompare.Name != null : !Name.Equals(toCompare.Name))
                return false;
            
            
            if (AppObjectBlobId == null ? toCompare.AppObjectBlobId != null : !AppObjectBlobId.Equals(toCompare.AppObjectBlobId))
                return false;
            if (EngineObjectId == null ? toCompare.EngineObjectId != null : !EngineObjectId.Equals(toCompare.EngineObjectId))
                return false;
            if (ContentHash == null ? toCompare.ContentHash != null : !ContentHash.Equals(toCompare.ContentHash))
                return false;
            
            if (!Size.Equals(toCompare.Size))
                return false;
            
            return true;
        }

        /// <summary>
        /// Combines the base hash with the same fields Equals compares, so objects that Equals
        /// reports as equal also hash equally, provided the base class keeps that rule. Each term
        /// is multiplied by 397 before the XOR because * binds tighter than ^, and a null string
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            
            return base.GetHashCode()
            ^ (EngineObjectType != null ? EngineObjectType.GetHashCode() : 0) * 397
            ^ (Description != null ? Description.GetHashCode() : 0) * 397
            ^ (Attributes != null ? Attributes.GetHashCode() : 0) * 397
            ^ (ObjectType != null ? ObjectType.GetHashCode() : 0) * 397
            ^ (PublishTime.GetHashCode()) * 397
            ^ (Published.GetHashCode()) * 397
            ^ (Approved.GetHashCode()) * 397
            
            ^ (SourceObject != null ? SourceObject.GetHashCode() : 0) * 397
            ^ (DraftObject != null ? DraftObject.GetHashCode() : 0) * 397
            ^ (Name != null ? Name.GetHashCode() : 0) * 397
            
            ^ (AppObjectBlobId != null ? AppObjectBlobId.GetHashCode() : 0) * 397
            ^ (EngineObjectId != null ? EngineObjectId.GetHashCode() : 0) * 397
            ^ (ContentHash != null ? ContentHash.GetHashCode() : 0) * 397
            
            ^ (Size.GetHashCode()) * 397;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null validator. Otherwise the validator decides the
        /// result and fills brokenRules.
        /// </summary>
        public bool Validate(IValidator<AppObject> validator, global::Repository.Domain.Validation.ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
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

        // IRebuildableEntity Members
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Matches names case-insensitively after invariant lower-casing, unlike
            // GetRelatedObjectID. The value is cast to the property's type, so a wrong type throws
            // InvalidCastException, while null clears the reference. Unknown names, including
            // "tags", are ignored, and a null propertyName throws NullReferenceException.
            // Assignments go through the setters, so an immutable inner object is switched to its
            // mutable form first.
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                                                                                case "owner":
                                            this.Owner = (User)singleChildOrRef;
                        break;
                                        case "app":
                                            this.App = (App)singleChildOrRef;
                        break;
                                        case "file":
                                            this.File = (FileReference)singleChildOrRef;
                        break;
                                    }
        }
    }
}
