/*
 * Posts repository-wide events, such as a database reconnect, to the local scheduler, engine,
 * printing and proxy services. REST clients are created lazily on Send and cached per service
 * type. When the change monitor reports a change to a service entity, the matching clients are
 * dropped, and the next Send rebuilds them from current settings. Cache changes and sends share
 * one reentrant lock, so the nested lock taken while adding a client inside Send does not block.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using System.Collections.Concurrent;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;

   using Garvovex.Sense.Common.Communication;
   using Garvovex.Sense.Common.Communication.REST.Client;
   using Garvovex.Sense.Communication.Communication;
   using Garvovex.Sense.Logging;

   using global::Repository.Domain;
   using global::Repository.Domain.Model;

   public class SystemNotificationSender : Loggable, ISystemNotificationSender, IDisposable
   {
      private readonly IBaseRESTClientFactory _restClientFactory;
      private readonly ISystemInformation _systemInformation;
      private readonly IChangeMonitor _changeMonitor;
      /// <summary>
      /// Holds at most one client per service type. A service whose client could not be built has
      /// no entry and is tried again on the next Send.
      /// </summary>
      private readonly ConcurrentDictionary<ServiceType, IBaseRESTClient> _serviceRestClients;
      private readonly ServiceType[] _notifiedServices;
      private readonly object _lockObject;

      private const string DEFAULT_SCHEDULER_NOTIFICATION = "notifier/notified";
      private const string DEFAULT_PROXY_NOTIFICATION = "notified";
      private const string DEFAULT_PRINTING_NOTIFICATION = "notified";

      public SystemNotificationSender(IBaseRESTClientFactory restClientFactory, ISystemInformation systemInformation, IChangeMonitor changeMonitor)
      {
         _restClientFactory = restClientFactory;
         _systemInformation = systemInformation;
         _changeMonitor = changeMonitor;
         _serviceRestClients = new ConcurrentDictionary<ServiceType, IBaseRESTClient>();
         _notifiedServices = new[] { ServiceType.EngineAPI, ServiceType.SchedulerAPI, ServiceType.PrintingAPI, ServiceType.ProxyAPI };
         _lockObject = new object();
         // Only these three service entities trigger eviction; the handler compares the changed
         // entity type to pick which clients to drop.
         _changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(ProxyService), typeof(SchedulerService), typeof(PrintingService) }, OnServicesChanged);
         _changeMonitor.DatabaseReconnect += OnDatabaseReconnect;
      }

      private void OnServicesChanged(object sender, EntityChangedEventArgs e)
      {
         if (e.ChangeInfo.EntityType == typeof(ProxyService))
         {
            lock (_lockObject)
            {
               _serviceRestClients.TryRemove(ServiceType.ProxyAPI, out var proxyClient);
            }
         }
         if (e.ChangeInfo.EntityType == typeof(SchedulerService))
         {
            lock (_lockObject)
            {
               _serviceRestClients.TryRemove(ServiceType.SchedulerAPI, out var schedulerClient);
               // The engine client is dropped along with the scheduler client because both are
               // built from the local scheduler service settings.
               _serviceRestClients.TryRemove(ServiceType.EngineAPI, out var engineClient);
            }
         }
         if (e.ChangeInfo.EntityType == typeof(PrintingService))
         {
            lock (_lockObject)
            {
               _serviceRestClients.TryRemove(ServiceType.PrintingAPI, out var printingClient);
            }
         }
      }

      private void OnDatabaseReconnect(object sender, EventArgs e)
      {
         // A reconnect reported by the change monitor is forwarded as DatabaseReconnected to every
         // service that has a client.
         Send(SystemNotificationType.DatabaseReconnected);
      }

      public void Send(SystemNotificationType systemNotificationType)
      {
         lock (_lockObject)
         {
            VerifyAndUpdateRestClients();

            foreach (var serviceRestClient in _serviceRestClients)
            {
               // The notification path is already part of the URI each client was created from, so
               // the post uses an empty path. A new payload list is built for each service, and
               // only successes are logged.
               serviceRestClient.Value.PostAsync(string.Empty,
                  CreateDefaultPayload(systemNotificationType),
                  succcess =>
                  {
                     Log.Info(string.Format(CultureInfo.InvariantCulture, "Sent {0} to service type {1}", systemNotificationType, serviceRestClient.Key));
                  },
                  excpetion =>
                  {
                  });
            }
         }
      }

      private void VerifyAndUpdateRestClients()
      {
         // Only services without a cached client are attempted, so a client is built once and kept
         // until a service change evicts it.
         foreach (var notifiedService in _notifiedServices.Where(x => !_serviceRestClients.Keys.Contains(x)))
         {
            TryAddServiceRestClient(notifiedService);
         }
      }

      private List<ExternalChangeInfo> CreateDefaultPayload(SystemNotificationType systemNotificationType)
      {
         // Only RepositoryStarted and DatabaseReconnected have payloads, and any other value
         // throws. Because this runs per client inside Send, it throws only when at least one
         // client exists.
         switch (systemNotificationType)
         {
            case SystemNotificationType.RepositoryStarted:
               return new List<ExternalChangeInfo>
               {
                  new ExternalChangeInfo { ObjectType = "REPOSITORY_STARTED" }
               };
            case SystemNotificationType.DatabaseReconnected:
               return new List<ExternalChangeInfo>
               {
                  new ExternalChangeInfo { ObjectType = "DATABASE_RECONNECTED" }
               };
            default:
               throw new ArgumentOutOfRangeException(nameof(systemNotificationType), systemNotificationType, null);
         }
      }

      private void TryAddServiceRestClient(ServiceType serviceType)
      {
         var restClient = CreateBaseRestClient(serviceType);
         if (restClient != null)
         {
            lock (_lockObject)
            {
               // TryAdd keeps any client already present for the type.
               _serviceRestClients.TryAdd(serviceType, restClient);
            }
         }
      }

      private IBaseRESTClient CreateBaseRestClient(ServiceType serviceType)
      {
         // Without a host name no URL can be built. Returning null leaves the service uncached, so
         // it is retried on a later Send.
         if (_systemInformation.HostName == null)
         {
            Log.Error(string.Format(CultureInfo.InvariantCulture, "Hostname was null when trying to create rest client for {0}", serviceType));
            return null;
         }

         UriBuilder uriBuilder;
         switch (serviceType)
         {
            case ServiceType.EngineAPI:
            case ServiceType.SchedulerAPI:
               if (_systemInformation.LocalSchedulerService?.Settings == null)
               {
                  Log.Error(string.Format(CultureInfo.InvariantCulture, "Invalid settings for {0} when creating rest client", serviceType));
                  return null;
               }

               // HYBRID and SCHEDULER must use the right notification service
               if (_systemInformation.LocalSchedulerService.Settings.SchedulerServiceType != SchedulerServiceTypeEnum.HybridInSsl)
               {
                  // Outside HybridInSsl, Engine gets only an EngineAPI client and Scheduler only a
                  // SchedulerAPI client, while HybridInSsl gets both. For example, with type
                  // Engine the SchedulerAPI request returns null here.
                  if (serviceType == ServiceType.EngineAPI && _systemInformation.LocalSchedulerService.Settings.SchedulerServiceType != SchedulerServiceTypeEnum.Engine)
                  {
                     return null;
                  }

                  if (serviceType == ServiceType.SchedulerAPI && _systemInformation.LocalSchedulerService.Settings.SchedulerServiceType != SchedulerServiceTypeEnum.Scheduler)
                  {
                     return null;
                  }
               }

               // Engine and scheduler clients both use the default service URL with the notifier
               // path appended.
               uriBuilder = new UriBuilder(URLGenerator.GetDefaultServiceURL(serviceType, _systemInformation.HostName));
               uriBuilder.Path = uriBuilder.Path + DEFAULT_SCHEDULER_NOTIFICATION;
               break;
            case ServiceType.PrintingAPI:
               if (_systemInformation.LocalPrintingService?.Settings == null)
               {
                  Log.Error(string.Format(CultureInfo.InvariantCulture, "Invalid settings for {0} when creating rest client", serviceType));
                  return null;
               }

               // Printing uses a fixed port rather than a value from its settings, which are only
               // checked for presence.
               uriBuilder = new UriBuilder(URLGenerator.GetServiceURL(serviceType, _systemInformation.HostName, 4899));
               uriBuilder.Path = uriBuilder.Path + DEFAULT_PRINTING_NOTIFICATION;
               break;
            case ServiceType.ProxyAPI:
               if (_systemInformation.LocalProxyService?.Settings == null)
               {
                  Log.Error(string.Format(CultureInfo.InvariantCulture, "Invalid settings for {0} when creating rest client", serviceType));
                  return null;
               }

               // The proxy port comes from the proxy service's RestListenPort setting.
               uriBuilder = new UriBuilder(URLGenerator.GetServiceURL(serviceType, _systemInformation.HostName, _systemInformation.LocalProxyService.Settings.RestListenPort));
               uriBuilder.Path = uriBuilder.Path + DEFAULT_PROXY_NOTIFICATION;
               break;
            default:
               throw new ArgumentOutOfRangeException(nameof(serviceType), serviceType, null);
         }

         return _restClientFactory.Create(uriBuilder.Uri);
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
         // Only a managed event subscription is undone, so a finalizer call has nothing to do.
         if (!disposing)
         {
            return;
         }

         // Detaching the reconnect handler stops the change monitor from calling Send on this
         // instance after disposal.
         _changeMonitor.DatabaseReconnect -= OnDatabaseReconnect;
      }
   }
}
