/*
 * Stores a single key and value setting for a host, as a wrapper over an InnerLocalConfig that
 * holds its values, the Immutable flag and the cache reference. Getters read the inner object, and
 * setters first replace an immutable inner object with a mutable copy. There are no references to
 * other entities, so copying ignores depth, the reference lookups return Guid.Empty, and
 * SyncRelatedCache only checks its preconditions. ToImmutable and ToMutable move an instance into
 * and out of cache-bound form, while Equals, GetHashCode and GetPropertyValues cover ID, dates,
 * user name and the three strings.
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

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "LocalConfig", FullName = "LocalConfig", Operations = (Operations)65472)]
    [SyncIgnore(SyncIgnoreDirection.BiDirectional)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
    public class LocalConfig : AbstractRepositoryRootObject, ICopyable<LocalConfig>, IValidatable<LocalConfig>, IRebuildableEntity
	{
        /// <summary>
        /// Several wrappers can share this object after GetCopyFromCache, which is why setters
        /// replace it instead of writing to it while it is immutable.
        /// </summary>
        private InnerLocalConfig innerObj;

        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Setters do not call this check. They switch to a mutable copy on their own, so only
        /// callers that want edits refused need it.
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
                // Every setter here follows these two steps. Only this wrapper moves to the
                // mutable copy, and others sharing the old inner object are not affected.
                if (innerObj == null) innerObj = new InnerLocalConfig();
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
                if (innerObj == null) innerObj = new InnerLocalConfig();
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
                if (innerObj == null) innerObj = new InnerLocalConfig();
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
                if (innerObj == null) innerObj = new InnerLocalConfig();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
}

        /// <summary>
        /// The 255-character limit is only declared through the attribute. The setter accepts any
        /// length.
        /// </summary>
        [Required]
        [InCondensed]
        [MaxLength(255)]
		[DataMember(Name = "key")]
        [DefaultValue(@"")]
        public virtual string Key
        {
            get {return innerObj.Key;}
            set {
                if (innerObj == null) innerObj = new InnerLocalConfig();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Key = value;
            }
        }

        /// <summary>
        /// The 1024-character limit is declared but not checked here.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [MaxLength(1024)]
		[DataMember(Name = "value")]
        [DefaultValue(@"")]
        public virtual string Value
        {
            get {return innerObj.Value;}
            set {
                if (innerObj == null) innerObj = new InnerLocalConfig();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.Value = value;
            }
        }

        /// <summary>
        /// Required, but carries no length attribute, unlike Key and Value.
        /// </summary>
        [Required]
        [InCondensed]
		[DataMember(Name = "hostName")]
        [DefaultValue(@"")]
        public virtual string HostName
        {
            get {return innerObj.HostName;}
            set {
                if (innerObj == null) innerObj = new InnerLocalConfig();
                if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.HostName = value;
            }
        }

        public LocalConfig()
        {
            // Every string starts as "" rather than null. Null only appears if a caller assigns
            // it.
            innerObj = new InnerLocalConfig();
            ID = default(Guid);
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = @"";
            Key = @"";
            Value = @"";
            HostName = @"";
        }

        public LocalConfig(IRepositoryObject repositoryObject)
            : this(false)
        {
            // The defaults from this(false) are set first and then overwritten by the base Copy.
            Copy(repositoryObject, this);
        }

        public LocalConfig(bool populateExtensively)
            : this()
        {
            // populateExtensively has no effect here, because LocalConfig has no references to
            // create.
            Init(false);
        }

        public LocalConfig GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // true and false map to depths -1 and 0, which the overload below ignores.
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public LocalConfig GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// The depths and instanceCache go unused, since there are only scalar fields to copy.
        /// </summary>
        internal LocalConfig GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LocalConfig target = null)
        {
            LocalConfig copy = target ?? new LocalConfig();

            // When false, the copy keeps an empty ID and SQLMinValue dates from its constructor.
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }

	        copy.Key = Key;
	        copy.Value = Value;
	        copy.HostName = HostName;
            return copy;
        }

        public LocalConfig GetFullCopy()
        {
            // Apart from Privileges, every field is a value type or a string, so edits to the copy
            // do not reach this instance.
            return new LocalConfig
            {
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                Key = Key,
                Value = Value,
                HostName = HostName,
                Privileges = Privileges
            };
        }

        public LocalConfig ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Already immutable instances are returned unchanged.
            if (innerObj.Immutable)
                return this;
            // A cache must come from the argument or from this instance.
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("LocalConfig");
            var res = new LocalConfig
            {
                innerObj = new InnerLocalConfig
                {
                    _cache = cache ?? _cache
                }
            };
            res.ID = this.ID;
            res.CreatedDate = this.CreatedDate;
            res.ModifiedDate = this.ModifiedDate;
            res.ModifiedByUserName = this.ModifiedByUserName;
            // These fields are written straight into the inner object, and only the standard
            // properties above go through the setters.
            res.innerObj.Key = this.Key;
            res.innerObj.Value = this.Value;
            res.innerObj.HostName = this.HostName;
            // Set last, so that the setters above write into the new inner object instead of
            // replacing it.
            res.innerObj.Immutable = true;
            return res;
        }

        public LocalConfig ToMutable()
        {
            // Returns this same instance when it is already mutable.
            if (!innerObj.Immutable)
                return this;
            var res = new LocalConfig() { innerObj = innerObj.ToMutable() };
            return res;
        }

        public LocalConfig GetCopyFromCache()
        {
            var res = new LocalConfig();
            // The new wrapper shares the inner object, including its Immutable flag and cache,
            // until one of them is written through a setter.
            res.innerObj = innerObj;
            return res;
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                // A non-null source of any other type makes this cast throw InvalidCastException.
                var target = (LocalConfig)source;
            }
        }


        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only cache-bound instances from ToImmutable pass these checks. With no related
            // entities, nothing is updated after them.
            if (!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for LocalConfig is only for cached objects.");
            }
            if (_cache == null)
            {
                throw new Exception("Object not in cache.");
            }
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                // There are no references, so every name gives Guid.Empty.
                default: return Guid.Empty;
            }
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedEntities = new List<Tuple<Type, Guid>>();
            return relatedEntities;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var dict = new Dictionary<string, string>();
            dict.Add("ID", ID.ToString());
           
            // The dates are formatted with the current culture, so the text depends on the host's
            // settings.
            dict.Add("CreatedDate", CreatedDate.ToString());
            dict.Add("ModifiedDate", ModifiedDate.ToString());
            dict.Add("ModifiedByUserName", ModifiedByUserName == null ? string.Empty : ModifiedByUserName.ToString());

            // A null string is stored as an empty string, so a missing value and an empty one look
            // the same here.
            dict.Add("Key", Key == null ? string.Empty : Key.ToString());

            dict.Add("Value", Value == null ? string.Empty : Value.ToString());

            dict.Add("HostName", HostName == null ? string.Empty : HostName.ToString());


            return dict;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Always Guid.Empty, because LocalConfig has no single references.
            return Guid.Empty;
        }

		public override void Init(bool initOptional) 
		{ }

        public override bool Equals(object obj)
        {
            var entity = obj as LocalConfig;
	        if (entity != null && base.Equals(entity))
	        {
                // The null-safe checks treat two nulls as equal. string.Equals is ordinal, so "a"
                // and "A" differ.
                if (Key == null ? entity.Key == null : Key.Equals(entity.Key))
                if (Value == null ? entity.Value == null : Value.Equals(entity.Value))
                if (HostName == null ? entity.HostName == null : HostName.Equals(entity.HostName))
                    return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null string adds 0. The other strings are scaled by 397 and XOR-ed with the base
            // hash.
            return base.GetHashCode() ^ ((Key != null ? Key.GetHashCode() : 0) * 397)^ ((Value != null ? Value.GetHashCode() : 0) * 397)^ ((HostName != null ? HostName.GetHashCode() : 0) * 397);
        }

        public bool Validate(IValidator<LocalConfig> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // Throws for a null validator. Otherwise the validator's IsValid decides the result
            // and fills brokenRules.
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }
            return ((IValidator<LocalConfig>)validator).IsValid(this, operation, out brokenRules);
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

		/// <summary>
		/// LocalConfig has no children or references, so every property name is ignored.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, Object singleChildOrRef)
        {
        }

    }
}
