/*
 * Wraps an app availability record (a hash plus links to a server node configuration, an app and
 * an app data segment, along with ID, dates and user name) around a private inner object that
 * holds all of its state. Every property setter runs a copy-on-write step: if the inner object is
 * frozen, it is first replaced by the result of its ToMutable, and only then written. ToImmutable
 * builds a frozen copy bound to an entity cache, keeping each reference only as its ID, and
 * ToMutable goes back. GetScalarCopy copies with depth limits through a shared ModelInstanceCache.
 * Equality and hashing add Hash to the base comparison.
 */
using System;
using Repository.Domain.Attributes;

using System.Globalization;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Repository.Domain.Validation;
using Repository.Domain.Model.Interfaces;


using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework; //For the DateTimeUtilities, specifically DateTimeUtilities.SQLMinValue
using Garvovex.Sense.ExtendedFramework.Attributes;


using System.Linq; 




namespace Repository.Domain.Model
{
    
    [DataContract]
    [Resource(Name = "AppAvailability", 
        FullName = "AppAvailability", 
        Operations = (Operations.Add | Operations.Get | Operations.Update | Operations.Delete | Operations.GetAll
                         ))]
    [AllowedSecurityActions(15L)]
    public class AppAvailability: AbstractRepositoryRootObject, ICopyable<AppAvailability>, IValidatable<AppAvailability>, IRebuildableEntity
    {
    
        /// <summary>
        /// Holds all property values plus the cache link and the Immutable flag; getters read it
        /// without a null check, so it must be set before any property is read.
        /// </summary>
        private InnerAppAvailability innerObj;


        //Identifies if this is a cached entity. This will be set when syncing ourselves with the cache manager
        private ICachedEntity _cache
        {
            // Lives on the inner object, so wrappers sharing one inner object (see
            // GetCopyFromCache) also share the cache link.
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }


        /// <summary>
        /// Setters do not call this; they copy on write instead, so this is only for callers that
        /// want a frozen instance to throw.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
                throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
        }
		

// Begin framework attributes

[InCondensed]
[StandardProperty]
[Key]
[DataMember(Name = "id")]
public override Guid ID
{
    get { return innerObj.ID; } 
    // Same pattern in every setter: create the inner object if missing, swap a frozen one for
    // innerObj.ToMutable(), then write, so a frozen inner object is never written to directly.
    set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.ID = value;
        }
}


[StandardProperty]
[Required]
[DataMember(Name = "createdDate")]
[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
public override DateTime CreatedDate
{
    // The constructor sets both dates to DateTimeUtilities.SQLMinValue.
    get { return innerObj.CreatedDate; } 
    set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.CreatedDate = value;
        }
}


[StandardProperty]
[Required]
[DataMember(Name = "modifiedDate")]
[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
public override DateTime ModifiedDate
{
    get { return innerObj.ModifiedDate; } 
    set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.ModifiedDate = value;
        }
}


[StandardProperty]
[Required]
[MaxLength]
[DataMember(Name = "modifiedByUserName")]
[DefaultValue("")]
public override string ModifiedByUserName
{
    get { return innerObj.ModifiedByUserName; } 
    set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.ModifiedByUserName = value;
        }
}



/// <summary>
/// Passes straight to the inner object, with no copy-on-write step such as the property setters
/// use.
/// </summary>
public void ServerNodeConfigurationIdSetId(Guid id)
{
    innerObj.ServerNodeConfigurationIdSetId(id);
}



[Reference]
[DataMember(Name = "serverNodeConfiguration")]
public  virtual ServerNodeConfiguration ServerNodeConfiguration
{
     // Navigation property; ToImmutable keeps only its ID in the frozen copy.
     get{ return innerObj.ServerNodeConfiguration; } 
     set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.ServerNodeConfiguration = value;
        }
}



public void AppIdSetId(Guid id)
{
    innerObj.AppIdSetId(id);
}



[Reference]
[DataMember(Name = "app")]
public  virtual App App
{
     get{ return innerObj.App; } 
     set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.App = value;
        }
}



