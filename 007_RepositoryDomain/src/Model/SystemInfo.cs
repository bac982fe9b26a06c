using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using Garvovex.Sense.ExtendedFramework;
#if RULESENGINE
using Garvovex.RulesEngine.Mapper;
#endif
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Attributes;

using Repository.Domain.Model.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Validation;


namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "SystemInfo", FullName = "SystemInfo", Operations = (Operations.Update | Operations.Delete | Operations.GetAll))]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public partial class SystemInfo : AbstractRepositoryRootObject, ICopyable<SystemInfo>, IValidatable<SystemInfo>, IRebuildableEntity
    {
        private InnerSystemInfo innerObj;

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

        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        #region Scalar properties



        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            get { return innerObj.ID; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.ID = value; }
        }





        [Required]

        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        // CLSComplianceCodeChecker violation start
        public override DateTime CreatedDate
        // CLSComplianceCodeChecker violation end
        {
            get { return innerObj.CreatedDate; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.CreatedDate = value; }
        }





        [Required]

        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
        // CLSComplianceCodeChecker violation start
        public override DateTime ModifiedDate
        // CLSComplianceCodeChecker violation end
        {
            get { return innerObj.ModifiedDate; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.ModifiedDate = value; }
        }




        [Required]

        [StandardProperty]
        [MaxLength()]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override String ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.ModifiedByUserName = value; }
        }




        [Required]
        [InCondensed]
        [DataMember(Name = "seedDataVersion")]
        public virtual Int64 SeedDataVersion
        {
            get { return innerObj.SeedDataVersion; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.SeedDataVersion = value; }
        }




        [Required]
        [InCondensed]
        [MaxLength()]
        [DataMember(Name = "productVersion")]
        [DefaultValue("")]
        public virtual String ProductVersion
        {
            get { return innerObj.ProductVersion; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.ProductVersion = value; }
        }




        [IsOptional]
        [InCondensed]
        [MaxLength()]
        [DataMember(Name = "defaultAppVersion")]
        [DefaultValue("")]
        public virtual String DefaultAppVersion
        {
            get { return innerObj.DefaultAppVersion; }

            set { 
                if(innerObj == null){innerObj = new InnerSystemInfo();}
                if(innerObj.Immutable){innerObj = innerObj.ToMutable();}
                innerObj.DefaultAppVersion = value; }
        }




        #endregion

        #region Construction

        public SystemInfo()
           
        {

            // associate inner object
			innerObj = new InnerSystemInfo();

            // Initialization to value
            ID = new Guid(); // uuid

            CreatedDate = DateTimeUtilities.SQLMinValue; // timestamp

            ModifiedDate = DateTimeUtilities.SQLMinValue; // timestamp

            ModifiedByUserName = ""; // nchar

            ProductVersion = ""; // nchar

            DefaultAppVersion = ""; // nchar
        }

        public SystemInfo(IRepositoryObject repositoryObject) : this(populateExtensively:false)
        {
            Copy(repositoryObject, this);
        }

        public SystemInfo(Boolean populateExtensively) : this()
        {
            Init(false);
        }

        /// <summary>
        /// Copy from source to this, but not update collection or navigational properties, only scalar.
        /// By default, ID/CreatedDate/ModifiedDate/ModifiedByUserName and ReferenceIDs are not copied, unless
        /// the situation becomes abnormal and those are been set explicitly.
        /// </summary>
        public void CopyFrom(SystemInfo source, Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public SystemInfo GetScalarCopy(Boolean includeStandardProperties = false, Boolean includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public SystemInfo GetScalarCopy(Boolean includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal SystemInfo GetScalarCopy(ModelInstanceCache instanceCache, Boolean includeStandardProperties, int refDepth, int childDepth, SystemInfo target = null)
        {
            var clone = target ?? new SystemInfo();
            if (includeStandardProperties)
            {
                clone.ID = ID;
                clone.CreatedDate = CreatedDate;
                clone.ModifiedDate = ModifiedDate;
                clone.ModifiedByUserName = ModifiedByUserName;
            }

            clone.SeedDataVersion = SeedDataVersion;

            clone.ProductVersion = ProductVersion;

            clone.DefaultAppVersion = DefaultAppVersion;

            return clone;
        }

        public SystemInfo GetFullCopy()
        {
            return new SystemInfo
            {
                ID = ID,

                CreatedDate = CreatedDate,

                ModifiedDate = ModifiedDate,

                ModifiedByUserName = ModifiedByUserName,

                SeedDataVersion = SeedDataVersion,

                ProductVersion = ProductVersion,

                DefaultAppVersion = DefaultAppVersion,

                Privileges = Privileges



            };
        }

        public SystemInfo ToImmutable(ICachedEntity cache, Boolean includeNavigational = true)
        {
            if (innerObj.Immutable)
            {
                // just return itself
                return this;
            }

            if (cache == null && this._cache == null)
            {
                throw InMemoryMissingCacheObjectException("SystemInfo");
            }

            var copy = new SystemInfo() { innerObj = new InnerSystemInfo() };
            copy.innerObj._cache = (cache) ?? this._cache;

            copy.ID = ID;

            copy.CreatedDate = CreatedDate;

            copy.ModifiedDate = ModifiedDate;

            copy.ModifiedByUserName = ModifiedByUserName;

            copy.innerObj.SeedDataVersion = this.SeedDataVersion;

            copy.innerObj.ProductVersion = this.ProductVersion;

            copy.innerObj.DefaultAppVersion = this.DefaultAppVersion;

            copy.innerObj.Immutable = true;
            return copy;
        }

        public SystemInfo ToMutable()
        {
          if(!innerObj.Immutable)
          {
            return this;
          }
          return new SystemInfo() { innerObj = this.innerObj.ToMutable() };
        }

        /// <summary>
        /// Create a new instance of SystemInfo that shares the inner (cached) state of this entity
        /// </summary>
        /// <returns>Returns a new instance based off of the cached properties of this entity</returns>
        public SystemInfo GetCopyFromCache()
        {
            return new SystemInfo() { innerObj = this.innerObj };
        }

        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var copyFromObj = (SystemInfo)source;
            }
        }

        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if(!innerObj.Immutable)
            {
                throw new Exception("Invalid operation. SyncRelatedCache for SystemInfo is only for cached objects.");
            }
            if (this._cache == null)
            {
              throw new Exception("Object not in cache.");
            }
            // does not have any properties typed as a repository object
        }

        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
