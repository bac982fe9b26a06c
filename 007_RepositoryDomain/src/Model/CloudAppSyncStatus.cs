/*
 * Holds a sync status value, two sync timestamps and references to a CloudCredentials and an App
 * as a repository entity, keeping all state in an inner record that the public properties read and
 * write through. Setters work copy-on-write: each first ensures an inner record exists and, if it
 * is flagged immutable, swaps in the record from ToMutable before writing. ToImmutable builds a
 * new wrapper whose inner record holds the reference IDs and an entity cache and is flagged
 * immutable last. SyncRelatedCache then works only on such cached records, while GetScalarCopy and
 * GetFullCopy produce mutable copies that copy references to different depths.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "CloudAppSyncStatus", FullName = "CloudAppSyncStatus", Operations = (Operations)65528)]
    [AllowedSecurityActions(15L)]
    public class CloudAppSyncStatus : AbstractRepositoryRootObject, ICopyable<CloudAppSyncStatus>, IValidatable<CloudAppSyncStatus>, IRebuildableEntity
    {
        /// <summary>
        /// Every constructor runs through the parameterless one, which assigns this, so the getters
        /// can read it without a null check.
        /// </summary>
        private InnerCloudAppSyncStatus innerObj;

        /// <summary>
        /// Delegates to the inner record, so wrappers sharing one inner record (see
        /// GetCopyFromCache) also share one cache.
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
        /// Only throws when the inner record is flagged immutable; it changes nothing, so callers
        /// that want to write without the setters' swap-in use this as a guard first.
        /// </summary>
        public void CheckIsMutable()
        {
            if (this.innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get
            {
                return this.innerObj.ID;
            }
            // Copy-on-write: on an immutable inner record the write goes to the record returned by
            // ToMutable, so any other wrapper holding the old record does not see it. The other
            // setters follow the same three steps.
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ID = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            get
            {
                return this.innerObj.CreatedDate;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CreatedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get
            {
                return this.innerObj.ModifiedDate;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedDate = value;
            }
        }

        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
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
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedByUserName = value;
            }
        }
        
        /// <summary>
        /// Writes only the stored reference ID on the current inner record, with none of the
        /// setters' immutable check or swap-in.
        /// </summary>
        public void CloudCredentialsIdSetId(Guid id)
        {
            this.innerObj.CloudCredentialsIdSetId(id);
        }
        
        [Reference]
        [DataMember(Name = "cloudCredentials")]
        public virtual CloudCredentials CloudCredentials
        {
            get
            {
                return this.innerObj.CloudCredentials;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CloudCredentials = value;
            }
        }
        
        public void AppIdSetId(Guid id)
        {
            this.innerObj.AppIdSetId(id);
        }
        
        [Reference]
        [DataMember(Name = "app")]
        public virtual App App
        {
            get
            {
                return this.innerObj.App;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.App = value;
            }
        }

        [Required]
        [InCondensed]
        [DataMember(Name = "syncAppStatus")]
        [DefaultValue(SyncAppStatusEnum.NeverSynced)]
        public virtual SyncAppStatusEnum SyncAppStatus
        {
            get
            {
                return this.innerObj.SyncAppStatus;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.SyncAppStatus = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "syncLastStarted")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime SyncLastStarted
        {
            get
            {
                return this.innerObj.SyncLastStarted;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.SyncLastStarted = value;
            }
        }

        [IsOptional]
        [InCondensed]
        [DataMember(Name = "syncLastSuccessfulEnded")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime SyncLastSuccessfulEnded
        {
            get
            {
                return this.innerObj.SyncLastSuccessfulEnded;
            }
            set
            {
                if (this.innerObj == null)
                    this.innerObj = new InnerCloudAppSyncStatus();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.SyncLastSuccessfulEnded = value;
            }
        }

        /// <summary>
        /// Every other constructor chains here, so these are the defaults each new instance starts
        /// from, whatever it does next.
        /// </summary>
        public CloudAppSyncStatus()
        {
            this.innerObj = new InnerCloudAppSyncStatus();
            this.ID = new Guid();
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.SyncAppStatus = SyncAppStatusEnum.NeverSynced;
            this.SyncLastStarted = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.SyncLastSuccessfulEnded = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
        }

        /// <summary>
        /// Starts from the unpopulated form (this(false)) and then lets Copy fill the fields from
        /// the given repository object.
        /// </summary>
        public CloudAppSyncStatus(IRepositoryObject repositoryObject) : this(false)
        {
            this.Copy((object)repositoryObject, (object)this);
        }

        /// <summary>
        /// With true, the two references are set to fresh empty objects instead of being left
        /// unset.
        /// </summary>
        public CloudAppSyncStatus(bool populateExtensively)
          : this()
        {
            this.Init(false);
            if (!populateExtensively)
                return;
            this.CloudCredentials = new CloudCredentials();
            this.App = new App();
        }

        /// <summary>
        /// Maps true to depth -1 and false to depth 0 for both references and children. Because a
        /// depth is only checked against 0 and each level subtracts 1, -1 never reaches 0 and
        /// copies without limit.
        /// </summary>
        public CloudAppSyncStatus GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public CloudAppSyncStatus GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, (CloudAppSyncStatus)null);
        }
  
        /// <summary>
        /// When includeStandardProperties is false, the target keeps its own ID, dates and user
        /// name, which are the constructor defaults if no target was passed. The scalar sync fields
        /// are always copied.
        /// </summary>
        internal CloudAppSyncStatus GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CloudAppSyncStatus target = null)
        {
            CloudAppSyncStatus cloudAppSyncStatus = target ?? new CloudAppSyncStatus();
            if (includeStandardProperties)
            {
                cloudAppSyncStatus.ID = this.ID;
                cloudAppSyncStatus.CreatedDate = this.CreatedDate;
                cloudAppSyncStatus.ModifiedDate = this.ModifiedDate;
                cloudAppSyncStatus.ModifiedByUserName = this.ModifiedByUserName;
            }
            cloudAppSyncStatus.SyncAppStatus = this.SyncAppStatus;
            cloudAppSyncStatus.SyncLastStarted = this.SyncLastStarted;
            cloudAppSyncStatus.SyncLastSuccessfulEnded = this.SyncLastSuccessfulEnded;
            // With refDepth 0 the reference becomes null. With refDepth 1, CloudCredentials is
            // copied with depth 0, so its own references come out null. The same instanceCache is
            // passed down so every nested copy uses one cache. childDepth is passed on unchanged.
            cloudAppSyncStatus.CloudCredentials = refDepth != 0 ? instanceCache.GetOrAdd<CloudCredentials>(this.CloudCredentials, (Action<CloudCredentials>)(dst =>
            {
                CloudCredentials cloudCredentails = this.CloudCredentials;
                if (cloudCredentails == null)
                    return;
                cloudCredentails.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
            })) : (CloudCredentials)null;
            cloudAppSyncStatus.App = refDepth != 0 ? instanceCache.GetOrAdd<App>(this.App, (Action<App>)(dst =>
            {
                // When the source reference is null, the fill step returns without touching dst.
                App app = this.App;
                if (app == null)
                    return;
                app.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
            })) : (App)null;
            return cloudAppSyncStatus;
        }

        /// <summary>
        /// The new object shares the same CloudCredentials and App instances and Privileges value
        /// rather than copies of them, and is mutable whatever this instance is.
        /// </summary>
        public CloudAppSyncStatus GetFullCopy()
        {
            return new CloudAppSyncStatus()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                CloudCredentials = this.CloudCredentials,
                App = this.App,
                SyncAppStatus = this.SyncAppStatus,
                SyncLastStarted = this.SyncLastStarted,
                SyncLastSuccessfulEnded = this.SyncLastSuccessfulEnded,
                Privileges = this.Privileges
            };
        }

        /// <summary>
        /// Returns this unchanged when already immutable. Otherwise it needs a cache, from the
        /// argument or from the current inner record, and the argument wins when both exist.
        /// </summary>
        public CloudAppSyncStatus ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            if (this.innerObj.Immutable)
                return this;
            if (cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("CloudAppSyncStatus");
            CloudAppSyncStatus model = new CloudAppSyncStatus();
            // Replaces the inner record the constructor created with a fresh one before the cache
            // is attached.
            model.innerObj = new InnerCloudAppSyncStatus();
            model.innerObj._cache = cache != null ? cache : this._cache;
            model.ID = this.ID;
            model.CreatedDate = this.CreatedDate;
            model.ModifiedDate = this.ModifiedDate;
            model.ModifiedByUserName = this.ModifiedByUserName;
            // Only the referenced object's ID is written into the new inner record. When a
            // reference is null, its ID field is not assigned here.
            if (!this.innerObj.Immutable)
            {
                if (this.CloudCredentials != null)
                    model.innerObj.CloudCredentialsId = this.CloudCredentials.ID;
            }
            else
                model.innerObj.CloudCredentialsId = this.innerObj.CloudCredentialsId;
            if (!this.innerObj.Immutable)
            {
                if (this.App != null)
                    model.innerObj.AppId = this.App.ID;
            }
            else
                model.innerObj.AppId = this.innerObj.AppId;
            model.innerObj.SyncAppStatus = this.SyncAppStatus;
            model.innerObj.SyncLastStarted = this.SyncLastStarted;
            model.innerObj.SyncLastSuccessfulEnded = this.SyncLastSuccessfulEnded;
            // Must stay last: every setter used above swaps out an immutable inner record, so
            // flagging it earlier would move the copied values off the record that gets the flag.
            model.innerObj.Immutable = true;
            return model;
        }

        /// <summary>
        /// Callers may get back the same instance when it is already mutable, so changes through
        /// the result can affect the original.
        /// </summary>
        public CloudAppSyncStatus ToMutable()
        {
            if (!this.innerObj.Immutable)
                return this;
            return new CloudAppSyncStatus()
            {
                innerObj = this.innerObj.ToMutable()
            };
        }

        /// <summary>
        /// The new wrapper shares this inner record, including its immutable flag and cache. A
        /// setter on it leaves the original alone only when that record is immutable; on a mutable
        /// record, writes show through both wrappers.
        /// </summary>
        public CloudAppSyncStatus GetCopyFromCache()
        {
            return new CloudAppSyncStatus()
            {
                innerObj = this.innerObj
            };
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source == null)
                return;
            CloudAppSyncStatus sourceStatus = (CloudAppSyncStatus)source;
        }

        /// <summary>
        /// Only for cached immutable records. Keeps the reverse id list on cached CloudCredentials
        /// in step (App keeps none): Insert adds this ID and Delete removes it. Other action types and
        /// parents missing from the cache change nothing.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for CloudAppSyncStatus is only for cached objects.");
            if (this._cache == null)
                throw new Exception("Object not in cache.");
            {
                // The lookup uses the ID stored in the inner record by ToImmutable, not the
                // CloudCredentials property.
                CloudCredentials cloudCredentails = this._cache.Get<CloudCredentials>(this.innerObj.CloudCredentialsId);
                if (cloudCredentails != null)
                {
                    switch (syncActionType)
                    {
                        case SyncActionType.Add:
                            cloudCredentails.CloudAppSyncStatussIdsAddId(this.ID);
                            break;
                        case SyncActionType.Delete:
                            cloudCredentails.CloudAppSyncStatussIdsDeleteId(this.ID);
                            break;
                    }
                }
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        /// <summary>
        /// Matching is exact and case-sensitive. An unknown name or an unset reference yields
        /// Guid.Empty, so callers cannot tell these apart from the result.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                case "CloudCredentials":
                    if (this.CloudCredentials != null)
                        return this.CloudCredentials.ID;
                    break;
                case "App":
                    if (this.App != null)
                        return this.App.ID;
                    break;
            }
            return System.Guid.Empty;
        }

        public override List<Tuple<Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, System.Guid>>();
        }

        /// <summary>
        /// Dates are formatted with DateTime.ToString, so the text follows the current culture.
        /// Unset references and a null user name give empty strings.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            return (IDictionary<string, string>)new Dictionary<string, string> { 
        {
          "ID",
          this.ID.ToString()
        }, 
        {
          "CreatedDate",
          this.CreatedDate.ToString()
        }, 
        {
          "ModifiedDate",
          this.ModifiedDate.ToString()
        }, 
        {
          "ModifiedByUserName",
          this.ModifiedByUserName != null ? this.ModifiedByUserName.ToString() : string.Empty
        }, 
        {
          "SyncLastStarted",
          this.SyncLastStarted.ToString()
        }, 
        {
          "SyncLastSuccessfulEnded",
          this.SyncLastSuccessfulEnded.ToString()
        }, 
        {
          "CloudCredentials.ID",
          this.CloudCredentials != null ? this.CloudCredentials.ID.ToString() : string.Empty
        }, 
        {
          "App.ID",
          this.App != null ? this.App.ID.ToString() : string.Empty
        }
      };
        }

        /// <summary>
        /// referenceName must not be null, since Equals is called on it. For example, "app" with
        /// any App set still returns Guid.Empty, because the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals("CloudCredentials") && this.CloudCredentials != null)
                return this.CloudCredentials.ID;
            if (referenceName.Equals("App") && this.App != null)
                return this.App.ID;
            return Guid.Empty;
        }

        public override void Init(bool initOptional)
        {
        }

        public override bool Equals(object obj)
        {
            CloudAppSyncStatus appSyncStatus = obj as CloudAppSyncStatus;
            // Adds the three sync fields to the base comparison. References are not compared here.
            return appSyncStatus != null && (this.SyncAppStatus.Equals((object) appSyncStatus.SyncAppStatus) && (this.SyncLastStarted.Equals(appSyncStatus.SyncLastStarted) && (this.SyncLastSuccessfulEnded.Equals(appSyncStatus.SyncLastSuccessfulEnded) && base.Equals((object)appSyncStatus))));
        }

        public override int GetHashCode()
        {
            // Each sync field's hash is multiplied by 397 and XORed with the others and with the
            // base hash, using the same fields as Equals.
            return base.GetHashCode() ^ (this.SyncAppStatus.GetHashCode() * 397 ^ this.SyncLastStarted.GetHashCode() * 397 ^ this.SyncLastSuccessfulEnded.GetHashCode() * 397);
        }

        /// <summary>
        /// A null validator throws ArgumentNullException. Otherwise the result and broken rules
        /// come straight from the validator for the given operation.
        /// </summary>
        public bool Validate(IValidator<CloudAppSyncStatus> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
                throw new ArgumentNullException(nameof(validator));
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
            // Lowercasing with the invariant culture lets "App", "APP" and "app" all match.
            // Unknown names are ignored, and a value of the wrong type throws InvalidCastException
            // at the cast.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            switch (propertyName)
            {
                case "cloudcredentials":
                    this.CloudCredentials = (CloudCredentials)singleChildOrRef;
                    break;
                case "app":
                    this.App = (App)singleChildOrRef;
                    break;
            }
        }

        public override Garvovex.Sense.Common.Serialization.SerializationContextFlags SerializationContext
        {
            // The value is stored first, so it holds even when CloudCredentials is unset and the
            // setter returns early. Otherwise CloudCredentials is replaced by its ToMutable result
            // before that instance receives the same flags.
            set
            {
                base._serializationContext = value;
                if (this.CloudCredentials == null)
                    return;
                this.CloudCredentials = this.CloudCredentials.ToMutable();
                this.CloudCredentials.SerializationContext = value;
            }
            get
            {
                return base._serializationContext;
            }
        }
    }
}
