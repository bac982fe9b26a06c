/*
 * Applies one synthetic property change to every server node configuration selected by an id and
 * an optional filter, after checking that the change is acceptable. The filter is built with
 * lower-case comparison and the matching configurations are loaded. The name and hostName
 * properties are read from the synthetic item, and then the repository performs the update with
 * the same id and filter.
 */
using System;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class ServerNodeConfigurationSelectionResource : IServerNodeConfigurationSelectionResource
    {
        private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly IServerNodeConfigurationResourceSupport _serverNodeConfigurationResourceSupport;

        public ServerNodeConfigurationSelectionResource(IExpressionBuilder expressionBuilder,
            IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository,
            IServerNodeConfigurationResourceSupport serverNodeConfigurationResourceSupport)
        {
            _expressionBuilder = expressionBuilder;            
            _serverNodeConfigurationRepository = serverNodeConfigurationRepository;            
            _serverNodeConfigurationResourceSupport = serverNodeConfigurationResourceSupport;            
        }

        public void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null)
        {
            var expressionFilter = _expressionBuilder.FromFilter<ServerNodeConfiguration>(filter,
                CaseComparator.Lower);

            // An empty selection is refused with a validation error instead of quietly updating
            // nothing.
            var serverNodeConfigurationItems = _serverNodeConfigurationRepository.GetAllBySelection(id, expressionFilter).ToList();
            if (serverNodeConfigurationItems.Count == 0)
            {
                throw new ValidationFailedException(() =>
                    QRS.repository_core_repository_common_modelrepository_updateselectionbysynthetic_failed);
            }

            var nameProperty =
                item.Properties.FirstOrDefault(p => p.Name == "name");

            var hostNameProperty =
                item.Properties.FirstOrDefault(p => p.Name == "hostName");

            // The synthetic item must carry both a name and a hostName property, even when only
            // one of them is modified.
            if (nameProperty == null || hostNameProperty == null)
            {
                throw new ValidationFailedException(() =>
                   QRS.repository_core_repository_common_modelrepository_updateselectionbysynthetic_failed);
            }

            // For a single node, the new name and host name are validated together as one
            // configuration carrying that node's ID.
            if (serverNodeConfigurationItems.Count == 1)
            {
                var serverNodeConfigurationItem = new ServerNodeConfiguration
                                                 {
                                                     ID = serverNodeConfigurationItems.ElementAt(0).ID,
                                                     Name = nameProperty.Value.ToString(),
                                                     HostName=hostNameProperty.Value.ToString()
                                                 };
                _serverNodeConfigurationResourceSupport.ValidateNameAndHostName(serverNodeConfigurationItem);
            }
            else
            {
                // With two or more nodes selected, only a host name change is refused. For
                // example, three selected nodes with a modified hostName throw. A modified name
                // alone goes through without the name and host name validation.
                if (hostNameProperty.ValueIsModified)
                {
                    throw new ValidationFailedException(() =>
                                                        QRS.repository_core_resource_servernodeconfiguration_resource_multiselection_update_hostname);
                }
            }           
                                   
            _serverNodeConfigurationRepository.UpdateSelectionBySynthetic(item, id, expressionFilter);
        }
    }
}
