/*
 * Represents the sync state of one stream under one set of cloud credentials, as a thin wrapper
 * over an InnerCloudStreamSyncStatus that holds its values. Getters read the inner object, and
 * setters first swap an immutable inner object for a mutable copy, so writes through them never
 * change an inner object that is flagged immutable. ToImmutable builds a cache-bound instance that
 * keeps reference IDs instead of loaded objects. ToMutable and GetCopyFromCache wrap inner objects
 * again, and SyncRelatedCache keeps the cached credentials' reverse ID list in step. The other
 * members copy, compare, hash, validate and report values for the repository framework.
 */
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.Common.Serialization;
using System;
using QRuleEngine = Garvovex.RulesEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "CloudStreamSyncStatus", FullName = "CloudStreamSyncStatus", Operations = (Operations)65528)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
    public class CloudStreamSyncStatus : AbstractRepositoryRootObject, ICopyable<CloudStreamSyncStatus>, IValidatable<CloudStreamSyncStatus>, IRebuildableEntity
	{
        /// <summary>
        /// Holds the entity's values together with the Immutable flag and the cache reference.
        /// After GetCopyFromCache, several wrappers can point at the same instance.
        /// </summary>
        private InnerCloudStreamSyncStatus innerObj;

        /// <summary>
        /// Forwards to the inner object, so the cache reference moves with it when ToMutable or
        /// GetCopyFromCache pass that object on.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// The property setters never call this. When the inner object is immutable they quietly
        /// switch to a mutable copy instead, so callers that must reject edits to cached objects
        /// have to call this themselves.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        [InCondensed]
        [StandardProperty]
        [Key]
		[DataMember(Name = "id")]
        public override Guid ID { get{return innerObj.ID;} 
            set {
                // Each property setter in this class runs these two steps. Replacing an immutable
                // inner object with its ToMutable copy detaches only this wrapper, and other
                // wrappers sharing the old inner object keep the old values.
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
}

        [Required]
        [StandardProperty]
		[DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate { get{return innerObj.CreatedDate;} 
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
}

        [Required]
        [StandardProperty]
		[DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate { get{return innerObj.ModifiedDate;} 
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
}

        [Required]
        [StandardProperty]
        [MaxLength]
		[DataMember(Name = "modifiedByUserName")]
        [DefaultValue(@"")]
        public override string ModifiedByUserName { get{return innerObj.ModifiedByUserName;} 
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
}

        /// <summary>
        /// CloudCredentialsId navigation property ID setter. Will not do get.
        /// </summary>
        public void CloudCredentialsIdSetId(Guid id)
        {
            // Calls the inner object directly and skips the copy-on-write step that the property
            // setters perform.
            innerObj.CloudCredentialsIdSetId(id);
        }

        [Reference]
		[DataMember(Name = "cloudCredentials")]
        public virtual CloudCredentials CloudCredentials
        {
            get {return innerObj.CloudCredentials;}
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CloudCredentials = value;
            }
        }

        /// <summary>
        /// StreamId navigation property ID setter. Will not do get.
        /// </summary>
        public void StreamIdSetId(Guid id)
        {
            innerObj.StreamIdSetId(id);
        }

        /// <summary>
        /// Stream is the only reference that GetSecurityRelatedEntities reports.
        /// </summary>
        [Reference]
        [QRuleEngine.SecurityAccessible]
		[DataMember(Name = "stream")]
        public virtual Stream Stream
        {
            get {return innerObj.Stream;}
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Stream = value;
            }
        }

        [Required]
        [InCondensed]
		[DataMember(Name = "syncStreamStatus")]
        [DefaultValue(SyncStreamStatusEnum.NeverSynced)]
        public virtual SyncStreamStatusEnum SyncStreamStatus
        {
            get {return innerObj.SyncStreamStatus;}
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SyncStreamStatus = value;
            }
        }

        /// <summary>
        /// Because this is a non-nullable DateTime it can never be empty. A new instance holds
        /// DateTimeUtilities.SQLMinValue until the value is set.
        /// </summary>
        [IsOptional]
        [InCondensed]
		[DataMember(Name = "syncLastStarted")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime SyncLastStarted
        {
            get {return innerObj.SyncLastStarted;}
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SyncLastStarted = value;
            }
        }

        [IsOptional]
        [InCondensed]
		[DataMember(Name = "syncLastSuccessfulEnded")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual DateTime SyncLastSuccessfulEnded
        {
            get {return innerObj.SyncLastSuccessfulEnded;}
            set {
                if (innerObj == null) innerObj = new InnerCloudStreamSyncStatus();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.SyncLastSuccessfulEnded = value;
            }
        }

        public CloudStreamSyncStatus()
        {
            // The references are not set here, so a new instance starts with whatever the inner
            // object holds for CloudCredentials and Stream.
            innerObj = new InnerCloudStreamSyncStatus();
            ID = default(Guid);
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = @"";
            SyncStreamStatus = SyncStreamStatusEnum.NeverSynced;
            SyncLastStarted = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            SyncLastSuccessfulEnded = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
        }

        public CloudStreamSyncStatus(IRepositoryObject repositoryObject)
            : this(false)
        {
            // this(false) runs first and fills in the defaults, then the base Copy overwrites them
            // from repositoryObject.
            Copy(repositoryObject, this);
        }

        public CloudStreamSyncStatus(bool populateExtensively)
            : this()
        {
            Init(false);
            // Creates blank CloudCredentials and Stream objects so that callers can set nested
            // values without null checks.
            if (populateExtensively)
            {
                CloudCredentials = new CloudCredentials();
                Stream = new Stream();
            }
        }

        public CloudStreamSyncStatus GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // true maps to depth -1, which has no limit, and false maps to depth 0, which copies
            // no references.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public CloudStreamSyncStatus GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Copies scalars and, depending on depth, references. refDepth counts down and only 0
        /// stops, so 1 copies CloudCredentials and Stream but their copies get null references,
        /// while -1 becomes -2, -3 and so on and never reaches 0. childDepth is passed through
        /// unchanged.
        /// </summary>
        internal CloudStreamSyncStatus GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, CloudStreamSyncStatus target = null)
        {
            // A target lets the instanceCache callback fill an object it has already allocated,
            // instead of creating a new one.
            CloudStreamSyncStatus copy = target ?? new CloudStreamSyncStatus();

            // Without standard properties the copy keeps the constructor defaults: an empty ID and
            // SQLMinValue dates.
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }

	        copy.SyncStreamStatus = SyncStreamStatus;
	        copy.SyncLastStarted = SyncLastStarted;
	        copy.SyncLastSuccessfulEnded = SyncLastSuccessfulEnded;

	        // The lambda receives the destination that instanceCache hands it and fills that
	        // object. With a null reference, ?. makes the lambda produce null.
	        copy.CloudCredentials = refDepth == 0 ? null : instanceCache.GetOrAdd(this.CloudCredentials, dst => CloudCredentials?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
	        copy.Stream = refDepth == 0 ? null : instanceCache.GetOrAdd(this.Stream, dst => Stream?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
            return copy;
        }

        public CloudStreamSyncStatus GetFullCopy()
        {
            // The references are shared, not copied, so changing CloudCredentials or Stream
            // through the copy also changes what this instance sees.
            return new CloudStreamSyncStatus
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                CloudCredentials = this.CloudCredentials,
                Stream = this.Stream,
                SyncStreamStatus = SyncStreamStatus,
                SyncLastStarted = SyncLastStarted,
                SyncLastSuccessfulEnded = SyncLastSuccessfulEnded,
                Privileges = Privileges
            };
        }

        public CloudStreamSyncStatus ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as it is, with no new cache
            // applied.
            if (innerObj.Immutable)
                return this;
            // The new instance needs a cache, taken from the argument or else from this instance.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("CloudStreamSyncStatus");
            var res = new CloudStreamSyncStatus
            {
                innerObj = new InnerCloudStreamSyncStatus
                {
                    _cache = cache ?? _cache
                }
            };
            // These setters run while the new inner object is not yet flagged immutable, so they
            // write into it and do not replace it.
            res.ID = this.ID;
            res.CreatedDate = this.CreatedDate;
            res.ModifiedDate = this.ModifiedDate;
            res.ModifiedByUserName = this.ModifiedByUserName;
            // Only the IDs of loaded references are kept. A null reference leaves the new inner
            // object's ID untouched.
            if (!innerObj.Immutable)
            {
                if (this.CloudCredentials != null)
                {
                    res.innerObj.CloudCredentialsId = this.CloudCredentials.ID;
                }
            }
            else
            {
                res.innerObj.CloudCredentialsId = innerObj.CloudCredentialsId;
            }
            if (!innerObj.Immutable)
            {
                if (this.Stream != null)
                {
                    res.innerObj.StreamId = this.Stream.ID;
                }
            }
            else
            {
                res.innerObj.StreamId = innerObj.StreamId;
            }
            res.innerObj.SyncStreamStatus = this.SyncStreamStatus;
            res.innerObj.SyncLastStarted = this.SyncLastStarted;
            res.innerObj.SyncLastSuccessfulEnded = this.SyncLastSuccessfulEnded;
            // The flag is set last, because the setters used above would otherwise swap the new
            // inner object, along with its cache, for a mutable copy.
            res.innerObj.Immutable = true;
            return res;
        }

        public CloudStreamSyncStatus ToMutable()
        {
            // Callers may get back this same instance, so they cannot count on receiving a
            // separate object.
            if (!innerObj.Immutable)
                return this;
            var res = new CloudStreamSyncStatus() { innerObj = innerObj.ToMutable() };
            return res;
        }

        public CloudStreamSyncStatus GetCopyFromCache()
        {
            var res = new CloudStreamSyncStatus();
            // Shares the inner object, and with it the Immutable flag and the cache, rather than
            // copying it. A later write through either wrapper's setters gives that wrapper its
            // own copy.
            res.innerObj = innerObj;
            return res;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A non-null source of any other type makes this cast throw InvalidCastException.
                var target = (CloudStreamSyncStatus)source;
            }
        }


        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only instances produced by ToImmutable pass this check. They hold reference IDs that
            // can be looked up in the cache.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for CloudStreamSyncStatus is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
            // Updates the reverse ID list kept on the cached CloudCredentials (Stream keeps none). Related
            // objects absent from the cache are skipped, and action types other than Create and
            // Delete change nothing.
            var target_CloudCredentials = _cache.Get<CloudCredentials>(innerObj.CloudCredentialsId);
            if (target_CloudCredentials != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    target_CloudCredentials.CloudStreamSyncStatussIdsAddId(this.ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    target_CloudCredentials.CloudStreamSyncStatussIdsDeleteId(this.ID);
                }
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                // The names match exactly and are case-sensitive. An unknown name or a null
                // reference gives Guid.Empty.
                case "CloudCredentials": return CloudCredentials == null ? Guid.Empty : CloudCredentials.ID;
                case "Stream": return Stream == null ? Guid.Empty : Stream.ID;
                default: return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedEntities = new List<Tuple<Type, Guid>>();
	        // With no Stream the list is empty.
	        if (Stream != null) { relatedEntities.Add(new Tuple<Type, Guid>(typeof(Stream), Stream.ID)); }
            return relatedEntities;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var dict = new Dictionary<string, string>();
            dict.Add("ID", ID.ToString());
           
            // DateTime.ToString uses the current culture, so the same date can give different
            // strings on differently configured hosts.
            dict.Add("CreatedDate", CreatedDate.ToString());
            dict.Add("ModifiedDate", ModifiedDate.ToString());
            dict.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());

