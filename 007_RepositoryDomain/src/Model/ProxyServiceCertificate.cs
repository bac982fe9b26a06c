/*
 * A repository entity that stores an X.509 certificate as text and links it to one ProxyService,
 * keeping all of its state in an InnerProxyServiceCertificate that can be marked immutable. Each
 * property setter checks that inner object first and, when it is immutable, writes to the object
 * returned by its ToMutable instead. GetScalarCopy copies the entity and follows the ProxyService
 * reference down to a depth limit, passing one ModelInstanceCache through the whole walk.
 * ToImmutable builds the cached form, which keeps only the ProxyService ID. SyncRelatedCache then
 * uses that ID to add or remove this certificate in the parent's ID list.
 */
#pragma warning disable 1591

namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Globalization;
	using System.Linq;

	using System.Runtime.Serialization;
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using global::Repository.Domain.Util;
	using global::Repository.Domain.Validation;
	using Garvovex.Sense.ExtendedFramework;
	using Garvovex.Sense.ExtendedFramework.Attributes;

    [DataContract]
    [Resource(Name = "ProxyServiceCertificate", FullName = "ProxyServiceCertificate", Operations = Operations.All)]
    [AllowedSecurityActions(15L)]
    public class ProxyServiceCertificate : AbstractRepositoryRootObject, ICopyable<ProxyServiceCertificate>, IValidatable<ProxyServiceCertificate>, IRebuildableEntity
    {

		#region Inner object

		/// <summary>
		/// Holds every property value and the immutability flag. GetCopyFromCache gives this same
		/// instance to a new wrapper, so several wrappers can point at one inner object.
		/// </summary>
		private InnerProxyServiceCertificate innerObj;

		/// <summary>
		/// Reads and writes the cache on the inner object. ToImmutable falls back to it when no
		/// cache is passed, and SyncRelatedCache throws when it is null.
		/// </summary>
		private ICachedEntity _cache {
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// The setters below do not call this. Instead of throwing, they swap in a mutable inner
		/// object.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}


		#endregion
        

		        [Key]
		[InCondensed]
        [StandardProperty()]
        [DataMember(Name = "id")]
        public override System.Guid ID
        {
            get { return innerObj.ID; }
            set
            {
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				// Reassigning the field only changes this wrapper, so any other wrapper that
				// shares the old immutable inner object still sees its values.
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ID = value;
            }
        }
		[Required]
        [StandardProperty()]
        [DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate
        {
            get { return innerObj.CreatedDate; }
            set
            {
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value;
            }
        }
		[Required]
        [StandardProperty()]
        [DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
            {
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value;
            }
        }
		[Required]
        [StandardProperty()]
        [MaxLength()]
        [DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
        public override string ModifiedByUserName
        {
            get { return innerObj.ModifiedByUserName; }
            set
            {
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value;
            }
        }


		/// <summary>
		/// Passes the ID straight to the inner object, with none of the null or immutability
		/// handling the property setters have.
		/// </summary>
		public void ProxyServiceIdSetId(System.Guid id)
		{
			innerObj.ProxyServiceIdSetId(id);
		}
        [Reference()]
        [DataMember(Name = "proxyService")]
		public virtual ProxyService ProxyService
		{
			get{ return innerObj.ProxyService; }
			set
			{
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ProxyService = value;
			}
		}
		[Required]
		[MaxLength(65536)]
        [DataMember(Name = "x509Certificate")]
		[DefaultValue("")]
		public virtual string X509Certificate
		{
			get{ return innerObj.X509Certificate; }
			set
			{
				if (innerObj == null) innerObj = new InnerProxyServiceCertificate();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.X509Certificate = value;
			}
		}











        #region Constructors

	    public ProxyServiceCertificate()
	    {
		    innerObj = new InnerProxyServiceCertificate();
            // The defaults match the DefaultValue attributes: SQLMinValue for both dates and empty
            // strings for the text fields. The inner object was just created and is mutable, so
            // these setters write to it directly.
            this.ID = new Guid();            this.CreatedDate = DateTimeUtilities.SQLMinValue;            this.ModifiedDate = DateTimeUtilities.SQLMinValue;            this.ModifiedByUserName = "";            this.X509Certificate = "";        }

        public ProxyServiceCertificate(IRepositoryObject repositoryObject)
            :this(false)
        {
            // Runs after the bool constructor, so the copy lands on an instance that already has
            // its defaults and has run Init(false).
            this.Copy(repositoryObject, this);
        }

        public ProxyServiceCertificate(bool populateExtensively)
			:this()
		{
			this.Init(false);
			// Attaches an empty ProxyService so callers get a non-null reference to fill in.
			if(populateExtensively) {
				this.ProxyService = new ProxyService();
			}
		}



        public void CopyFrom(ProxyServiceCertificate source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
	    {
            // Fills this instance from the source. Passing -1 as a depth means the limit is never
            // reached: GetScalarCopy subtracts 1 at each step (-1, -2, …) and only stops at
            // exactly 0.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
	    }

        public ProxyServiceCertificate GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public ProxyServiceCertificate GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }
        
        internal ProxyServiceCertificate GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ProxyServiceCertificate target = null)
        {
            // With a target the copy is written into that existing instance; without one a new
            // instance is made.
            var dest = target ?? new ProxyServiceCertificate();

            if (includeStandardProperties)
            {
                dest.ID = this.ID;
                dest.CreatedDate = this.CreatedDate;
                dest.ModifiedDate = this.ModifiedDate;
                dest.ModifiedByUserName = this.ModifiedByUserName;
            }
            // The certificate text is always copied. ID, the dates and the user name are copied
            // only when includeStandardProperties is true.
            dest.X509Certificate = this.X509Certificate;
            // A depth of 0 sets ProxyService to null even on a target that already had one. For
            // example, with refDepth 1 the ProxyService is copied with depth 0, so that copy's own
            // references come out null. The callback fills the instance GetOrAdd supplies.
            dest.ProxyService = refDepth == 0 ? null : instanceCache.GetOrAdd(this.ProxyService, dst =>
            {
                this.ProxyService?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst);
            });
            return dest;
        }

		/// <summary>
		/// Shallow copy: the new instance shares this one's ProxyService and Privileges objects
		/// rather than copying them.
		/// </summary>
		public ProxyServiceCertificate GetFullCopy()
		{			return new ProxyServiceCertificate
			{
				ID = this.ID,                CreatedDate = this.CreatedDate,                ModifiedDate = this.ModifiedDate,                ModifiedByUserName = this.ModifiedByUserName,				ProxyService = this.ProxyService,
				X509Certificate = this.X509Certificate,				Privileges = this.Privileges,
			};
		}
        #endregion

        #region Immutable and Mutable

        /// <summary>
        /// Returns this when already immutable. Otherwise it needs a cache, either the argument or
        /// the current _cache, and throws when both are null.
        /// </summary>
        public ProxyServiceCertificate ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable) return this;
			var objCache = cache == null ? _cache : cache;
			if (objCache == null) throw InMemoryMissingCacheObjectException("ProxyServiceCertificate");
			var obj = new ProxyServiceCertificate();
			obj.innerObj = new InnerProxyServiceCertificate();
			obj.innerObj._cache = cache != null ? cache : _cache;
			// These setters write to obj's new inner object as-is, because it is still mutable at
			// this point.
			obj.ID = ID;
			obj.CreatedDate = CreatedDate;
			obj.ModifiedDate = ModifiedDate;
			obj.ModifiedByUserName = ModifiedByUserName;
			if(!innerObj.Immutable)
			{
				// Only the ID is kept, not the object. When ProxyService is null, ProxyServiceId
				// is left unset.
				if(this.ProxyService != null) obj.innerObj.ProxyServiceId = this.ProxyService.ID; 
			}
			else
			{
				obj.innerObj.ProxyServiceId = innerObj.ProxyServiceId;
			}
			obj.innerObj.X509Certificate = X509Certificate;
			// The flag must be set last. If it were set earlier, the setter calls above would
			// replace obj.innerObj through ToMutable.
			obj.innerObj.Immutable = true;
		 	return obj;
	  	}
		public ProxyServiceCertificate ToMutable()
		{
			// A mutable instance returns itself. An immutable one gets a new wrapper: the
			// constructor first builds a default inner object, and the initializer then replaces
			// it with the mutable form.
			if (!innerObj.Immutable) return this;
			return new ProxyServiceCertificate
			{
				innerObj = this.innerObj.ToMutable(),
			};
		}

		/// <summary>
		/// The new wrapper shares this inner object. Setter calls on either wrapper change both
		/// while the inner object is mutable, but not once it is immutable, because the setter then
		/// swaps in a new inner object.
		/// </summary>
		public ProxyServiceCertificate GetCopyFromCache()
		{
			return new ProxyServiceCertificate()
			{
				innerObj = innerObj,
			};
		}

		public void CopyNavigationalProperties(object source)
		{
			if (source == null) return;
			var obj = (ProxyServiceCertificate)source;
		}

		/// <summary>
		/// Only valid for a cached, immutable instance. It finds the parent through the stored
		/// ProxyServiceId. Add and Delete update the parent's certificate ID list, while a missing
		/// parent or any other action type does nothing.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for ProxyServiceCertificate is only for cached objects.");
			if (_cache == null) throw new Exception("Object not in cache.");
			var parentObj = _cache.Get<ProxyService>(innerObj.ProxyServiceId);
			if (parentObj != null)
			{
				if(syncActionType == SyncActionType.Add)
				{
					parentObj.ProxyServiceCertificatesIdsAddId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					parentObj.ProxyServiceCertificatesIdsDeleteId(this.ID);
				}
			}

		}
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		#endregion


		#region IRepositoryRootObject
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// The name match is case-sensitive. A different name, or a null ProxyService, returns
			// Guid.Empty.
			if (propertyName == "ProxyService" && this.ProxyService != null) return this.ProxyService.ID;
			return Guid.Empty;
		}



		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>()
        {

        };
		}
		#endregion
        #region IRepositoryObject

        public override IDictionary<string, string> GetPropertyValues()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Null strings become empty strings and the ProxyService appears only as its ID. Both
            // dates use the sortable format yyyyMMddTHHmmss.ffffff with microseconds. Every key is
            // distinct, so Dictionary.Add does not throw.
            dic.Add("ID", this.ID.ToString());            dic.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));            dic.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));            dic.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName);			dic.Add("X509Certificate", this.X509Certificate == null ? string.Empty : this.X509Certificate);			dic.Add("ProxyService.ID", this.ProxyService == null ? string.Empty : this.ProxyService.ID.ToString());            return dic;
        }

        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Case-sensitive, and a null referenceName throws from the Equals call.
            if(referenceName.Equals("ProxyService") && this.ProxyService != null) return this.ProxyService.ID;
            return Guid.Empty;
        }


        public override void Init(bool initOptional)
        {
        }
        #endregion

        #region Standard .NET Method Overrides



        public override bool Equals(object obj)
        {
            var vobj = obj as ProxyServiceCertificate;
            // On top of the base comparison, the certificate text is compared with string.Equals,
            // which is ordinal. Two null certificates count as equal.
            if(vobj == null || !base.Equals(vobj))
                return false;
            return X509Certificate != null ? X509Certificate.Equals(vobj.X509Certificate) : vobj.X509Certificate == null;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var result = base.GetHashCode();
                // XORs the base hash with the certificate hash times 397, using the same fields
                // that Equals compares, so equal objects hash equal. Unchecked lets the
                // multiplication wrap instead of throwing on overflow.
                result = result ^ ((X509Certificate != null ? X509Certificate.GetHashCode() : 0) * 397);
                return result;
            }
        }
        #endregion
        #region IValidatable<>
        /// <summary>
        /// Performs validation of an <see cref="IRepositoryObject">IRepositoryObject</see> using
        /// an instance of the <see cref="IValidator{TObject}">IValidator</see> interface.
        /// </summary>
        /// <param name="validator">Validator to be used to check validity.</param>
        /// <param name="operation">Persistence operation being validated for.</param>
        /// <param name="brokenRules">
        /// Returns a collection of <see cref="IBrokenRule">IBrokenRule</see> if broken rules are found,
        /// otherwise this out parameter will be null.
        /// </param>
        /// <returns><b>True</b> if the unit of work is valid, otherwise <b>false</b>.</returns>
        public bool Validate(IValidator<ProxyServiceCertificate> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // Throws before the validator is used, so brokenRules is never assigned on this path.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Applies delta Id and ModifiedDate with the current date/time to the object
        /// </summary>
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
        #endregion

#region Methods to implement IRebuildableEntity

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // The name is lowercased with the invariant culture, so any casing of ProxyService
            // matches, unlike the case-sensitive lookups above. Other names are ignored.
            var loweredProp = propertyName.ToLower(CultureInfo.InvariantCulture);
            if (loweredProp == "proxyservice")
            {
                // The cast throws if the object is not a ProxyService. Assigning through the
                // property also swaps out an immutable inner object.
                ProxyService = (ProxyService)singleChildOrRef;
            }
        }

#endregion
    }

}
