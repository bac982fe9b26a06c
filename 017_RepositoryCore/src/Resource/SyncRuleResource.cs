/*
 * Answers which objects and server nodes are linked through the sync rule engine, in both
 * directions. One method goes from a single resource to the server node configurations linked to
 * it, and the other goes from a single server node configuration to the linked objects of a given
 * type. Both reject empty inputs with validation failures, load the models they need, and return
 * only the ids of the engine's results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security.RulesEngine;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class SyncRuleResource : ISyncRuleResource
    {
        private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly ISyncRuleEngine _syncRuleEngine;

        public SyncRuleResource(IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository,
            IDynamicModelRepository dynamicModelRepository,
            ISyncRuleEngine syncRuleEngine)
        {
            _serverNodeConfigurationRepository = serverNodeConfigurationRepository;
            _dynamicModelRepository = dynamicModelRepository;
            _syncRuleEngine = syncRuleEngine;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<Guid> GetLinkedNodes([NotNull] string resourceType, Guid resourceId)
        {
            if (string.IsNullOrEmpty(resourceType))
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_resource_type_not_specified);
            }

            if (resourceId == Guid.Empty)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_syncruleresource_no_resource_id_specified);
            }

            // Every server node configuration is loaded and passed to the engine together with the
            // resource.
            var linkedNodes = _serverNodeConfigurationRepository.GetAll();
            // The resource type name is resolved to its model interface type, and the resource is
            // fetched by that type and its id.
            var resource = _dynamicModelRepository.Get(ModelRegistry.GetModelInterfaceType(resourceType), resourceId);
            return _syncRuleEngine.GetLinkedObjects(linkedNodes, resource).Select(s => s.ID).ToList();
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<Guid> GetLinkedObjects([NotNull] Guid serverNodeConfigurationId, [NotNull] string resourceType)
        {
            if (serverNodeConfigurationId == Guid.Empty)
            {
                throw new ValidationFailedException(() =>
                    QRS.repository_core_resource_syncruleresource_no_server_node_configuration_specified);
            }

            if (string.IsNullOrEmpty(resourceType))
            {
                throw new ValidationFailedException(() =>
                    QRS.repository_core_resource_securityruleauditresource_resource_type_not_specified);
            }

            // The node configuration is fetched before the type name is checked.
            var serverNodeConfiguration = _serverNodeConfigurationRepository.Get(serverNodeConfigurationId);
            // The type is looked up by full name in the assembly that defines IRepositoryObject,
            // with throwOnError false and ignoreCase true. So 'foo' and 'Foo' would both match
            // Repository.Domain.Model.Foo, and an unknown name gives null.
            var resourceClrType = typeof(IRepositoryObject).Assembly.GetType("Repository.Domain.Model." + resourceType, false, true);
            if (resourceClrType == null)
            {
                throw new ValidationFailedException(() =>
                    QRS.repository_core_resource_syncruleresource_resource_type_not_found);
            }
            // Unlike GetLinkedNodes, this passes the engine a CLR type instead of a loaded object.
            return
                _syncRuleEngine.GetLinkedObjects(serverNodeConfiguration, resourceClrType)
                    .Select(s => s.ID)
                    .ToList();
        }
    }
}
