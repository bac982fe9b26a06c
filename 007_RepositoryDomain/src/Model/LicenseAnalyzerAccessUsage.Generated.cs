/*
 * Wraps one licence analyzer access usage record: every value lives in a private inner object, and
 * the wrapper only forwards reads and writes to it. The wrapper is either mutable or immutable.
 * ToImmutable builds a cache-bound snapshot that keeps the access type as a bare ID, and ToMutable
 * turns a snapshot back into an editable wrapper. On a snapshot, each setter first replaces the
 * inner object with its ToMutable result before writing. The GetScalarCopy overloads and CopyFrom
 * share one recursive copy that follows the access type reference to a chosen depth.
 * SyncRelatedCache keeps the cached access type's list of usage IDs in step with adds and deletes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.Logging;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
	[ BaseObjectType(typeof(ILicenseAccessUsage)) ]
	[ DataContract ]
	[ Resource(Name = "AnalyzerAccessUsage", FullName = "License.AnalyzerAccessUsage", Operations = (Operations)65528) ]
	[ AllowedSecurityActions(15) ]

	public partial class LicenseAnalyzerAccessUsage : AbstractRepositoryRootObject, ICopyable<LicenseAnalyzerAccessUsage>, IValidatable<LicenseAnalyzerAccessUsage>, ILicenseAccessUsage,  IBaseObject, IRepositoryObject,  ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject,  IRebuildableEntity {
		/// <summary>
		/// Holds every property value, the immutable flag, the cache link and, on snapshots, the
		/// access type ID. The constructors set it, but getters do not check it for null.
		/// </summary>
		private InnerLicenseAnalyzerAccessUsage innerObj;

		#region internal properties
		[ Key ]
		[ StandardProperty ]
		[ DataMember(Name="id") ]
		[ InCondensed ]
		public override  System.Guid ID { 
			get {
				return innerObj.ID;
			}
			set {
				// Setters may run before the field is set, for example during object initializers
				// in ToMutable or GetCopyFromCache. So they create the inner object when it is
				// missing and swap an immutable one for its mutable form before writing.
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ID = value;
			}
		}

		[ Required ]
		[ StandardProperty ]
		[ DataMember(Name="createdDate") ]
		[ DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override  System.DateTime CreatedDate { 
			get {
				return innerObj.CreatedDate;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value;
			}
		}

		[ Required ]
		[ StandardProperty ]
		[ DataMember(Name="modifiedDate") ]
		[ DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public override  System.DateTime ModifiedDate { 
			get {
				return innerObj.ModifiedDate;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value;
			}
		}

		[ Required ]
		[ StandardProperty ]
		[ MaxLength ]
		[ DataMember(Name="modifiedByUserName") ]
		[ DefaultValue("")]
		public override  System.String ModifiedByUserName { 
			get {
				return innerObj.ModifiedByUserName;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		[ Required ]
		[ MaxLength ]
		[ DataMember(Name="sessionID") ]
		[ DefaultValue("")]
		public virtual System.String SessionID { 
			get {
				return innerObj.SessionID;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.SessionID = value;
			}
		}

		/// <summary>
		/// Forwards straight to the inner object, without the null check or mutable swap that the
		/// property setters do.
		/// </summary>
		public void AnalyzerAccessTypeIdSetId(Guid id)
		{
            innerObj.AnalyzerAccessTypeIdSetId(id);
    	}	

		[ Reference ]
		[ DataMember(Name="analyzerAccessType") ]
		public virtual LicenseAnalyzerAccessType AnalyzerAccessType { 
			get {
				return innerObj.AnalyzerAccessType;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.AnalyzerAccessType = value;
			}
		}

		[ IsOptional ]
		[ DataMember(Name="useStartTime") ]
		[ DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public virtual System.DateTime UseStartTime { 
			get {
				return innerObj.UseStartTime;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.UseStartTime = value;
			}
		}

		[ IsOptional ]
		[ DataMember(Name="latestActivity") ]
		[ DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
		public virtual System.DateTime LatestActivity { 
			get {
				return innerObj.LatestActivity;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.LatestActivity = value;
			}
		}

		[ Required ]
		[ MaxLength(255) ]
		[ DataMember(Name="hostName") ]
		[ DefaultValue("")]
		public virtual System.String HostName { 
			get {
				return innerObj.HostName;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.HostName = value;
			}
		}

		[ IsOptional ]
		[ Index ]
		[ MaxLength(40) ]
		[ DataMember(Name="serverNodeConfigurationId") ]
		[ DefaultValue("")]
		public virtual System.String ServerNodeConfigurationId { 
			get {
				return innerObj.ServerNodeConfigurationId;
			}
			set {
				if (innerObj == null) innerObj = new InnerLicenseAnalyzerAccessUsage();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
        		innerObj.ServerNodeConfigurationId = value;
			}
		}

		/// <summary>
		/// Forwards to the inner object, so replacing innerObj also replaces the cache this wrapper
		/// sees.
		/// </summary>
		private ICachedEntity _cache {
			get => innerObj._cache;
			set => innerObj._cache = value;
        }

		/// <summary>
		/// Lets callers fail early with InvalidOperationException before changing a cached
		/// snapshot.
		/// </summary>
		public void CheckIsMutable() {
			if (innerObj.Immutable)	throw new InvalidOperationException("Immutable object is not abled to be updated.");	
		}
		#endregion

		/// <summary>
		/// Builds a fresh inner object, then gives every scalar its default: an empty GUID,
		/// SQLMinValue dates and empty strings. AnalyzerAccessType is left unset.
		/// </summary>
		public LicenseAnalyzerAccessUsage()
		{
            innerObj = new InnerLicenseAnalyzerAccessUsage();
			ID = default (System.Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			SessionID = "";
			UseStartTime = DateTimeUtilities.SQLMinValue;
			LatestActivity = DateTimeUtilities.SQLMinValue;
			HostName = "";
			ServerNodeConfigurationId = "";
		}

		/// <summary>
		/// Chains through the bool constructor with false, so no access type is created before Copy
		/// fills this instance.
		/// </summary>
		public LicenseAnalyzerAccessUsage(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}

		public LicenseAnalyzerAccessUsage(bool populateExtensively) : this()
		{
			// Init is empty in this class, so only populateExtensively changes the result. It
			// attaches a new, empty access type.
			Init(false);
			if (populateExtensively) {
				this.AnalyzerAccessType = new LicenseAnalyzerAccessType();
			}
		}

		public void CopyFrom(LicenseAnalyzerAccessUsage source, bool includeStandardProperties = false, bool includeRefsAndChildren = false) {
          // Copies into this instance as the target. When includeRefsAndChildren is false, depth 0
          // is passed, so this instance's AnalyzerAccessType is overwritten with null.
          source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

		public LicenseAnalyzerAccessUsage GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Maps the flag to a depth: -1 follows references without limit, and 0 drops them.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public LicenseAnalyzerAccessUsage GetScalarCopy (bool includeStandardProperties, int refDepth, int childDepth) {
          return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}
		/// <summary>
		/// Uses target when one is given, otherwise a new instance. ID and the audit fields are
		/// copied only when includeStandardProperties is set.
		/// </summary>
		internal LicenseAnalyzerAccessUsage GetScalarCopy (ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, LicenseAnalyzerAccessUsage target = null) {
			var dupe = target ?? new LicenseAnalyzerAccessUsage();
			if (includeStandardProperties)
			{
				dupe.ID = ID;
				dupe.CreatedDate = CreatedDate;
				dupe.ModifiedDate = ModifiedDate;
				dupe.ModifiedByUserName = ModifiedByUserName;
			}
			dupe.SessionID = SessionID;
			dupe.UseStartTime = UseStartTime;
			dupe.LatestActivity = LatestActivity;
			dupe.HostName = HostName;
			dupe.ServerNodeConfigurationId = ServerNodeConfigurationId;
            // At refDepth 0 the reference becomes null. Otherwise the copy recurses with refDepth
            // - 1, and the same instanceCache is passed down every level. A start of -1 goes to
            // -2, -3 and so on, never reaching 0, so it follows references without limit. A start
            // of 1 copies the access type's scalars but nulls its own references.
            dupe.AnalyzerAccessType = refDepth == 0 ? null : instanceCache.GetOrAdd<LicenseAnalyzerAccessType>(AnalyzerAccessType, new Action<LicenseAnalyzerAccessType>(dst => AnalyzerAccessType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)));
			return dupe;
		}


		/// <summary>
		/// Shares the same AnalyzerAccessType object rather than copying it, and also carries over
		/// Privileges, which the scalar copy does not.
		/// </summary>
		public LicenseAnalyzerAccessUsage GetFullCopy()
		{
			return new LicenseAnalyzerAccessUsage
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				SessionID = SessionID,
				AnalyzerAccessType = AnalyzerAccessType,
				UseStartTime = UseStartTime,
				LatestActivity = LatestActivity,
				HostName = HostName,
				ServerNodeConfigurationId = ServerNodeConfigurationId,
				Privileges = Privileges
			};
		}

		/// <summary>
		/// An already immutable instance is returned as is. Otherwise a cache must come from the
		/// argument or from the existing inner object, or this throws.
		/// </summary>
		public LicenseAnalyzerAccessUsage ToImmutable(ICachedEntity cache, bool includeNavigational = true) {
			//--> Because this is perf critical we don't do a defensive copy we just return current immutable instance
            if(innerObj.Immutable) return this;
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException(nameof(LicenseAnalyzerAccessUsage));
			//<-- perf critical
			var immu = new LicenseAnalyzerAccessUsage();
            immu.innerObj = new InnerLicenseAnalyzerAccessUsage();
            // The cache argument wins over the existing cache.
            immu.innerObj._cache = cache != null ? cache : _cache;
			// The four standard properties go through the setters; this is safe because the new
			// inner object is still mutable at this point.
			immu.ID = ID;
			immu.CreatedDate = CreatedDate;
			immu.ModifiedDate = ModifiedDate;
			immu.ModifiedByUserName = ModifiedByUserName;
			immu.innerObj.SessionID = SessionID;
			if (!innerObj.Immutable)
			{
			    // The snapshot stores only the access type's ID, not the object. If there is no
			    // access type, the ID keeps the inner object's default.
			    if (AnalyzerAccessType != null) immu.innerObj.AnalyzerAccessTypeId = AnalyzerAccessType.ID;
			}
			else {
			    immu.innerObj.AnalyzerAccessTypeId = innerObj.AnalyzerAccessTypeId;
            }
			immu.innerObj.UseStartTime = UseStartTime;
			immu.innerObj.LatestActivity = LatestActivity;
			immu.innerObj.HostName = HostName;
			immu.innerObj.ServerNodeConfigurationId = ServerNodeConfigurationId;
			// Set last, because any earlier setter call on an immutable inner object would swap it
			// for a mutable one.
			immu.innerObj.Immutable = true;
			
			return immu;
		}

		public LicenseAnalyzerAccessUsage ToMutable() {
            // A mutable instance is returned as itself. A snapshot gets a new wrapper around its
            // inner object's ToMutable result.
            if (!innerObj.Immutable) return this;
			return new LicenseAnalyzerAccessUsage() {
				innerObj = innerObj.ToMutable()
			};
		}

        /// <summary>
        /// The new wrapper shares the same inner object, so both see the same state and the same
        /// immutable flag.
        /// </summary>
        public LicenseAnalyzerAccessUsage GetCopyFromCache() {
			return new LicenseAnalyzerAccessUsage {
				innerObj = innerObj
			};
		}

		public void CopyNavigationalProperties(object source) {
		    // Only the cast has an effect: a source of another type throws InvalidCastException.
		    var src = (LicenseAnalyzerAccessUsage)source;
		}

		public void SyncRelatedCache(SyncActionType syncActionType) {
		    // Works only on cached snapshots, because it reads the access type ID kept on the
		    // inner object.
		    if (!innerObj.Immutable) throw new Exception($"Invalid operation. SyncRelatedCache for {nameof(LicenseAnalyzerAccessUsage)} is only for cached objects.");
		    if (_cache == null) throw new Exception("Object not in cache.");
		    var cachedEntity = _cache.Get<LicenseAnalyzerAccessType>(innerObj.AnalyzerAccessTypeId);
		    // If the referenced access type is not in the cache, there is nothing to update.
		    if (cachedEntity == null) return;
		    // Add and Delete update the access type's list of usage IDs. Any other action type
		    // does nothing.
		    if (syncActionType == SyncActionType.Add)
            {
                cachedEntity.LicenseAnalyzerAccessUsagesIdsAddId(ID);
            }
			else if (syncActionType == SyncActionType.Delete)
			{
                cachedEntity.LicenseAnalyzerAccessUsagesIdsDeleteId(ID);
            }
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject) {
		}

		public override System.Guid GetRelatedObjectID(string propertyName) {
			// Only the exact, case-sensitive name "AnalyzerAccessType" with a set reference yields
			// an ID. Every other case returns Guid.Empty.
			if (propertyName == "AnalyzerAccessType" && this.AnalyzerAccessType != null) return this.AnalyzerAccessType.ID;
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			// A new empty list is returned on each call, since this type lists no security-related
			// entities.
			var relatedEntities = new List<Tuple<Type, Guid>>();
			return relatedEntities;
		}


		public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues () {
			var fields = new Dictionary<string, string>();
			fields.Add("ID", ID.ToString());
			// Dates use a fixed 22-character pattern: 8 date digits, T, 6 time digits, a dot and 6
			// fractional digits.
			fields.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			fields.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			fields.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			fields.Add("SessionID", SessionID ?? string.Empty);
			fields.Add("UseStartTime", UseStartTime.ToString("yyyyMMddTHHmmss.ffffff"));
			fields.Add("LatestActivity", LatestActivity.ToString("yyyyMMddTHHmmss.ffffff"));
			fields.Add("HostName", HostName ?? string.Empty);
			fields.Add("ServerNodeConfigurationId", ServerNodeConfigurationId ?? string.Empty);
			// A missing reference is written as an empty string, the same as a null string
			// property.
			fields.Add("AnalyzerAccessType.ID", this.AnalyzerAccessType != null ? this.AnalyzerAccessType.ID.ToString() : string.Empty);
			return fields;
		}

		public override System.Guid GetSingleReferenceID (string referenceName) {
			// Unlike SetSingleChildOrRef, this name match is case-sensitive, and a null
			// referenceName throws NullReferenceException.
			if (referenceName.Equals("AnalyzerAccessType") && this.AnalyzerAccessType != null) return this.AnalyzerAccessType.ID;
			return Guid.Empty;
		}

		public override void Init(bool initOptional) {
            
        }

        #region Equality

        public override bool Equals(object obj)
		{	
      LicenseAnalyzerAccessUsage other = obj as LicenseAnalyzerAccessUsage;
			// Besides base equality, only the five non-standard scalars are compared.
			// AnalyzerAccessType takes no part, so usages that differ only in access type are
			// equal.
			if (other != null && base.Equals(other)) {
				if (SessionID == null ? (other.SessionID == null) : SessionID.Equals(other.SessionID)) {
				if (UseStartTime.Equals(other.UseStartTime)) {
				if (LatestActivity.Equals(other.LatestActivity)) {
				if (HostName == null ? (other.HostName == null) : HostName.Equals(other.HostName)) {
				if (ServerNodeConfigurationId == null ? (other.ServerNodeConfigurationId == null) : ServerNodeConfigurationId.Equals(other.ServerNodeConfigurationId)) {
				return true;
				}
				}}}}}
			return false;
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so each field's hash is multiplied by 397 and
			// then XORed with the rest. A null string contributes 0.
			return (base.GetHashCode()) ^ (((SessionID != null ? SessionID.GetHashCode() : 0)) * 397 ^ UseStartTime.GetHashCode() * 397 ^ LatestActivity.GetHashCode() * 397 ^ ((HostName != null ? HostName.GetHashCode() : 0)) * 397 ^ ((ServerNodeConfigurationId != null ? ServerNodeConfigurationId.GetHashCode() : 0)) * 397);
		}
		#endregion

		public bool Validate(IValidator<LicenseAnalyzerAccessUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException(nameof(validator));
			}

			// The validator decides the result and fills brokenRules. A null validator throws
			// ArgumentNullException before anything else.
			return validator.IsValid(this, operation, out brokenRules);
        }



		/// <summary>
		/// This method and the two after it pass straight to the base class and add no behaviour
		/// here.
		/// </summary>
		public override void Identify () {
			base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName (string modifiedByUserName) {
			base.ModifyUserName(modifiedByUserName);
		}

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lowercasing with the invariant culture makes the match case-insensitive, so
            // "AnalyzerAccessType" and "analyzeraccesstype" both hit. Any other name is ignored,
            // and a value of the wrong type throws InvalidCastException.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyName == "analyzeraccesstype") { AnalyzerAccessType = (LicenseAnalyzerAccessType)singleChildOrRef; }
        }
    }
}
