/*
 * Holds a repository record's scalar values and child custom property values in a private inner
 * object, and this class wraps that object with copy-on-write. Each property setter creates the
 * inner object if it is missing. If the inner object is flagged immutable, the setter swaps in a
 * mutable copy before writing, so a wrapper that shares a cached inner object can be edited
 * without changing the cached state. ToImmutable builds the cached form, which needs a cache and
 * records children by ID. SyncRelatedCache and CacheChildRelation then keep those children and
 * their back-references in step with the cache on add, update and delete. GetScalarCopy, CopyFrom
 * and GetFullCopy copy with depth-limited or shared children. Identify, ModifyDate and
 * ModifyUserName push a change from the root down to each child.
 */
namespace Repository.Domain.Model {
    #region namespaces

    using Newtonsoft.Json;
    using Garvovex.RulesEngine;
    using Garvovex.RulesEngine.Interfaces;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    #endregion namespaces

    /// <summary>
    /// AnalyticConnection
    /// </summary>
    [DataContract, Resource(Name = "AnalyticConnection", FullName = "AnalyticConnection", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Create | SecurityActions.Update | SecurityActions.Delete))]
    public class AnalyticConnection : AbstractRepositoryRootObject,
                    global::Repository.Domain.Model.Interfaces.ICopyable<AnalyticConnection>,
                    global::Repository.Domain.Validation.IValidatable<AnalyticConnection>,
                    global::Repository.Domain.Model.Interfaces.ICustomPropertiesObject,
                    Garvovex.RulesEngine.Interfaces.ICustomPropertyResourceObject,
                    global::Repository.Domain.Model.Interfaces.IKeyedObject<AnalyticConnection>,
                    global::Repository.Domain.Model.Interfaces.IRebuildableEntity {
        ///
        /// Inner model object
        /// 
        private InnerAnalyticConnection innerObj = new InnerAnalyticConnection();
        #region impl ICachedEntity
        ///
        /// cache
        /// the cache maintains the loaded objects per request
        /// 
        private ICachedEntity _cache {
            get {
                // The cache reference is stored on the inner object, so every wrapper that shares
                // one inner object, as GetCopyFromCache produces, also shares its cache.
                return innerObj._cache;
            }
            set {
                innerObj._cache = value;
            }
        }
        #endregion impl ICachedEntity

        /// <summary>
        /// Check if it is mutable.
        /// </summary>
        public void CheckIsMutable () {
            // Unlike the property setters, which quietly move to a mutable copy of the inner
            // object, this reports an immutable inner object as an error.
            if (this.innerObj.Immutable)
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
        }

        #region Standard properties
        /// ID
        [Key, InCondensed, global::Repository.Domain.Attributes.StandardProperty, DataMember(Name = "id")]
        public override System.Guid ID {
            get {
                return innerObj.ID;
            }
            set {
                // This is the copy-on-write step repeated in every setter. A missing inner object
                // is created, and an immutable one is replaced by a mutable copy held only by this
                // wrapper, so the write below never reaches an inner object other wrappers share.
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ID = value;
            }
        }

        /// CreatedDate
        [Required, DefaultValue(typeof(DateTime), "01/01/1753 00:00:00"), global::Repository.Domain.Attributes.StandardProperty, DataMember(Name = "createdDate")]
        public override System.DateTime CreatedDate {
            get {
                return innerObj.CreatedDate;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CreatedDate = value;
            }
        }

        /// ModifiedDate
        [Required, DefaultValue(typeof(DateTime), "01/01/1753 00:00:00"), global::Repository.Domain.Attributes.StandardProperty, DataMember(Name = "modifiedDate")]
        public override System.DateTime ModifiedDate {
            get {
                return innerObj.ModifiedDate;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedDate = value;
            }
        }

        /// ModifiedByUserName
        [DefaultValue(""), MaxLength, Required, global::Repository.Domain.Attributes.StandardProperty, DataMember(Name = "modifiedByUserName")]
        public override string ModifiedByUserName {
            get {
                return innerObj.ModifiedByUserName;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ModifiedByUserName = value;
            }
        }

        #endregion Standard properties

        #region Navigational properties

        /// <summary>Adding custom property id to list</summary>
        public void CustomPropertiesIdsAddId (System.Guid id) {
            // Forwards straight to the inner object with no copy-on-write step, so it acts on
            // whatever inner object this wrapper holds, including one shared with other wrappers.
            this.innerObj.CustomPropertiesIdsAddId(id);
        }

        /// <summary>
        /// Deleting id from AnalyticConnection's custom property id list
        /// </summary>
        /// <param name="id">The id.</param>
        public void CustomPropertiesIdsDeleteId (System.Guid id) {
            this.innerObj.CustomPropertiesIdsDeleteId(id);
        }

        /// CustomProperties One To Many
        [Child, DataMember(Name = "customProperties")]
        public virtual List<CustomPropertyValue> CustomProperties {
            get {
                // Returns the inner list itself, so adding to or removing from it changes the
                // inner object directly, without the copy the setter would make.
                return innerObj.CustomProperties;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CustomProperties = value;
            }
        }

        #endregion Navigational properties

        #region Additional properties
        /// Name
        /// Name
        [System.ComponentModel.DataAnnotations.Schema.IndexAttribute]
        [DefaultValue(""), MaxLength(255), Required, InCondensed, SecurityAccessible, DataMember(Name = "name")]
        public virtual string Name {
            get {
                return innerObj.Name;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.Name = value;
            }
        }

        /// Host
        [DefaultValue(""), MaxLength(255), Required, InCondensed, DataMember(Name = "host")]
        public virtual string Host {
            get {
                return innerObj.Host;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.Host = value;
            }
        }

        /// Port
        [Required, InCondensed, DataMember(Name = "port")]
        public virtual int Port {
            get {
                return innerObj.Port;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.Port = value;
            }
        }

        /// CertificateFilePath
        [IsOptional, DefaultValue(""), MaxLength, DataMember(Name = "certificateFilePath")]
        public virtual string CertificateFilePath {
            get {
                return innerObj.CertificateFilePath;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.CertificateFilePath = value;
            }
        }

        /// ReconnectTimeout
        [IsOptional, DefaultValue(20), DataMember(Name = "reconnectTimeout")]
        public virtual int ReconnectTimeout {
            get {
                return innerObj.ReconnectTimeout;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.ReconnectTimeout = value;
            }
        }

        /// RequestTimeout
        [IsOptional, DefaultValue(0), DataMember(Name = "requestTimeout")]
        public virtual int RequestTimeout {
            get {
                return innerObj.RequestTimeout;
            }
            set {
                if (this.innerObj == null)
                    this.innerObj = new InnerAnalyticConnection();
                if (this.innerObj.Immutable)
                    this.innerObj = this.innerObj.ToMutable();
                this.innerObj.RequestTimeout = value;
            }
        }
        #endregion Additional properties

        #region Constructors

        /// <summary>Constructor</summary>
        public AnalyticConnection () : base() {
            // new Guid() yields the default Guid value, not a newly generated ID.
            this.ID = new System.Guid();
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CustomProperties = new List<CustomPropertyValue>();
            // These defaults agree with the DefaultValue attributes on the properties. Port has no
            // attribute default and is not assigned here, so it keeps the inner object's initial
            // value.
            this.Name = "";
            this.Host = "";
            this.CertificateFilePath = "";
            this.ReconnectTimeout = 20;
            this.RequestTimeout = 0;
        }

        /// <summary>Constructor with copy from another object</summary>
        /// <param name="repositoryObject">The <c>IRepositoryObject</c> object.</param>
        public AnalyticConnection (global::Repository.Domain.Model.Interfaces.IRepositoryObject repositoryObject) : this(false) {
            // Chains to the bool constructor with false, so defaults are set and no extra child is
            // added before Copy is called with repositoryObject and this instance.
            this.Copy(repositoryObject, this);
        }

        /// <summary>Constructor with add default objects into navigation properties.</summary>
        /// <param name="populateExtensively">if set to <c>true</c> [populate extensively].</param>
        public AnalyticConnection (bool populateExtensively) : this() {
            // Init is overridden below with an empty body, so for this type this call changes
            // nothing; the defaults come from the parameterless constructor chained above.
            this.Init(false);
            if (populateExtensively) {
                // With populateExtensively true, exactly one child is added, and the same flag is
                // passed on to that child's constructor.
                this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
            }
        }

        /// <summary>Copy from source.</summary>
        public void CopyFrom (AnalyticConnection source
                    , bool includeStandardProperties = false
                    , bool includeRefsAndChildren = false
                    ) {
            // Maps the flag to depth limits. With 0, GetScalarCopy gives an empty child list. With
            // -1, children are copied and passed -2, and each level lowers it further, so it never
            // equals the 0 that stops copying.
            int? refDepth = null;
            int? childDepth = null;
            if (includeRefsAndChildren) {
                refDepth = -1;
                childDepth = -1;
            }
            else {
                refDepth = 0;
                childDepth = 0;
            }
            // The roles are reversed: source is the object read and this instance is the target.
            // This object's scalars are overwritten and its child list replaced. Both nullable
            // depths are assigned in each branch above, so .Value has a value here.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth.Value, childDepth.Value, this);
        }

        /// <summary>GetScalarCopy.</summary>
        public AnalyticConnection GetScalarCopy (
                    bool includeStandardProperties = false
                    , bool includeRefsAndChildren = false
                    ) {
            // Same flag-to-depth mapping as CopyFrom, but the copy goes into a new instance
            // instead of an existing one.
            int? refDepth = null;
            int? childDepth = null;
            if (includeRefsAndChildren) {
                refDepth = -1;
                childDepth = -1;
            }
            else {
                refDepth = 0;
                childDepth = 0;
            }
            return this.GetScalarCopy(includeStandardProperties, refDepth.Value, childDepth.Value);
        }

        /// <summary>GetScalarCopy with recursively controls.</summary>
        public AnalyticConnection GetScalarCopy (bool includeStandardProperties, int refDepth, int childDepth) {
            // Starts a fresh ModelInstanceCache for each top-level copy; that one instance is then
            // passed down to every child copy.
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>Internal method to GetScalarCopy with max depth supported.</summary>
        internal AnalyticConnection GetScalarCopy (ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AnalyticConnection target = null) {
            // With a target, values are written into it instead of a new object. Without
            // includeStandardProperties, the ID, dates and user name keep what the result already
            // had, which on a new instance are the constructor defaults.
            var result = target == null ? new AnalyticConnection() : target;
            if (includeStandardProperties) {
                result.ID = this.ID;
                result.CreatedDate = this.CreatedDate;
                result.ModifiedDate = this.ModifiedDate;
                result.ModifiedByUserName = this.ModifiedByUserName;
            }
            // Scalar fields are copied every time, whatever the flags.
            result.Name = this.Name;
            result.Host = this.Host;
            result.Port = this.Port;
            result.CertificateFilePath = this.CertificateFilePath;
            result.ReconnectTimeout = this.ReconnectTimeout;
            result.RequestTimeout = this.RequestTimeout;
            // A childDepth of 0 or a null list gives a new empty list, which replaces any children
            // a target had. Otherwise each child is copied with childDepth one lower and the same
            // refDepth and cache. Example: childDepth 1 copies the children and passes 0 to them;
            // -1 passes -2.
            result.CustomProperties = (childDepth == 0 || CustomProperties == null) ? new List<CustomPropertyValue>() :
                this.CustomProperties.Select(_ => _.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList();

            return result;
        }

        /// <summary>Get full copy.</summary>
        public AnalyticConnection GetFullCopy () {
            // Standard properties are always copied here, unlike in GetScalarCopy.
            AnalyticConnection result = new AnalyticConnection() {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName
            };
            // AddRange adds the same CustomPropertyValue instances, so the copy and the original
            // share their child objects rather than holding copies.
            result.CustomProperties.AddRange(this.CustomProperties);
            result.Name = this.Name;
            result.Host = this.Host;
            result.Port = this.Port;
            result.CertificateFilePath = this.CertificateFilePath;
            result.ReconnectTimeout = this.ReconnectTimeout;
            result.RequestTimeout = this.RequestTimeout;
            // Privileges is copied only by this method; the scalar copy and ToImmutable paths
            // leave it at the new object's value.
            result.Privileges = this.Privileges;
            return result;
        }

        /// <summary>
        /// Builds the cached form of this object: a new wrapper whose inner object holds the scalar
        /// values, the child IDs and a cache reference, and is flagged immutable. An already
        /// immutable object is returned as is. The cache argument wins over this object's own
        /// cache, and if both are null the method throws.
        /// </summary>
        public AnalyticConnection ToImmutable (ICachedEntity cache, bool includeNavigational = true) {
            if (innerObj.Immutable)
                return this;
            if (cache == null && _cache == null)
                throw InMemoryMissingCacheObjectException("AnalyticConnection");
            AnalyticConnection result = new AnalyticConnection();
            // Drops the inner object the constructor just filled, so the values below start on a
            // fresh inner object.
            result.innerObj = new InnerAnalyticConnection();
            result.innerObj._cache = cache != null ? cache : _cache;
            // These go through the setters. The new inner object is still mutable here, so no copy
            // is made and the values land on result.innerObj.
            result.ID = this.ID;
            result.CreatedDate = this.CreatedDate;
            result.ModifiedDate = this.ModifiedDate;
            result.ModifiedByUserName = this.ModifiedByUserName;
            // Children are written here only as IDs; SyncRelatedCache later looks these IDs up in
            // the cache.
            result.innerObj.CustomPropertiesIds = new List<Guid>();
            if (!innerObj.Immutable) {
                if (this.CustomProperties != null) {
                    // A null child list leaves the ID list empty.
                    result.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
                }
            } else {
                result.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
            }
            result.innerObj.Name = this.Name;
            result.innerObj.Host = this.Host;
            result.innerObj.Port = this.Port;
            result.innerObj.CertificateFilePath = this.CertificateFilePath;
            result.innerObj.ReconnectTimeout = this.ReconnectTimeout;
            result.innerObj.RequestTimeout = this.RequestTimeout;
            // This is set last because once the flag is true, any setter call on result would swap
            // in a mutable copy. All writes above must happen before it.
            result.innerObj.Immutable = true;

            return result;
        }

        public AnalyticConnection ToMutable () {
            // Returns this when the inner object is already mutable. Otherwise it returns a new
            // wrapper around a mutable copy of the inner object, leaving the cached instance
            // unchanged. The constructor's defaults go into an inner object the initializer then
            // replaces.
            return innerObj.Immutable ? new AnalyticConnection() { innerObj = innerObj.ToMutable() } : this;
        }

        /// <summary>
        /// Creates a second wrapper sharing this inner object, not a copy of it. While that inner
        /// object is immutable, a setter on either wrapper swaps in its own mutable copy, so the
        /// shared state stays as it is. If the inner object is mutable, changes through one wrapper
        /// are seen through the other.
        /// </summary>
        public AnalyticConnection GetCopyFromCache () {
            return new AnalyticConnection() {
                innerObj = this.innerObj
            };
        }

        /// <summary>Get navigational properties for Copy.</summary>
        public void CopyNavigationalProperties(Object source) {
            // A null source is ignored; any other source must be an AnalyticConnection, or the
            // cast throws InvalidCastException.
            if (source == null) return;
            AnalyticConnection analyticConnection = (AnalyticConnection)source;
        }

        /// <summary>Sync cache after SaveChanges</summary>
        public void SyncRelatedCache (SyncActionType syncActionType) {
            // Runs only on the immutable form, like the one ToImmutable builds, whose
            // CustomPropertiesIds list drives the loop below and whose cache resolves each ID.
            if (!innerObj.Immutable)
                throw new System.Exception("Invalid operation. SyncRelatedCache for AnalyticConnection is only for cached objects.");
            var instance = _cache;
            if (instance == null)
                throw new System.Exception("Object not in cache.");
            // Children not found in the cache are skipped. Add points each child's back-reference
            // at this ID, and Delete resets it to Guid.Empty. Any other action, Update included,
            // leaves children unchanged.
            foreach (Guid id in innerObj.CustomPropertiesIds)
            {
                CustomPropertyValue modelObj = instance.Get<CustomPropertyValue>(id);
                if (modelObj == null)
                    continue;
                switch (syncActionType)
                {
                    case SyncActionType.Add:
                        modelObj.AnalyticConnectionIdSetId(this.ID);
                        break;
                    case SyncActionType.Delete:
                        modelObj.AnalyticConnectionIdSetId(System.Guid.Empty);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>Cache child relations.</summary>
        public void CacheChildRelation(Object entityObject, ICachedEntity cache, SyncActionType syncActionType, Object dbObject)
        {
            // entityObject must be an AnalyticConnection or the cast throws. The cache is the one
            // passed in, not this instance's own.
            var obj = (AnalyticConnection)entityObject;
            switch (syncActionType)
            {
                case SyncActionType.Add:
                {
                    // Add caches only the children not already present, so a child cached under
                    // the same ID is left as it is.
                    foreach (var child in obj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(child.ID) == null)
                        {
                            cache.Add(child);
                        }
                    }
                    break;
                }
                case SyncActionType.Update:
                {
                    // Update refreshes every current child in the cache. Then, when dbObject is
                    // given, it removes the children dbObject had that are no longer in the list.
                    // Example: dbObject has A and B and entityObject has A and C; A and C are
                    // updated and B is deleted.
                    var existingIds = new List<Guid>();
                    foreach (var child in obj.CustomProperties)
                    {
                        cache.Update(child);
                        existingIds.Add(child.ID);
                    }
                    if (dbObject != null)
                    {
                        // The IDs to remove are collected in full before any deletion begins.
                        foreach (var toDeleteId in ((AnalyticConnection)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
                        {
                            cache.Delete<CustomPropertyValue>(toDeleteId);
                        }
                    }
                    break;
                }
                case SyncActionType.Delete:
                {
                    // Delete removes each current child found in the cache and skips the rest.
                    // Actions other than the three cases do nothing.
                    foreach (var child in obj.CustomProperties)
                    {
                        if (cache.Get<CustomPropertyValue>(child.ID) != null)
                        {
                            cache.Delete<CustomPropertyValue>(child.ID);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>Gets the Id of related object for a given navigational property name.</summary>
        public override System.Guid GetRelatedObjectID (string propertyName) {
            // Returns Guid.Empty for every property name.
            return System.Guid.Empty;
        }
        /// <summary>Gets the entities related to AnalyticConnection for column level security.</summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities () {
            // Yields one (CustomPropertyValue type, ID) pair per child. A null child list gives an
            // empty list rather than null.
            List<Tuple<Type, Guid>> ret = new List<Tuple<Type, Guid>>();
            if (this.CustomProperties != null) {
                ret.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
            }
            return ret;
        }
        /// <summary>Gets the property values.</summary>
        public override IDictionary<string, string> GetPropertyValues() {
            // Builds a map of each scalar and standard value keyed by property name, leaving out
            // children. Null strings become empty strings. Dates use a fixed pattern: year, month
            // and day, a literal T, 24-hour time and six fractional-second digits.
            IDictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("ID", ID.ToString());
            dict.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dict.Add("ModifiedByUserName", ModifiedByUserName == null ? String.Empty : ModifiedByUserName.ToString());
            dict.Add("Name", Name == null ? String.Empty : Name.ToString());
            dict.Add("Host", Host == null ? String.Empty : Host.ToString());
            dict.Add("Port", Port.ToString());
            dict.Add("CertificateFilePath", CertificateFilePath == null ? String.Empty : CertificateFilePath.ToString());
            dict.Add("ReconnectTimeout", ReconnectTimeout.ToString());
            dict.Add("RequestTimeout", RequestTimeout.ToString());
            return dict;
        }

        // single reference getter
        public override System.Guid GetSingleReferenceID(string referenceName) {
            // Returns Guid.Empty for every reference name.
            return System.Guid.Empty;
        }

        #endregion Constructors

        /// <summary>Init for additional initialization</summary>
        public override void Init (bool initOptional) {
        }

        /// <summary>Custom equals</summary>
        public override bool Equals (System.Object obj) {
            // Only an AnalyticConnection, or a type derived from it, can be equal, since "as"
            // accepts subclasses; null or any other type gives false.
            var other = obj as AnalyticConnection;
            if (other == null)
                return false;
            // Combines base equality with the scalar fields. Strings use ordinal, case-sensitive
            // Equals, and null matches only null. Children are not compared. Name is compared with
            // case here, although GetKeyExpression matches names ignoring case.
            return base.Equals(other)
                    && ((Name == null) ? (other.Name == null) : Name.Equals(other.Name))
                    && ((Host == null) ? (other.Host == null) : Host.Equals(other.Host))
                    && Port.Equals(other.Port)
                    && ((CertificateFilePath == null) ? (other.CertificateFilePath == null) : CertificateFilePath.Equals(other.CertificateFilePath))
                    && ReconnectTimeout.Equals(other.ReconnectTimeout)
                    && RequestTimeout.Equals(other.RequestTimeout)
                    ;
        }
        /// <summary>Custom equals</summary>
        public override int GetHashCode () {
            // Mixes in the same fields Equals compares, so equal objects hash alike as long as the
            // base hash follows base equality. Each field's hash is multiplied by 397 and XORed
            // in, and a null string contributes 0.
            return base.GetHashCode()
                    ^ (Name == null ? 0 : Name.GetHashCode() * 397)
                    ^ (Host == null ? 0 : Host.GetHashCode() * 397)
                    ^ (Port.GetHashCode() * 397)
                    ^ (CertificateFilePath == null ? 0 : CertificateFilePath.GetHashCode() * 397)
                    ^ (ReconnectTimeout.GetHashCode() * 397)
                    ^ (RequestTimeout.GetHashCode() * 397)
                    ;
        }

        /// <summary>Validate.</summary>
        public bool Validate (
                IValidator<AnalyticConnection> validator,
                ValidatorPersistenceOperation operation,
                out IEnumerable<IBrokenRule> brokenRules) {
            // A null validator throws ArgumentNullException. Otherwise the result and brokenRules
            // come straight from validator.IsValid for this object and operation.
            if (validator == null)
                throw new ArgumentNullException("validator");
            return validator.IsValid(this, operation, out brokenRules);
        }

        #region IKeyedObject impl

        /// <summary>Identify all objects under the aggregate root</summary>
        public override void Identify () {
            // The root is identified first, then each child. A null child list makes the foreach
            // throw NullReferenceException.
            base.Identify();
            foreach (CustomPropertyValue item in this.CustomProperties) {
                item.Identify();
            }
        }

        /// <summary>Update modify date for all objects under the aggregate root</summary>
        public override void ModifyDate (System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate) {
            // The same date and flag go to the root and then to every child, so the whole
            // aggregate carries one timestamp.
            base.ModifyDate(modifyDate, modifyDateFlag);
            foreach (CustomPropertyValue item in this.CustomProperties) {
                item.ModifyDate(modifyDate, modifyDateFlag);
            }
        }

        /// <summary>Update userName for all objects under the aggregate root</summary>
        public override void ModifyUserName (string modifiedByUserName) {
            // Same root-then-children cascade as ModifyDate, for the user name.
            base.ModifyUserName(modifiedByUserName);
            foreach (CustomPropertyValue item in this.CustomProperties) {
                item.ModifyUserName(modifiedByUserName);
            }
        }

        /// <summary>
        /// Builds an expression tree that matches objects whose Name equals this Name, lowering
        /// both sides so case is ignored. The tree refers to this instance, so Name is read when
        /// the expression is evaluated, not when it is built, and a later change to Name changes
        /// what it matches.
        /// </summary>
        public Expression<Func<AnalyticConnection, bool>> GetKeyExpression () {
            return x => (x.Name.ToLower().Equals(this.Name.ToLower()));
        }

        public string GetKeyAsUniqueString () {
            // Unlike GetKeyExpression, this keeps Name's case. "Sales" gives "Sales\n\t\n", which
            // is Name followed by a newline, a tab and a newline. A null Name throws
            // NullReferenceException.
            return this.Name.ToString()
                    + "\n\t" + "\n";
        }

        #endregion

        #region IRebuildableEntity

        /// <summary>
        /// Explicit interface implementation with an empty body, so a call through
        /// IRebuildableEntity ignores every property name and value passed in.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef (string propertyName, Object singleChildOrRef)
        {
        }

        #endregion
    }
}
