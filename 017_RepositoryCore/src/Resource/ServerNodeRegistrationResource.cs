/*
 * Starts registering a remote server node from its configuration ID. First a certificate is
 * distributed, and the string it returns becomes the method's result. Then sending the
 * configuration to the node is started as a task that this method does not wait for. Audit details
 * go into AdditionalInfo when that dictionary exists. Any exception that is not a BackendException
 * is logged and replaced by a generic internal-server-error BackendException, while
 * BackendExceptions pass through unchanged.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.JsonRpc;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using Repository.Core.ServerNodes;
using Repository.Core.Resource.Support;
using Repository.Core.Exceptions;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Garvovex.Sense.Common;
using Repository.Localization;

namespace Repository.Core.Resource
{
	internal class ServerNodeRegistrationResource : IServerNodeRegistrationResource
	{
		private readonly ICertificateDistributionResource _certificateDistributionResource;
		private readonly IServerNodeRegistrationWorker _serverNodeRegistrationWorker;
		private readonly IUserContext _userContext;
		private readonly IQSLog _log;

		public ServerNodeRegistrationResource(
			ICertificateDistributionResource certificateDistributionResource,
			IQSLogManager logManager,
			IServerNodeRegistrationWorker serverNodeRegistrationWorker,
			IUserContext userContext)
		{
			_certificateDistributionResource = certificateDistributionResource;
			_serverNodeRegistrationWorker = serverNodeRegistrationWorker;
			_userContext = userContext;
			_log = logManager.GetLogger(Facility.Qrs, GetType());
		}

		/// <summary>
		/// The attribute ties this endpoint to the central node.
		/// </summary>
		[NodeLimitation(DefinitionEnum.Central)]
		[RESTMethodLogging(AuditActivityLog = true, Service = GarvovexService.Qrs, UseCase = UseCase.RemoteEnginenodeRegistration)]
		public string Start(Guid serverNodeConfigurationID)
		{
			try
			{
				// Certificate distribution runs synchronously and comes first, so the
				// configuration send below is started only if distribution did not throw.
				var result = _certificateDistributionResource.DistributeCertificate(serverNodeConfigurationID);

				// The returned task is not awaited. The chained IgnoreException and FailOnFaulted
				// calls decide what happens if it faults, and Start returns without waiting for
				// the send to finish.
				_serverNodeRegistrationWorker.SendServerNodeConfigurationAsync(serverNodeConfigurationID).IgnoreException().FailOnFaulted();

				if (_userContext.AdditionalInfo != null)
				{
					_userContext.AdditionalInfo["X-Garvovex-ObjectId"] = serverNodeConfigurationID.ToString();
					_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Start register node with configuration id '{0}'",
						serverNodeConfigurationID);
				}

				return result;
			}
			catch (Exception ex) when (!ex.Is<BackendException>())
			{
				_log.Error(new QrsLogData(this._userContext), "Unexpected error during server node registration", ex);
				throw BackendException.InternalServerError(() => QRS.repository_core_resource_servernoderegistrationresource_registration_failed);
			}
		}
	}
}