public void AppDataSegmentIdSetId(Guid id)
{
    innerObj.AppDataSegmentIdSetId(id);
}



[Reference]
[DataMember(Name = "appDataSegment")]
public  virtual AppDataSegment AppDataSegment
{
     get{ return innerObj.AppDataSegment; } 
     set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.AppDataSegment = value;
        }
}


[Required]
[MaxLength]
[DataMember(Name = "hash")]
[DefaultValue("")]
public virtual string Hash
{
    get { return innerObj.Hash; } 
    set {
            if (innerObj == null)
                innerObj = new InnerAppAvailability();
            //Copy on write
            if (innerObj.Immutable == true)
                innerObj = innerObj.ToMutable();

            innerObj.Hash = value;
        }
}

// End framework attributes
        
        

        public AppAvailability()
        {
            // The inner object is created first so that the getters the setters rely on never see
            // null.
            this.innerObj = new InnerAppAvailability();
            this.ID = new Guid();
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.Hash = "";


        }

        /// <summary>
        /// Chains to this(false), so defaults are set before the base Copy fills values from
        /// repositoryObject.
        /// </summary>
        public AppAvailability(IRepositoryObject repositoryObject):this(false)
        {
            this.Copy(repositoryObject ,this);
        }
        
        public AppAvailability(bool populateExtensively)
            : this()
        {
            this.Init(false);

            // With true, the three references get new empty objects instead of null, so callers
            // can navigate into them at once.
            if (populateExtensively)
            {
                this.ServerNodeConfiguration = new ServerNodeConfiguration();
                this.App = new App();
                this.AppDataSegment = new AppDataSegment();
            }
        }

        
        
        
        #region ICopyable Members
        
		public AppAvailability GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Maps the flag to depths: true gives -1, which only shrinks when decremented and
			// never reaches 0, so references are followed without limit; false gives 0, which
			// drops all references.
			return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren==true? -1 : 0, includeRefsAndChildren==true ? -1 : 0);
		}
		
        public AppAvailability GetScalarCopy(bool includeStandardProperties,  int refDepth, int childDepth)
        {
            return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}
		
        /// <summary>
        /// target lets the caller fill an existing object instead of a new one; the GetOrAdd
        /// callbacks below pass their dst through this parameter, and the same instanceCache goes
        /// to every nested copy.
        /// </summary>
        internal AppAvailability GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, AppAvailability target = null)
        {
            AppAvailability copy = target == null ? new AppAvailability() : target;

            // Without this flag the copy keeps its constructor defaults for ID, dates and user
            // name.
            if (includeStandardProperties)
			{
                copy.ID = this.ID;
                copy.CreatedDate = this.CreatedDate;
                copy.ModifiedDate = this.ModifiedDate;
                copy.ModifiedByUserName = this.ModifiedByUserName;
                
			}

            copy.Hash = this.Hash;
            
            //Copy references instances (deep or recursive, depending on given depth)
            copy.ServerNodeConfiguration = refDepth == 0 ? null : 
                instanceCache.GetOrAdd(
                     this.ServerNodeConfiguration, dst => this.ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst));			
            copy.App = refDepth == 0 ? null : 
                instanceCache.GetOrAdd(
                     this.App, dst => this.App?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst));			
            copy.AppDataSegment = refDepth == 0 ? null : 
                instanceCache.GetOrAdd(
                     this.AppDataSegment, dst => this.AppDataSegment?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst));			

            return copy;
        }

        public AppAvailability GetFullCopy()
        {
            // The referenced objects themselves are shared, not copied, and Privileges comes from
            // the base class.
            return new AppAvailability()
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                ServerNodeConfiguration = this.ServerNodeConfiguration,
                App = this.App,
                AppDataSegment = this.AppDataSegment,
                Hash = this.Hash,
                
                Privileges = this.Privileges
            };

        }

        public AppAvailability ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // Already frozen: the same instance is returned, not a copy.
            if (innerObj.Immutable)
                return this;

            //In-Memory code path.
            if (cache == null && this._cache == null)
            {
                // A frozen copy needs a cache, from the argument or from this object; the argument
                // wins when both exist.
                throw InMemoryMissingCacheObjectException( "AppAvailability" );
            }

            AppAvailability retObj  = new AppAvailability();

            //Initialize InnerObject and loaded in-memory 
            //Copy Instance Cache before Copy-on-Write.
            retObj.innerObj =  new InnerAppAvailability();
            retObj.innerObj._cache = cache != null ? cache : this._cache;

            // Goes through the setters while retObj's inner object is still mutable, so no
            // copy-on-write happens here.
            retObj.ID = this.ID;
            retObj.CreatedDate = this.CreatedDate;
            retObj.ModifiedDate = this.ModifiedDate;
            retObj.ModifiedByUserName = this.ModifiedByUserName;

            if (!innerObj.Immutable)
            {
                if (this.ServerNodeConfiguration != null)                {
                    // The frozen copy keeps only the referenced ID; a null reference leaves the ID
                    // field untouched.
                    retObj.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
				}}
            else
                retObj.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;

            if (!innerObj.Immutable)
            {
                if (this.App != null)                {
                    retObj.innerObj.AppId = this.App.ID;
				}}
            else
                retObj.innerObj.AppId = innerObj.AppId;

            if (!innerObj.Immutable)
            {
                if (this.AppDataSegment != null)                {
                    retObj.innerObj.AppDataSegmentId = this.AppDataSegment.ID;
				}}
            else
                retObj.innerObj.AppDataSegmentId = innerObj.AppDataSegmentId;

            // Written to the inner object directly, not through the setter.
            retObj.innerObj.Hash = this.Hash;
            
			

            // Set only after all fields are written; if set earlier, each later setter call would
            // swap in a mutable copy and the fields would land there.
            retObj.innerObj.Immutable = true;

            return retObj;
        }

        public AppAvailability ToMutable()
        {
            if (!innerObj.Immutable)
                return this;

            // The parameterless constructor first creates a fresh inner object, which the
            // initializer then replaces.
            return new AppAvailability()
            {
                innerObj = innerObj.ToMutable()
                
            };
        }

        /// <summary>
        /// Returns a shallow copy of current object from _cache
        /// </summary>
        public AppAvailability GetCopyFromCache()
        {
           //In-Memory code path.
            return new AppAvailability() { innerObj = innerObj };
        }


        public void CopyNavigationalProperties(object source)
        {
            // A null source is ignored; a source of another type throws InvalidCastException;
            // otherwise nothing is copied.
            if (source == null)
                return;
            AppAvailability copySource = (AppAvailability)source;

        }

        /// <summary>
        /// Only frozen, cached objects take part. App and AppDataSegment keep no list of
        /// AppAvailability IDs, so there is nothing to update.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            //This method is for cached entities only.
            if (!innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for AppAvailability is only for cached objects.");

			// Both checks passed: it returns with nothing changed.
			if ( this._cache == null )
				throw new Exception( "Object not in cache." );
        }

        /// <summary>
        /// Empty body: every call returns without changing anything.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }

        
        
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Matches names case-sensitively; an unknown or null name, or a null reference, gives
            // Guid.Empty.
            switch(propertyName)
            {
                
                case "ServerNodeConfiguration":
                    if (this.ServerNodeConfiguration != null)
                        return this.ServerNodeConfiguration.ID;
                    break;
                
                case "App":
                    if (this.App != null)
                        return this.App.ID;
                    break;
                
                case "AppDataSegment":
                    if (this.AppDataSegment != null)
                        return this.AppDataSegment.ID;
                    break;
                
            }
            return Guid.Empty;
        }
        
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Always an empty list: no other entity is named for security checks.
            return new List<Tuple<Type, Guid>>();
        }

        #endregion ICopyable Members

        #region Convenience Getters
        
        public override IDictionary<string, string> GetPropertyValues()
        {
            
            // Each value is a string: dates use DateTime.ToString() in the current culture, null
            // strings become empty, and each reference becomes its ID, or an empty string when the
            // reference is null.
            var retValue = new Dictionary<string, string>();

retValue.Add("ID", this.ID.ToString());

retValue.Add("CreatedDate", this.CreatedDate.ToString());

retValue.Add("ModifiedDate", this.ModifiedDate.ToString());

retValue.Add("ModifiedByUserName", this.ModifiedByUserName == null ? string.Empty : this.ModifiedByUserName.ToString());
retValue.Add("Hash", this.Hash == null ? string.Empty : this.Hash.ToString());

//Reference types
retValue.Add("ServerNodeConfiguration.ID", this.ServerNodeConfiguration == null ? string.Empty : this.ServerNodeConfiguration.ID.ToString());
retValue.Add("App.ID", this.App == null ? string.Empty : this.App.ID.ToString());
retValue.Add("AppDataSegment.ID", this.AppDataSegment == null ? string.Empty : this.AppDataSegment.ID.ToString());
			
            return retValue;
        }
        
        public override Guid GetSingleReferenceID(string referenceName)
        {
            
            // Case-sensitive; an unknown name or a null reference gives Guid.Empty, and a null
            // referenceName throws NullReferenceException.
            if (referenceName.Equals("ServerNodeConfiguration") && this.ServerNodeConfiguration != null)
                return this.ServerNodeConfiguration.ID;
            if (referenceName.Equals("App") && this.App != null)
                return this.App.ID;
            if (referenceName.Equals("AppDataSegment") && this.AppDataSegment != null)
                return this.AppDataSegment.ID;
            return Guid.Empty;
        }
        
        #endregion //Convenience Getters
        


        #region Equality using PropertyIDs

            /// <summary>
            /// Empty body, so the constructor's call to Init(false) changes nothing.
            /// </summary>
            public override void Init(bool initOptional)
            {
            }


        public override bool Equals(object obj)
        {
            AppAvailability toCompare = obj as AppAvailability;

            // Requires the same type and base equality first; the three references are not
            // compared here.
            if (toCompare != null && base.Equals(toCompare))
            {

			// Ordinal string comparison; two null hashes count as equal, and null against non-null
			// as unequal.
			if ( this.Hash != null )
			{
				if ( !this.Hash.Equals( toCompare.Hash ) )	return false;
			}
			else
			{
				if ( toCompare.Hash != null ) return false;
			}
				

                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
			int hashCode = 0;
			

			// A null Hash adds nothing, so Hash null and base equal give the same code, in line
			// with Equals.
			if ( Hash != null){ hashCode ^= Hash.GetHashCode()*397; }
			
            hashCode = hashCode ^ base.GetHashCode();

            return hashCode;
        }
        #endregion Equality using PropertyIDs




#region Framework validation
        public bool Validate(IValidator<AppAvailability> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator throws ArgumentNullException; otherwise the validator decides and
            // fills brokenRules.
            if (validator == null)
                throw new ArgumentNullException("validator");

            return validator.IsValid(this, operation, out brokenRules);
        }
#endregion Framework validation





#region Identify and internal assistance

        public override void Identify()
        {
            // No fields of this class take part.
            base.Identify();
            
			
        }


        #region Date, User

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // Adds nothing to the base behaviour.
            base.ModifyDate( modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }

        #endregion Date, User

#endregion Identify and internal assistance

        #region IRebuildableEntity

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            //Own properties
            
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                
                case "servernodeconfiguration":
                    
                        // A value of the wrong type throws InvalidCastException; null passes the
                        // cast and clears the reference. The setter's copy-on-write still applies.
                        this.ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;
                    break;
                
                case "app":
                    
                        this.App = (App)singleChildOrRef;
                    break;
                
                case "appdatasegment":
                    
                        this.AppDataSegment = (AppDataSegment)singleChildOrRef;
                    break;
                
            }
        }
        #endregion IRebuildableEntity
    }
    
}