//SyncStreamStatus enum intentionally skipped.
            
            dict.Add("SyncLastStarted", SyncLastStarted.ToString());
            dict.Add("SyncLastSuccessfulEnded", SyncLastSuccessfulEnded.ToString());
            

            // A missing reference is recorded as an empty string rather than being left out, so
            // both keys are always present.
            dict.Add("CloudCredentials.ID", CloudCredentials == null ? string.Empty : CloudCredentials.ID.ToString());

            dict.Add("Stream.ID", Stream == null ? string.Empty : Stream.ID.ToString());

            return dict;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // The comparison is case-sensitive. An unknown name or an unset reference gives
            // Guid.Empty.
            if (referenceName.Equals("CloudCredentials") && CloudCredentials != null)
            {
                return CloudCredentials.ID;
            }
            if (referenceName.Equals("Stream") && Stream != null)
            {
                return Stream.ID;
            }
            return Guid.Empty;
        }

		public override void Init(bool initOptional) 
		{ }

        public override bool Equals(object obj)
        {
            var entity = obj as CloudStreamSyncStatus;
	        // Only the three sync fields are compared here, and everything else is left to
	        // base.Equals. Because the ifs are nested, all three must match.
	        if (entity != null && base.Equals(entity))
	        {
                if (SyncStreamStatus.Equals(entity.SyncStreamStatus))
                if (SyncLastStarted.Equals(entity.SyncLastStarted))
                if (SyncLastSuccessfulEnded.Equals(entity.SyncLastSuccessfulEnded))
                    return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Equals. Each is scaled by 397 and XOR-ed into the base
            // hash.
            return base.GetHashCode() ^ (SyncStreamStatus.GetHashCode() * 397)^ (SyncLastStarted.GetHashCode() * 397)^ (SyncLastSuccessfulEnded.GetHashCode() * 397);
        }

        public bool Validate(IValidator<CloudStreamSyncStatus> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            // The validator fills brokenRules and decides the result, and this method only guards
            // against a null validator.
            return ((IValidator<CloudStreamSyncStatus>)validator).IsValid(this, operation, out brokenRules);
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

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, Object singleChildOrRef)
        {
	        // The name is lowered with the invariant culture, so "STREAM" and "Stream" both match.
	        // Unknown names are ignored, and a value of the wrong type makes the cast throw
	        // InvalidCastException.
	        switch(propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                case "cloudcredentials" : CloudCredentials = (CloudCredentials)singleChildOrRef; break;
                case "stream" : Stream = (Stream)singleChildOrRef; break;
            };

        }

        public override SerializationContextFlags SerializationContext 
        {
            get { return _serializationContext; }
            set 
            {
                _serializationContext = value;
                // Only CloudCredentials receives the context, and Stream does not. The assignment
                // goes through the setter, so on an immutable instance it also swaps this object's
                // inner object for a mutable copy.
                if (CloudCredentials != null)
                {
                    CloudCredentials = CloudCredentials.ToMutable();
                    CloudCredentials.SerializationContext = value;
                }
            }
        }
    }
}
