/*
 * Holds the settings record of a proxy service: listen ports, HTTP and Kerberos switches, a
 * certificate thumbprint, header and keep-alive limits, logging options, page templates,
 * virtual-proxy configurations and a link back to the owning ProxyService. Like the other model
 * objects it has two modes. While Immutable is false every property uses its backing field. While
 * it is true, setters throw InMemorySetException and the relation getters resolve ids through
 * _cache: LogVerbosityId, VirtualProxiesIds and ProxyServiceId. The constructor supplies defaults
 * for every scalar, and ToMutable deep-copies the log verbosity and the virtual proxies while
 * sharing the ProxyService reference.
 */
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repository.Domain.Model
{
    public class InnerProxyServiceSettings : AbstractRepositoryObject
    {
        /// <summary>
        /// Starts false; flipping it to true makes every setter in the class throw and moves the
        /// three relation getters onto _cache.
        /// </summary>
        public bool Immutable = false;

        /// <summary>
        /// Needed only for frozen reads of LogVerbosity, VirtualProxies and ProxyService; ToMutable
        /// passes it on to the copy.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// The port fields are plain ints; no setter checks the 0 to 65535 range or conflicts
        /// between ports, so any value, including a negative one, is stored as given.
        /// </summary>
        public int _listenPort;
        public bool _allowHttp;
        public int _unencryptedListenPort;
        public int _authenticationListenPort;
        public bool _kerberosAuthentication;
        public int _unencryptedAuthenticationListenPort;
        /// <summary>
        /// Starts as an empty string; nothing in this class checks its format or length.
        /// </summary>
        public string _sslBrowserCertificateThumbprint;
        public int _keepAliveTimeoutSeconds;
        public int _maxHeaderSizeBytes;
        public int _maxHeaderLines;

        /// <summary>
        /// Lookup key for the frozen LogVerbosity read. The LogVerbosity setter does not change it,
        /// so it is maintained only by LogVerbosityIdSetId.
        /// </summary>
        public Guid LogVerbosityId;
        public ProxyServiceSettingsLogVerbosity _logVerbosity;
        public bool _useWsTrace;
        public int _performanceLoggingInterval;
        public int _restListenPort;

        /// <summary>
        /// Used only on the frozen path; it is not created in the constructor, so it must be
        /// assigned before VirtualProxiesIdsAddId, VirtualProxiesIdsDeleteId or a frozen
        /// VirtualProxies read locks on it.
        /// </summary>
        public IList<Guid> VirtualProxiesIds;
        public List<VirtualProxyConfig> _virtualProxies;
        public string _formAuthenticationPageTemplate;
        public string _loggedOutPageTemplate;
        public string _errorPageTemplate;

        /// <summary>
        /// Back-reference to the owner, held directly in mutable mode, while ProxyServiceId drives
        /// the frozen lookup.
        /// </summary>
        public ProxyService _ProxyService;
        public Guid ProxyServiceId;

        public override Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "id");
                }
                _id = value;
            }
        }
        public override DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "createdDate");
                }
                _createdDate = value;
            }
        }
        public override DateTime ModifiedDate
        {
            get
            {
                return _modifiedDate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "modifiedDate");
                }
                _modifiedDate = value;
            }
        }
        public override string ModifiedByUserName
        {
            get
            {
                return _modifiedByUserName;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "modifiedByUserName");
                }
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// The constructor default is 443, the standard HTTPS port; the setter only enforces
        /// Immutable and stores any int.
        /// </summary>
        public virtual int ListenPort
        {
            get
            {
                return _listenPort;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "listenPort");
                }
                _listenPort = value;
            }
        }
        /// <summary>
        /// Defaults to false. This class only stores the flag beside UnencryptedListenPort and
        /// applies no rule between the two.
        /// </summary>
        public virtual bool AllowHttp
        {
            get
            {
                return _allowHttp;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "allowHttp");
                }
                _allowHttp = value;
            }
        }
        /// <summary>
        /// Defaults to 80, the standard HTTP port, and is kept whether or not AllowHttp is true.
        /// </summary>
        public virtual int UnencryptedListenPort
        {
            get
            {
                return _unencryptedListenPort;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "unencryptedListenPort");
                }
                _unencryptedListenPort = value;
            }
        }
        /// <summary>
        /// Defaults to 4244 in the constructor; as with the other ports, there is no range check.
        /// </summary>
        public virtual int AuthenticationListenPort
        {
            get
            {
                return _authenticationListenPort;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "authenticationListenPort");
                }
                _authenticationListenPort = value;
            }
        }
        /// <summary>
        /// Defaults to false; like the other booleans it is copied unchanged by ToMutable.
        /// </summary>
        public virtual bool KerberosAuthentication
        {
            get
            {
                return _kerberosAuthentication;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "kerberosAuthentication");
                }
                _kerberosAuthentication = value;
            }
        }
        /// <summary>
        /// Defaults to 4248; the setter stores any int while the object is editable.
        /// </summary>
        public virtual int UnencryptedAuthenticationListenPort
        {
            get
            {
                return _unencryptedAuthenticationListenPort;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "unencryptedAuthenticationListenPort");
                }
                _unencryptedAuthenticationListenPort = value;
            }
        }
        /// <summary>
        /// Starts empty; it is a plain string with no normalisation, so case and spacing are stored
        /// exactly as given.
        /// </summary>
        public virtual string SslBrowserCertificateThumbprint
        {
            get
            {
                return _sslBrowserCertificateThumbprint;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "sslBrowserCertificateThumbprint");
                }
                _sslBrowserCertificateThumbprint = value;
            }
        }
        /// <summary>
        /// Defaults to 10; the setter accepts zero or negative values without complaint.
        /// </summary>
        public virtual int KeepAliveTimeoutSeconds
        {
            get
            {
                return _keepAliveTimeoutSeconds;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "keepAliveTimeoutSeconds");
                }
                _keepAliveTimeoutSeconds = value;
            }
        }
        /// <summary>
        /// Defaults to 16384, which is 16 × 1024 bytes; any int is accepted.
        /// </summary>
        public virtual int MaxHeaderSizeBytes
        {
            get
            {
                return _maxHeaderSizeBytes;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "maxHeaderSizeBytes");
                }
                _maxHeaderSizeBytes = value;
            }
        }
        /// <summary>
        /// Defaults to 100 lines, with no lower or upper bound enforced here.
        /// </summary>
        public virtual int MaxHeaderLines
        {
            get
            {
                return _maxHeaderLines;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "maxHeaderLines");
                }
                _maxHeaderLines = value;
            }
        }

        /// <summary>
        /// Writes the id with no Immutable check, so a frozen instance can be redirected to another
        /// cached log-verbosity record; an unchanged id leaves the field as it is.
        /// </summary>
        public void LogVerbosityIdSetId(Guid id)
        {
            if (LogVerbosityId != id)
            {
                LogVerbosityId = id;
            }
        }
        /// <summary>
        /// Editable objects return _logVerbosity, which is null until assigned; frozen objects
        /// fetch the entry for LogVerbosityId from _cache.
        /// </summary>
        public virtual ProxyServiceSettingsLogVerbosity LogVerbosity
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<ProxyServiceSettingsLogVerbosity>(LogVerbosityId);
                }
                else
                {
                    return _logVerbosity;
                }

            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "logVerbosity");
                }
                _logVerbosity = value;
            }
        }
        /// <summary>
        /// Defaults to false and, like every scalar here, can be changed only while the object is
        /// editable.
        /// </summary>
        public virtual bool UseWsTrace
        {
            get
            {
                return _useWsTrace;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "useWsTrace");
                }
                _useWsTrace = value;
            }
        }
        /// <summary>
        /// Defaults to 5; the unit is not stated in this class, and the setter accepts any int.
        /// </summary>
        public virtual int PerformanceLoggingInterval
        {
            get
            {
                return _performanceLoggingInterval;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "performanceLoggingInterval");
                }
                _performanceLoggingInterval = value;
            }
        }
        /// <summary>
        /// Defaults to 4243, separate from the other ports; nothing here stops two port properties
        /// from holding the same number.
        /// </summary>
        public virtual int RestListenPort
        {
            get
            {
                return _restListenPort;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "restListenPort");
                }
                _restListenPort = value;
            }
        }

        /// <summary>
        /// Skips ids already present, so the list stays free of duplicates added through this
        /// method. The lock on the list instance also guards VirtualProxiesIdsDeleteId and the
        /// frozen VirtualProxies read.
        /// </summary>
        public void VirtualProxiesIdsAddId(Guid id)
        {
            lock(VirtualProxiesIds)
            {
                if (!VirtualProxiesIds.Contains(id)) {
                    VirtualProxiesIds.Add(id);
                }
            }
        }
        /// <summary>
        /// Deleting an absent id does nothing; the Contains check and the Remove share one lock.
        /// </summary>
        public void VirtualProxiesIdsDeleteId(Guid id)
        {
            lock(VirtualProxiesIds)
            {
                if (VirtualProxiesIds.Contains(id)) {
                    VirtualProxiesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Mutable mode hands out the object's own list, created in the constructor, so adding to
        /// the result changes this record. Frozen mode builds a list from _cache under the
        /// VirtualProxiesIds lock.
        /// </summary>
        public virtual List<VirtualProxyConfig> VirtualProxies
        {
            get
            {
                List<VirtualProxyConfig> result;
                if (Immutable)
                {
                    lock(VirtualProxiesIds)
                    {
                        result = _cache.Get<VirtualProxyConfig>(VirtualProxiesIds);
                    }
                }
                else
                {
                    return _virtualProxies;
                }
                return result;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "virtualProxies");
                }
                _virtualProxies = value;
            }
        }
        /// <summary>
        /// The three page templates start as empty strings and are stored verbatim; no template
        /// syntax is checked.
        /// </summary>
        public virtual string FormAuthenticationPageTemplate
        {
            get
            {
                return _formAuthenticationPageTemplate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "formAuthenticationPageTemplate");
                }
                _formAuthenticationPageTemplate = value;
            }
        }
        public virtual string LoggedOutPageTemplate
        {
            get
            {
                return _loggedOutPageTemplate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "loggedOutPageTemplate");
                }
                _loggedOutPageTemplate = value;
            }
        }
        public virtual string ErrorPageTemplate
        {
            get
            {
                return _errorPageTemplate;
            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "errorPageTemplate");
                }
                _errorPageTemplate = value;
            }
        }

        /// <summary>
        /// Required marks the owner link for DataAnnotations validation; the getter itself can
        /// still return null.
        /// </summary>
        [Required]
        public virtual ProxyService ProxyService
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<ProxyService>(ProxyServiceId);
                }
                else
                {
                    return _ProxyService;
                }

            }
            set
            {
                if (Immutable)
                {
                    throw InMemorySetException("ProxyServiceSettings", "ProxyService");
                }
                _ProxyService = value;
            }
        }
        /// <summary>
        /// Updates the owner id regardless of Immutable; the next frozen ProxyService read uses the
        /// new value.
        /// </summary>
        public void ProxyServiceIdSetId(Guid id)
        {
            if (ProxyServiceId != id)
            {
                ProxyServiceId = id;
            }
        }

        /// <summary>
        /// Sets the defaults of a new editable record: empty id, SQLMinValue dates, empty strings
        /// for the user name, thumbprint and templates, and the port and limit values noted on each
        /// property. It also creates the virtual-proxy list so Add works at once. LogVerbosity, its
        /// id, the id list and the owner link stay unset.
        /// </summary>
        public InnerProxyServiceSettings()
        {
            // Initialize primitive properties
            _id = default(Guid);
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _listenPort = 443;
            _allowHttp = false;
            _unencryptedListenPort = 80;
            _authenticationListenPort = 4244;
            _kerberosAuthentication = false;
            _unencryptedAuthenticationListenPort = 4248;
            _sslBrowserCertificateThumbprint = "";
            _keepAliveTimeoutSeconds = 10;
            _maxHeaderSizeBytes = 16384;
            _maxHeaderLines = 100;
            _useWsTrace = false;
            _performanceLoggingInterval = 5;
            _restListenPort = 4243;
            _virtualProxies = new List<VirtualProxyConfig>();
            _formAuthenticationPageTemplate = "";
            _loggedOutPageTemplate = "";
            _errorPageTemplate = "";
        }

        /// <summary>
        /// Returns this when already editable. Otherwise it copies every scalar through the setters
        /// of a new object whose Immutable starts false, so none of them throw.
        /// </summary>
        public InnerProxyServiceSettings ToMutable()
        {
            if (!Immutable)
            {
                return this;
            }
            InnerProxyServiceSettings mutableEntity = new InnerProxyServiceSettings();
            mutableEntity._cache = _cache;
            mutableEntity.ID = ID;
            mutableEntity.CreatedDate = CreatedDate;
            mutableEntity.ModifiedDate = ModifiedDate;
            mutableEntity.ModifiedByUserName = ModifiedByUserName;
            mutableEntity.ListenPort = ListenPort;
            mutableEntity.AllowHttp = AllowHttp;
            mutableEntity.UnencryptedListenPort = UnencryptedListenPort;
            mutableEntity.AuthenticationListenPort = AuthenticationListenPort;
            mutableEntity.KerberosAuthentication = KerberosAuthentication;
            mutableEntity.UnencryptedAuthenticationListenPort = UnencryptedAuthenticationListenPort;
            mutableEntity.SslBrowserCertificateThumbprint = SslBrowserCertificateThumbprint;
            mutableEntity.KeepAliveTimeoutSeconds = KeepAliveTimeoutSeconds;
            mutableEntity.MaxHeaderSizeBytes = MaxHeaderSizeBytes;
            mutableEntity.MaxHeaderLines = MaxHeaderLines;
            // The log verbosity is fetched and converted only when LogVerbosityId is set. For
            // example, with LogVerbosityId equal to Guid.Empty the copy keeps a null LogVerbosity,
            // as it also does when the cache returns null.
            if (LogVerbosityId != Guid.Empty)
            {
                var _LogVerbosity = LogVerbosity;
                mutableEntity.LogVerbosity = (_LogVerbosity != null ? _LogVerbosity.ToMutable() : null);
            }
            mutableEntity.UseWsTrace = UseWsTrace;
            mutableEntity.PerformanceLoggingInterval = PerformanceLoggingInterval;
            mutableEntity.RestListenPort = RestListenPort;
            // Reads the frozen VirtualProxies from _cache and adds each item's ToMutable result to
            // the list the copy's constructor created, so the copy holds editable items, not the
            // cached ones.
            foreach(var __VirtualProxiesItem in VirtualProxies)
            {
                mutableEntity.VirtualProxies.Add(__VirtualProxiesItem.ToMutable());
            }
            mutableEntity.FormAuthenticationPageTemplate = FormAuthenticationPageTemplate;
            mutableEntity.LoggedOutPageTemplate = LoggedOutPageTemplate;
            mutableEntity.ErrorPageTemplate = ErrorPageTemplate;
            // The owning ProxyService is assigned as the cache returned it, without ToMutable, so
            // it remains shared with the cache.
            mutableEntity.ProxyService = ProxyService;
            mutableEntity.Immutable = false;
            return mutableEntity;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// A new, empty list is returned on every call.
        /// </summary>
        public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