#endregion



        public override Guid GetRelatedObjectID(String propertyName)
        {
			return Guid.Empty; // not typed as a repository object
        }

        /// <summary>
        /// Returns a collection of security entities related to this entity.
        /// </summary>
        /// <returns></returns>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedEntities = new List<Tuple<Type, Guid>>();

            return relatedEntities;
        }

        public override IDictionary<string, string> GetPropertyValues()
        {
            var properties = new Dictionary<string, string>();

            properties.Add("ID", this.ID.ToString());
            properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            properties.Add("SeedDataVersion", this.SeedDataVersion.ToString());
            properties.Add("ProductVersion", this.ProductVersion ?? string.Empty);
            properties.Add("DefaultAppVersion", this.DefaultAppVersion ?? string.Empty);

            return properties;
        }

        public override Guid GetSingleReferenceID(String referenceName)
        {


			// defined up here in case we have no single references
            var referenceID = Guid.Empty;

			return referenceID;
        }

        public override void Init(Boolean initOptional)
        {
        }

        public override bool Equals(Object obj)
        {
            var converted = obj as SystemInfo;
            if (converted == null)
            {
                return false;
            }

            bool eq = true;

            if (!base.Equals(converted))
            {
                eq = false;
            }

            eq &= SeedDataVersion.Equals(converted.SeedDataVersion);

            eq &= (ProductVersion == null ? converted.ProductVersion == null : ProductVersion.Equals(converted.ProductVersion));

            eq &= (DefaultAppVersion == null ? converted.DefaultAppVersion == null : DefaultAppVersion.Equals(converted.DefaultAppVersion));

		    return eq;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = hash ^ (this.SeedDataVersion.GetHashCode() * 397);

            hash = hash ^ ((ProductVersion != null ? ProductVersion.GetHashCode() : 0) * 397);

            hash = hash ^ ((DefaultAppVersion != null ? DefaultAppVersion.GetHashCode() : 0) * 397);

            return hash;
        }

        /// <summary>
        /// Validates the business rules for this instance using the specified validator
        /// </summary>
        /// <param name="validator">The validator to apply</param>
        /// <param name="operation">The entity operation being validated</param>
        /// <param name="brokenRules">The enumerable list of broken rules resulting from the validation effort</param>
        /// <returns>A value indicating whether any rules were violated</returns>
        public bool Validate(IValidator<SystemInfo> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            return validator.IsValid(this, operation, out brokenRules);
        }
        #region Correlation Id

        /// <summary>
        /// Helper method to correlate the log entries with a unique guid value
        /// </summary>
        public override void Identify()
        {
            base.Identify();
        }

        #endregion

        #region Date Modification

        /// <summary>
        /// Modify the specified date field of this instance to the specified date
        /// </summary>
        /// <param name="modifyDate">The date to modify the date field to</param>
        /// <param name="modifyDateFlag">The DateTime field to modify</param>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        #endregion

        #region Name Modification
        /// <summary>
        /// Modify the modified by name of this instance to the specified name
        /// </summary>
        /// <param name="modifiedByUserName">The identity which modified this record</param>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        #endregion
        #region IRebuildableEntity
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
        #endregion
    }
}
