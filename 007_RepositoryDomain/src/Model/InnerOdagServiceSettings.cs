/*
 * Holds the service's settings values with a fixed set of defaults and two related entities: an
 * anonymous proxy User and the owning OdagService. The freeze scheme matches the other entity
 * classes. With Immutable true, setters throw the inherited InMemorySetException result and both
 * navigation getters fetch from _cache by their Id fields. ToMutable builds an editable copy,
 * converting the proxy user with its own ToMutable but carrying the OdagService over as the getter
 * returns it.
 */
using System;
using System.Collections.Generic;

using Garvovex.Sense.ExtendedFramework;


using Repository.Domain.Model.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Derives from AbstractRepositoryObject rather than the root base used by the service and
    /// request classes, and ToMutable here copies no Privileges value.
    /// </summary>
    public class InnerOdagServiceSettings : AbstractRepositoryObject
    {
        
        /// <summary>
        /// False by default, so a new settings object is editable. Only the property setters
        /// consult it; the public fields and SetId methods do not.
        /// </summary>
        public bool Immutable;

        
        public ICachedEntity _cache;

        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Backing fields for plain settings, with defaults from the constructor. No setter checks
        /// a range, so MaxConcurrentRequests, PurgeOlderThan and AnonymousAppCleanup accept zero or
        /// negative values.
        /// </summary>
        public bool _enabled;
        public bool _dynamicViewEnabled;
        public LogLevelEnum _logLevel;
        public int _maxConcurrentRequests;
        public int _purgeOlderThan;
        public bool _allowAnonymousUser;
        /// <summary>
        /// AnonymousProxyUserId keys the frozen AnonymousProxyUser lookup, and _anonymousProxyUser
        /// is what the editable getter returns. The two are stored separately.
        /// </summary>
        public System.Guid AnonymousProxyUserId;
        public User _anonymousProxyUser;
        public int _anonymousAppCleanup;
        /// <summary>
        /// Here the object field comes before its Id field. OdagServiceId keys the frozen
        /// OdagService lookup, and _OdagService serves editable reads.
        /// </summary>
        public OdagService _OdagService;
        public System.Guid OdagServiceId;

        
        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "id");
                }
                this._id = value;
            }
        }

        
        public override System.DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "createdDate");
                }
                this._createdDate = value;
            }
        }

        
        public override System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "modifiedDate");
                }
                this._modifiedDate = value;
            }
        }

        
        public override string ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }

        
        public virtual bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "enabled");
                }
                this._enabled = value;
            }
        }

        
        public virtual bool DynamicViewEnabled
        {
            get
            {
                return this._dynamicViewEnabled;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "dynamicViewEnabled");
                }
                this._dynamicViewEnabled = value;
            }
        }

        
        public virtual LogLevelEnum LogLevel
        {
            get
            {
                return this._logLevel;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "logLevel");
                }
                this._logLevel = value;
            }
        }

        
        public virtual int MaxConcurrentRequests
        {
            get
            {
                return this._maxConcurrentRequests;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "maxConcurrentRequests");
                }
                this._maxConcurrentRequests = value;
            }
        }

        
        public virtual int PurgeOlderThan
        {
            get
            {
                return this._purgeOlderThan;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "purgeOlderThan");
                }
                this._purgeOlderThan = value;
            }
        }

        
        public virtual bool AllowAnonymousUser
        {
            get
            {
                return this._allowAnonymousUser;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "allowAnonymousUser");
                }
                this._allowAnonymousUser = value;
            }
        }

        
        /// <summary>
        /// Compare-then-assign with no Immutable check, so it works on a frozen instance and
        /// changes what the next AnonymousProxyUser read fetches.
        /// </summary>
        public void AnonymousProxyUserIdSetId(System.Guid id)
        {
            if ((this.AnonymousProxyUserId != id))
            {
                this.AnonymousProxyUserId = id;
            }
        }

        
        public virtual User AnonymousProxyUser
        {
            get
            {
                if ((this.Immutable == true))
                {
                    // Frozen: fetched from _cache by AnonymousProxyUserId on every read. Editable:
                    // returns the stored field, which stays null until set.
                    return this._cache.Get<User>(this.AnonymousProxyUserId);
                }
                return this._anonymousProxyUser;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "anonymousProxyUser");
                }
                this._anonymousProxyUser = value;
            }
        }

        
        public virtual int AnonymousAppCleanup
        {
            get
            {
                return this._anonymousAppCleanup;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagServiceSettings", "anonymousAppCleanup");
                }
                this._anonymousAppCleanup = value;
            }
        }

        /// <summary>
        /// Navigation property. Can be populated through LazyLoading or EagerLoading.
        /// </summary>
        [Required]
        public virtual OdagService OdagService
        {
         
            // The [Required] attribute is data-annotation metadata for validators that read it,
            // and this getter does not enforce it. It returns whatever the cache gives for
            // OdagServiceId when frozen, or _OdagService, possibly null, when editable.
            get
            {
                if ((this.Immutable == true))
                {
                    return this._cache.Get<OdagService>(this.OdagServiceId);
                }
                return this._OdagService;
            }

            set
            {
             
                if ((this.Immutable == true))
                {
                    // The exception label here uses the property name OdagService as is, where the
                    // other setters pass a lower-camel field name.
                    throw InMemorySetException("OdagServiceSettings", "OdagService");
                }
                this._OdagService = value;
            }
        }

        
        /// <summary>
        /// Same compare-then-assign as AnonymousProxyUserIdSetId, for the owning service's key.
        /// </summary>
        public void OdagServiceIdSetId(System.Guid id)
        {
            if ((this.OdagServiceId != id))
            {
                this.OdagServiceId = id;
            }
        }

        
        /// <summary>
        /// Sets the defaults for a new settings object: enabled, dynamic view off,
        /// LogLevelEnum.Info, one concurrent request, PurgeOlderThan 90, anonymous users off and
        /// AnonymousAppCleanup 60. Id fields, related objects and _cache are left at language
        /// defaults.
        /// </summary>
        public InnerOdagServiceSettings()
        {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._enabled = true;
            this._dynamicViewEnabled = false;
            this._logLevel = LogLevelEnum.Info;
            this._maxConcurrentRequests = 1;
            this._purgeOlderThan = 90;
            this._allowAnonymousUser = false;
            this._anonymousAppCleanup = 60;
        }

        
        /// <summary>
        /// Returns this when already editable, so no copy is made in that case. A frozen source
        /// yields a new editable instance that shares its cache reference.
        /// </summary>
        public InnerOdagServiceSettings ToMutable()
        {
            if ((Immutable == false))
            {
                return this;
            }
            InnerOdagServiceSettings retval = new InnerOdagServiceSettings();

            retval._cache = this._cache;

            // Scalar settings are copied through the properties, which the new editable instance
            // accepts without throwing.
            retval.ID = this.ID;
            retval.CreatedDate = this.CreatedDate;
            retval.ModifiedDate = this.ModifiedDate;
            retval.ModifiedByUserName = this.ModifiedByUserName;
            retval.Enabled = this.Enabled;
            retval.DynamicViewEnabled = this.DynamicViewEnabled;
            retval.LogLevel = this.LogLevel;
            retval.MaxConcurrentRequests = this.MaxConcurrentRequests;
            retval.PurgeOlderThan = this.PurgeOlderThan;
            retval.AllowAnonymousUser = this.AllowAnonymousUser;
            // The proxy user is fetched and converted only when its Id is not Guid.Empty. A null
            // cache result stays null through ?., and the copy's AnonymousProxyUserId is not
            // assigned.
            if ((AnonymousProxyUserId != System.Guid.Empty))
            {
                User tmpAnonymousProxyUser = this.AnonymousProxyUser;
                retval.AnonymousProxyUser = tmpAnonymousProxyUser?.ToMutable();
            }
            retval.AnonymousAppCleanup = this.AnonymousAppCleanup;
            // No Id check and no ToMutable call: the result of the frozen getter's cache lookup by
            // OdagServiceId is stored in the copy as returned, without conversion.
            retval.OdagService = this.OdagService;

            retval.Immutable = false;

            return retval;
        }

        /// <summary>
        /// Returns Guid.Empty whatever property name is passed.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, reporting no security-related entities.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
