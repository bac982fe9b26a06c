/*
 * Reports facts about the running node and serves its OpenAPI documents, adjusted for the current
 * request. GetOpenApiSpec checks the interface name, loads the JSON spec and then edits it in
 * place. It rebuilds host from the call context's forwarded host and port, falling back to the
 * local host name and the interface's configured port. It sets schemes from the forwarded
 * protocol, or removes schemes when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Database.Information;
using GarvovexCommunication = Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using CommonConfiguration = Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Security.Privileges;
using Repository.Core.OpenApi;
using Newtonsoft.Json.Linq;

namespace Repository.Core.Resource
{
    internal class AboutResource : IAboutResource
    {
        private const string OPENAPI_HOST_PROPERTY = "host";
        private const string OPENAPI_BASEPATH_PROPERTY = "basePath";
        private const string OPENAPI_SCHEMES_PROPERTY = "schemes";

        private readonly INodeConfig _nodeConfig;
        private readonly ISystemPrivileges _systemPrivileges;
        private readonly ISystemInformation _systemInformation;
        private readonly IRepositoryDatabaseInformation _databaseInformation;
        private readonly IOpenApiInfo _openApiInfo;
        private readonly ICallContext _callContext;

        public AboutResource(
            INodeConfig nodeConfig,
            ISystemPrivileges systemPrivileges,
            ISystemInformation systemInformation,
            IRepositoryDatabaseInformation databaseInformation,
            IOpenApiInfo openApiInfo,
            ICallContext callContext)
        {
            _nodeConfig = nodeConfig;
            _systemPrivileges = systemPrivileges;
            _systemInformation = systemInformation;
            _databaseInformation = databaseInformation;
            _openApiInfo = openApiInfo;
            _callContext = callContext;
        }

        public Domain.Model.About GetAbout()
        {
            // RequiresBootstrap is true exactly when IsAdministrator() returns false,
            // SharedPersistence is always true, and BuildDate is rendered with the fixed pattern
            // given here.
            return new Domain.Model.About
            {
                NodeType = _systemInformation.LocalNode.IsCentral ? Domain.Model.NodeTypeEnum.Central : Domain.Model.NodeTypeEnum.Rim,
                DatabaseProvider = _databaseInformation.DatabaseProvider,
                BuildVersion = global::System.Reflection.Assembly.GetExecutingAssembly().GetBuildVersion(),
                BuildDate = global::System.Reflection.Assembly.GetExecutingAssembly().GetBuildDate("M/d/yyyy HH:mm:ss tt"),
                SharedPersistence = true,
                RequiresBootstrap = !_systemPrivileges.IsAdministrator(),
                SingleNodeOnly = _nodeConfig.SingleNodeOnly
            };
        }

        public List<string> GetInterfaces()
        {
            return _openApiInfo.GetInterfaces().ToList();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public object GetOpenApiSpec(string name)
        {
            // Enum parsing ignores case and serves only to reject unknown names with 404 and to
            // choose the port; the spec itself is fetched by the raw name string.
            if (!Enum.TryParse(name, true, out OpenApiInfo.InterfaceName interfaceName))
            {
                throw BackendException.NotFound();
            }

            var openApi = _openApiInfo.GetOpenApi(name);
            // A name that parses but has no loaded spec is reported as 500 rather than 404.
            if (openApi == null)
            {
                throw BackendException.InternalServerError();
            }

            // Both steps change the JObject returned by GetOpenApi directly, and that same object
            // is returned.
            SetHostProperty(openApi, interfaceName);
            SetSchemeProperty(openApi);
            return openApi;
        }

        private void SetHostProperty(JObject openApi, OpenApiInfo.InterfaceName interfaceName)
        {
            // For example, host "app01" with the Main interface gives "app01:" followed by the
            // configured Main port; an interface with no case in GetPort and no forwarded port
            // gives "app01:-1".
            var host = Format.AsInvariant($"{GetHost()}:{GetPort(interfaceName)}");
            // Passing the basePath token places host directly ahead of basePath; a spec without
            // basePath gets host through the indexer instead.
            SetProperty(openApi, OPENAPI_HOST_PROPERTY, host, openApi[OPENAPI_BASEPATH_PROPERTY]);
        }

        private string GetHost()
        {
            // A forwarded host from the request takes precedence over the machine's own host name.
            return _callContext.HttpRequest.TryGetForwardedHost(out var host)
                ? host
                : _systemInformation.HostName;
        }

        private int GetPort(OpenApiInfo.InterfaceName interfaceName)
        {
            // A forwarded port wins; otherwise each interface maps to the port of its own REST
            // configuration, and -1 covers any interface not listed.
            return _callContext.HttpRequest.TryGetForwardedPort(out var port)
                ? port
                : interfaceName switch
                {
                    OpenApiInfo.InterfaceName.Main => RestApiConfigurator.Main.Port,
                    OpenApiInfo.InterfaceName.Configuration => RestApiConfigurator.Configuration.Port,
                    OpenApiInfo.InterfaceName.Ping => RestApiConfigurator.Ping.Port,
                    OpenApiInfo.InterfaceName.Setup => RestApiConfigurator.Setup.Port,
                    OpenApiInfo.InterfaceName.Status => RestApiConfigurator.Status.Port,
                    _ => -1
                };
        }

        private void SetSchemeProperty(JObject openApi)
        {
            // Without a forwarded protocol, the schemes property (matched by name ignoring case)
            // is deleted; with one, it becomes a single-element array.
            if (!_callContext.HttpRequest.TryGetForwardedProtocol(out var protocol))
            {
                openApi.Property(OPENAPI_SCHEMES_PROPERTY, StringComparison.OrdinalIgnoreCase)?.Remove();
                return;
            }

            SetProperty(openApi, OPENAPI_SCHEMES_PROPERTY, new JArray(protocol));
        }

        private void SetProperty(JObject openApi, string name, JToken value, JToken addBefore = null)
        {
            if (addBefore != null)
            {
                // addBefore is a property value, so its Parent is the enclosing JProperty, and the
                // new property is inserted as the sibling immediately before it.
                addBefore.Parent.AddBeforeSelf(new JProperty(name, value));
                return;
            }

            // The indexer replaces an existing property of this name or appends a new one at the
            // end of the object.
            openApi[name] = value;
        }
    }
}
