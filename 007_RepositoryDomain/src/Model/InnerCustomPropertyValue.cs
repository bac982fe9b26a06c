/*
 * Holds one custom property value: the value text, the id of its definition, and an optional link
 * to each of many kinds of repository object. Each link is a pair: a Guid field set through its
 * IdSetId method, and an object field behind a property. While Immutable is false, the property
 * reads and writes the object field; once it is true, the setter throws the exception from
 * InMemorySetException and the getter fetches the entity from _cache by the stored id. ToMutable
 * reads every link through the cache and stores the results in a fresh editable instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{    
    /// <summary>
    /// KnownType names the types DataContractSerializer may meet in place of a declared type when
    /// this class is written or read back; the definition and data connection classes carry the
    /// same list.
    /// </summary>
    [KnownType(typeof(AppContentQuota))]
    [KnownType(typeof(Extension))]
    [KnownType(typeof(User))]
    [KnownType(typeof(WebExtensionLibrary))]
    [KnownType(typeof(ServerNodeConfiguration))]
    [KnownType(typeof(Stream))]
    [KnownType(typeof(AnalyticConnection))]
    [KnownType(typeof(App))]
    [KnownType(typeof(AppObject))]
    [KnownType(typeof(SchedulerService))]
    [KnownType(typeof(UserSyncTask))]
    [KnownType(typeof(ReloadTask))]
    [KnownType(typeof(ExternalProgramTask))]
    [KnownType(typeof(DataConnection))]
    [KnownType(typeof(Widget))]
    [KnownType(typeof(Tag))]
    [KnownType(typeof(SystemRule))]
    [KnownType(typeof(ContentLibrary))]
    [KnownType(typeof(CustomPropertyDefinition))]
    [KnownType(typeof(CustomPropertyValue))]
    [KnownType(typeof(EngineService))]
    [KnownType(typeof(License))]
    [KnownType(typeof(PrintingService))]
    [KnownType(typeof(ProxyService))]
    [KnownType(typeof(RepositoryService))]
    [KnownType(typeof(SharedContent))]
    [KnownType(typeof(StaticContentReference))]
    [KnownType(typeof(SystemNotification))]
    [KnownType(typeof(VirtualProxyConfig))]
    public class InnerCustomPropertyValue : AbstractRepositoryObject    
    {
        
        /// <summary>
        /// Decides for every property below whether it works on its own fields (false) or is
        /// read-only with links resolved through _cache (true); ToMutable sets it to false on the
        /// copy after all other assignments.
        /// </summary>
        public bool Immutable;
        
        /// <summary>
        /// Used by the getters of Definition and of every link, but only when Immutable is true;
        /// ToMutable passes the same reference to the copy.
        /// </summary>
        public ICachedEntity _cache;
        
        public Guid _id;
        
        public DateTime _createdDate;
        
        public DateTime _modifiedDate;
        
        public String _modifiedByUserName;
        
        public String _value;
        
        /// <summary>
        /// Id that the immutable Definition getter looks up; ToMutable also compares it with
        /// Guid.Empty to decide whether to copy the definition at all.
        /// </summary>
        public Guid DefinitionId;
        
        /// <summary>
        /// Object that Definition returns in mutable mode; DefinitionIdSetId does not touch it.
        /// </summary>
        public CustomPropertyDefinition _definition;
        
        /// <summary>
        /// From here on, each object field is what its property returns in mutable mode, and the
        /// Guid field beside it is what that property looks up in _cache in immutable mode. The two
        /// are set independently of each other.
        /// </summary>
        public AnalyticConnection _AnalyticConnection;
        
        /// <summary>
        /// Like every link id field, this stays Guid.Empty until its IdSetId method is called; the
        /// constructor does not assign it.
        /// </summary>
        public Guid AnalyticConnectionId;
        
        public AppContentQuota _AppContentQuota;
        
        public Guid AppContentQuotaId;
        
        public App _App;
        
        public Guid AppId;
        
        public ContentLibrary _ContentLibrary;
        
        public Guid ContentLibraryId;
        
        public DataConnection _DataConnection;
        
        public Guid DataConnectionId;
        
        public Extension _Extension;
        
        public Guid ExtensionId;
        
        public ServerNodeConfiguration _ServerNodeConfiguration;
        
        public Guid ServerNodeConfigurationId;
        
        public EngineService _EngineService;
        
        public Guid EngineServiceId;
        
        public PrintingService _PrintingService;
        
        public Guid PrintingServiceId;
        
        public ProxyService _ProxyService;
        
        public Guid ProxyServiceId;
        
        public VirtualProxyConfig _VirtualProxyConfig;
        
        public Guid VirtualProxyConfigId;
        
        public RepositoryService _RepositoryService;
        
        public Guid RepositoryServiceId;
        
        public ExternalProgramTask _ExternalProgramTask;
        
        public Guid ExternalProgramTaskId;
        
        public ReloadTask _ReloadTask;
        
        public Guid ReloadTaskId;
        
        public SchedulerService _SchedulerService;
        
        public Guid SchedulerServiceId;
        
        public UserSyncTask _UserSyncTask;
        
        public Guid UserSyncTaskId;
        
        public SharedContent _SharedContent;
        
        public Guid SharedContentId;
        
        public Stream _Stream;
        
        public Guid StreamId;
        
        public SystemNotification _SystemNotification;
        
        public Guid SystemNotificationId;
        
        public User _User;
        
        public Guid UserId;
        
        public WebExtensionLibrary _WebExtensionLibrary;
        
        public Guid WebExtensionLibraryId;
        
        public Widget _Widget;
        
        public Guid WidgetId;
        
        
        /// <summary>
        /// id
        /// </summary>
        [IgnoreDataMember()]
        public override Guid ID
        {
            get
            {
                return this._id;
            }
            // As in every setter here, the Immutable check comes before the assignment, so a
            // rejected write leaves the old value in place.
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "id");           
                }
                this._id = value;
            }
        }
        
        /// <summary>
        /// createdDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "createdDate");           
                }
                this._createdDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "modifiedDate");           
                }
                this._modifiedDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedByUserName
        /// </summary>
        [ReadOnly(true)]
        [IgnoreDataMember()]
        public override String ModifiedByUserName
        {
            // ReadOnly(true) is a System.ComponentModel hint for designers and property grids; the
            // setter itself still accepts writes while the instance is mutable.
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "modifiedByUserName");           
                }
                this._modifiedByUserName = value;
            }
        } 
              
        /// <summary>
        /// value
        /// </summary>
        [MaxLengthAttribute(1024)]
        [DataMember(Order=0)]
        [IgnoreDataMember()]
        public virtual String Value
        {
            // Unlike the links below, Value is stored inline and reads the same field in both
            // modes; it never consults _cache.
            get
            {
                if (this.Immutable)
                {                    
                    return this._value;           
                }
                else
                {
                    return this._value;
                }
            }
            // The setter stores a string of any length; the 1024-character limit exists only as
            // the MaxLength attribute. The constructor sets the field to the empty string, not
            // null.
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "value");           
                }
                this._value = value;
            }
        }
        
        
        /// <summary>
        /// definitionId
        /// </summary>
        public void DefinitionIdSetId(Guid id)
        {
            // The equality check only skips a write of the same value, so DefinitionId always ends
            // equal to the argument. _definition is left alone, so in mutable mode Definition
            // keeps returning whatever object was assigned before.
            if (this.DefinitionId != id)
            {
                this.DefinitionId = id;
            }
        }
        
        /// <summary>
        /// definition
        /// </summary>
        [DataMember(Order=1)]
        [IgnoreDataMember()]
        public virtual CustomPropertyDefinition Definition
        {
            // Immutable reads fetch the definition from _cache by DefinitionId on every call;
            // nothing is stored on the instance. With _cache unassigned, this call throws
            // NullReferenceException.
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<CustomPropertyDefinition>(this.DefinitionId);
                }
                else
                {
                    return this._definition;
                }
            }
            // Writing Definition in mutable mode changes only _definition, not DefinitionId, so
            // the object and the id can refer to different definitions until both are set.
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "definition");           
                }
                this._definition = value;
            }
        }
        
        /// <summary>
        /// AnalyticConnectionId
        /// </summary>
        public void AnalyticConnectionIdSetId(Guid id)
        {
            // Like every IdSetId method below, this writes only the Guid field; the id matters
            // only for immutable reads of the link, since mutable reads return the object field.
            if (this.AnalyticConnectionId != id)
            {
                this.AnalyticConnectionId = id;
            }
        }
        
        /// <summary>
        /// AnalyticConnection
        /// </summary>
        [IgnoreDataMember()]
        public virtual AnalyticConnection AnalyticConnection
        {
            get
            {
                if (this.Immutable)
                {
                    // Each immutable read is a fresh cache lookup; the result is not kept, so
                    // repeated reads cost one lookup each.
                    return this._cache.Get<AnalyticConnection>(this.AnalyticConnectionId);
                }
                else
                {
                    return this._AnalyticConnection;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    // The setter never records AnalyticConnectionId; after a mutable write, the id
                    // still holds whatever AnalyticConnectionIdSetId last stored.
                    throw this.InMemorySetException("CustomPropertyValue", "AnalyticConnection");           
                }
                this._AnalyticConnection = value;
            }
        }
        
        /// <summary>
        /// AppContentQuotaId
        /// </summary>
        public void AppContentQuotaIdSetId(Guid id)
        {
            if (this.AppContentQuotaId != id)
            {
                this.AppContentQuotaId = id;
            }
        }
        
        /// <summary>
        /// AppContentQuota
        /// </summary>
        [IgnoreDataMember()]
        public virtual AppContentQuota AppContentQuota
        {
            get
            {
                if (this.Immutable)
                {
                    // For an immutable value whose AppContentQuotaId is set, the quota is whatever
                    // _cache.Get returns for that Guid at the time of the read.
                    return this._cache.Get<AppContentQuota>(this.AppContentQuotaId);
                }
                else
                {
                    return this._AppContentQuota;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "AppContentQuota");           
                }
                this._AppContentQuota = value;
            }
        }
        
        /// <summary>
        /// AppId
        /// </summary>
        public void AppIdSetId(Guid id)
        {
            if (this.AppId != id)
            {
                this.AppId = id;
            }
        }
        
        /// <summary>
        /// App
        /// </summary>
        [IgnoreDataMember()]
        public virtual App App
        {
            get
            {
                if (this.Immutable)
                {
                    // Worked example: for an immutable value with AppId set to some app's id, App
                    // returns _cache.Get<App>(AppId). After ToMutable, the copy's App holds that
                    // same object, but the copy's AppId is Guid.Empty because ToMutable does not
                    // copy ids.
                    return this._cache.Get<App>(this.AppId);
                }
                else
                {
                    // In mutable mode the object field is returned even if AppId names a different
                    // app.
                    return this._App;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "App");           
                }
                this._App = value;
            }
        }
        
        /// <summary>
        /// ContentLibraryId
        /// </summary>
        public void ContentLibraryIdSetId(Guid id)
        {
            // If ContentLibraryId already equals the argument nothing is written; either way it
            // ends equal to the argument.
            if (this.ContentLibraryId != id)
            {
                this.ContentLibraryId = id;
            }
        }
        
        /// <summary>
        /// ContentLibrary
        /// </summary>
        [IgnoreDataMember()]
        public virtual ContentLibrary ContentLibrary
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<ContentLibrary>(this.ContentLibraryId);
                }
                else
                {
                    // A new instance returns null here, because the constructor leaves every link
                    // object unset.
                    return this._ContentLibrary;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "ContentLibrary");           
                }
                this._ContentLibrary = value;
            }
        }
        
        /// <summary>
        /// DataConnectionId
        /// </summary>
        public void DataConnectionIdSetId(Guid id)
        {
            if (this.DataConnectionId != id)
            {
                this.DataConnectionId = id;
            }
        }
        
        /// <summary>
        /// DataConnection
        /// </summary>
        [IgnoreDataMember()]
        public virtual DataConnection DataConnection
        {
            get
            {
                if (this.Immutable)
                {
                    // The cached DataConnection is returned as given; ToMutable stores this
                    // reference on the copy rather than converting it, unlike Definition.
                    return this._cache.Get<DataConnection>(this.DataConnectionId);
                }
                else
                {
                    return this._DataConnection;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "DataConnection");           
                }
                this._DataConnection = value;
            }
        }
        
        /// <summary>
        /// ExtensionId
        /// </summary>
        public void ExtensionIdSetId(Guid id)
        {
            if (this.ExtensionId != id)
            {
                this.ExtensionId = id;
            }
        }
        
        /// <summary>
        /// Extension
        /// </summary>
        [IgnoreDataMember()]
        public virtual Extension Extension
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<Extension>(this.ExtensionId);
                }
                else
                {
                    // Mutable reads return _Extension directly, which may be null even when
                    // ExtensionId is set.
                    return this._Extension;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "Extension");           
                }
                this._Extension = value;
            }
        }
        
        /// <summary>
        /// ServerNodeConfigurationId
        /// </summary>
        public void ServerNodeConfigurationIdSetId(Guid id)
        {
            if (this.ServerNodeConfigurationId != id)
            {
                this.ServerNodeConfigurationId = id;
            }
        }
        
        /// <summary>
        /// ServerNodeConfiguration
        /// </summary>
        [IgnoreDataMember()]
        public virtual ServerNodeConfiguration ServerNodeConfiguration
        {
            get
            {
                if (this.Immutable)
                {
                    // The type argument and the id field always go together:
                    // ServerNodeConfiguration is looked up only by ServerNodeConfigurationId.
                    return this._cache.Get<ServerNodeConfiguration>(this.ServerNodeConfigurationId);
                }
                else
                {
                    return this._ServerNodeConfiguration;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    // The second argument names the property being written, so the exception
                    // identifies which link an immutable instance refused.
                    throw this.InMemorySetException("CustomPropertyValue", "ServerNodeConfiguration");           
                }
                this._ServerNodeConfiguration = value;
            }
        }
        
        /// <summary>
        /// EngineServiceId
        /// </summary>
        public void EngineServiceIdSetId(Guid id)
        {
            if (this.EngineServiceId != id)
            {
                this.EngineServiceId = id;
            }
        }
        
        /// <summary>
        /// EngineService
        /// </summary>
        [IgnoreDataMember()]
        public virtual EngineService EngineService
        {
            get
            {
                if (this.Immutable)
                {
                    // An immutable instance needs _cache assigned for this and every other link
                    // read; with _cache null, the call throws NullReferenceException.
                    return this._cache.Get<EngineService>(this.EngineServiceId);
                }
                else
                {
                    return this._EngineService;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "EngineService");           
                }
                this._EngineService = value;
            }
        }
        
        /// <summary>
        /// PrintingServiceId
        /// </summary>
        public void PrintingServiceIdSetId(Guid id)
        {
            // Writes only the Guid; PrintingService in mutable mode is unaffected by it.
            if (this.PrintingServiceId != id)
            {
                this.PrintingServiceId = id;
            }
        }
        
        /// <summary>
        /// PrintingService
        /// </summary>
        [IgnoreDataMember()]
        public virtual PrintingService PrintingService
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<PrintingService>(this.PrintingServiceId);
                }
                else
                {
                    return this._PrintingService;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "PrintingService");           
                }
                this._PrintingService = value;
            }
        }
        
        /// <summary>
        /// ProxyServiceId
        /// </summary>
        public void ProxyServiceIdSetId(Guid id)
        {
            if (this.ProxyServiceId != id)
            {
                this.ProxyServiceId = id;
            }
        }
        
        /// <summary>
        /// ProxyService
        /// </summary>
        [IgnoreDataMember()]
        public virtual ProxyService ProxyService
        {
            get
            {
                if (this.Immutable)
                {
                    // Same immutable lookup as the other links, keyed by ProxyServiceId.
                    return this._cache.Get<ProxyService>(this.ProxyServiceId);
                }
                else
                {
                    return this._ProxyService;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "ProxyService");           
                }
                this._ProxyService = value;
            }
        }
        
        /// <summary>
        /// VirtualProxyConfigId
        /// </summary>
        public void VirtualProxyConfigIdSetId(Guid id)
        {
            if (this.VirtualProxyConfigId != id)
            {
                this.VirtualProxyConfigId = id;
            }
        }
        
        /// <summary>
        /// VirtualProxyConfig
        /// </summary>
        [IgnoreDataMember()]
        public virtual VirtualProxyConfig VirtualProxyConfig
        {
            get
            {
                if (this.Immutable)
                {
                    // Same pattern for VirtualProxyConfig: a cache lookup by id when immutable,
                    // the stored object otherwise.
                    return this._cache.Get<VirtualProxyConfig>(this.VirtualProxyConfigId);
                }
                else
                {
                    return this._VirtualProxyConfig;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "VirtualProxyConfig");           
                }
                this._VirtualProxyConfig = value;
            }
        }
        
        /// <summary>
        /// RepositoryServiceId
        /// </summary>
        public void RepositoryServiceIdSetId(Guid id)
        {
            if (this.RepositoryServiceId != id)
            {
                this.RepositoryServiceId = id;
            }
        }
        
        /// <summary>
        /// RepositoryService
        /// </summary>
        [IgnoreDataMember()]
        public virtual RepositoryService RepositoryService
        {
            get
            {
                if (this.Immutable)
                {
                    // RepositoryService follows the same cache-or-field rule; the returned object
                    // is the cache's own instance, not a copy.
                    return this._cache.Get<RepositoryService>(this.RepositoryServiceId);
                }
                else
                {
                    return this._RepositoryService;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "RepositoryService");           
                }
                this._RepositoryService = value;
            }
        }
        
        /// <summary>
        /// ExternalProgramTaskId
        /// </summary>
        public void ExternalProgramTaskIdSetId(Guid id)
        {
            if (this.ExternalProgramTaskId != id)
            {
                this.ExternalProgramTaskId = id;
            }
        }
        
        /// <summary>
        /// ExternalProgramTask
        /// </summary>
        [IgnoreDataMember()]
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get
            {
                if (this.Immutable)
                {
                    // ExternalProgramTask is resolved by ExternalProgramTaskId on each immutable
                    // read.
                    return this._cache.Get<ExternalProgramTask>(this.ExternalProgramTaskId);
                }
                else
                {
                    return this._ExternalProgramTask;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "ExternalProgramTask");           
                }
                this._ExternalProgramTask = value;
            }
        }
        
        /// <summary>
        /// ReloadTaskId
        /// </summary>
        public void ReloadTaskIdSetId(Guid id)
        {
            if (this.ReloadTaskId != id)
            {
                this.ReloadTaskId = id;
            }
        }
        
        /// <summary>
        /// ReloadTask
        /// </summary>
        [IgnoreDataMember()]
        public virtual ReloadTask ReloadTask
        {
            get
            {
                if (this.Immutable)
                {
                    // ReloadTask is resolved by ReloadTaskId on each immutable read; no caching
                    // happens on this instance.
                    return this._cache.Get<ReloadTask>(this.ReloadTaskId);
                }
                else
                {
                    return this._ReloadTask;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "ReloadTask");           
                }
                this._ReloadTask = value;
            }
        }
        
        /// <summary>
        /// SchedulerServiceId
        /// </summary>
        public void SchedulerServiceIdSetId(Guid id)
        {
            if (this.SchedulerServiceId != id)
            {
                this.SchedulerServiceId = id;
            }
        }
        
        /// <summary>
        /// SchedulerService
        /// </summary>
        [IgnoreDataMember()]
        public virtual SchedulerService SchedulerService
        {
            get
            {
                if (this.Immutable)
                {
                    // SchedulerService is resolved from _cache only when Immutable is true.
                    return this._cache.Get<SchedulerService>(this.SchedulerServiceId);
                }
                else
                {
                    return this._SchedulerService;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "SchedulerService");           
                }
                this._SchedulerService = value;
            }
        }
        
        /// <summary>
        /// UserSyncTaskId
        /// </summary>
        public void UserSyncTaskIdSetId(Guid id)
        {
            if (this.UserSyncTaskId != id)
            {
                this.UserSyncTaskId = id;
            }
        }
        
        /// <summary>
        /// UserSyncTask
        /// </summary>
        [IgnoreDataMember()]
        public virtual UserSyncTask UserSyncTask
        {
            get
            {
                if (this.Immutable)
                {
                    // UserSyncTask comes from _cache by UserSyncTaskId in immutable mode.
                    return this._cache.Get<UserSyncTask>(this.UserSyncTaskId);
                }
                else
                {
                    return this._UserSyncTask;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "UserSyncTask");           
                }
                this._UserSyncTask = value;
            }
        }
        
        /// <summary>
        /// SharedContentId
        /// </summary>
        public void SharedContentIdSetId(Guid id)
        {
            if (this.SharedContentId != id)
            {
                this.SharedContentId = id;
            }
        }
        
        /// <summary>
        /// SharedContent
        /// </summary>
        [IgnoreDataMember()]
        public virtual SharedContent SharedContent
        {
            get
            {
                if (this.Immutable)
                {
                    // SharedContent comes from _cache by SharedContentId in immutable mode.
                    return this._cache.Get<SharedContent>(this.SharedContentId);
                }
                else
                {
                    return this._SharedContent;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "SharedContent");           
                }
                this._SharedContent = value;
            }
        }
        
        /// <summary>
        /// StreamId
        /// </summary>
        public void StreamIdSetId(Guid id)
        {
            if (this.StreamId != id)
            {
                this.StreamId = id;
            }
        }
        
        /// <summary>
        /// Stream
        /// </summary>
        [IgnoreDataMember()]
        public virtual Stream Stream
        {
            get
            {
                if (this.Immutable)
                {
                    // Stream here is the repository entity type of that name; it comes from _cache
                    // by StreamId.
                    return this._cache.Get<Stream>(this.StreamId);
                }
                else
                {
                    return this._Stream;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "Stream");           
                }
                this._Stream = value;
            }
        }
        
        /// <summary>
        /// SystemNotificationId
        /// </summary>
        public void SystemNotificationIdSetId(Guid id)
        {
            if (this.SystemNotificationId != id)
            {
                this.SystemNotificationId = id;
            }
        }
        
        /// <summary>
        /// SystemNotification
        /// </summary>
        [IgnoreDataMember()]
        public virtual SystemNotification SystemNotification
        {
            get
            {
                if (this.Immutable)
                {
                    // SystemNotification comes from _cache by SystemNotificationId in immutable
                    // mode.
                    return this._cache.Get<SystemNotification>(this.SystemNotificationId);
                }
                else
                {
                    return this._SystemNotification;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "SystemNotification");           
                }
                this._SystemNotification = value;
            }
        }
        
        /// <summary>
        /// UserId
        /// </summary>
        public void UserIdSetId(Guid id)
        {
            if (this.UserId != id)
            {
                this.UserId = id;
            }
        }
        
        /// <summary>
        /// User
        /// </summary>
        [IgnoreDataMember()]
        public virtual User User
        {
            get
            {
                if (this.Immutable)
                {
                    // User comes from _cache by UserId in immutable mode; the mutable branch
                    // returns _User unchanged.
                    return this._cache.Get<User>(this.UserId);
                }
                else
                {
                    return this._User;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "User");           
                }
                this._User = value;
            }
        }
        
        /// <summary>
        /// WebExtensionLibraryId
        /// </summary>
        public void WebExtensionLibraryIdSetId(Guid id)
        {
            if (this.WebExtensionLibraryId != id)
            {
                this.WebExtensionLibraryId = id;
            }
        }
        
        /// <summary>
        /// WebExtensionLibrary
        /// </summary>
        [IgnoreDataMember()]
        public virtual WebExtensionLibrary WebExtensionLibrary
        {
            get
            {
                if (this.Immutable)
                {
                    // WebExtensionLibrary comes from _cache by WebExtensionLibraryId in immutable
                    // mode.
                    return this._cache.Get<WebExtensionLibrary>(this.WebExtensionLibraryId);
                }
                else
                {
                    return this._WebExtensionLibrary;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "WebExtensionLibrary");           
                }
                this._WebExtensionLibrary = value;
            }
        }
        
        /// <summary>
        /// WidgetId
        /// </summary>
        public void WidgetIdSetId(Guid id)
        {
            if (this.WidgetId != id)
            {
                this.WidgetId = id;
            }
        }
        
        /// <summary>
        /// Widget
        /// </summary>
        [IgnoreDataMember()]
        public virtual Widget Widget
        {
            get
            {
                if (this.Immutable)
                {
                    // Widget is the last link; like the others, it reads the cache in immutable
                    // mode and the field otherwise.
                    return this._cache.Get<Widget>(this.WidgetId);
                }
                else
                {
                    return this._Widget;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyValue", "Widget");           
                }
                this._Widget = value;
            }
        }
        
        
        public InnerCustomPropertyValue()
        {
            // A new instance is mutable, with empty strings for the user name and value and
            // DateTimeUtilities.SQLMinValue for both dates. The definition, every link object and
            // every link id are left at their defaults of null and Guid.Empty.
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._value = "";            
        }

        public InnerCustomPropertyValue ToMutable()
        {
            // An instance that is already mutable comes back unchanged, so the result may be this
            // same object.
            if (!this.Immutable)
            {
                return this;
            }
            // The fresh instance starts mutable from its constructor, which is why the setters
            // below succeed.
            var ret = new InnerCustomPropertyValue();
            // The copy shares this cache reference rather than getting one of its own.
            ret._cache = this._cache;
            // Scalar values are copied through their properties. The Guid link fields,
            // DefinitionId included, are not copied and stay Guid.Empty on the copy.
            ret.ID = ID;
            ret.CreatedDate = CreatedDate;
            ret.ModifiedDate = ModifiedDate;
            ret.ModifiedByUserName = ModifiedByUserName;
            ret.Value = Value;
            // The definition is copied only when its id is set; with DefinitionId empty, the
            // copy's Definition stays null and the cache is not asked.
            if (this.DefinitionId != Guid.Empty)
            {
                // The null-conditional operator turns a definition missing from the cache into
                // null; a definition that is found is converted with its own ToMutable, so it can
                // be edited along with this value.
                ret.Definition = this.Definition?.ToMutable();
            }
            // The remaining links are read through the cache and stored as returned, without
            // ToMutable, so the copy holds the cache's objects themselves. Each of these reads
            // queries _cache even when the matching id is Guid.Empty.
            ret.AnalyticConnection = this.AnalyticConnection;
            ret.AppContentQuota = this.AppContentQuota;
            ret.App = this.App;
            ret.ContentLibrary = this.ContentLibrary;
            ret.DataConnection = this.DataConnection;
            ret.Extension = this.Extension;
            ret.ServerNodeConfiguration = this.ServerNodeConfiguration;
            ret.EngineService = this.EngineService;
            ret.PrintingService = this.PrintingService;
            ret.ProxyService = this.ProxyService;
            ret.VirtualProxyConfig = this.VirtualProxyConfig;
            ret.RepositoryService = this.RepositoryService;
            ret.ExternalProgramTask = this.ExternalProgramTask;
            ret.ReloadTask = this.ReloadTask;
            ret.SchedulerService = this.SchedulerService;
            ret.UserSyncTask = this.UserSyncTask;
            ret.SharedContent = this.SharedContent;
            ret.Stream = this.Stream;
            ret.SystemNotification = this.SystemNotification;
            ret.User = this.User;
            ret.WebExtensionLibrary = this.WebExtensionLibrary;
            ret.Widget = this.Widget;
            // The constructor already left the flag false; assigning it here keeps the copy
            // mutable explicitly before it is returned.
            ret.Immutable = false;
            return ret;
        }    

        #region IPropertyValues

        public override Guid GetRelatedObjectID(string propertyName)
        {
            // Returns Guid.Empty for every property name, so no property of a value reports a
            // related object id.
            return Guid.Empty;
        }

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Returns a new empty list on each call, so no entity is reported as security-related
            // to a value.
            return new List<Tuple<Type, Guid>>();
        }
        #endregion


    }
}
