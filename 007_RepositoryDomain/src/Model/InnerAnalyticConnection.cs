/*
 * Holds the settings of an analytic connection (name, host, port, certificate path and two
 * timeouts), along with audit fields and custom property values. The public Immutable flag selects
 * one of two modes. While it is false, every property reads and writes its backing field. Once it
 * is true, each setter throws the exception built by InMemorySetException, and CustomProperties is
 * no longer read from its field but looked up in _cache by the ids in CustomPropertiesIds.
 * ToMutable turns a frozen instance into a fresh editable copy, and the id add/delete helpers
 * share a lock on the id list with the frozen getter.
 */
namespace Repository.Domain.Model
{
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    public class InnerAnalyticConnection : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Starts false and is set by outside code. Every guarded setter and the CustomProperties
        /// getter branch on it.
        /// </summary>
        public bool Immutable = false;
        /// <summary>
        /// Read only while Immutable is true, when CustomProperties resolves its values through it.
        /// ToMutable hands the same reference to the copy.
        /// </summary>
        public ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Ids of the custom property values, used only in frozen mode. The constructor does not
        /// create this list, so it must be assigned before the add/delete helpers or the frozen
        /// getter run, since locking a null reference throws.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> CustomPropertiesIds;
        /// <summary>
        /// Backing list for mutable mode. It and CustomPropertiesIds are separate, so editing one
        /// does not change the other.
        /// </summary>
        public System.Collections.Generic.List<CustomPropertyValue> _customProperties;
        public string _name;
        public string _host;
        public int _port;
        public string _certificateFilePath;
        public int _reconnectTimeout;
        public int _requestTimeout;

        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this.Immutable)
                {
                    // Every guarded setter follows this pattern: the entity and field names go to
                    // InMemorySetException, its result is thrown, and the stored value is left
                    // unchanged.
                    throw this.InMemorySetException("AnalyticConnection", "id");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "createdDate");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "modifiedDate");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Adding an id that is already present is a no-op, so the list holds no duplicates. The
        /// lock is the same one the frozen CustomProperties getter takes, so a cache lookup and an
        /// add or delete on this list do not overlap.
        /// </summary>
        public void CustomPropertiesIdsAddId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if (!this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Removing an absent id does nothing. Neither helper checks Immutable, so ids can change
        /// on a frozen instance and alter what the getter returns next.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(System.Guid id)
        {
            lock (this.CustomPropertiesIds)
            {
                if (this.CustomPropertiesIds.Contains(id))
                {
                    this.CustomPropertiesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// In frozen mode, each read asks the cache again for the values of the ids held at that
        /// moment. In mutable mode, it returns the backing list itself, which callers may edit in
        /// place.
        /// </summary>
        public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties
        {
            get
            {
                System.Collections.Generic.List<CustomPropertyValue> GetResult;
                if (this.Immutable)
                {
                    lock (this.CustomPropertiesIds)
                    {
                        GetResult = this._cache.Get<CustomPropertyValue>(this.CustomPropertiesIds);
                    }
                }
                else
                {
                    return this._customProperties;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "customProperties");
                }
                this._customProperties = value;
            }
        }
        public virtual string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "name");
                }
                this._name = value;
            }
        }
        public virtual string Host
        {
            get
            {
                return this._host;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "host");
                }
                this._host = value;
            }
        }
        public virtual int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "port");
                }
                this._port = value;
            }
        }
        public virtual string CertificateFilePath
        {
            get
            {
                return this._certificateFilePath;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "certificateFilePath");
                }
                this._certificateFilePath = value;
            }
        }
        public virtual int ReconnectTimeout
        {
            get
            {
                return this._reconnectTimeout;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "reconnectTimeout");
                }
                this._reconnectTimeout = value;
            }
        }
        public virtual int RequestTimeout
        {
            get
            {
                return this._requestTimeout;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AnalyticConnection", "requestTimeout");
                }
                this._requestTimeout = value;
            }
        }
        /// <summary>
        /// Dates start at DateTimeUtilities.SQLMinValue and strings at empty rather than null.
        /// ReconnectTimeout starts at 20, RequestTimeout at 0, and Port keeps the int default 0.
        /// _cache and CustomPropertiesIds stay null.
        /// </summary>
        public InnerAnalyticConnection()
        {
            this._id = System.Guid.Empty;
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._customProperties = new System.Collections.Generic.List<CustomPropertyValue>();
            this._name = "";
            this._host = "";
            this._certificateFilePath = "";
            this._reconnectTimeout = 20;
            this._requestTimeout = 0;
        }
        /// <summary>
        /// Returns this unchanged when the instance is already editable, so callers cannot assume
        /// they got a copy. Otherwise it builds a new instance, which starts mutable, and fills it
        /// through its setters; this is why they do not throw. Each custom property value is
        /// resolved from the cache and replaced by its own ToMutable result. CustomPropertiesIds is
        /// not copied and stays null on the result.
        /// </summary>
        public InnerAnalyticConnection ToMutable()
        {
            if (!this.Immutable)
            {
                return this;
            }
            InnerAnalyticConnection f = new InnerAnalyticConnection();
            f._cache = this._cache;
            f.ID = this.ID;
            f.CreatedDate = this.CreatedDate;
            f.ModifiedDate = this.ModifiedDate;
            f.ModifiedByUserName = this.ModifiedByUserName;
            foreach (CustomPropertyValue p in this.CustomProperties)
            {
                f.CustomProperties.Add(p.ToMutable());
            }
            f.Name = this.Name;
            f.Host = this.Host;
            f.Port = this.Port;
            f.CertificateFilePath = this.CertificateFilePath;
            f.ReconnectTimeout = this.ReconnectTimeout;
            f.RequestTimeout = this.RequestTimeout;
            f.Privileges = this.Privileges;
            // The new instance is already mutable from the field initializer; this line restates
            // that before returning it.
            f.Immutable = false;
            return f;
        }
        /// <summary>
        /// Returns Guid.Empty for any property name, including unknown ones.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on every call, so a caller adding to it affects no other
        /// caller.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
    }
}
