/*
 * Creates engine SDK connections to the local engine, either on behalf of a user context or as a
 * service. Both public methods first clear the entity cache of the given lifetime scope, when
 * there is one. They then build a location from the local engine service's host name and first
 * listener port, and wrap it in an EngineSDK with a random session. A user context adds request
 * headers and opens a direct connection as its current user. Without a context, or when the
 * context has no current user, the location is set up as a service connection.
 */
using System;
using System.Linq;
using Autofac;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Garvovex.Sense.JsonRpc;
using Repository.Core.Repository.Common;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Engine
{
    public class EngineSDKFactory : IEngineSDKFactory
    {
        private readonly ISystemInformation _systemInformation;

        public EngineSDKFactory(
            ISystemInformation systemInformation, 
            IWebSocketFactory webSocketFactory)
        {
            _systemInformation = systemInformation;
            // RpcConnection.WebSocketFactory is static, so every instance constructed overwrites
            // the factory used by all RPC connections; the last one built wins.
            RpcConnection.WebSocketFactory = webSocketFactory;
        }

        public IEngineSDK CreateAsUser(IUserContext userContext)
        {
            // userContext must not be null here; only its LifetimeScope may be null, which skips
            // the cache clear.
            ClearEntityCache(userContext.LifetimeScope);
            return new EngineSDK(CreateLocation(userContext), Session.Random);
        }

        public IEngineSDK CreateAsService(ILifetimeScope lifetimeScope = null)
        {
            ClearEntityCache(lifetimeScope);
            return new EngineSDK(CreateLocation(), Session.Random);
        }

        private static void ClearEntityCache(ILifetimeScope lifetimeScope)
        {
            if (lifetimeScope != null)
            {
                lifetimeScope.Resolve<ILifetimeScopeEntityCache>().ClearCache();
            }
        }

        /// <summary>
        /// Each optional header is added only when its value is present, so an empty capability
        /// list or a blank sequence id sends no header at all.
        /// </summary>
        private ILocation CreateLocation(IUserContext userContext = null)
        {
            ILocation location = Location.FromUri(GetServiceUrl());

            User user = null;
            if (userContext != null)
            {
                location.CustomUserHeaders.Add("X-Garvovex-Security", userContext.Environment().SecurityString());

                if (userContext.TraceValue != null)
                {
                    location.CustomUserHeaders.Add("X-Garvovex-Trace", userContext.TraceValue.ToString());
                }
                if (!string.IsNullOrWhiteSpace(userContext.RequestSequenceId))
                {
                    location.CustomUserHeaders.Add("X-Garvovex-RequestSeqId", userContext.RequestSequenceId);
                }
                if (!string.IsNullOrWhiteSpace(userContext.CommandSignature))
                {
                    location.CustomUserHeaders.Add("X-Garvovex-CommandSignature", userContext.CommandSignature);
                }
                if (userContext.Capabilities != null && userContext.Capabilities.Any())
                {
                    location.CustomUserHeaders.Add("X-Garvovex-Capabilities", Garvovex.Sense.Communication.Communication.HttpConstants.GenerateCapabilitiesHeaderValue(userContext.Capabilities));
                }

                user = userContext.CurrentUser();
            }

            if (user == null)
            {
                // Wait blocks the caller until setup completes, and a failure surfaces as an
                // AggregateException.
                location.AsServiceAsync(GarvovexSenseService.Engine).Wait(); // Used in the case of doing IUserContextFactory.CreateAsService
            }
            else
            {
                // TraceValue is checked for null here as for the trace header; a null TraceValue
                // passes the default proxy value.
                location.AsDirectConnectionAsync(user.UserDirectory, user.UserId, userContext.ProxySession, userContext.TraceValue != null ? userContext.TraceValue.Proxy : default).Wait();
            }

            return location;
        }

        private Uri GetServiceUrl()
        {
            return URLGenerator.GetServiceURL(ServiceType.QIX, _systemInformation.HostName, _systemInformation.LocalEngineService.Settings.ListenerPorts[0]);
        }
    }
}
