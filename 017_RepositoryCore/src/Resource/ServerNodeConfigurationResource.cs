/*
 * Manages server node configuration records for the REST layer: read, create and update. Add
 * rejects a missing or central configuration and checks name and host name. Inside one transaction
 * it then stores the configuration together with its repository, engine, scheduler, printing and
 * proxy service entities, plus a default virtual proxy. Afterwards it re-reads the stored
 * configuration so the caller gets the persisted form. Update forbids changing the host name of an
 * existing node. Add and Update both write audit details into the user context's AdditionalInfo
 * when that dictionary exists.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Seeding.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.Resource.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Validation;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Util;
using Repository.Localization;

namespace Repository.Core.Resource
{
	internal class ServerNodeConfigurationResource : IServerNodeConfigurationResource
	{
		private readonly ICreationHelper _creationHelper;
		private readonly IRepositoryFactoryFacade _repositoryFactory;
		private readonly IServerNodeConfigurationResourceSupport _serverNodeConfigurationResourceSupport;
		private readonly ITransactionUtility _transactionUtility;
		private readonly IUserContext _userContext;
		/// <summary>
		/// Used only by PreviewCreatePrivilege. Add and Update obtain their repositories from
		/// _repositoryFactory instead.
		/// </summary>
		private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
		private readonly ILocalServiceLookup _localServiceLookup;

		public ServerNodeConfigurationResource(
			ICreationHelper creationHelper,
			IRepositoryFactoryFacade repositoryFactory,
			ITransactionUtility transactionUtility,
			IServerNodeConfigurationResourceSupport serverNodeConfigurationResourceSupport,
			IUserContext userContext,
			IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository, ILocalServiceLookup localServiceLookup)
		{
			_creationHelper = creationHelper;
			_repositoryFactory = repositoryFactory;
			_transactionUtility = transactionUtility;
			_serverNodeConfigurationResourceSupport = serverNodeConfigurationResourceSupport;
			_userContext = userContext;
			_serverNodeConfigurationRepository = serverNodeConfigurationRepository;
			_localServiceLookup = localServiceLookup;
		}

		[RESTMethodLogging(AuditActivityLog = true, Service = GarvovexService.Qrs, UseCase = UseCase.ManajeEnginenode)]
		public ServerNodeCreationContainer Get()
		{
			// Returns a new, empty container of the kind Add accepts. Nothing is read from
			// storage.
			return new ServerNodeCreationContainer();
		}

		[RESTMethodLogging(AuditActivityLog = true, Service = GarvovexService.Qrs, UseCase = UseCase.ManajeEnginenode)]
		public ServerNodeConfiguration GetLocal() => _localServiceLookup.GetServerNodeConfiguration();

		[RESTMethodLogging(AuditActivityLog = true, Service = GarvovexService.Qrs, UseCase = UseCase.ManajeEnginenode)]
		public ServerNodeResultContainer Add(
			ServerNodeCreationContainer item,
			bool appendPrivileges = false)
		{
			// A null Configuration is rejected before any other check, because every later step
			// dereferences it.
			if (item.Configuration == null)
				throw new ValidationFailedException(() => QRS.repository_core_resource_servernodeconfigurationresource_add_configuration_missing);

			// Only non-central nodes can be created through this method. A configuration flagged
			// IsCentral fails validation against its IsCentral property.
			if (item.Configuration.IsCentral)
				throw new ValidationFailedException(new BrokenRule(item.Configuration, "IsCentral", () =>
					QRS.repository_core_resource_servernodeconfigurationresource_add_cannot_create_central_node));

			_serverNodeConfigurationResourceSupport.ValidateNameAndHostName(item.Configuration);

			var result = new ServerNodeResultContainer();
			var serverNodeConfigurationRepository = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>();
			// Every insert below runs inside one transaction, so the node and its five service
			// entities are stored together. result is filled in from inside the lambda and read
			// again after it returns.
			_transactionUtility.RunInTransaction(() =>
			{
				serverNodeConfigurationRepository.Identify(item.Configuration);
				// The host name is stored in lower case, so an input of "NodeA" is saved as
				// "nodea". This happens after ValidateNameAndHostName, which saw the original
				// casing.
				item.Configuration.HostName = item.Configuration.HostName.ToLowerInvariant();
				result.Configuration = serverNodeConfigurationRepository.Add(item.Configuration);

				// Each service entity is built from the saved configuration, so it can use the ID
				// that Add assigned. Only the resulting IDs are returned to the caller.
				var repositoryService = _creationHelper.CreateServiceEntity<RepositoryService>(result.Configuration);
				result.RepositoryServiceID = _repositoryFactory.GetModelRepository<RepositoryService>().Add(repositoryService).ID;

				var engineService = _creationHelper.CreateServiceEntity<EngineService>(result.Configuration);
				result.EngineServiceID = _repositoryFactory.GetModelRepository<EngineService>().Add(engineService).ID;

				var schedulerService = _creationHelper.CreateServiceEntity<SchedulerService>(result.Configuration);
				result.SchedulerServiceID = _repositoryFactory.GetModelRepository<SchedulerService>().Add(schedulerService).ID;

				var printingService = _creationHelper.CreateServiceEntity<PrintingService>(result.Configuration);
				result.PrintingServiceID = _repositoryFactory.GetModelRepository<PrintingService>().Add(printingService).ID;

				// The proxy service is not saved yet. Its default virtual proxy has to be attached
				// and stored first.
				var proxyService = _creationHelper.CreateServiceEntity<ProxyService>(result.Configuration);

				 // add default virtual proxy
				var defaultVirtualProxyConfig = new VirtualProxyConfig
				{
					DefaultVirtualProxy = true,
				   Description = string.Format(CultureInfo.CurrentCulture, "{0} {1} (Default)", result.Configuration.Name, "Proxy")
				};
				// The virtual proxy gets its identity before it goes into the proxy settings list
				// and into its own repository, so both hold the same entry. For a node named
				// "node2" the description reads "node2 Proxy (Default)".
				defaultVirtualProxyConfig.Identify();
				proxyService.Settings.VirtualProxies.Add(defaultVirtualProxyConfig);
				_repositoryFactory.GetModelRepository<VirtualProxyConfig>().Add(defaultVirtualProxyConfig);

				// The proxy service is saved last, after its settings already contain the default
				// virtual proxy.
				result.ProxyServiceID = _repositoryFactory.GetModelRepository<ProxyService>().Add(proxyService).ID;
			});

			// The configuration is re-read outside the transaction using the ID from the insert.
			// appendPrivileges decides whether privilege information is included in the returned
			// object.
			result.Configuration = serverNodeConfigurationRepository.Get(result.Configuration.ID, appendPrivileges);


			// Audit details are written only when the context provides an AdditionalInfo
			// dictionary. The host name logged is the lower-cased one.
			if (_userContext.AdditionalInfo != null)
			{
				_userContext.AdditionalInfo["X-Garvovex-ObjectId"] = result.Configuration.ID.ToString();
				_userContext.AdditionalInfo["X-Garvovex-ObjectName"] = result.Configuration.Name;
				_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
					String.Format(CultureInfo.InvariantCulture, "Server node configuration id '{0}' and name '{1}' for node '{2}' was added",
						result.Configuration.ID, result.Configuration.Name, item.Configuration.HostName);
			}

			return result;
		}

		[RESTMethodLogging(AuditActivityLog = true, Service = GarvovexService.Qrs, UseCase = UseCase.ManajeEnginenode)]
		public ServerNodeConfiguration Update(
			ServerNodeConfiguration item,
			Guid id,
			bool appendPrivileges = false)
		{
			var repository = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>();
			// The stored record is looked up by the body's ID, not by the id route argument.
			var serverNodeConfigurationCurrent = repository.Get(item.ID);
			// string.Equals here is ordinal and case-sensitive, so any change fails, including
			// "NodeA" becoming "nodea". The offending host name goes into the message.
			if (!serverNodeConfigurationCurrent.HostName.Equals(item.HostName))
				throw new ValidationFailedException(new BrokenRule(item, "HostName", new LocalizedResource(() =>
					QRS.repository_core_resource_servernodeconfigurationresource_update_invalid_hostname_change, item.HostName)));

			_serverNodeConfigurationResourceSupport.ValidateNameAndHostName(item);

			// Receives both the route id and the body item. It runs after the host name and name
			// checks, so those errors are reported first.
			ResourceInputValidation.ValidateUpdate(id, item);

			repository.Identify(item);

			// The audit details are written before repository.Update runs. The ID logged is the
			// route id, not item.ID.
			if (_userContext.AdditionalInfo != null)
			{
				_userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.Name;
				_userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ID.ToString();
				_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
					string.Format(CultureInfo.InvariantCulture, "Server node configuration id '{0}' and name '{1}' on node '{2}' was updated",
					id, item.Name, item.HostName);
			}

			return repository.Update(item, appendPrivileges);
		}

		/// <summary>
		/// Uses the injected model repository directly rather than one from the factory, and
		/// performs only the create-privilege preview.
		/// </summary>
		public bool PreviewCreatePrivilege(ServerNodeConfiguration item)
		{
			//if we do a full privilege check we can end up with an infinite recursive loop
			return _serverNodeConfigurationRepository.PreviewCreatePrivilege(item);
		}
	}
}
