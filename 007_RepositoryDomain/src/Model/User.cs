/*
 * Defines the User entity as a thin wrapper whose every property reads and writes a private
 * InnerUser object, with copy-on-write: a setter that meets an immutable inner object first swaps
 * in the mutable copy returned by InnerUser.ToMutable and writes to that. ToImmutable turns a live
 * User into a cached form that keeps only the ids of its children, tags and navigational lists,
 * together with a cache handle. SyncRelatedCache and CacheChildRelation then keep cached children
 * and tags linked to the user. The copy methods give a depth-limited scalar copy, a shallow full
 * copy, or a wrapper that shares the inner object. Equality and hashing compare scalar fields, the
 * key expression and unique key string use UserId and UserDirectory, and identification and
 * modification stamps are passed on to the CustomProperties and Attributes children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The DataMember names set the serialized field names, and only members marked [DataMember]
    /// take part in data-contract serialization, so RolesString and the two navigational lists are
    /// left out of it.
    /// </summary>
    [DataContract]
    [Resource(Name = "User", FullName = "User", Operations = Operations.All)]
    [AllowedSecurityActions(143L)]
    public class User : AbstractRepositoryRootObject, ICopyable<User>, IValidatable<User>, ICustomPropertiesObject, ICustomPropertyResourceObject, IKeyedObject<User>, IRebuildableEntity, IRulesEngineUser, IResourceObject
    {
        /// <summary>
        /// Holds all of the user's state. Several User wrappers can point at the same InnerUser
        /// (GetCopyFromCache shares it outright), and its Immutable flag decides whether setters
        /// write in place or first take a mutable copy.
        /// </summary>
        private InnerUser innerObj;

        /// <summary>
        /// Forwards to the inner object, so the cache handle set by ToImmutable travels with the
        /// inner instance and is seen by every wrapper that shares it.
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
        /// Lets callers fail fast before an update: it throws while the inner object is the
        /// immutable cached form, whereas the property setters would instead switch to a mutable
        /// copy.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #region Properties

        [Key]
        [DataMember(Name = "id")]
        [InCondensed]
        [StandardProperty]
        public override Guid ID
        {
            // Getters read innerObj without a null check and rely on every constructor assigning
            // it first.
            get
            {
                return innerObj.ID;
            }
            // Each setter in this class takes the same three steps: create the inner object if
            // there is none, replace an immutable inner object with its mutable copy, then write.
            // Only this wrapper's innerObj field is rebound, so other wrappers holding the cached
            // inner object keep pointing at it.
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }


        [Required]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]

        [StandardProperty]
        public override DateTime CreatedDate
        {
            get
            {
                return innerObj.CreatedDate;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }


        [Required]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]

        [StandardProperty]
        public override DateTime ModifiedDate
        {
            get
            {
                return innerObj.ModifiedDate;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }


        [Required]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]

        [StandardProperty]
        public override String ModifiedByUserName
        {
            get
            {
                return innerObj.ModifiedByUserName;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }


        /// <summary>
        /// These id helpers act on the inner object's id lists directly and, unlike the setters, do
        /// not switch to a mutable copy first, so on a cached user they change the inner instance
        /// that every sharing wrapper sees. SyncRelatedCache calls the matching helpers on cached
        /// Tag objects.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id) => ((InnerUser)innerObj).CustomPropertiesIdsAddId(id);
        public void CustomPropertiesIdsDeleteId(Guid id) => ((InnerUser)innerObj).CustomPropertiesIdsDeleteId(id);

        /// <summary>
        /// Owned children. ToImmutable stores only their ids, and Identify, ModifyDate,
        /// ModifyUserName and CacheChildRelation all walk this list, so it must be non-null when
        /// those run.
        /// </summary>
        [Child]
        [DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get
            {
                return innerObj.CustomProperties;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CustomProperties = value;
            }
        }


        /// <summary>
        /// UserId and UserDirectory together form the user's key: GetKeyExpression matches them
        /// case-insensitively and GetKeyAsUniqueString joins them, so both must be non-null before
        /// either is called.
        /// </summary>
        [Required]
        [Index]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(255)]
        [DataMember(Name = "userId")]
        [DefaultValue("")]
        public virtual String UserId
        {
            get
            {
                return innerObj.UserId;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UserId = value;
            }
        }


        [Required]
        [Index]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(255)]
        [DataMember(Name = "userDirectory")]
        [DefaultValue("")]
        public virtual String UserDirectory
        {
            get
            {
                return innerObj.UserDirectory;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UserDirectory = value;
            }
        }


        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(255)]
        [DataMember(Name = "userDirectoryConnectorName")]
        [DefaultValue("")]
        public virtual String UserDirectoryConnectorName
        {
            get
            {
                return innerObj.UserDirectoryConnectorName;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.UserDirectoryConnectorName = value;
            }
        }


        [IsOptional]
        [InCondensed]
        [SecurityAccessible]
        [MaxLength(511)]
        [DataMember(Name = "name")]
        [DefaultValue("")]
        public virtual String Name
        {
            get
            {
                return innerObj.Name;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Name = value;
            }
        }


        /// <summary>
        /// Has no [DataMember], so the data-contract form carries roles only through Roles;
        /// GetPropertyValues reports this string under both the Roles and RolesString keys.
        /// </summary>
        [MaxLength]
        [DefaultValue("")]
        public string RolesString
        {
            get
            {
                return innerObj.RolesString;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.RolesString = value;
            }
        }


        /// <summary>
        /// [NotMapped] keeps this array out of the EF-style mapping, which leaves RolesString as
        /// the mapped form. This class never converts between the two: the constructor, the copies
        /// and ToImmutable set Roles only.
        /// </summary>
        [IsOptional]
        [NotMapped]
        [SecurityAccessible]
        [MaxLength]
        [DataMember(Name = "roles")]
        [DefaultValue(new String[] { })]
        public virtual String[] Roles
        {
            get
            {
                return innerObj.Roles;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Roles = value;
            }
        }


        public void AttributesIdsAddId(Guid id) => ((InnerUser)innerObj).AttributesIdsAddId(id);
        public void AttributesIdsDeleteId(Guid id) => ((InnerUser)innerObj).AttributesIdsDeleteId(id);

        /// <summary>
        /// A [Child] list handled like CustomProperties in ToImmutable, SyncRelatedCache,
        /// CacheChildRelation, Identify and the Modify methods, and also listed by
        /// GetSecurityRelatedEntities.
        /// </summary>
        [Child]
        [SecurityAccessible]
        [DataMember(Name = "attributes")]
        public virtual List<UserAttribute> Attributes
        {
            get
            {
                return innerObj.Attributes;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Attributes = value;
            }
        }


        [IsOptional]
        [DataMember(Name = "inactive")]
        [DefaultValue(false)]
        public virtual Boolean Inactive
        {
            get
            {
                return innerObj.Inactive;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Inactive = value;
            }
        }


        [Required]
        [DataMember(Name = "removedExternally")]
        [DefaultValue(false)]
        public virtual Boolean RemovedExternally
        {
            get
            {
                return innerObj.RemovedExternally;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.RemovedExternally = value;
            }
        }


        [Required]
        [DataMember(Name = "blacklisted")]
        [DefaultValue(false)]
        public virtual Boolean Blacklisted
        {
            get
            {
                return innerObj.Blacklisted;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Blacklisted = value;
            }
        }


        [IsOptional]
        [DataMember(Name = "deleteProhibited")]
        [DefaultValue(false)]
        public virtual Boolean DeleteProhibited
        {
            get
            {
                return innerObj.DeleteProhibited;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.DeleteProhibited = value;
            }
        }


        public void TagsIdsAddId(Guid id) => ((InnerUser)innerObj).TagsIdsAddId(id);
        public void TagsIdsDeleteId(Guid id) => ((InnerUser)innerObj).TagsIdsDeleteId(id);

        /// <summary>
        /// [Reference] rather than [Child]. Copies of tags go through the instance cache with a
        /// reference depth, SyncRelatedCache edits each tag's own user-id list, and
        /// CacheChildRelation, Identify and the Modify methods leave tags alone.
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "tags")]
        public virtual List<Tag> Tags
        {
            get
            {
                return innerObj.Tags;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Tags = value;
            }
        }


        /// <summary>
        /// Navigational lists have no [DataMember]. GetScalarCopy always resets them to empty,
        /// ToImmutable records their ids only when includeNavigational is true, and
        /// CopyNavigationalProperties moves them between wrappers.
        /// </summary>
        [Navigational]
        public virtual List<OdagServiceSettings> OdagServiceSettingss
        {
            get
            {
                return innerObj.OdagServiceSettingss;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.OdagServiceSettingss = value;
            }
        }

        public void OdagServiceSettingssIdsAddId(Guid id) => ((InnerUser)innerObj).OdagServiceSettingssIdsAddId(id);
        public void OdagServiceSettingssIdsDeleteId(Guid id) => ((InnerUser)innerObj).OdagServiceSettingssIdsDeleteId(id);


        [Navigational]
        public virtual List<SystemNotification> SystemNotifications
        {
            get
            {
                return innerObj.SystemNotifications;
            }
            set
            {
                if (innerObj == null)
                    innerObj = new InnerUser();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.SystemNotifications = value;
            }
        }

        public void SystemNotificationsIdsAddId(Guid id) => ((InnerUser)innerObj).SystemNotificationsIdsAddId(id);
        public void SystemNotificationsIdsDeleteId(Guid id) => ((InnerUser)innerObj).SystemNotificationsIdsDeleteId(id);

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Assigns innerObj before any setter runs, so the setters write straight into it, then
        /// gives every property a non-null default; the copy, identify and modify methods depend on
        /// the lists being non-null.
        /// </summary>
        public User()
        {
            innerObj = new InnerUser();
            this.ID = default(Guid);
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CustomProperties = new List<CustomPropertyValue>();
            this.UserId = "";
            this.UserDirectory = "";
            this.UserDirectoryConnectorName = "";
            this.Name = "";
            this.Roles = new String[] { };
            this.Attributes = new List<UserAttribute>();
            this.Inactive = false;
            this.RemovedExternally = false;
            this.Blacklisted = false;
            this.DeleteProhibited = false;
            this.Tags = new List<Tag>();
            this.OdagServiceSettingss = new List<OdagServiceSettings>();
            this.SystemNotifications = new List<SystemNotification>();
        }

        /// <summary>
        /// Builds a default user through the bool constructor, then lets the base class copy the
        /// given repository object onto it; any property that copy does not set keeps its default.
        /// </summary>
        public User(IRepositoryObject repositoryObject)
            : this(false)
        {
            base.Copy(repositoryObject, this);
        }

        /// <summary>
        /// Init(false) is the empty override below, so false gives the same result as the default
        /// constructor. True adds one sample CustomPropertyValue, UserAttribute and Tag and leaves
        /// the navigational lists empty.
        /// </summary>
        public User(bool populateExtensively)
            : this()
        {
            Init(false);
            if (populateExtensively)
            {
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
                this.Attributes.Add(new UserAttribute(populateExtensively));
                this.Tags.Add(new Tag());
            }
        }

        #endregion Constructors

        #region Copy

        /// <summary>
        /// Fills this user from source by passing this as the target of source's GetScalarCopy.
        /// True for includeRefsAndChildren becomes depth -1, which the copy never counts down to 0,
        /// so tags and children are copied to any depth; false becomes 0, which leaves this user's
        /// tag and child lists empty.
        /// </summary>
        public void CopyFrom(User source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public User GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// refDepth limits how many reference hops (Tags) are followed, and childDepth limits how
        /// many child levels (CustomProperties, Attributes) are copied; each call starts a fresh
        /// ModelInstanceCache.
        /// </summary>
        public User GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// target lets CopyFrom fill an existing user. When a target is given, its standard
        /// properties stay untouched unless includeStandardProperties is true, while every list
        /// property is replaced.
        /// </summary>
        internal User GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, User target = null)
        {
            User sharedCopy = target ?? new User();


            if (includeStandardProperties)
            {
                sharedCopy.ID = this.ID;
                sharedCopy.CreatedDate = this.CreatedDate;
                sharedCopy.ModifiedDate = this.ModifiedDate;
                sharedCopy.ModifiedByUserName = this.ModifiedByUserName;
            }

            sharedCopy.UserId = this.UserId;
            sharedCopy.UserDirectory = this.UserDirectory;
            sharedCopy.UserDirectoryConnectorName = this.UserDirectoryConnectorName;
            sharedCopy.Name = this.Name;
            sharedCopy.Roles = this.Roles;
            sharedCopy.Inactive = this.Inactive;
            sharedCopy.RemovedExternally = this.RemovedExternally;
            sharedCopy.Blacklisted = this.Blacklisted;
            sharedCopy.DeleteProhibited = this.DeleteProhibited;

            // refDepth 0 stops at this level. Otherwise each tag is copied one reference level
            // shallower with childDepth unchanged, through the shared instanceCache keyed by the
            // source tag, and the factory's dst is passed on as that copy's target. Example:
            // refDepth 1 copies the tags, and each tag copy receives refDepth 0.
            sharedCopy.Tags = refDepth == 0 ? null : this.Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList();
            // A null from the depth check, or from ?. when this.Tags is null, becomes an empty
            // list, so a copy never holds a null Tags.
            if (sharedCopy.Tags == null) sharedCopy.Tags = new List<Tag>();

            // 1 to many
            sharedCopy.CustomProperties = childDepth == 0 ? null : this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList();
            // Children are copied directly, not through instanceCache, with childDepth decreased
            // and refDepth unchanged; as with Tags, a null result becomes an empty list.
            if (sharedCopy.CustomProperties == null) sharedCopy.CustomProperties = new List<CustomPropertyValue>();

            // 1 to many
            sharedCopy.Attributes = childDepth == 0 ? null : this.Attributes?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList();
            if (sharedCopy.Attributes == null) sharedCopy.Attributes = new List<UserAttribute>();

            // The scalar copy never copies navigational lists, so the result always starts with
            // them empty.
            sharedCopy.OdagServiceSettingss = new List<OdagServiceSettings>();
            sharedCopy.SystemNotifications = new List<SystemNotification>();
            return sharedCopy;
        }

        /// <summary>
        /// A shallow copy. The new user's lists, already created by its constructor, receive the
        /// same element objects rather than copies, and the navigational lists are assigned as they
        /// are. Privileges from the base class is carried over, which the scalar copy does not do.
        /// AddRange expects this user's three child and tag lists to be non-null.
        /// </summary>
        public User GetFullCopy()
        {
            var sharedCopy = new User
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };

            sharedCopy.CustomProperties.AddRange(this.CustomProperties);
            sharedCopy.UserId = this.UserId;
            sharedCopy.UserDirectory = this.UserDirectory;
            sharedCopy.UserDirectoryConnectorName = this.UserDirectoryConnectorName;
            sharedCopy.Name = this.Name;
            sharedCopy.Roles = this.Roles;
            sharedCopy.Attributes.AddRange(this.Attributes);
            sharedCopy.Inactive = this.Inactive;
            sharedCopy.RemovedExternally = this.RemovedExternally;
            sharedCopy.Blacklisted = this.Blacklisted;
            sharedCopy.DeleteProhibited = this.DeleteProhibited;
            sharedCopy.Tags.AddRange(this.Tags);
            sharedCopy.OdagServiceSettingss = this.OdagServiceSettingss;
            sharedCopy.SystemNotifications = this.SystemNotifications;
            sharedCopy.Privileges = this.Privileges;


            return sharedCopy;
        }

        #endregion Copy

        #region Cache

        /// <summary>
        /// Builds the cached, immutable form. Standard properties go through the setters, while
        /// everything else is written straight into a fresh InnerUser. A cache handle is required,
        /// taken from the argument or else from this user's inner object; with neither, the method
        /// throws.
        /// </summary>
        public User ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An already immutable user is returned as it is, and the cache argument and
            // includeNavigational are then ignored.
            if (innerObj.Immutable)
                return this;

            if (cache == null && this._cache == null)
                throw this.InMemoryMissingCacheObjectException(nameof(User));
            var immutableObject = new User();
            immutableObject.innerObj = new InnerUser();
            immutableObject.innerObj._cache = cache ?? this._cache;

            // The setters write into the new inner object in place because it is not yet flagged
            // immutable.
            immutableObject.ID = this.ID;
            immutableObject.CreatedDate = this.CreatedDate;
            immutableObject.ModifiedDate = this.ModifiedDate;
            immutableObject.ModifiedByUserName = this.ModifiedByUserName;



            // Each list is reduced to the IDs of its elements. Example: Tags holding two tags
            // yields TagsIds with those two IDs, and a null list leaves an empty id list.
            immutableObject.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!((InnerUser)innerObj).Immutable)
            {
                if (this.CustomProperties != null) immutableObject.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
            }
            else
            {
                immutableObject.innerObj.CustomPropertiesIds.AddRange(((InnerUser)innerObj).CustomPropertiesIds);
            }
            immutableObject.innerObj.UserId = this.UserId;
            immutableObject.innerObj.UserDirectory = this.UserDirectory;
            immutableObject.innerObj.UserDirectoryConnectorName = this.UserDirectoryConnectorName;
            immutableObject.innerObj.Name = this.Name;
            immutableObject.innerObj.Roles = this.Roles;
            immutableObject.innerObj.AttributesIds = new List<Guid>();
            if (!((InnerUser)innerObj).Immutable)
            {
                if (this.Attributes != null) immutableObject.innerObj.AttributesIds.AddRange(this.Attributes.Select(x => x.ID));
            }
            else
            {
                immutableObject.innerObj.AttributesIds.AddRange(((InnerUser)innerObj).AttributesIds);
            }
            immutableObject.innerObj.Inactive = this.Inactive;
            immutableObject.innerObj.RemovedExternally = this.RemovedExternally;
            immutableObject.innerObj.Blacklisted = this.Blacklisted;
            immutableObject.innerObj.DeleteProhibited = this.DeleteProhibited;
            immutableObject.innerObj.TagsIds = new List<Guid>();
            if (!((InnerUser)innerObj).Immutable)
            {
                if (this.Tags != null) immutableObject.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
            }
            else
            {
                immutableObject.innerObj.TagsIds.AddRange(((InnerUser)innerObj).TagsIds);
            }
            immutableObject.innerObj.OdagServiceSettingssIds = new List<Guid>();
            immutableObject.innerObj.SystemNotificationsIds = new List<Guid>();
            // With includeNavigational false, both navigational id lists stay empty.
            if (includeNavigational)
            {
                if (!((InnerUser)innerObj).Immutable)
                {
                    if (this.OdagServiceSettingss != null) immutableObject.innerObj.OdagServiceSettingssIds.AddRange(this.OdagServiceSettingss.Select(x => x.ID));
                }
                else
                {
                    immutableObject.innerObj.OdagServiceSettingssIds.AddRange(((InnerUser)innerObj).OdagServiceSettingssIds);
                }
                if (!((InnerUser)innerObj).Immutable)
                {
                    if (this.SystemNotifications != null) immutableObject.innerObj.SystemNotificationsIds.AddRange(this.SystemNotifications.Select(x => x.ID));
                }
                else
                {
                    immutableObject.innerObj.SystemNotificationsIds.AddRange(((InnerUser)innerObj).SystemNotificationsIds);
                }
            }

            // The flag is set last: setting it before the ID and date setter calls above would
            // make them swap the new inner object for a mutable copy.
            immutableObject.innerObj.Immutable = true;
            return immutableObject;
        }

        /// <summary>
        /// Returns this when already mutable; otherwise returns a new wrapper around the inner
        /// object's mutable copy, leaving this wrapper's innerObj in place.
        /// </summary>
        public User ToMutable()
        {
            if (!innerObj.Immutable)
                return this;
            // The initializer runs after the default constructor, so the default inner object
            // built there is replaced.
            return new User
            {
                innerObj = innerObj.ToMutable()
            };
        }

        /// <summary>
        /// The copy shares this user's inner object rather than a clone. While that object is
        /// mutable, a write through either wrapper shows in both; once it is immutable, the first
        /// setter call on the copy gives the copy its own mutable inner object.
        /// </summary>
        public User GetCopyFromCache()
        {
            User copy = new User();
            copy.innerObj = this.innerObj;
            return copy;
        }

        /// <summary>
        /// Null is ignored, and any object that is not a User makes the cast throw
        /// InvalidCastException. Only the two navigational lists are taken, as assigned through the
        /// setters.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;
            var src = (User)source;
            this.OdagServiceSettingss = src.OdagServiceSettingss;
            this.SystemNotifications = src.SystemNotifications;
        }

        /// <summary>
        /// Links cached children and tags to this user or unlinks them. Add sets each child's user
        /// link to this ID and adds the ID to each tag's user list; Delete sets the child link to
        /// Guid.Empty and removes the ID from each tag. Ids missing from the cache are skipped,
        /// other action types change nothing, and navigational ids are not touched. Only a cached
        /// user with a cache handle may call it.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for User is only for cached objects.");
            var cache = this._cache ?? throw new Exception("Object not in cache.");
            foreach (var id in innerObj.CustomPropertiesIds)
            {
                var related = cache.Get<CustomPropertyValue>(id);
                if (related != null)
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            related.UserIdSetId(this.ID);
                            break;

                        case SyncActionType.Delete:
                            related.UserIdSetId(Guid.Empty);
                            break;
                    }
            }
            foreach (var id in innerObj.AttributesIds)
            {
                var related = cache.Get<UserAttribute>(id);
                if (related != null)
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            related.UserIdSetId(this.ID);
                            break;

                        case SyncActionType.Delete:
                            related.UserIdSetId(Guid.Empty);
                            break;
                    }
            }
            foreach (var id in innerObj.TagsIds)
            {
                var related = cache.Get<Tag>(id);
                if (related != null)
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            related.UsersIdsAddId(this.ID);
                            break;

                        case SyncActionType.Delete:
                            related.UsersIdsDeleteId(this.ID);
                            break;
                    }
            }


        }

        /// <summary>
        /// Mirrors a user's owned children into the cache, leaving tags and navigational lists
        /// alone. entityObject must be a User, and so must dbObject when it is given.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
        {
            var sourceObj = (User)entityObject;
            switch (syncActionType)
            {
                // Add inserts only children for which cache.Get returns null, so repeating an Add
                // does not insert them twice.
                case SyncActionType.Add:
                    foreach (var item in sourceObj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(item.ID) == null)
                        {
                            cache.Add(item);
                        }
                    }
                    break;
                case SyncActionType.Update:
                    var existingIds = new List<Guid>();//To handle delete conditions to sync with cached database
                    foreach (var item in sourceObj.CustomProperties)
                    {
                        cache.Update(item);
                        existingIds.Add(item.ID);
                    }
                    // Example: dbObject holds children a, b and c and the source holds a and c, so
                    // b is deleted from the cache. Without a dbObject, no children are removed.
                    if (dbObject != null)//Doing removal sync with database
                    {
                        foreach (var id in ((User)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
                            cache.Delete<CustomPropertyValue>(id);
                        }
                    }

                    break;
                // Delete removes only the children the cache currently returns.
                case SyncActionType.Delete:
                    foreach (var item in sourceObj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(item.ID) != null)
                        {
                            cache.Delete<CustomPropertyValue>(item.ID);
                        }
                    }
                    break;
            }

            // The same three cases for Attributes; existingIds is declared again because each
            // switch block has its own scope.
            switch (syncActionType)
            {
                case SyncActionType.Add:
                    foreach (var item in sourceObj.Attributes)
                    {
                        if (cache.Get<UserAttribute>(item.ID) == null)
                        {
                            cache.Add(item);
                        }
                    }
                    break;
                case SyncActionType.Update:
                    var existingIds = new List<Guid>();//To handle delete conditions to sync with cached database
                    foreach (var item in sourceObj.Attributes)
                    {
                        cache.Update(item);
                        existingIds.Add(item.ID);
                    }
                    if (dbObject != null)//Doing removal sync with database
                    {
                        foreach (var id in ((User)dbObject).Attributes.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
                            cache.Delete<UserAttribute>(id);
                        }
                    }

                    break;
                case SyncActionType.Delete:
                    foreach (var item in sourceObj.Attributes)
                    {
                        if (cache.Get<UserAttribute>(item.ID) != null)
                        {
                            cache.Delete<UserAttribute>(item.ID);
                        }
                    }
                    break;
            }

        }

        #endregion Cache



        /// <summary>
        /// User has no single-valued reference handled here, so every property name yields
        /// Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }


        /// <summary>
        /// Lists the owned children with their types for security checks; tags and navigational
        /// lists are left out, and a null list adds nothing.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var returnList = new List<Tuple<Type, Guid>>();
            if (this.CustomProperties != null) returnList.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            if (this.Attributes != null) returnList.AddRange(this.Attributes.Select(x => new Tuple<Type, Guid>(typeof(UserAttribute), x.ID)));

            return returnList;
        }

        /// <summary>
        /// Flattens scalar values to strings. Lists, the Roles array and Privileges are left out,
        /// and the Roles key carries RolesString. Dates use a fixed-width format (four-digit year,
        /// month, day, 'T', hours, minutes, seconds, six fractional digits), so string order
        /// matches time order. Null strings become empty, and booleans give True or False.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            return new Dictionary<string, string>
            {
                { "ID", this.ID.ToString() },
                { "CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff") },
                { "ModifiedByUserName", this.ModifiedByUserName ?? String.Empty },
                { "UserId", this.UserId ?? String.Empty },
                { "UserDirectory", this.UserDirectory ?? String.Empty },
                { "UserDirectoryConnectorName", this.UserDirectoryConnectorName ?? String.Empty },
                { "Name", this.Name ?? String.Empty },
                { "Roles", this.RolesString ?? String.Empty },
                { "RolesString", this.RolesString ?? String.Empty },
                { "Inactive", this.Inactive.ToString() },
                { "RemovedExternally", this.RemovedExternally.ToString() },
                { "Blacklisted", this.Blacklisted.ToString() },
                { "DeleteProhibited", this.DeleteProhibited.ToString() },
            };
        }

        /// <summary>
        /// Likewise returns Guid.Empty for any reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Empty here, so the bool constructor's Init(false) call has no effect in this class.
        /// </summary>
        public override void Init(bool initOptional)
        {

        }

        #region Other

        /// <summary>
        /// Compares the base class's values plus four strings and four booleans; Roles, RolesString
        /// and the lists are ignored. String.Equals here is ordinal and case-sensitive, unlike
        /// GetKeyExpression, so two users whose UserId differs only in case are unequal yet match
        /// by key.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as User;
            return other != null && base.Equals(other)
                && (this.UserId == null ? other.UserId == null : this.UserId.Equals(other.UserId))
                && (this.UserDirectory == null ? other.UserDirectory == null : this.UserDirectory.Equals(other.UserDirectory))
                && (this.UserDirectoryConnectorName == null ? other.UserDirectoryConnectorName == null : this.UserDirectoryConnectorName.Equals(other.UserDirectoryConnectorName))
                && (this.Name == null ? other.Name == null : this.Name.Equals(other.Name))
                && this.Inactive.Equals(other.Inactive)
                && this.RemovedExternally.Equals(other.RemovedExternally)
                && this.Blacklisted.Equals(other.Blacklisted)
                && this.DeleteProhibited.Equals(other.DeleteProhibited);
        }

        /// <summary>
        /// Mixes the same fields as Equals, so equal users hash alike provided the base class
        /// follows the same rule. Each field's hash is multiplied by 397 and XORed in, and
        /// unchecked lets the products wrap on overflow. Example: Boolean.GetHashCode gives 1 for
        /// true and 0 for false, so Inactive true XORs in 397 while false leaves the result
        /// unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = base.GetHashCode();
                result ^= (this.UserId != null ? this.UserId.GetHashCode() : 0) * 397;
                result ^= (this.UserDirectory != null ? this.UserDirectory.GetHashCode() : 0) * 397;
                result ^= (this.UserDirectoryConnectorName != null ? this.UserDirectoryConnectorName.GetHashCode() : 0) * 397;
                result ^= (this.Name != null ? this.Name.GetHashCode() : 0) * 397;
                result ^= this.Inactive.GetHashCode() * 397;
                result ^= this.RemovedExternally.GetHashCode() * 397;
                result ^= this.Blacklisted.GetHashCode() * 397;
                result ^= this.DeleteProhibited.GetHashCode() * 397;

                return result;
            }
        }

        #endregion Other

        #region Validate

        /// <summary>
        /// This method should only be called via one of the extension methods RecursiveValidate() or 
        /// ThrowOnRecursiveInvalid()
        /// </summary>
        /// <param name="validator"></param>
        /// <param name="operation"></param>
        /// <param name="brokenRules"></param>
        /// <returns></returns>
        public bool Validate(IValidator<User> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws. Otherwise the validator alone decides the result and fills
            // brokenRules; this method does not visit children itself.
            if (validator == null)
                throw new ArgumentNullException(nameof(validator));

            return validator.IsValid(this, operation, out brokenRules);
        }

        #endregion Validate

        #region Identify

        /// <summary>
        /// Identifies this user through the base class, then each owned child; tags are not
        /// touched, and both child lists must be non-null.
        /// </summary>
        public override void Identify()
        {
            base.Identify();

            foreach (var i in this.CustomProperties)
                i.Identify();

            foreach (var i in this.Attributes)
                i.Identify();
        }

        #endregion Identify

        #region Modify

        /// <summary>
        /// Stamps the same date and flag on this user and on every owned child; tags are not
        /// stamped, and both child lists must be non-null.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);

            foreach (var i in this.CustomProperties)
                i.ModifyDate(modifyDate, modifyDateFlag);

            foreach (var i in this.Attributes)
                i.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Sets the modifying user name in the same way, on this user and on each owned child.
        /// </summary>
        public override void ModifyUserName(String modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);

            foreach (var i in this.CustomProperties)
                i.ModifyUserName(modifiedByUserName);

            foreach (var i in this.Attributes)
                i.ModifyUserName(modifiedByUserName);
        }

        #endregion Modify

        /// <summary>
        /// Returns an expression tree rather than a delegate; it matches UserId and UserDirectory
        /// case-insensitively by lowering both sides. Because this is captured, its current values
        /// are read when the expression is evaluated, and a null UserId or UserDirectory on this
        /// user throws if it is evaluated in memory.
        /// </summary>
        public Expression<Func<User, bool>> GetKeyExpression() =>
            x => x.UserId.ToLower().Equals(this.UserId.ToLower()) && x.UserDirectory.ToLower().Equals(this.UserDirectory.ToLower());

        /// <summary>
        /// Joins UserId and UserDirectory, each followed by the separator "\n\t\n", without
        /// lowering case, so unlike GetKeyExpression this key is case-sensitive. Example: UserId
        /// "u1" and UserDirectory "d1" give "u1\n\t\nd1\n\t\n", and the separator keeps "ab" plus
        /// "c" apart from "a" plus "bc". Both values must be non-null.
        /// </summary>
        public string GetKeyAsUniqueString() => this.UserId.ToString() + "\n\t\n" +
this.UserDirectory.ToString() + "\n\t\n";

        /// <summary>
        /// Does nothing: every property name and value passed here is ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
