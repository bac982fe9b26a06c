/*
 * Manages two kinds of change subscription. Callback subscriptions are built by the listener
 * factory from a URI and type name and are held only by the change notifier. MQ subscriptions are
 * first persisted through the MQ registration repository and then registered with the notifier as
 * listeners. The remove methods for each kind reject handles of the other kind, so each
 * subscription must be removed through its own method. The changes-since queries turn a
 * comma-separated list of type names into model interface types and hand them, with the repository
 * factory, to the changes-since support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Notification;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class NotificationResource : INotificationResource
    {
        private readonly IChangeNotifier _changeNotifier;
        private readonly IChangeNotificationListenerFactory _listenerFactory;
        private readonly IChangesSinceSupport _changesSinceSupport;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IModelRepository<MqChangeNotificationRegistration> _mqRegistrationRepository;

        private readonly IQSLog _log;

        public NotificationResource(
            IQSLogManager logManager,
            IChangeNotifier changeNotifier,
            IChangeNotificationListenerFactory listenerFactory,
            IChangesSinceSupport changesSinceSupport,
            IRepositoryFactoryFacade repositoryFactory,
            IModelRepository<MqChangeNotificationRegistration> mqRegistrationRepository)
        {
            _changeNotifier = changeNotifier;
            _listenerFactory = listenerFactory;
            _changesSinceSupport = changesSinceSupport;
            _repositoryFactory = repositoryFactory;
            _mqRegistrationRepository = mqRegistrationRepository;

            _log = logManager.GetLogger(Facility.HttpCallback, GetType());
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public Guid AddChangeSubscription(
            [NotNull] string uri,
            [NotNull] string typename,
            Guid id = default(Guid),
            string filter = null,
            string condition = null,
            ChangeType changeType = default(ChangeType),
            string propertyName = "")
        {
            // Forwards with clientid left at Guid.Empty, which GetChangeSubscriptions refuses to
            // query by.
            return AddChangeSubscriptionExtended(uri, typename, id, filter, condition, changeType, propertyName);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public Guid AddChangeSubscriptionExtended(
            [NotNull] string uri,
            [NotNull] string typename,
            Guid id = default(Guid),
            string filter = null,
            string condition = null,
            ChangeType changeType = default(ChangeType),
            string propertyName = "",
            Guid clientid = default(Guid))
        {
            // The condition is not part of the listener; it is given to the notifier at
            // registration. The returned handle is the id later used to get or remove the
            // subscription.
            var listener = _listenerFactory.CreateRestListener(typename, id, uri, changeType, filter, propertyName, clientid);
            return _changeNotifier.Register(listener, condition);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public void RemoveChangeSubscription(Guid handle)
        {
            // A handle that belongs to an MQ listener is refused with a bad request. This means a
            // removal made here never leaves an MQ registration behind in the repository.
            var mqListener = _changeNotifier.GetListener<IMqChangeNotificationListener>(handle);
            if (mqListener != null)
            {
                throw BackendException.BadRequest(() => QRS.repository_core_resource_notificationresource_invalid_handle, null);
            }
            _changeNotifier.Unregister(handle);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public ChangeNotificationRegistration GetChangeSubscription(Guid handle)
        {
            // A null from GetListener passes through the cast and then becomes a not-found error.
            // A listener that is not a ChangeNotificationRegistration would make the cast throw an
            // InvalidCastException.
            var result = (ChangeNotificationRegistration)_changeNotifier.GetListener<ICallbackChangeNotificationListener>(handle);
            if (result == null)
            {
                throw BackendException.NotFound(() => QRS.repository_core_resource_notificationresource_invalid_handle, null);
            }
            
            return result;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<ChangeNotificationRegistration> GetChangeSubscriptions(Guid clientid)
        {
            // Guid.Empty, the default clientid of AddChangeSubscriptionExtended, is refused with a
            // bad request before the notifier is asked.
            if (clientid == Guid.Empty)
            {
                throw BackendException.BadRequest(() => QRS.repository_core_resource_notificationresource_invalid_client_id, null);
            }

            return _changeNotifier.GetListeners(clientid).Cast<ChangeNotificationRegistration>().ToList();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<ChangesSinceOutput> GetChangesSince(DateTime since, string types)
        {
            // Each comma-separated name is looked up on its own, without trimming, and a name
            // whose lookup throws or yields null is dropped. For example, 'A,B' where only A is a
            // known model gives one type.
            Type[] modelTypes = types.Split(',')
                .Select(typeName =>
                {
                    try
                    {
                        return ModelRegistry.GetModelInterfaceType(typeName);
                    }
                    catch
                    {
                        return null;
                    }
                })
                .Where(type => type != null)
                .ToArray();

            // Passes true and a null filter map, while GetChangesSinceFull passes false together
            // with its per-type filters.
            return _changesSinceSupport.FindChangesSince(_repositoryFactory, since, modelTypes, true, null).ToList();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<ChangesSinceOutput> GetChangesSinceFull(DateTime since, string types)
        {
            Dictionary<Type, string> filterDictionary = new Dictionary<Type, string>();

            Type[] modelTypes = types.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
                .Select(typeName =>
                {
                    try
                    {
                        // For 'A|x', parts[0] is 'A' and parts[1] is 'x'. With 'A|' or plain 'A'
                        // only one part exists, so no filter is stored, and any text after a
                        // second '|' is ignored.
                        var parts = typeName.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
                        var type = ModelRegistry.GetModelInterfaceType(parts[0]);
                        if (parts.Length > 1 && type != null && !string.IsNullOrEmpty(parts[1]))
                        {
                            // Dictionary.Add throws on a second filter for the same type. The
                            // catch below then logs that entry at debug level and drops it, while
                            // the earlier type and its filter stay.
                            filterDictionary.Add(type, parts[1]);
                        }
                        return type;
                    }
                    catch (Exception e)
                    {
                        _log.Debug($"Could not convert {typeName} to type", e);
                        return null;
                    }
                })
                .Where(type => type != null)
                .ToArray();

            return _changesSinceSupport.FindChangesSince(_repositoryFactory, since, modelTypes, false, filterDictionary).ToList();
        }

        public Guid AddMqChangeSubscription([NotNull] MqChangeNotificationRegistration registration)
        {
            // An existing registration that the equality comparer counts as equal is reused: its
            // id is returned and no second listener is registered.
            var existingRegistration =
                _mqRegistrationRepository
                    .GetAll(MqChangeNotificationListener.EqualityComparer.GetEqualsExpression(registration))
                    .FirstOrDefault();
            if (existingRegistration != null)
            {
                return existingRegistration.ID;
            }

            try
            {
                // Identify runs before Add, and the persisted object that Add returns replaces the
                // argument for everything that follows.
                registration.Identify();
                registration = _mqRegistrationRepository.Add(registration);
            }
            catch (Exception ex) when (ex.IsNot<ValidationFailedException>())
            {
                // Validation failures are excluded by the exception filter, so they propagate
                // without being logged here. Any other failure is logged with the service, topic
                // and entity type and then rethrown, so no listener is created.
                _log.Error($"Failed to persist MQ change notification registration for service '{registration.ServiceName}', topic '{registration.Topic}' and entity type {registration.EntityTypeName}", ex);
                throw;
            }

            // The listener is created only after persistence has succeeded, from the stored
            // registration, and the id the notifier returns is what the caller receives.
            var listener = _listenerFactory.CreateMqListener(registration);
            var result = _changeNotifier.Register(listener);
            _log.Info($"MQ change notification subscription added for service '{registration.ServiceName}', topic '{registration.Topic}' and entity type {registration.EntityTypeName} with id {result}");
            
            return result;
        }

        public bool TouchMqChangeSubscription(Guid id)
        {
            // An unknown id gives false rather than an error.
            var registration = _mqRegistrationRepository.GetOrDefault(id);
            if (registration == null)
            {
                return false;
            }

            try
            {
                // The registration is saved back unchanged.
                _mqRegistrationRepository.Update(registration);
            }
            catch (ConflictException)
            {
                // don't log, this is an internal transaction conflict, ignore
            }
            catch (Exception ex)
            {
                _log.Warn($"Failed to touch MQ change notification registration with id {id}", ex);
                return false;
            }

            // This is reached both on success and after a conflict, so both cases return true.
            _log.Debug($"MQ change notification subscription with id {id} touched for service '{registration.ServiceName}', topic '{registration.Topic}' and entity type {registration.EntityTypeName}");
            return true;
        }

        public void RemoveMqChangeSubscription(Guid id)
        {
            // Mirrors RemoveChangeSubscription: a callback handle is refused, so only MQ ids or
            // unknown ids get further.
            var cbListener = _changeNotifier.GetListener<ICallbackChangeNotificationListener>(id);
            if (cbListener != null)
            {
                throw BackendException.BadRequest(() => QRS.repository_core_resource_notificationresource_invalid_handle, null);
            }

            var deleted = false;
            try
            {
                _mqRegistrationRepository.Delete(id);
                deleted = true;
            }
            catch (EntityNotFoundException)
            {
                // A missing stored registration becomes a not-found error, but the finally block
                // still runs before that error propagates.
                throw BackendException.NotFound(() => QRS.repository_core_resource_notificationresource_invalid_handle, null);
            }
            finally
            {
                // always remove the listener in the process as well
                if (deleted | _changeNotifier.Unregister(id))
                {
                    // The single '|' evaluates Unregister even when deleted is already true; with
                    // '||' a successful delete would skip unregistering and leave the listener
                    // registered. The message is logged if either step removed something.
                    _log.Info($"MQ change notification subscription with id {id} removed");
                }
            }
        }

        public MqChangeNotificationRegistration GetMqChangeSubscription(Guid id)
        {
            // Reads straight from the repository, so a stored registration is found whether or not
            // the notifier holds a listener for it.
            var registration = _mqRegistrationRepository.GetOrDefault(id);
            if (registration == null)
            {
                throw BackendException.NotFound(() => QRS.repository_core_resource_notificationresource_invalid_handle, null);
            }

            return registration;
        }

        public List<MqChangeNotificationRegistration> GetMqChangeSubscriptionsForService(string serviceName)
        {
            // Registrations the comparer treats as equal are collapsed, and the first one returned
            // is kept for each; the entity type query below does the same.
            return
                _mqRegistrationRepository
                    .GetAll(x => x.ServiceName == serviceName)
                    .Distinct(MqChangeNotificationListener.EqualityComparer.Instance)
                    .ToList();
        }

        public List<MqChangeNotificationRegistration> GetMqChangeSubscriptionsForEntityType(string entityTypeName)
        {
            return
                _mqRegistrationRepository
                    .GetAll(x => x.EntityTypeName == entityTypeName)
                    .Distinct(MqChangeNotificationListener.EqualityComparer.Instance)
                    .ToList();
        }
    }
}
