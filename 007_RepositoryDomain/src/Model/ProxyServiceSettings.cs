using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The querying instance of @@ProxyServiceSettings@@
    /// </summary>
    [DataContract]
    [RootObjectType(typeof(ProxyService))]
    [Resource(Name = "Settings", FullName = "ProxyService.Settings", Operations = Operations.All)]
    [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
    public class ProxyServiceSettings : AbstractRepositoryObject, ICopyable<ProxyServiceSettings>, IValidatable<ProxyServiceSettings>, IRebuildableEntity
    {
        #region scalar properties
        /// <summary>
        /// The single store for every property value on this wrapper. Getters read it with no null
        /// check, so every constructor assigns it first. Setters, ToMutable, ToImmutable and
        /// GetCopyFromCache replace it wholesale, and GetCopyFromCache can leave two wrappers
        /// pointing at the same holder.
        /// </summary>
        private InnerProxyServiceSettings innerObj;

        /// <summary>
        /// Forwards to the holder's cache reference. ToImmutable falls back to this when no cache
        /// argument is given, and SyncRelatedCache requires it to be set.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return innerObj._cache; }
            set { innerObj._cache = value; }
        }

        /// <summary>
        /// Throws when the current holder is immutable. The property setters never call this;
        /// instead they silently replace the holder, so callers that want an explicit failure on a
        /// cached instance must call this themselves.
        /// </summary>
        public void CheckIsMutable()
        {
            if (innerObj.Immutable)
            {
                throw new InvalidOperationException("Immutable object is not abled to be updated.");
            }
        }

        #region ID
        /// <summary>
        /// ID of the entity
        /// <para>Source: ID</para>
        /// </summary>
        [Key]
        [InCondensed]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override Guid ID
        {
            // No null guard here: reading any property before innerObj is assigned would throw a
            // NullReferenceException.
            get { return innerObj.ID; }
            set
        {
            // A missing holder is created lazily, so a setter still works on a wrapper whose
            // holder was never assigned.
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            // An immutable holder is replaced by the result of its ToMutable before the write.
            // After that, this wrapper no longer points at the immutable holder, while any other
            // wrapper that shares it through GetCopyFromCache keeps it. The same guard repeats in
            // every setter below.
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ID = value;
        }
        }
        #endregion

        #region CreatedDate
        /// <summary>
        /// CreatedDate of the entity
        /// <para>Source: CreatedDate</para>
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime CreatedDate
        {
            // The constructor sets this to DateTimeUtilities.SQLMinValue rather than
            // DateTime.MinValue, and the DefaultValue attribute describes that floor as a string.
            get { return innerObj.CreatedDate; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.CreatedDate = value;
        }
        }
        #endregion

        #region ModifiedDate
        /// <summary>
        /// ModifiedDate of the entity
        /// <para>Source: ModifiedDate</para>
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override DateTime ModifiedDate
        {
            get { return innerObj.ModifiedDate; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ModifiedDate = value;
        }
        }
        #endregion

        #region ModifiedByUserName
        /// <summary>
        /// ModifiedByUserName of the entity
        /// <para>Source: ModifiedByUserName</para>
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [System.ComponentModel.DefaultValue("")]
        public override string ModifiedByUserName
        {
            // Starts as an empty string rather than null. GetPropertyValues still maps null to an
            // empty string in case a caller assigns null.
            get { return innerObj.ModifiedByUserName; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ModifiedByUserName = value;
        }
        }
        #endregion

        #region ListenPort
        /// <summary>
        /// ListenPort of the entity
        /// <para>Source: ListenPort</para>
        /// </summary>
        [Required]
        [DataMember(Name = "listenPort")]
        [System.ComponentModel.DefaultValue(443)]
        public virtual int ListenPort
        {
            // The constructor writes 443, which matches the DefaultValue attribute. The value is
            // not range-checked here, so any int, including zero or a negative value, is stored as
            // given.
            get { return innerObj.ListenPort; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ListenPort = value;
        }
        }
        #endregion

        #region AllowHttp
        /// <summary>
        /// AllowHttp of the entity
        /// <para>Source: AllowHttp</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "allowHttp")]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool AllowHttp
        {
            // Optional flag that defaults to false. Nothing in this class ties it to
            // UnencryptedListenPort; the flag and the port are stored independently.
            get { return innerObj.AllowHttp; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.AllowHttp = value;
        }
        }
        #endregion

        #region UnencryptedListenPort
        /// <summary>
        /// UnencryptedListenPort of the entity
        /// <para>Source: UnencryptedListenPort</para>
        /// </summary>
        [Required]
        [DataMember(Name = "unencryptedListenPort")]
        [System.ComponentModel.DefaultValue(80)]
        public virtual int UnencryptedListenPort
        {
            // Required port with a default of 80. It is stored whether or not AllowHttp is true.
            get { return innerObj.UnencryptedListenPort; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.UnencryptedListenPort = value;
        }
        }
        #endregion

        #region AuthenticationListenPort
        /// <summary>
        /// AuthenticationListenPort of the entity
        /// <para>Source: AuthenticationListenPort</para>
        /// </summary>
        [Required]
        [DataMember(Name = "authenticationListenPort")]
        [System.ComponentModel.DefaultValue(4244)]
        public virtual int AuthenticationListenPort
        {
            // Defaults to 4244, the encrypted counterpart of UnencryptedAuthenticationListenPort
            // (4248).
            get { return innerObj.AuthenticationListenPort; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.AuthenticationListenPort = value;
        }
        }
        #endregion

        #region KerberosAuthentication
        /// <summary>
        /// KerberosAuthentication of the entity
        /// <para>Source: KerberosAuthentication</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "kerberosAuthentication")]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool KerberosAuthentication
        {
            get { return innerObj.KerberosAuthentication; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.KerberosAuthentication = value;
        }
        }
        #endregion

        #region UnencryptedAuthenticationListenPort
        /// <summary>
        /// UnencryptedAuthenticationListenPort of the entity
        /// <para>Source: UnencryptedAuthenticationListenPort</para>
        /// </summary>
        [Required]
        [DataMember(Name = "unencryptedAuthenticationListenPort")]
        [System.ComponentModel.DefaultValue(4248)]
        public virtual int UnencryptedAuthenticationListenPort
        {
            // Defaults to 4248, paired with AuthenticationListenPort. No check keeps the two
            // ports, or any of the other ports here, distinct.
            get { return innerObj.UnencryptedAuthenticationListenPort; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.UnencryptedAuthenticationListenPort = value;
        }
        }
        #endregion

        #region SslBrowserCertificateThumbprint
        /// <summary>
        /// SslBrowserCertificateThumbprint of the entity
        /// <para>Source: SslBrowserCertificateThumbprint</para>
        /// </summary>
        [IsOptional]
        [MaxLength(256)]
        [DataMember(Name = "sslBrowserCertificateThumbprint")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string SslBrowserCertificateThumbprint
        {
            // MaxLength(256) is only declared as an attribute; the setter stores longer strings
            // unchanged. The default is an empty string.
            get { return innerObj.SslBrowserCertificateThumbprint; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.SslBrowserCertificateThumbprint = value;
        }
        }
        #endregion

        #region KeepAliveTimeoutSeconds
        /// <summary>
        /// KeepAliveTimeoutSeconds of the entity
        /// <para>Source: KeepAliveTimeoutSeconds</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "keepAliveTimeoutSeconds")]
        [System.ComponentModel.DefaultValue(10)]
        public virtual int KeepAliveTimeoutSeconds
        {
            // Defaults to 10 seconds. It is stored as a plain int with no lower bound.
            get { return innerObj.KeepAliveTimeoutSeconds; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.KeepAliveTimeoutSeconds = value;
        }
        }
        #endregion

        #region MaxHeaderSizeBytes
        /// <summary>
        /// MaxHeaderSizeBytes of the entity
        /// <para>Source: MaxHeaderSizeBytes</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "maxHeaderSizeBytes")]
        [System.ComponentModel.DefaultValue(16384)]
        public virtual int MaxHeaderSizeBytes
        {
            // Defaults to 16384 bytes. Only the number is stored here; nothing in this class reads
            // it to limit headers.
            get { return innerObj.MaxHeaderSizeBytes; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.MaxHeaderSizeBytes = value;
        }
        }
        #endregion

        #region MaxHeaderLines
        /// <summary>
        /// MaxHeaderLines of the entity
        /// <para>Source: MaxHeaderLines</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "maxHeaderLines")]
        [System.ComponentModel.DefaultValue(100)]
        public virtual int MaxHeaderLines
        {
            // Defaults to 100 lines.
            get { return innerObj.MaxHeaderLines; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.MaxHeaderLines = value;
        }
        }
        #endregion

        #region LogVerbosity

        /// <summary>
        /// LogVerbosity
        /// <para>Source: LogVerbosity</para>
        /// </summary>
        public void LogVerbosityIdSetId(Guid id)
        {
            // Unlike the setters, this forwards straight to the current holder with no null check
            // and no swap to a mutable holder, so it acts on whatever holder is present, including
            // an immutable one shared through GetCopyFromCache.
            innerObj.LogVerbosityIdSetId(id);
        }

        /// <summary>
        /// LogVerbosity
        /// <para>Source: LogVerbosity</para>
        /// </summary>
        [Child]
        [DataMember(Name = "logVerbosity")]
        public virtual ProxyServiceSettingsLogVerbosity LogVerbosity
        {
            // One-to-one child object. The parameterless constructor does not create it; Init
            // does, and Identify, ModifyDate and ModifyUserName dereference it without a null
            // check.
            get { return innerObj.LogVerbosity; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.LogVerbosity = value;
        }
        }

        #endregion

        #region UseWsTrace
        /// <summary>
        /// UseWsTrace of the entity
        /// <para>Source: UseWsTrace</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "useWsTrace")]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool UseWsTrace
        {
            get { return innerObj.UseWsTrace; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.UseWsTrace = value;
        }
        }
        #endregion

        #region PerformanceLoggingInterval
        /// <summary>
        /// PerformanceLoggingInterval of the entity
        /// <para>Source: PerformanceLoggingInterval</para>
        /// </summary>
        [IsOptional]
        [DataMember(Name = "performanceLoggingInterval")]
        [System.ComponentModel.DefaultValue(5)]
        public virtual int PerformanceLoggingInterval
        {
            // Defaults to 5. The unit is not stated anywhere in this class.
            get { return innerObj.PerformanceLoggingInterval; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.PerformanceLoggingInterval = value;
        }
        }
        #endregion

        #region RestListenPort
        /// <summary>
        /// RestListenPort of the entity
        /// <para>Source: RestListenPort</para>
        /// </summary>
        [Required]
        [DataMember(Name = "restListenPort")]
        [System.ComponentModel.DefaultValue(4243)]
        public virtual int RestListenPort
        {
            // Defaults to 4243, one below AuthenticationListenPort's default of 4244.
            get { return innerObj.RestListenPort; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.RestListenPort = value;
        }
        }
        #endregion

        #region VirtualProxies

        /// <summary>
        /// VirtualProxies
        /// <para>Source: VirtualProxies</para>
        /// </summary>
        public void VirtualProxiesIdsAddId(Guid id)
        {
            // Acts on the holder's ID list for VirtualProxies directly, with the same lack of a
            // mutability swap as LogVerbosityIdSetId.
            innerObj.VirtualProxiesIdsAddId(id);
        }

        /// <summary>
        /// VirtualProxies
        /// <para>Source: VirtualProxies</para>
        /// </summary>
        public void VirtualProxiesIdsDeleteId(Guid id)
        {
            // Removes an ID from the holder's list. SyncRelatedCache iterates that list, so IDs
            // removed here are no longer synced.
            innerObj.VirtualProxiesIdsDeleteId(id);
        }

        /// <summary>
        /// VirtualProxies
        /// <para>Source: VirtualProxies</para>
        /// </summary>
        [Reference]
        [IsOptional]
        [DataMember(Name = "virtualProxies")]
        public virtual List<VirtualProxyConfig> VirtualProxies
        {
            // Returns the holder's own list, so calling Add on the result changes this instance.
            // GetFullCopy relies on this when it calls AddRange on the list the constructor
            // created.
            get { return innerObj.VirtualProxies; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.VirtualProxies = value;
        }
        }

        #endregion

        #region FormAuthenticationPageTemplate
        /// <summary>
        /// FormAuthenticationPageTemplate of the entity
        /// <para>Source: FormAuthenticationPageTemplate</para>
        /// </summary>
        [IsOptional]
        [MaxLength(500000)]
        [DataMember(Name = "formAuthenticationPageTemplate")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string FormAuthenticationPageTemplate
        {
            // Templates may be up to 500000 characters by attribute, but as with the thumbprint,
            // the setter does not enforce the limit.
            get { return innerObj.FormAuthenticationPageTemplate; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.FormAuthenticationPageTemplate = value;
        }
        }
        #endregion

        #region LoggedOutPageTemplate
        /// <summary>
        /// LoggedOutPageTemplate of the entity
        /// <para>Source: LoggedOutPageTemplate</para>
        /// </summary>
        [IsOptional]
        [MaxLength(500000)]
        [DataMember(Name = "loggedOutPageTemplate")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string LoggedOutPageTemplate
        {
            get { return innerObj.LoggedOutPageTemplate; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.LoggedOutPageTemplate = value;
        }
        }
        #endregion

        #region ErrorPageTemplate
        /// <summary>
        /// ErrorPageTemplate of the entity
        /// <para>Source: ErrorPageTemplate</para>
        /// </summary>
        [IsOptional]
        [MaxLength(500000)]
        [DataMember(Name = "errorPageTemplate")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string ErrorPageTemplate
        {
            get { return innerObj.ErrorPageTemplate; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ErrorPageTemplate = value;
        }
        }
        #endregion
        #endregion

        #region navigational properties
        #region ProxyService
        /// <summary>
        /// Navigates to the <see cref="ProxyService"/> if the <see cref="ProxyServiceSettings._serializationContext"/> is passed to includes this navigational property.
        /// <para>Source: ProxyService</para>
        /// </summary>
        [Navigational]
        [Required]
        public virtual ProxyService ProxyService
        {
            // Navigational parent. GetScalarCopy always clears it, GetFullCopy shares it, and
            // ToImmutable keeps only its ID, and only when includeNavigational is true.
            get { return innerObj.ProxyService; }
            set
        {
            if (innerObj == null)
            {
                innerObj = new InnerProxyServiceSettings();
            }
            if (innerObj.Immutable)
            {
                innerObj = innerObj.ToMutable();
            }

            innerObj.ProxyService = value;
        }
        }

        /// <summary>
        /// ProxyService
        /// <para>Source: ProxyService</para>
        /// </summary>
        public void ProxyServiceIdSetId(Guid id)
        {
            // Sets only the parent ID on the holder, with no swap to a mutable holder.
            innerObj.ProxyServiceIdSetId(id);
        }
        #endregion

        #endregion

        #region constructors and destructors
        /// <summary>
        /// Public constructor that initializes a new instance of @@ProxyServiceSettings@@
        /// </summary>
        public ProxyServiceSettings() : base()
        {
            // The holder is created before the defaults below, so each setter writes into a fresh
            // mutable holder instead of taking its lazy-creation path.
            innerObj = new InnerProxyServiceSettings();
            ID = default(Guid);
            CreatedDate = DateTimeUtilities.SQLMinValue;
            ModifiedDate = DateTimeUtilities.SQLMinValue;
            ModifiedByUserName = "";
            ListenPort = 443;
            AllowHttp = false;
            UnencryptedListenPort = 80;
            AuthenticationListenPort = 4244;
            KerberosAuthentication = false;
            UnencryptedAuthenticationListenPort = 4248;
            SslBrowserCertificateThumbprint = "";
            KeepAliveTimeoutSeconds = 10;
            MaxHeaderSizeBytes = 16384;
            MaxHeaderLines = 100;
            UseWsTrace = false;
            PerformanceLoggingInterval = 5;
            RestListenPort = 4243;
            // VirtualProxies starts as an empty list, never null, after construction. LogVerbosity
            // is left unset here; the bool constructor adds it through Init.
            VirtualProxies = new List<VirtualProxyConfig>();
            FormAuthenticationPageTemplate = "";
            LoggedOutPageTemplate = "";
            ErrorPageTemplate = "";
        }

        /// <summary>
        /// Public constructor that initializes a new instance of @@ProxyServiceSettings@@ by providing an existing <see cref="IRepositoryObject"/>
        /// </summary>
        /// <param name="repositoryObject"></param>
        public ProxyServiceSettings(IRepositoryObject repositoryObject) : this(false)
        {
            // Chains through this(false), so the defaults and a LogVerbosity child already exist
            // before Copy fills values from repositoryObject.
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// Public constructor that initializes a new instance of @@ProxyServiceSettings@@ and optionally initializes any mandatory 1 to 1 relationship it has and by specifing if the entity is a new one.
        /// </summary>
        /// <param name="populateExtensively">If true then any related 1 to 1 mandatory object will be initialized as well.</param>
        public ProxyServiceSettings(bool populateExtensively) : this()
        {
            // Always creates the LogVerbosity child, whether populateExtensively is true or false.
            Init(false);
            if (populateExtensively)
            {
                // Adds exactly one default VirtualProxyConfig, so a fully populated instance
                // starts with a single entry rather than an empty list.
                VirtualProxies.Add(new VirtualProxyConfig());
            }
        }
        #endregion

        #region copy & cache methods
        /// <summary>
        /// Copies values from <paramref name="source"/> to the current instance
        /// </summary>
        /// <param name="source">The source instance</param>
        /// <param name="includeStandardProperties">If true then also the standard properties will be copied.</param>
        /// <param name="includeRefsAndChildren">If true then also the reference child objects will be copied.</param>
        public void CopyFrom(ProxyServiceSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies into this instance, which becomes the target. A depth of -1 never reaches 0
            // when decremented (-1, -2, ...), so references and children are copied with no depth
            // limit. With includeRefsAndChildren false, both depths are 0, so this instance's
            // VirtualProxies is reset to an empty list and its LogVerbosity to null. ProxyService
            // is cleared in both cases.
            if (includeRefsAndChildren)
                source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, -1, -1, this);
            else
                source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, 0, 0, this);
        }

        /// <summary>
        /// Gets a copy from current instance
        /// </summary>
        /// <param name="includeStandardProperties">If true then also the standard properties will be included in the returned instance</param>
        /// <param name="includeRefsAndChildren">If true then also the reference child obejcts will be included in the returned instance</param>
        /// <returns></returns>
        public ProxyServiceSettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the boolean to the depths: -1/-1 copies every level, and 0/0 copies no related
            // objects.
            if (includeRefsAndChildren)
                return GetScalarCopy(includeStandardProperties, -1, -1);
            else
                return GetScalarCopy(includeStandardProperties, 0, 0);
        }

        /// <summary>
        /// Gets a copy from current instance and passes any naviational or child instance by the specified depths
        /// </summary>
        /// <param name="includeStandardProperties">If true then also the standard properties will be included in the returned instance</param>
        /// <param name="refDepth">If different of 0 then any navigational instance will be included in the returned copy within the specified depth.</param>
        /// <param name="childDepth">If different of 0 then any related child instance will be included in the returned copy within the specified depth.</param>
        /// <returns></returns>
        public ProxyServiceSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Each top-level copy gets its own ModelInstanceCache, which is then passed down to
            // every nested copy of this call.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
        }

        /// <summary>
        /// A non-null target is written in place instead of a new instance, and CopyFrom uses that
        /// path. Scalars are always overwritten, while the standard properties are overwritten only
        /// on request.
        /// </summary>
        internal ProxyServiceSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ProxyServiceSettings target = null)
        {
            var copy = target == null ? new ProxyServiceSettings() : target;
            // When standard properties are excluded, a new copy keeps the constructor's defaults
            // (empty Guid, SQLMinValue dates, empty user name), and an existing target keeps its
            // own values.
            if (includeStandardProperties)
            {
                copy.ID = ID;
                copy.CreatedDate = CreatedDate;
                copy.ModifiedDate = ModifiedDate;
                copy.ModifiedByUserName = ModifiedByUserName;
            }

            copy.ListenPort = ListenPort;
            copy.AllowHttp = AllowHttp;
            copy.UnencryptedListenPort = UnencryptedListenPort;
            copy.AuthenticationListenPort = AuthenticationListenPort;
            copy.KerberosAuthentication = KerberosAuthentication;
            copy.UnencryptedAuthenticationListenPort = UnencryptedAuthenticationListenPort;
            copy.SslBrowserCertificateThumbprint = SslBrowserCertificateThumbprint;
            copy.KeepAliveTimeoutSeconds = KeepAliveTimeoutSeconds;
            copy.MaxHeaderSizeBytes = MaxHeaderSizeBytes;
            copy.MaxHeaderLines = MaxHeaderLines;
            copy.UseWsTrace = UseWsTrace;
            copy.PerformanceLoggingInterval = PerformanceLoggingInterval;
            copy.RestListenPort = RestListenPort;
            copy.FormAuthenticationPageTemplate = FormAuthenticationPageTemplate;
            copy.LoggedOutPageTemplate = LoggedOutPageTemplate;
            copy.ErrorPageTemplate = ErrorPageTemplate;
            // With refDepth 0 the list becomes null here and is replaced by an empty list on the
            // next line. Otherwise, each VirtualProxyConfig is resolved through the shared
            // instanceCache with a factory that copies it at refDepth - 1 and the same childDepth.
            // For example, with refDepth 1 the proxies are copied with refDepth 0, so their own
            // references are dropped.
            copy.VirtualProxies = refDepth == 0 ? null : VirtualProxies?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList();
            // Guarantees that the copy's VirtualProxies is never null, even when the source list
            // is null or references were excluded.
            if (copy.VirtualProxies == null) { copy.VirtualProxies = new List<VirtualProxyConfig>(); }
            // The child goes one level down on childDepth while keeping refDepth. For example,
            // childDepth 1 copies LogVerbosity with childDepth 0. A childDepth of 0 leaves the
            // copy without a LogVerbosity.
            copy.LogVerbosity = childDepth == 0 ? null : LogVerbosity?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
            // The parent navigation is never carried into a scalar copy, whatever the depths.
            copy.ProxyService = null;
            return copy;
        }

        /// <summary>
        /// Returns a copy of the current instance with all properties copied.
        /// </summary>
        /// <returns></returns>
        public ProxyServiceSettings GetFullCopy()
        {
            // Produces a new mutable instance whose related objects are the same instances as the
            // source's: LogVerbosity, every VirtualProxyConfig element and ProxyService are
            // shared, not copied.
            ProxyServiceSettings copy = new ProxyServiceSettings
            {
                ID = ID, 
                CreatedDate = CreatedDate, 
                ModifiedDate = ModifiedDate, 
                ModifiedByUserName = ModifiedByUserName, 
                ListenPort = ListenPort, 
                AllowHttp = AllowHttp, 
                UnencryptedListenPort = UnencryptedListenPort, 
                AuthenticationListenPort = AuthenticationListenPort, 
                KerberosAuthentication = KerberosAuthentication, 
                UnencryptedAuthenticationListenPort = UnencryptedAuthenticationListenPort, 
                SslBrowserCertificateThumbprint = SslBrowserCertificateThumbprint, 
                KeepAliveTimeoutSeconds = KeepAliveTimeoutSeconds, 
                MaxHeaderSizeBytes = MaxHeaderSizeBytes, 
                MaxHeaderLines = MaxHeaderLines, 
                LogVerbosity = LogVerbosity, 
                UseWsTrace = UseWsTrace, 
                PerformanceLoggingInterval = PerformanceLoggingInterval, 
                RestListenPort = RestListenPort
            };
            // Appends into the empty list the constructor created. If the source's VirtualProxies
            // is null, List.AddRange throws ArgumentNullException.
            copy.VirtualProxies.AddRange(VirtualProxies);
            copy.FormAuthenticationPageTemplate = FormAuthenticationPageTemplate;
            copy.LoggedOutPageTemplate = LoggedOutPageTemplate;
            copy.ErrorPageTemplate = ErrorPageTemplate;
            copy.ProxyService = ProxyService;
            return copy;
        }

        /// <summary>
        /// Gets a new instance that supports loading further related or naviagtional objects
        /// </summary>
        /// <param name="cache">Cache for further nagivation</param>
        /// <param name="includeNavigational">Set this to <code><b>true</b></code> if navigational properties should be included in cache</param>
        /// <returns></returns>
        public ProxyServiceSettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An instance that is already immutable is returned as is, and the cache argument is
            // then ignored.
            if (innerObj.Immutable) return this;
            // A cache must come from the argument or from the current holder. Otherwise the
            // exception built by InMemoryMissingCacheObjectException is thrown. When both are
            // present, the argument wins.
            if ((cache == null) && (_cache == null)) throw InMemoryMissingCacheObjectException(nameof(ProxyServiceSettings));

            // The constructor builds a default holder, which is discarded at once for a fresh one.
            // That fresh holder is still mutable, so the setter calls just below write into it
            // without swapping it.
            var copy = new ProxyServiceSettings();
            copy.innerObj = new InnerProxyServiceSettings();
            copy.innerObj._cache = cache ?? _cache;
            // Only the four standard properties go through setters. Every other value is written
            // straight into the holder.
            copy.ID = ID;
            copy.CreatedDate = CreatedDate;
            copy.ModifiedDate = ModifiedDate;
            copy.ModifiedByUserName = ModifiedByUserName;
            copy.innerObj.ListenPort = ListenPort;
            copy.innerObj.AllowHttp = AllowHttp;
            copy.innerObj.UnencryptedListenPort = UnencryptedListenPort;
            copy.innerObj.AuthenticationListenPort = AuthenticationListenPort;
            copy.innerObj.KerberosAuthentication = KerberosAuthentication;
            copy.innerObj.UnencryptedAuthenticationListenPort = UnencryptedAuthenticationListenPort;
            copy.innerObj.SslBrowserCertificateThumbprint = SslBrowserCertificateThumbprint;
            copy.innerObj.KeepAliveTimeoutSeconds = KeepAliveTimeoutSeconds;
            copy.innerObj.MaxHeaderSizeBytes = MaxHeaderSizeBytes;
            copy.innerObj.MaxHeaderLines = MaxHeaderLines;
            if (!innerObj.Immutable)
            {
                // Relations are stored as IDs, not object references. When LogVerbosity is null,
                // LogVerbosityId keeps the new holder's default value.
                if (LogVerbosity != null)
                    copy.innerObj.LogVerbosityId = LogVerbosity.ID;
            }
            else
            {
                copy.innerObj.LogVerbosityId = innerObj.LogVerbosityId;
            }
            copy.innerObj.UseWsTrace = UseWsTrace;
            copy.innerObj.PerformanceLoggingInterval = PerformanceLoggingInterval;
            copy.innerObj.RestListenPort = RestListenPort;
            // Always a fresh list. It receives the ID of each current VirtualProxyConfig, so a
            // null VirtualProxies list yields an empty ID list.
            copy.innerObj.VirtualProxiesIds = new List<Guid>();
            if (!innerObj.Immutable)
            {
                if (VirtualProxies != null)
                    copy.innerObj.VirtualProxiesIds.AddRange(VirtualProxies.Select(x => x.ID));
            }
            else
            {
                copy.innerObj.VirtualProxiesIds.AddRange(innerObj.VirtualProxiesIds);
            }
            copy.innerObj.FormAuthenticationPageTemplate = FormAuthenticationPageTemplate;
            copy.innerObj.LoggedOutPageTemplate = LoggedOutPageTemplate;
            copy.innerObj.ErrorPageTemplate = ErrorPageTemplate;
            // With includeNavigational false, ProxyServiceId is not copied and keeps the new
            // holder's default.
            if (includeNavigational)
            {
                if (!innerObj.Immutable)
                {
                    if (ProxyService != null)
                        copy.innerObj.ProxyServiceId = ProxyService.ID;
                }
                else
                {
                    copy.innerObj.ProxyServiceId = innerObj.ProxyServiceId;
                }
            }
            // Set only after every field is written. Marking the holder immutable earlier would
            // make the setter calls above swap it for a mutable one and lose the assigned cache.
            copy.innerObj.Immutable = true;
            return copy;
        }

        /// <summary>
        /// Returns a new instance of <see cref="ProxyServiceSettings"/> that is mutable.
        /// </summary>
        /// <returns></returns>
        public ProxyServiceSettings ToMutable()
        {
            // A mutable instance is returned unchanged. Otherwise, a new wrapper is built whose
            // default holder is immediately replaced by the mutable result of the current holder's
            // ToMutable.
            if (!innerObj.Immutable) return this;

            return new ProxyServiceSettings() { innerObj = innerObj.ToMutable() };
        }

        /// <summary>
        /// Returns a new instance of <see cref="ProxyServiceSettings"/> that does not support loading further objects.
        /// </summary>
        /// <returns></returns>
        public ProxyServiceSettings GetCopyFromCache()
        {
            // The new wrapper shares this holder instead of copying it. While the holder is
            // mutable, a setter on either wrapper is visible through both; once it is immutable, a
            // setter swaps only the writing wrapper's holder.
            var copy = new ProxyServiceSettings();
            copy.innerObj = innerObj;
            return copy;
        }

        /// <summary>
        /// A null source does nothing. A source of any other type throws InvalidCastException from
        /// the cast. Only ProxyService is copied.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source != null)
            {
                var other = (ProxyServiceSettings)source;
                ProxyService = other.ProxyService;
            }
        }

        /// <summary>
        /// Updates the back-references that cached related objects hold to this settings record:
        /// Add links them to this ID and Delete unlinks them. Other action values, and related
        /// entries that are missing from the cache, are skipped.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            if (!innerObj.Immutable)
            {
                // Callable only on instances produced by ToImmutable, because it reads the ID
                // fields that only those instances are guaranteed to have filled.
                throw new Exception("Invalid operation. SyncRelatedCache for ProxyServiceSettings is only for cached objects.");
            }
            if (_cache == null) { throw new Exception("Object not in cache."); }
            // The child is looked up by the stored LogVerbosityId, not through the LogVerbosity
            // property.
            var logVerbosity = _cache.Get<ProxyServiceSettingsLogVerbosity>(innerObj.LogVerbosityId);
            if (logVerbosity != null)
            {
                if (syncActionType == SyncActionType.Add)
                {
                    logVerbosity.ProxyServiceSettingsIdSetId(ID);
                }
                else if (syncActionType == SyncActionType.Delete)
                {
                    // On Delete, the child's parent ID is set to Guid.Empty rather than the child
                    // being removed; CacheChildRelation removes the child itself.
                    logVerbosity.ProxyServiceSettingsIdSetId(Guid.Empty);
                }
            }
            // Iterates the stored ID list, so proxies added to or removed from the list after
            // ToImmutable are reflected only through VirtualProxiesIdsAddId and
            // VirtualProxiesIdsDeleteId.
            foreach (var virtualProxyId in innerObj.VirtualProxiesIds)
            {
                var virtualProxy = _cache.Get<VirtualProxyConfig>(virtualProxyId);
                if (virtualProxy != null)
                {
                    if (syncActionType == SyncActionType.Add)
                    {
                        virtualProxy.ProxyServiceSettingssIdsAddId(ID);
                    }
                    else if (syncActionType == SyncActionType.Delete)
                    {
                        virtualProxy.ProxyServiceSettingssIdsDeleteId(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Works only on the entityObject and cache arguments, not on this instance. It keeps the
        /// one-to-one LogVerbosity child in the cache in step with the parent. VirtualProxies are
        /// handled in SyncRelatedCache instead, because they are references, not children. A
        /// non-ProxyServiceSettings entityObject throws InvalidCastException.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var entity = (ProxyServiceSettings)entityObject;


            #region child 1 to 1
            if (syncActionType == SyncActionType.Add)
            {
                // Add inserts the child only when it is not already cached, so repeating an Add
                // does not insert it twice.
                if (entity.LogVerbosity != null && cache.Get<ProxyServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) == null)
                {
                    cache.Add(entity.LogVerbosity);
                }
            }
            if (syncActionType == SyncActionType.Update)
            {
                // Update touches the child only when it is already cached; a child that was never
                // added is not created here.
                if (entity.LogVerbosity != null && cache.Get<ProxyServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) != null)
                {
                    cache.Update(entity.LogVerbosity);
                }
            }
            if (syncActionType == SyncActionType.Delete)
            {
                // Delete removes the child by its ID when it is cached, and does nothing
                // otherwise.
                if (entity.LogVerbosity != null && cache.Get<ProxyServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) != null)
                {
                    cache.Delete<ProxyServiceSettingsLogVerbosity>(entity.LogVerbosity.ID);
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Only "LogVerbosity" is recognised, compared case-sensitively with ==. Any other name, a
        /// null name, or a null child returns Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            if (propertyName == nameof(LogVerbosity))
            {
                if (LogVerbosity != null) return LogVerbosity.ID;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// ProxyServiceSettings adds no related entities for security checks, so callers always get
        /// an empty list.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

        /// <summary>
        /// Gets a dictionary of property/value pairs
        /// </summary>
        /// <returns></returns>
        public override IDictionary<string, string> GetPropertyValues()
        {
            // Builds one string per scalar property. LogVerbosity, VirtualProxies and ProxyService
            // are left out. The keys come from nameof, so they are distinct and Dictionary.Add
            // never throws on a duplicate.
            var dictionary = new Dictionary<string, string>();
            dictionary.Add(nameof(ID), ID.ToString());
            // Dates use a fixed compact form: four-digit year, month, day, a literal T, 24-hour
            // hours, minutes, seconds, a dot and six fractional-second digits.
            dictionary.Add(nameof(CreatedDate), CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            dictionary.Add(nameof(ModifiedDate), ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings become empty strings, so a null value and an empty value produce the
            // same entry.
            dictionary.Add(nameof(ModifiedByUserName), ModifiedByUserName?.ToString() ?? string.Empty);
            dictionary.Add(nameof(ListenPort), ListenPort.ToString());
            // bool.ToString yields "True" or "False".
            dictionary.Add(nameof(AllowHttp), AllowHttp.ToString());
            dictionary.Add(nameof(UnencryptedListenPort), UnencryptedListenPort.ToString());
            dictionary.Add(nameof(AuthenticationListenPort), AuthenticationListenPort.ToString());
            dictionary.Add(nameof(KerberosAuthentication), KerberosAuthentication.ToString());
            dictionary.Add(nameof(UnencryptedAuthenticationListenPort), UnencryptedAuthenticationListenPort.ToString());
            dictionary.Add(nameof(SslBrowserCertificateThumbprint), SslBrowserCertificateThumbprint?.ToString() ?? string.Empty);
            dictionary.Add(nameof(KeepAliveTimeoutSeconds), KeepAliveTimeoutSeconds.ToString());
            dictionary.Add(nameof(MaxHeaderSizeBytes), MaxHeaderSizeBytes.ToString());
            dictionary.Add(nameof(MaxHeaderLines), MaxHeaderLines.ToString());
            dictionary.Add(nameof(UseWsTrace), UseWsTrace.ToString());
            dictionary.Add(nameof(PerformanceLoggingInterval), PerformanceLoggingInterval.ToString());
            dictionary.Add(nameof(RestListenPort), RestListenPort.ToString());
            dictionary.Add(nameof(FormAuthenticationPageTemplate), FormAuthenticationPageTemplate?.ToString() ?? string.Empty);
            dictionary.Add(nameof(LoggedOutPageTemplate), LoggedOutPageTemplate?.ToString() ?? string.Empty);
            dictionary.Add(nameof(ErrorPageTemplate), ErrorPageTemplate?.ToString() ?? string.Empty);
            return dictionary;
        }

        /// <summary>
        /// Same result as GetRelatedObjectID, but it calls Equals on referenceName, so a null name
        /// throws NullReferenceException instead of returning Guid.Empty.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            if (referenceName.Equals(nameof(LogVerbosity)))
            {
                if (LogVerbosity != null) return LogVerbosity.ID;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Regardless of initOptional, this replaces any existing LogVerbosity with a new child
        /// built with false, so calling it on a populated instance discards the current child.
        /// </summary>
        public override void Init(bool initOptional)
        {
            LogVerbosity = new ProxyServiceSettingsLogVerbosity(false);
        }

        #region hash methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Compares the base part first, then each scalar field in order, and stops at the
            // first difference. LogVerbosity, VirtualProxies and ProxyService take no part in
            // equality.
            var instance = obj as ProxyServiceSettings;
            if (instance == null)
                return false;
            var baseIsEqual = base.Equals(instance);
            if (!baseIsEqual)
                return false;
            if (!ListenPort.Equals(instance.ListenPort))
                return false;
            if (!AllowHttp.Equals(instance.AllowHttp))
                return false;
            if (!UnencryptedListenPort.Equals(instance.UnencryptedListenPort))
                return false;
            if (!AuthenticationListenPort.Equals(instance.AuthenticationListenPort))
                return false;
            if (!KerberosAuthentication.Equals(instance.KerberosAuthentication))
                return false;
            if (!UnencryptedAuthenticationListenPort.Equals(instance.UnencryptedAuthenticationListenPort))
                return false;
            // Null-aware string check: two nulls are equal, and a null never equals a non-null
            // value. Non-null strings are compared with string.Equals, which is ordinal and
            // case-sensitive.
            if ((SslBrowserCertificateThumbprint == null) ? (instance.SslBrowserCertificateThumbprint != null) : !SslBrowserCertificateThumbprint.Equals(instance.SslBrowserCertificateThumbprint))
                return false;
            if (!KeepAliveTimeoutSeconds.Equals(instance.KeepAliveTimeoutSeconds))
                return false;
            if (!MaxHeaderSizeBytes.Equals(instance.MaxHeaderSizeBytes))
                return false;
            if (!MaxHeaderLines.Equals(instance.MaxHeaderLines))
                return false;
            if (!UseWsTrace.Equals(instance.UseWsTrace))
                return false;
            if (!PerformanceLoggingInterval.Equals(instance.PerformanceLoggingInterval))
                return false;
            if (!RestListenPort.Equals(instance.RestListenPort))
                return false;
            if ((FormAuthenticationPageTemplate == null) ? (instance.FormAuthenticationPageTemplate != null) : !FormAuthenticationPageTemplate.Equals(instance.FormAuthenticationPageTemplate))
                return false;
            if ((LoggedOutPageTemplate == null) ? (instance.LoggedOutPageTemplate != null) : !LoggedOutPageTemplate.Equals(instance.LoggedOutPageTemplate))
                return false;
            if ((ErrorPageTemplate == null) ? (instance.ErrorPageTemplate != null) : !ErrorPageTemplate.Equals(instance.ErrorPageTemplate))
                return false;

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // unchecked lets each multiplication by 397 wrap instead of throwing
            // OverflowException; for example, int.MaxValue * 397 simply wraps.
            unchecked
            {
                // Starts from the base hash and XORs in the same scalar fields that Equals
                // compares, so equal instances hash equally. Null strings contribute 0.
                var result = base.GetHashCode();
                result = result ^ (ListenPort.GetHashCode() * 397);
                result = result ^ (AllowHttp.GetHashCode() * 397);
                result = result ^ (UnencryptedListenPort.GetHashCode() * 397);
                result = result ^ (AuthenticationListenPort.GetHashCode() * 397);
                result = result ^ (KerberosAuthentication.GetHashCode() * 397);
                result = result ^ (UnencryptedAuthenticationListenPort.GetHashCode() * 397);
                result = result ^ ((SslBrowserCertificateThumbprint != null ? SslBrowserCertificateThumbprint.GetHashCode() : 0) * 397);
                result = result ^ (KeepAliveTimeoutSeconds.GetHashCode() * 397);
                result = result ^ (MaxHeaderSizeBytes.GetHashCode() * 397);
                result = result ^ (MaxHeaderLines.GetHashCode() * 397);
                result = result ^ (UseWsTrace.GetHashCode() * 397);
                result = result ^ (PerformanceLoggingInterval.GetHashCode() * 397);
                result = result ^ (RestListenPort.GetHashCode() * 397);
                // string.GetHashCode can differ between processes on .NET Core, so this hash is
                // suitable only for in-memory use, not for storage.
                result = result ^ ((FormAuthenticationPageTemplate != null ? FormAuthenticationPageTemplate.GetHashCode() : 0) * 397);
                result = result ^ ((LoggedOutPageTemplate != null ? LoggedOutPageTemplate.GetHashCode() : 0) * 397);
                result = result ^ ((ErrorPageTemplate != null ? ErrorPageTemplate.GetHashCode() : 0) * 397);

                return result;
            }
        }
        #endregion

        #region validation methods

        /// <summary>
        /// A null validator throws ArgumentNullException. Otherwise, the validator decides, and its
        /// broken rules are passed back unchanged.
        /// </summary>
        public bool Validate(IValidator<ProxyServiceSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            if (validator == null) { throw new ArgumentNullException(nameof(validator)); }
            return validator.IsValid(this, operation, out brokenRules);
            
        }
        #endregion

        #region rebuilder
        /// <summary>
        /// Requires LogVerbosity to be set, as Init does. A null child throws
        /// NullReferenceException after base.Identify has already run.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
            // The one-to-one child takes the parent's ID after base.Identify has run, so it picks
            // up whatever ID base assigned before its own Identify runs.
            LogVerbosity.ID = ID;
            LogVerbosity.Identify();
        }

        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
            // The child receives the same date and flag as the parent, keeping their modification
            // stamps aligned.
            LogVerbosity.ModifyDate(modifyDate, modifyDateFlag);
        }

        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
            // The user name is passed down the same way, so parent and child record the same
            // modifier.
            LogVerbosity.ModifyUserName(modifiedByUserName);
        }
        #endregion

        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-casing with the invariant culture makes "LogVerbosity" and "LOGVERBOSITY" both
            // match. A null propertyName throws.
            propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
            if (propertyName == "logverbosity")
            {
                // The cast throws InvalidCastException for an object of another type. Names other
                // than logverbosity are silently ignored.
                this.LogVerbosity = (ProxyServiceSettingsLogVerbosity)singleChildOrRef;
            }
        }

        /// <summary>
        /// Gets or sets the serialization context for the instance
        ///  </summary>
        public override SerializationContextFlags SerializationContext
        {
            get
            {
                return _serializationContext;
            }
            set
            {
                // Stores the flag first, then pushes it down to the referenced proxies.
                // LogVerbosity and ProxyService do not receive it.
                _serializationContext = value;
                if (VirtualProxies != null)
                {
                    // Each proxy is replaced by its ToMutable result before its context is set,
                    // since a cached immutable proxy may not accept the change. Assigning the new
                    // list goes through this object's setter, which may itself swap an immutable
                    // holder for a mutable one.
                    VirtualProxies = VirtualProxies.Select(x => x.ToMutable()).ToList();
                    VirtualProxies.ForEach(x => x.SerializationContext = value);
                }
            }
        }
    }
}
