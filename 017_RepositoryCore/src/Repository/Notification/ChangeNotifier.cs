/*
 * Delivers repository change notifications to registered listeners, batched per entity type.
 * Register and Unregister keep the listener collection up to date and tell the change monitor when
 * a type gains or loses a listener. Each change the monitor reports is queued under its
 * upper-cased entity type name; the first change in an empty queue starts a 50 ms trigger, and
 * later changes join that queue until it fires. The trigger calls the generic OnTrigger for the
 * entity type through cached reflection, which drains the queue atomically, filters the batch for
 * each listener, translates it and hands it to the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

// ReSharper disable once CheckNamespace
namespace Repository.Core.Repository.Notification
{
    public class ChangeNotifier : IChangeNotifier
    {
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings()
        {
            Converters = new JsonConverter[] { new StringEnumConverter() },
        };

        /// <summary>
        /// Private generic methods are looked up by name, so renaming OnTrigger or IsMatch leaves
        /// these null and every reflective call for a type then fails.
        /// </summary>
        private static readonly MethodInfo _onTriggerMethod = typeof(ChangeNotifier).GetMethod("OnTrigger", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo _isMatchMethod = typeof(ChangeNotifier).GetMethod("IsMatch", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// Static caches keyed by entity type and shared by all instances: the delegate that calls
        /// OnTrigger&lt;T&gt; and the closed IsMatch&lt;T&gt; method.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Action<ChangeNotifier, object[]>> _onTriggerMethodCache = new ConcurrentDictionary<Type, Action<ChangeNotifier, object[]>>();
        private static readonly ConcurrentDictionary<Type, MethodInfo> _isMatchMethodCache = new ConcurrentDictionary<Type, MethodInfo>();

        private readonly IChangeMonitor _changeMonitor;
        private readonly ISecurityWorkScope _workScope;
        private readonly Func<TimeSpan, Action, IExplicitTrigger> _triggerProvider;
        private readonly INotificationListenerCollection _notificationListenerCollection;
        private readonly IChangeNotificationListenerSupport _changeNotificationListenerSupport;
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IQSLog _log;

        /// <summary>
        /// The lock is static, so queue access is serialized across every ChangeNotifier instance,
        /// while each instance keeps its own queue.
        /// </summary>
        private static readonly object _pendingNotificationsLock = new object();
        /// <summary>
        /// Keys are upper-cased entity type names; a present key means a trigger is already pending
        /// for that type.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<ChangeInfo>> _pendingNotifications = new ConcurrentDictionary<string, List<ChangeInfo>>();

        /// <summary>
        /// Static so the static TranslateChangeInfo can log; each constructor overwrites it.
        /// </summary>
        private static IQSLog _staticLog;

        public ChangeNotifier(
            IChangeMonitor changeMonitor,
            ISecurityWorkScope workScope,
            IQSLogManager logManager,
            Func<TimeSpan, Action, IExplicitTrigger> triggerProvider,
            INotificationListenerCollection notificationListenerCollection,
            IChangeNotificationListenerSupport changeNotificationListenerSupport,
            ITraceLogger<TraceLogFacility> traceLogger)
        {
            _changeMonitor = changeMonitor;
            _workScope = workScope;
            _triggerProvider = triggerProvider;
            _notificationListenerCollection = notificationListenerCollection;
            _changeNotificationListenerSupport = changeNotificationListenerSupport;
            _traceLogger = traceLogger;

            // Hooks the monitor's entity change events to ChangeMonitor_EntityChanged as soon as
            // the notifier is constructed.
            _changeMonitor.RegisterEntityChangedEventHandler(null, ChangeMonitor_EntityChanged);

            _log = logManager.GetLogger(Facility.QSR, GetType());
            _staticLog = logManager.GetLogger(Facility.QSR, GetType());
        }

        /// <summary>
        /// Order matters: a non-empty condition filter that matches no existing entity returns
        /// Guid.Empty before the listener is validated or added, a listener failing validation
        /// throws, and a listener the collection does not add returns the handle TryAdd reports
        /// without telling the monitor again. Only a newly added listener is announced to the
        /// monitor and returns its own Handle.
        /// </summary>
        public Guid Register(IChangeNotificationListener listener, string conditionFilter = null)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }

            var objectType = _changeNotificationListenerSupport.GetEntityType(listener.TypeName);

            if (!ConditionFulfilled(conditionFilter, objectType))
            {
                return Guid.Empty;
            }

            if (!listener.RegistrationValidation())
            {
                throw new ArgumentException($"Listener has invalid arguments");
            }

            if (!_notificationListenerCollection.TryAdd(listener, out var listenerHandle))
            {
                return listenerHandle;
            }

            _changeMonitor.HandleChangeNotificationRegistration(objectType, ChangeNotificationActionType.Register);

            _log.Debug(
                () => string.IsNullOrEmpty(listener.RegistrationDoneMessage)
                    ? $"Registration done for type {listener.TypeName} with handle {listener.Handle}".AsInvariant()
                    : listener.RegistrationDoneMessage);

            TraceLogRegistration(listener, "Registering");

            return listener.Handle;
        }

        public bool Unregister(Guid handle)
        {
            // The lookup is by handle with the base listener interface, so any listener kind can
            // be unregistered.
            var listener = this.GetListener<IChangeNotificationListener>(handle);
            if (listener == null)
            {
                return false;
            }

            TraceLogRegistration(listener, "Unregistering");

            // The entity type is read before Remove, while the collection still knows the handle,
            // so the monitor is told which type lost a listener.
            var entityType = _notificationListenerCollection.GetListenerEntityType(handle);
            _changeMonitor.HandleChangeNotificationRegistration(entityType, ChangeNotificationActionType.UnRegister);

            _notificationListenerCollection.Remove(handle);

            return true;
        }

        public IChangeNotificationListener GetListener<TListener>(Guid handle) where TListener : IChangeNotificationListener
        {
            return _notificationListenerCollection.GetListener<TListener>(handle);
        }

        public List<ICallbackChangeNotificationListener> GetListeners(Guid clientId)
        {
            return _notificationListenerCollection.GetListeners(clientId);
        }

        public List<TListener> GetListeners<TListener>() where TListener : IChangeNotificationListener
        {
            return _notificationListenerCollection.GetListeners<TListener>();
        }

        /// <summary>
        /// A blank filter passes; otherwise IsMatch&lt;T&gt; is closed over the entity type once,
        /// cached, and invoked to check that at least one entity matches the filter.
        /// </summary>
        private bool ConditionFulfilled(string conditionFilter, Type entityType)
        {
            if (string.IsNullOrWhiteSpace(conditionFilter))
            {
                return true;
            }
            var method = _isMatchMethodCache.GetOrAdd(entityType, key => _isMatchMethod.MakeGenericMethod(key));
            return (bool)method.Invoke(this, new object[] { conditionFilter });
        }
        private bool IsMatch<T>(string conditionFilter) where T : class, IRepositoryObject, IValidatable<T>
        {
            // Builds a lambda from the filter text with lower-case comparison and only asks the
            // repository whether any entity matches.
            return _workScope.WorkDisabled<Lazy<IModelRepository<T>>, Lazy<IExpressionBuilder>, bool>((repo, expressionBuilder) =>
            {
                var filterContent = expressionBuilder.Value.FromFilter<T>(conditionFilter, CaseComparator.Lower);
                var expression = (Expression<Func<T, bool>>)ExpressionBuilder.ToLambda<T>(filterContent);
                return repo.Value.GetAll(expression).Any();
            });
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposing the DelayedTrigger would disable the Trigger Action")]
        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            _log.Debug(() => string.Format(CultureInfo.InvariantCulture, "Observed change: {0} {1}.ID={2}", e.ChangeInfo.ChangeType,
                e.ChangeInfo.EntityType.Name,
                e.ChangeInfo.EntityID));

            // Upper-cased invariantly; OnTrigger uses this same string both to drain the queue and
            // to look up listeners.
            var typeName = e.ChangeInfo.EntityType.Name.ToUpperInvariant();

            var createTrigger = false;

            // The lock makes the get-or-create and the Add one step with OnTrigger's
            // read-and-remove; without it a change could be added to a list OnTrigger has already
            // taken, and that change would never be delivered.
            lock (_pendingNotificationsLock)
            {
                // Always add, but create list if it didn't exist
                _pendingNotifications.GetOrAdd(typeName, key =>
                {
                    // Set only when this call created the list, which decides that this call
                    // starts the trigger.
                    createTrigger = true;
                    return new List<ChangeInfo>();
                }).Add(e.ChangeInfo);
            }

            // Only create a trigger for changed type if one didn't exist
            if (!createTrigger)
            {
                return;
            }

            // Declared before the assignment so the action can refer to the trigger and dispose it
            // after running once.
            IExplicitTrigger trigger = null;
            // Changes of the same type arriving within the 50 ms delay join the same list and go
            // out in one batch.
            trigger = _triggerProvider.Invoke(TimeSpan.FromMilliseconds(50), () =>
            {
                try
                {
                    // The cached delegate closes OnTrigger over the entity type and invokes it by
                    // reflection; any exception, including one wrapped by the reflective call, is
                    // logged rather than thrown from the trigger.
                    var method = _onTriggerMethodCache.GetOrAdd(
                        e.ChangeInfo.EntityType,
                        entityType => (changeNotifier, parameters) => { _onTriggerMethod.MakeGenericMethod(entityType).Invoke(changeNotifier, parameters); });

                    method(this, new object[] { typeName });
                }
                catch (Exception exception)
                {
                    _log.Error("Change Monitor Error", exception);
                }

                (trigger as IDisposable)?.Dispose();
            });
            trigger.Trig();
        }

        private void OnTrigger<T>(string typeName) where T : class, IValidatable<T>, IRepositoryObject
        {
            _workScope.WorkDisabled<Lazy<IModelRepository<T>>>(repo =>
            {
                List<ChangeInfo> changeInfo;
                lock (_pendingNotificationsLock)
                {
                    // Make atomic read+remove
                    changeInfo = _pendingNotifications.TryRemove(typeName, out changeInfo) ? changeInfo : new List<ChangeInfo>();
                }

                // The list can already be empty if an earlier trigger for the same name drained
                // it.
                if (!changeInfo.Any())
                {
                    return;
                }

                // A ToArray here takes a lock (the current read lock of the dictionary) and
                //  then copies the dictionary into a fresh array. After this the enumeration
                //  of the array is done with no need for a lock, since items are added
                //  exceedingly rarely; only when a new client connects or is revived.
                var listeners = _notificationListenerCollection.GetListeners(typeName).ToArray();
                // With no listeners for the type, the drained batch is discarded.
                if (listeners.Length == 0)
                {
                    return;
                }

                foreach (var changeNotificationListener in listeners)
                {
                    try
                    {
                        // Each listener gets its own subset of the same batch, narrowed by id,
                        // related app id, change type and property name, then materialized before
                        // the filter-expression step, which takes the work scope.
                        var filteredChangeInfo = changeInfo
                            .FilterById(changeNotificationListener)
                            .FilterByRelatedAppId(changeNotificationListener)
                            .FilterByChangeType(changeNotificationListener)
                            .FilterByPropertyName(changeNotificationListener)
                            .ToArray()
                            .FilterByFilter<T>(changeNotificationListener, _workScope);

                        if (filteredChangeInfo.Any())
                        {
                            var translatedChangeInfo = TranslateChangeInfo(filteredChangeInfo);
                            TraceLogNotification(changeNotificationListener, translatedChangeInfo);
                            // A failure for one listener is swallowed so the remaining listeners
                            // are still notified.
                            changeNotificationListener.OnChangeNotification(translatedChangeInfo);
                        }
                    }
                    catch
                    {
                        // Can't do much here
                    }
                }
            });
        }

        /// <summary>
        /// A change that fails to translate is logged and dropped, and the rest of the batch is
        /// still returned.
        /// </summary>
        private static List<ExternalChangeInfo> TranslateChangeInfo(IEnumerable<ChangeInfo> changeInfos)
        {
            var externalChangeInfos = new List<ExternalChangeInfo>();
            foreach (var changeInfo in changeInfos)
            {
                try
                {
                    externalChangeInfos.Add(TranslateChangeInfo(changeInfo));
                }
                catch (Exception exception)
                {
                    _staticLog.Error($"Failed to translate change info; TypeName:{changeInfo.TypeName}, ChangeType:{changeInfo.ChangeType}, EntityID:{changeInfo.EntityID}".AsInvariant(), exception);
                }
            }
            return externalChangeInfos;
        }

        /// <summary>
        /// Engine id and type are read only for AppObject changes and become empty strings
        /// otherwise; changed property names are copied only for updates, so a create or delete
        /// reports an empty array.
        /// </summary>
        private static ExternalChangeInfo TranslateChangeInfo(ChangeInfo changeinfo)
        {
            var engineObjectId = changeinfo.EntityType == typeof(AppObject) ?
                changeinfo.GetEntityPropertyValue<string>(ChangeInfo.PropertyNames.AppObject_EngineObjectId) : null;

            var engineObjectType = changeinfo.EntityType == typeof(AppObject) ?
              changeinfo.GetEntityPropertyValue<string>(ChangeInfo.PropertyNames.AppObject_EngineObjectType) : null;

            return new ExternalChangeInfo
            {
                ChangeID = changeinfo.ChangeID,
                ChangeType = changeinfo.ChangeType,
                ObjectType = changeinfo.EntityType.Name,
                ObjectID = changeinfo.EntityID,
                ChangedProperties = changeinfo.ChangeType == Domain.Model.ChangeType.Update ? changeinfo.ChangedProperties.ToArray() : new string[0],
                EngineID = engineObjectId ?? string.Empty,
                EngineType = engineObjectType ?? string.Empty,
                CreatedDate = changeinfo.EntityCreatedDate,
                ModifiedDate = changeinfo.EntityModifiedDate,
                OriginatorNodeID = changeinfo.OriginatorNodeID,
                OriginatorHostName = changeinfo.OriginatorHostName,
                OriginatorContextID = changeinfo.OriginatorContextID
            };
        }

        /// <summary>
        /// Listener serialization happens only when ModelChanges trace logging is active.
        /// </summary>
        private void TraceLogRegistration(IChangeNotificationListener listener, string action)
        {
            if (!_traceLogger.IsActive(TraceLogFacility.ModelChanges))
            {
                return;
            }

            GetListenerInfo(listener, out var listenerType, out var serializedListener);

            _traceLogger.Info(_log, TraceLogFacility.ModelChanges, $"{action} {listenerType} subscriber {serializedListener}".AsInvariant());
        }

        /// <summary>
        /// Like TraceLogRegistration, returns before serializing the listener and the whole batch
        /// unless ModelChanges tracing is active.
        /// </summary>
        private void TraceLogNotification(IChangeNotificationListener listener, List<ExternalChangeInfo> externalChangeInfos)
        {
            if (!_traceLogger.IsActive(TraceLogFacility.ModelChanges))
            {
                return;
            }

            GetListenerInfo(listener, out var listenerType, out var serializedListener);
            var entities = Serialize(externalChangeInfos);

            _traceLogger.Info(_log, TraceLogFacility.ModelChanges, $"Notifying {listenerType} subscriber {serializedListener} about changes: {entities}".AsInvariant());
        }

        private static void GetListenerInfo(IChangeNotificationListener listener, out string listenerType, out string serializedListener)
        {
            // Maps the known listener classes to a label for the trace line; any other class is
            // reported as "unknown".
            listenerType = listener is RestChangeNotificationListener ? "REST" :
                    listener is WebSocketChangeNotificationListener ? "WebSocket" :
                    listener is MqChangeNotificationListener ? "MQ" :
                    "unknown";

            serializedListener = Serialize(listener);
        }

        private static string Serialize<T>(T obj)
        {
            // Enums are written as their names through the shared StringEnumConverter settings.
            return ContentTypeSerializers.JSON.Serialize(obj, _serializerSettings);
        }
    }
}
