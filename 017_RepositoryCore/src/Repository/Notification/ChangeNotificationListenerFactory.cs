/*
 * Builds change-notification listeners for three delivery channels from injected services. The
 * WebSocket and REST paths follow the same steps in the same order. They validate the entity type
 * name and then the property name against the resolved type. Then they derive a filter expression,
 * an entity id and a related app id from the filter string before building the listener. The
 * message-queue path skips all validation and wraps a prepared registration.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using System.Linq.Expressions;

   using Garvovex.Sense.Common.Communication.REST.Client;
   using Garvovex.Sense.Logging;

   using global::Repository.Core.Database;
   using global::Repository.Domain.Model;

   public class ChangeNotificationListenerFactory : IChangeNotificationListenerFactory
   {
      /// <summary>
      /// These dependencies are only held and passed on to listener constructors; this class keeps
      /// no listeners itself.
      /// </summary>
      private readonly IQSLogManager _logManager;
      private readonly INodeConfig _nodeConfig;
      private readonly ISystemInformation _systemInformation;
      private readonly IBaseRESTClientFactory _restClientFactory;
      private readonly IChangeNotificationListenerSupport _changeNotificationListenerSupport;
      private readonly IMqManager _mqManager;

      public ChangeNotificationListenerFactory(
         IQSLogManager logManager,
         INodeConfig nodeConfig,
         ISystemInformation systemInformation,
         IBaseRESTClientFactory restClientFactory,
         IChangeNotificationListenerSupport changeNotificationListenerSupport,
         IMqManager mqManager)
      {
         _logManager = logManager;
         _nodeConfig = nodeConfig;
         _systemInformation = systemInformation;
         _restClientFactory = restClientFactory;
         _changeNotificationListenerSupport = changeNotificationListenerSupport;
         _mqManager = mqManager;
      }

      /// <summary>
      /// The clientId default is Guid.Empty. ChangeType.Undefined and the null filter and property
      /// name reach the listener unchanged when the caller narrows nothing.
      /// </summary>
      public IWebSocketChangeNotificationListener CreateWebSocketListener(
         string typeName,
         Guid id,
         Guid sessionId,
         ChangeType changeType = ChangeType.Undefined,
         string filter = null,
         string propertyName = null,
         Guid clientId = new Guid())
      {
         // ValidateEntityType supplies the resolved entity type through its out parameter. The
         // property check and the three filter helpers all depend on it, so it has to run first.
         _changeNotificationListenerSupport.ValidateEntityType(typeName, out var entityType);
         _changeNotificationListenerSupport.ValidatePropertyName(entityType, propertyName);

         var expression = _changeNotificationListenerSupport.GetFilterExpression(entityType, filter);
         var filterEntityId = _changeNotificationListenerSupport.GetEntityIdFromFilter(filter);
         var relatedAppId = _changeNotificationListenerSupport.GetRelatedAppIdFromFilter(entityType, filter);

         // The filter expression is passed only when neither an entity id nor a related app id was
         // extracted. For example, a filter yielding an entity id gives the listener that id and a
         // null expression.
         return new WebSocketChangeNotificationListener(_logManager, clientId, typeName, id, filter, filterEntityId == Guid.Empty && relatedAppId == Guid.Empty ? expression : null, changeType, propertyName, filterEntityId, relatedAppId, sessionId);
      }

      public IRestChangeNotificationListener CreateRestListener(
         string typeName,
         Guid id,
         string uri,
         ChangeType changeType = ChangeType.Undefined,
         string filter = null,
         string propertyName = null,
         Guid clientId = new Guid())
      {
         _changeNotificationListenerSupport.ValidateEntityType(typeName, out var entityType);
         _changeNotificationListenerSupport.ValidatePropertyName(entityType, propertyName);

         var expression = _changeNotificationListenerSupport.GetFilterExpression(entityType, filter);
         var filterEntityId = _changeNotificationListenerSupport.GetEntityIdFromFilter(filter);
         var relatedAppId = _changeNotificationListenerSupport.GetRelatedAppIdFromFilter(entityType, filter);

         // Same expression selection as the WebSocket case. The REST listener also receives the
         // client factory and the callback uri.
         return new RestChangeNotificationListener(_logManager, _restClientFactory, clientId, typeName, id, filter, filterEntityId == Guid.Empty && relatedAppId == Guid.Empty ? expression : null, changeType, propertyName, filterEntityId, relatedAppId, uri);
      }

      public IMqChangeNotificationListener CreateMqListener(MqChangeNotificationRegistration registration)
      {
         // Message-queue listeners get no type or property validation; the registration is passed
         // through as given.
         return new MqChangeNotificationListener(_nodeConfig, _systemInformation, _mqManager, registration);
      }
   }
}
