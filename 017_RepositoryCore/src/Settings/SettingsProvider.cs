using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Repository.Core.Settings
{
    /// <summary>
    /// Settings provider implementation that provides default values with DefaultValueAttribute and fallback.
    /// </summary>
    public class SettingsProvider : ISettingsProvider
    {
        /// <summary>
        /// Static, so every instance shares one lock; it guards clearing and reloading of the
        /// cached service.
        /// </summary>
        private static readonly object _lock = new object();

        private readonly ISecurityWorkScope _workScope;

        private readonly IQSLog _logger;
        private readonly ConcurrentDictionary<System.Reflection.MemberInfo, CachedSettingMember> _systemDefaultValues;

        /// <summary>
        /// Stays false until the change monitor reports the database ready; until then no lookup is
        /// made and every Get returns its fallback.
        /// </summary>
        private bool _databaseReady;

        /// <summary>
        /// In memory cache of RepositoryService.Setting. 
        /// NOTE: That this instance is a copy created from the database and changes will NOT apply to the database. 
        /// Please use the repository interface to update any changes!
        /// </summary>
        private RepositoryService _service;

        /// <summary>
        /// Construct a SettingsProvider that provides default values with DefaultValueAttribute and fallback.
        /// </summary>
        /// <param name="changeMonitor"></param>
        public SettingsProvider(IChangeMonitor changeMonitor, ISecurityWorkScope workScope, IQSLogManager logManager)
        {
            _workScope = workScope;
            _logger = logManager.GetLogger(Facility.RepositoryCore, GetType());

            _systemDefaultValues = new ConcurrentDictionary<System.Reflection.MemberInfo, CachedSettingMember>();
            _databaseReady = false;
            _service = null;

            // Readiness only raises a settings change; the service itself is loaded lazily on the
            // next read.
            changeMonitor.DatabaseReady += ChangeMonitor_DatabaseReadyHandler;
            changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(RepositoryService) }, ChangeMonitor_EntityChangedHandler);
        }

        /// <summary>
        /// Event triggered when <see cref="RepositoryService"/> entity has changed.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// The RepositoryService instance that holds the actual settings.
        /// </summary>
        public RepositoryService Service
        {
            get
            {
                // A cached copy is returned as is; the repository is queried again only after a
                // change notification has cleared it.
                UpdateService();
                return _service;
            }
        }

        /// <summary>
        /// Retrieves setting value. If the setting is not found, the value of <paramref name="defaultValueFunc"/> is returned.
        /// 
        /// Use GetOrSystemDefault where possible - it will also fall back to 
        /// the DefaultValue attribute value if present.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="setting"></param>
        /// <param name="defaultValueFunc"></param>
        /// <returns></returns>
        public T Get<T>(Func<RepositoryServiceSettings, T> setting, Func<T> defaultValueFunc)
        {
            T value;
            if (!TryGet(setting, out value))
            {
                return defaultValueFunc.Invoke();
            }
            return value;
        }

        /// <summary>
        /// Retrieves setting value.
        /// If the setting is not found, <paramref name="defaultValue"/> is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="setting"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T Get<T>(Func<RepositoryServiceSettings, T> setting, T defaultValue = default(T))
        {
            T value;
            if (!TryGet(setting, out value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// The body must be a plain member access such as x =&gt; x.SomeSetting; the default comes
        /// from that member's DefaultValue attribute.
        /// </summary>
        public T GetOrSystemDefault<T>(Expression<Func<RepositoryServiceSettings, T>> settingExpression)
        {
            var propertyInfo = settingExpression.Body as MemberExpression;

            if (propertyInfo == null)
            {
                throw new ArgumentException("Body of lambda expression 'setting' must be a member expression");
            }
            // Cached per member, so the attribute is looked up once; a later expression for the
            // same member reuses the first delegate.
            CachedSettingMember cachedSetting = _systemDefaultValues.GetOrAdd(
                propertyInfo.Member,
                member =>
                {
                    DefaultValueAttribute defaultValueAttribute =
                        (DefaultValueAttribute)member.GetCustomAttributes(typeof(DefaultValueAttribute), false).FirstOrDefault();
                    // An attribute value of another type than T, such as an int on a long
                    // property, is ignored and default(T) is used.
                    object cachedDefaultValue = defaultValueAttribute != null && defaultValueAttribute.Value is T ?
                        (T)defaultValueAttribute.Value
                        : default(T);
                    // The expression is compiled again on each call of this delegate, not once
                    // when it is cached.
                    return new CachedSettingMember((RepositoryServiceSettings x) => settingExpression.Compile().Invoke(x), cachedDefaultValue);
                });
            return Get(x => (T)cachedSetting.Setting(x), (T)cachedSetting.DefaultValue);
        }

        private bool TryGet<T>(Func<RepositoryServiceSettings, T> setting, out T value)
        {
            UpdateService();
            // A null service means "not found", so callers get their default instead of a value
            // read from empty settings.
            bool foundValue = _service != null;
            value = foundValue ? setting(_service.Settings) : default(T);
            return foundValue;
        }

        private void ChangeMonitor_DatabaseReadyHandler(object sender, EventArgs e)
        {
            _databaseReady = true;
            OnSettingsChanged();
        }

        private void ChangeMonitor_EntityChangedHandler(object sender, EntityChangedEventArgs e)
        {
            // Events for other entity types are ignored even though only RepositoryService was
            // registered.
            if (e.ChangeInfo.EntityType != typeof(RepositoryService))
            {
                // Not interesting - not a RepositoryService
                return;
            }
            // While no service is cached, any RepositoryService change triggers a refresh, since
            // the local one cannot be told apart yet.
            if (_service == null || e.ChangeInfo.EntityID == _service.ID)
            {
                // We either didn't know service yet, or it was our service that changed => invalidate and raise settings changed.
                OnSettingsChanged();
            }
        }

        protected virtual void OnSettingsChanged()
        {
            // Runs on a worker thread, so the cache is cleared and handlers are raised after this
            // method returns, not before.
            Task.Factory.StartNew(() =>
                {
                    lock (_lock)
                    {
                        _service = null;
                    }
                    SettingsChanged.SafeInvokeAsync(this, EventArgs.Empty, _logger.Error);
                }).IgnoreException().FailOnFaulted();
        }

        private void UpdateService()
        {
            // Without this check, reads during startup would query the database before it has been
            // scanned.
            if (!_databaseReady)
            {
                // Not updating service until database has been successfully scanned for the first time.
                return;
            }
            
            // This first check runs outside the lock; the check repeated inside keeps two threads
            // from both loading the service.
            if (_service != null)
            {
                // We already hold the service => no need to update.
                return;
            }

            // Acquire lock to avoid data race when updating service information in Service.Settings
            lock (_lock)
            {
                // Double check need to update service
                if (_service == null)
                {
                    _workScope.WorkElevatedIfAvailable<IModelRepository<RepositoryService>, ISystemInformation>((repository, systemInformation) =>
                    {
                        // With no local node, _service stays null and every read falls back to its
                        // default.
                        if (systemInformation.LocalNode == null)
                        {
                            // Requested settings on computer not part of a service cluster yet => use default value instead.
                            return;
                        }

                        // Picks the service whose node configuration matches the local node; the
                        // first match is used.
                        RepositoryService service =
                            repository.GetAll(x => x.ServerNodeConfiguration != null &&
                                                              x.ServerNodeConfiguration.ID == systemInformation.LocalNode.ID).FirstOrDefault();

                        // Create a copy to avoid keeping database repository entities around in this long lived repository.
                        _service = service != null ? service.GetCopy() : null;
                    });
                }
            }
        }

        /// <summary>
        /// Holds the value reader boxed as object, so one dictionary can serve settings of any
        /// type.
        /// </summary>
        private class CachedSettingMember
        {
            public CachedSettingMember(Func<RepositoryServiceSettings, object> setting, object defaultValue)
            {
                Setting = setting;
                DefaultValue = defaultValue;
            }

            public Func<RepositoryServiceSettings, object> Setting
            {
                get;
                private set;
            }

            public object DefaultValue
            {
                get;
                private set;
            }
        }
    }
}
