/*
 * Holds a service cluster's shared persistence settings as a repository entity: folder paths, a
 * database host, two ports and a failover timeout, all stored in a private inner object rather
 * than in fields of the wrapper. Each public setter makes sure the inner object exists and, if it
 * is flagged immutable, first swaps in what its ToMutable returns, so writes go to that object and
 * not to the immutable one. ToImmutable builds a separate cache-bound wrapper that keeps only the
 * parent settings' ID, while ToMutable and GetCopyFromCache wrap an inner object again. The copy
 * methods, GetPropertyValues, Equals and GetHashCode all walk the same ten scalar fields, so a new
 * field has to be added to each of them.
 */
#pragma warning disable 1591
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Validation;
    using global::Repository.Domain.Attributes;
    using RequiredAttribute = System.ComponentModel.DataAnnotations.RequiredAttribute;
    
    /// <summary>
    /// Marks the type for DataContract serialization, where only members tagged DataMember take
    /// part, so the inner object and the ServiceClusterSettings navigation are left out. The
    /// Resource attribute exposes it under the dotted full name with all operations. The allowed
    /// actions are the four flags OR-ed together and cast to long.
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(ServiceCluster))]
    [Resource( 
        Name = "SharedPersistenceProperties", 
        FullName = "ServiceCluster.Settings.SharedPersistenceProperties", 
        Operations = global::Repository.Domain.Attributes.Operations.All
    )]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class ServiceClusterSettingsSharedPersistenceProperties : AbstractRepositoryObject, ICopyable<ServiceClusterSettingsSharedPersistenceProperties>, IValidatable<ServiceClusterSettingsSharedPersistenceProperties>, global::Repository.Domain.Model.Interfaces.IRebuildableEntity
    {
        /// <summary>
        /// Every property reads and writes through this object. Getters dereference it without a
        /// null check, so they rely on the constructors having set it, which the parameterless
        /// constructor does first.
        /// </summary>
        private InnerServiceClusterSettingsSharedPersistenceProperties innerObj;

        /// <summary>
        /// Private pass-through to the cache handle kept on the inner object. ToImmutable reads it
        /// as the fallback cache, and SyncRelatedCache requires it to be non-null.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws when the inner object is flagged immutable. The property setters do not call
        /// this; they swap in a mutable inner object and carry on, so a caller that wants such a
        /// write to fail must call this first.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }

        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override System.Guid ID 
        {
            get 
            { 
                return innerObj.ID; 
            }
            set 
            {
                // Every property below repeats this setter pattern: create the inner object if it
                // is absent, replace it with its ToMutable result if it is flagged immutable, and
                // only then write. Without the swap, the write would land on an inner object that
                // another wrapper can share, such as one handed out by GetCopyFromCache.
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ID = value; 
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name="createdDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate 
        {
            get 
            { 
                return innerObj.CreatedDate; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.CreatedDate = value; 
            }
        }

        [Required]
        [StandardProperty]
        [DataMember(Name="modifiedDate")]
        [DefaultValue(typeof(System.DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate 
        {
            get 
            { 
                return innerObj.ModifiedDate; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedDate = value; 
            }
        }

        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name="modifiedByUserName")]
        [DefaultValue("")]
        public override System.String ModifiedByUserName 
        {
            get 
            { 
                return innerObj.ModifiedByUserName; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ModifiedByUserName = value; 
            }
        }

        /// <summary>
        /// The folder and host strings all share these attributes: optional, listed in the
        /// condensed view, at most 1023 characters, and defaulting to an empty string, which the
        /// constructor also assigns.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "rootFolder")]
        [DefaultValue("")]
        public virtual System.String RootFolder 
        {
            get 
            { 
                return innerObj.RootFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.RootFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "appFolder")]
        [DefaultValue("")]
        public virtual System.String AppFolder 
        {
            get 
            { 
                return innerObj.AppFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.AppFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "staticContentRootFolder")]
        [DefaultValue("")]
        public virtual System.String StaticContentRootFolder 
        {
            get 
            { 
                return innerObj.StaticContentRootFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.StaticContentRootFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "connector32RootFolder")]
        [DefaultValue("")]
        public virtual System.String Connector32RootFolder 
        {
            get 
            { 
                return innerObj.Connector32RootFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Connector32RootFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "connector64RootFolder")]
        [DefaultValue("")]
        public virtual System.String Connector64RootFolder 
        {
            get 
            { 
                return innerObj.Connector64RootFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.Connector64RootFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "archivedLogsRootFolder")]
        [DefaultValue("")]
        public virtual System.String ArchivedLogsRootFolder 
        {
            get 
            { 
                return innerObj.ArchivedLogsRootFolder; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ArchivedLogsRootFolder = value; 
            }
        }

        [IsOptional]
        [InCondensed]
        [MaxLength(1023)]
        [DataMember(Name = "databaseHost")]
        [DefaultValue("")]
        public virtual System.String DatabaseHost 
        {
            get 
            { 
                return innerObj.DatabaseHost; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.DatabaseHost = value; 
            }
        }

        /// <summary>
        /// Unlike FailoverTimeout, the two port properties carry no DefaultValue and are not in the
        /// condensed view. The constructor does not assign them, so a new instance keeps whatever
        /// value the fresh inner object starts with.
        /// </summary>
        [IsOptional]
        [DataMember(Name = "databasePort")]
        public virtual System.Int32 DatabasePort 
        {
            get 
            { 
                return innerObj.DatabasePort; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.DatabasePort = value; 
            }
        }

        [IsOptional]
        [DataMember(Name = "sSLPort")]
        public virtual System.Int32 SSLPort 
        {
            get 
            { 
                return innerObj.SSLPort; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.SSLPort = value; 
            }
        }

        /// <summary>
        /// Defaults to 10 both through this attribute and in the constructor; this class does not
        /// fix the unit.
        /// </summary>
        [IsOptional]
        [InCondensed]
        [DataMember(Name = "failoverTimeout")]
        [DefaultValue(10)]
        public virtual System.Int32 FailoverTimeout 
        {
            get 
            { 
                return innerObj.FailoverTimeout; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.FailoverTimeout = value; 
            }
        }

        /// <summary>
        /// The parent settings object. It has no DataMember, so it is not serialized. GetScalarCopy
        /// always clears it, GetFullCopy shares the same reference, and ToImmutable keeps only its
        /// ID.
        /// </summary>
        [Navigational]
        [Required]
        public virtual ServiceClusterSettings ServiceClusterSettings 
        {
            get 
            { 
                return innerObj.ServiceClusterSettings; 
            }
            set 
            {
                if (innerObj == null)
                    innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
                if (innerObj.Immutable)
                    innerObj = innerObj.ToMutable();
                innerObj.ServiceClusterSettings = value; 
            }
        }
        /// <summary>
        /// Passes the ID straight to the inner object, without the null and immutable handling that
        /// the property setters do.
        /// </summary>
        public void ServiceClusterSettingsIdSetId(System.Guid id)
        {
            innerObj.ServiceClusterSettingsIdSetId(id);
        }

        public ServiceClusterSettingsSharedPersistenceProperties()
        {
            // The inner object is created before any property is assigned, so each assignment
            // below goes through a setter that finds a mutable inner object and writes directly.
            innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
            this.ID = default(System.Guid);
            // The standard dates start at the framework's SQL minimum value, not at
            // DateTime.MinValue.
            this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.RootFolder = "";
            this.AppFolder = "";
            this.StaticContentRootFolder = "";
            this.Connector32RootFolder = "";
            this.Connector64RootFolder = "";
            this.ArchivedLogsRootFolder = "";
            this.DatabaseHost = "";
            // DatabasePort, SSLPort and ServiceClusterSettings are left unassigned here.
            this.FailoverTimeout = 10;
        }
        
        /// <summary>
        /// Runs the parameterless constructor through this(false), then hands the argument and this
        /// instance to the base Copy.
        /// </summary>
        public ServiceClusterSettingsSharedPersistenceProperties(IRepositoryObject repositoryObject)
            : this(false) 
        {
            this.Copy(repositoryObject, this);
        }
        
        /// <summary>
        /// Chains to the parameterless constructor and then calls Init(false), whose body in this
        /// class is empty; the flag is not read in this body.
        /// </summary>
        public ServiceClusterSettingsSharedPersistenceProperties(bool populateExtensively) 
            :this() 
        {
            this.Init(false);
        }
        /// <summary>
        /// Runs the copy in reverse: source.GetScalarCopy writes its values into this instance as
        /// the target. Depth -1 is passed when refs and children are requested and 0 otherwise, but
        /// the target's ServiceClusterSettings is still set to null.
        /// </summary>
        public void CopyFrom(ServiceClusterSettingsSharedPersistenceProperties source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(
                new ModelInstanceCache(), 
                includeStandardProperties, 
                includeRefsAndChildren ? -1 : 0, 
                includeRefsAndChildren ? -1 : 0, 
                this
                );
        }

        /// <summary>
        /// These convenience overloads map the boolean to depth -1 or 0, start with a fresh
        /// ModelInstanceCache and return a new instance.
        /// </summary>
        public ServiceClusterSettingsSharedPersistenceProperties GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        public ServiceClusterSettingsSharedPersistenceProperties GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        internal ServiceClusterSettingsSharedPersistenceProperties GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServiceClusterSettingsSharedPersistenceProperties target = null)
        {
            // With a target, values are written into it and that same object is returned; without
            // one, a newly constructed instance is used. Because the writes go through setters, an
            // immutable target gets a mutable inner object swapped in first.
            ServiceClusterSettingsSharedPersistenceProperties copy = (target != null) ? target : new ServiceClusterSettingsSharedPersistenceProperties();
            // When this is false, the copy's ID, dates and user name are not touched. A new
            // instance keeps the constructor defaults, so its ID stays Guid.Empty, while an
            // existing target keeps its own values.
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }
            copy.RootFolder = RootFolder;
            copy.AppFolder = AppFolder;
            copy.StaticContentRootFolder = StaticContentRootFolder;
            copy.Connector32RootFolder = Connector32RootFolder;
            copy.Connector64RootFolder = Connector64RootFolder;
            copy.ArchivedLogsRootFolder = ArchivedLogsRootFolder;
            copy.DatabaseHost = DatabaseHost;
            copy.DatabasePort = DatabasePort;
            copy.SSLPort = SSLPort;
            copy.FailoverTimeout = FailoverTimeout;
            // The parent reference is cleared on every call. instanceCache, refDepth and
            // childDepth are not read anywhere in this body.
            copy.ServiceClusterSettings = null;
            return copy;
        }
        public ServiceClusterSettingsSharedPersistenceProperties GetFullCopy()
        {
            // In this object initializer the constructor defaults are applied first and then
            // overwritten. Unlike GetScalarCopy, it always copies the standard properties and
            // shares the same ServiceClusterSettings reference instead of clearing it.
            return new ServiceClusterSettingsSharedPersistenceProperties
            {
                ID = this.ID, 
                CreatedDate = this.CreatedDate, 
                ModifiedDate = this.ModifiedDate, 
                ModifiedByUserName = this.ModifiedByUserName, 
                RootFolder = this.RootFolder, 
                AppFolder = this.AppFolder, 
                StaticContentRootFolder = this.StaticContentRootFolder, 
                Connector32RootFolder = this.Connector32RootFolder, 
                Connector64RootFolder = this.Connector64RootFolder, 
                ArchivedLogsRootFolder = this.ArchivedLogsRootFolder, 
                DatabaseHost = this.DatabaseHost, 
                DatabasePort = this.DatabasePort, 
                SSLPort = this.SSLPort, 
                FailoverTimeout = this.FailoverTimeout, 
                ServiceClusterSettings = this.ServiceClusterSettings
            };
        }
        public ServiceClusterSettingsSharedPersistenceProperties ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance already flagged immutable is returned as it is, and the cache argument
            // is ignored.
            if (innerObj.Immutable)
            {
                return this;
            }
            // A cache must come from either the argument or the current inner object. When both
            // exist the argument wins, as the assignment below shows.
            if (cache == null && _cache == null)
            {
                throw (InMemoryMissingCacheObjectException(typeof(ServiceClusterSettingsSharedPersistenceProperties).Name));
            }
            ServiceClusterSettingsSharedPersistenceProperties immutableServiceClusterSettingsSharedPersistenceProperties = new ServiceClusterSettingsSharedPersistenceProperties();
            // Discards the inner object the constructor just made and starts from a new one, so
            // the cache handle is set on it before any value is copied.
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj = new InnerServiceClusterSettingsSharedPersistenceProperties();
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj._cache = (cache != null) ? cache : _cache;
           
            // The standard properties go through the public setters, which act as plain writes
            // only because the immutable flag is still false. The scalar fields below are written
            // straight onto the inner object.
            immutableServiceClusterSettingsSharedPersistenceProperties.ID = this.ID;
            immutableServiceClusterSettingsSharedPersistenceProperties.CreatedDate = this.CreatedDate;
            immutableServiceClusterSettingsSharedPersistenceProperties.ModifiedDate = this.ModifiedDate;
            immutableServiceClusterSettingsSharedPersistenceProperties.ModifiedByUserName = this.ModifiedByUserName;
            
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.RootFolder = this.RootFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.AppFolder = this.AppFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.StaticContentRootFolder = this.StaticContentRootFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.Connector32RootFolder = this.Connector32RootFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.Connector64RootFolder = this.Connector64RootFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.ArchivedLogsRootFolder = this.ArchivedLogsRootFolder;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.DatabaseHost = this.DatabaseHost;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.DatabasePort = this.DatabasePort;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.SSLPort = this.SSLPort;
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.FailoverTimeout = this.FailoverTimeout;
            
            // Stores only the parent's ID, not the object itself. For example, a parent whose ID
            // is G gives the immutable copy ServiceClusterSettingsId = G, while a null parent
            // leaves that ID as the new inner object starts. With includeNavigational false,
            // nothing is stored. Because the method has already returned for immutable instances,
            // the mutable branch is the one taken here.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (this.ServiceClusterSettings != null) { immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.ServiceClusterSettingsId = this.ServiceClusterSettings.ID; }
                }
                else
                {
                    immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.ServiceClusterSettingsId = innerObj.ServiceClusterSettingsId;
                }
            }
            
            // Set last on purpose: if it were set before the setter calls above, each setter would
            // replace the inner object with its ToMutable result, and the returned wrapper would
            // not be immutable.
            immutableServiceClusterSettingsSharedPersistenceProperties.innerObj.Immutable = true;
            return immutableServiceClusterSettingsSharedPersistenceProperties;
        }
        
        public ServiceClusterSettingsSharedPersistenceProperties ToMutable()
        {
            // A mutable instance is returned as it is, so the caller may get this same object back
            // rather than a new one.
            if (!innerObj.Immutable)
            {
                return this;
            }
            // The initializer runs after the constructor, so the constructor's inner object is
            // replaced by the one innerObj.ToMutable returns.
            return new ServiceClusterSettingsSharedPersistenceProperties
            {
                innerObj = innerObj.ToMutable()
            };
        }
        
        /// <summary>
        /// The new wrapper holds the same innerObj reference, so both wrappers read the same values
        /// and the same cache handle. A later setter call on either wrapper swaps only its own
        /// inner object, and only when that object is immutable.
        /// </summary>
        public ServiceClusterSettingsSharedPersistenceProperties GetCopyFromCache()
        {
            return new ServiceClusterSettingsSharedPersistenceProperties
            {
                innerObj = innerObj
            };
        }
        
        /// <summary>
        /// A null source is ignored, and a source of any other type makes the cast throw
        /// InvalidCastException. Only the parent reference is copied, through its setter.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if ( source != null ) 
            {
                ServiceClusterSettingsSharedPersistenceProperties objectToCopy = (ServiceClusterSettingsSharedPersistenceProperties) source;

                this.ServiceClusterSettings = objectToCopy.ServiceClusterSettings; 
            }
        }
        
        /// <summary>
        /// Only checks preconditions. It throws for a mutable instance or one with no cache handle,
        /// and otherwise returns without changing anything.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                throw (new System.Exception("Invalid operation. SyncRelatedCache for ServiceClusterSettingsSharedPersistenceProperties is only for cached objects."));
            }
            if (_cache == null)
            {
                throw (new System.Exception("Object not in cache."));
            }
        }
        
        /// <summary>
        /// The body is empty, so nothing is cached for any entity, cache or action passed in.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        /// <summary>
        /// Returns Guid.Empty for every property name, including unknown ones.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        /// <summary>
        /// Returns a new, empty list on every call; no entities are added for security checks.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            List<Tuple<Type, Guid>> securityRelatedEntityIds = new List<Tuple<Type, Guid>>();
            
            return securityRelatedEntityIds;
        }
        /// <summary>
        /// Builds one string entry per standard and scalar property, fourteen in all;
        /// ServiceClusterSettings is not included. Null strings become empty strings, so null and
        /// "" give the same entry here even though Equals treats them as different.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var toBeReturned = new Dictionary<string, string>();
            
            toBeReturned.Add("ID", this.ID.ToString());
            // Dates use a fixed sortable pattern: eight date digits, a literal T, six time digits,
            // a dot and six fraction digits.
            toBeReturned.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            toBeReturned.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            toBeReturned.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            toBeReturned.Add("RootFolder", this.RootFolder ?? string.Empty);
            toBeReturned.Add("AppFolder", this.AppFolder ?? string.Empty);
            toBeReturned.Add("StaticContentRootFolder", this.StaticContentRootFolder ?? string.Empty);
            toBeReturned.Add("Connector32RootFolder", this.Connector32RootFolder ?? string.Empty);
            toBeReturned.Add("Connector64RootFolder", this.Connector64RootFolder ?? string.Empty);
            toBeReturned.Add("ArchivedLogsRootFolder", this.ArchivedLogsRootFolder ?? string.Empty);
            toBeReturned.Add("DatabaseHost", this.DatabaseHost ?? string.Empty);
            toBeReturned.Add("DatabasePort", this.DatabasePort.ToString());
            toBeReturned.Add("SSLPort", this.SSLPort.ToString());
            toBeReturned.Add("FailoverTimeout", this.FailoverTimeout.ToString());
            return toBeReturned;
        }

        /// <summary>
        /// Returns Guid.Empty for every reference name.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// The body is empty, so the constructors that call Init(false) add nothing.
        /// </summary>
        public override void Init(bool initOptional)
        {
        }

        public override bool Equals(object obj)
        {
            // Requires a matching type and base equality first, then compares the ten scalar
            // fields in order and stops at the first mismatch. Strings are compared with
            // string.Equals, which is ordinal and case-sensitive; two nulls match, but null and ""
            // do not. ServiceClusterSettings is not compared.
            var comparee = obj as ServiceClusterSettingsSharedPersistenceProperties;
            if(null != comparee && base.Equals(comparee))
            {
                if((null == RootFolder && null == comparee.RootFolder) || (null != RootFolder && RootFolder.Equals(comparee.RootFolder)))
                {
                    if((null == AppFolder && null == comparee.AppFolder) || (null != AppFolder && AppFolder.Equals(comparee.AppFolder)))
                    {
                        if((null == StaticContentRootFolder && null == comparee.StaticContentRootFolder) || (null != StaticContentRootFolder && StaticContentRootFolder.Equals(comparee.StaticContentRootFolder)))
                        {
                            if((null == Connector32RootFolder && null == comparee.Connector32RootFolder) || (null != Connector32RootFolder && Connector32RootFolder.Equals(comparee.Connector32RootFolder)))
                            {
                                if((null == Connector64RootFolder && null == comparee.Connector64RootFolder) || (null != Connector64RootFolder && Connector64RootFolder.Equals(comparee.Connector64RootFolder)))
                                {
                                    if((null == ArchivedLogsRootFolder && null == comparee.ArchivedLogsRootFolder) || (null != ArchivedLogsRootFolder && ArchivedLogsRootFolder.Equals(comparee.ArchivedLogsRootFolder)))
                                    {
                                        if((null == DatabaseHost && null == comparee.DatabaseHost) || (null != DatabaseHost && DatabaseHost.Equals(comparee.DatabaseHost)))
                                        {
                                            if(DatabasePort.Equals(comparee.DatabasePort))
                                            {
                                                if(SSLPort.Equals(comparee.SSLPort))
                                                {
                                                    if(FailoverTimeout.Equals(comparee.FailoverTimeout))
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
            return false;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is multiplied by 397 and
            // the products are XORed onto the base hash. Products that overflow wrap in the
            // default unchecked context. For example, a FailoverTimeout of 10 contributes 3970. It
            // uses the same fields as Equals, counting null strings as 0.
            return base.GetHashCode() 
                ^ ((null != RootFolder) ? RootFolder.GetHashCode() : 0) * 397
                ^ ((null != AppFolder) ? AppFolder.GetHashCode() : 0) * 397
                ^ ((null != StaticContentRootFolder) ? StaticContentRootFolder.GetHashCode() : 0) * 397
                ^ ((null != Connector32RootFolder) ? Connector32RootFolder.GetHashCode() : 0) * 397
                ^ ((null != Connector64RootFolder) ? Connector64RootFolder.GetHashCode() : 0) * 397
                ^ ((null != ArchivedLogsRootFolder) ? ArchivedLogsRootFolder.GetHashCode() : 0) * 397
                ^ ((null != DatabaseHost) ? DatabaseHost.GetHashCode() : 0) * 397
                ^ DatabasePort.GetHashCode() * 397
                ^ SSLPort.GetHashCode() * 397
                ^ FailoverTimeout.GetHashCode() * 397
                ;
        }
        
        public bool Validate(IValidator<ServiceClusterSettingsSharedPersistenceProperties> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException; otherwise the validator decides the
            // result and fills brokenRules.
            if (validator == null) throw (new ArgumentNullException("validator"));
            return validator.IsValid(this, operation, out brokenRules);
        }
        /// <summary>
        /// Identify, ModifyDate and ModifyUserName only forward to the base class and add nothing
        /// of their own.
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
        /// <summary>
        /// Explicit IRebuildableEntity member with an empty body: nothing is set for any property
        /// name or value.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
        }
    }
}
#pragma warning restore 1591
