/*
 * Sends an activation request to a remote (RIM) server node in the background.
 * SendServerNodeConfigurationAsync starts a task that opens a work scope, reads the remote node
 * and the central node, builds a container holding both host names, and posts it to the remote
 * node's RIM service URL. PostToRimNode retries every 500 ms until one of three things happens:
 * the post succeeds, the node record no longer exists, or the activate endpoint answers with a 4xx
 * status. Other failures keep it retrying with no limit. Progress and failures go both to the
 * logger and to audit activity logging.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Core.ServerNodes
{
	public class ServerNodeRegistrationWorker : IServerNodeRegistrationWorker
	{
	    /// <summary>
	    /// This relative path is what gets posted to. It also builds the audited
	    /// "/qrs/servernode/activate" path and gates the 4xx stop rule in PostToRimNode.
	    /// </summary>
	    private const string ACTIVATE_ENDPOINT = "servernode/activate";
        private readonly IQSLog _logger;
		private readonly IQSLogManager _logManager;
		private readonly ILogMaster _logMaster;
		private readonly IWorkScope _workScope;

		public ServerNodeRegistrationWorker(IWorkScope workScope,
			IQSLogManager logManager, ILogMaster logMaster)
		{
			_workScope = workScope;
			_logManager = logManager;
			_logMaster = logMaster;
            _logger = logManager.GetLogger(Facility.QrsInternal, GetType());
		}

		/// <summary>
		/// Returns the started task at once. Errors inside the work delegate are caught and logged
		/// there, so they do not fault the task.
		/// </summary>
		public Task SendServerNodeConfigurationAsync(Guid remoteNodeID)
		{
			return SendServerNodeActivationAsync(remoteNodeID);
		}

		private Task SendServerNodeActivationAsync(Guid remoteNodeID)
		{
			return Task.Factory.StartNew(() =>
			{
				// A repository and a REST client factory are resolved for this single unit of
				// work, and the whole retry loop runs inside it.
				_workScope.Work<ISecurityAwareRepository, IBaseRESTClientFactory>((repository, restClientFactory) =>
				{
				    try
				    {
				        var node = repository.GetWithElevatedOrNoSecurity<ServerNodeConfiguration>(remoteNodeID);
				        // If no central node is found, this returns null. Reading HostName then
				        // throws, and the catch below audits and logs the failure.
				        var centralNodeConfiguration = GetCentralServerNodeConfiguration(repository);
				        var container = new ServerNodeActivationContainer()
				        {
				            RimNodeConfigurationId = remoteNodeID,
				            RimNodeHostName = node.HostName,
				            CentralNodeHostName = centralNodeConfiguration.HostName
				        };
				        PostToRimNode(repository, restClientFactory, remoteNodeID, node.HostName, node.Name, ACTIVATE_ENDPOINT, container);
				    }
				    catch (Exception e)
				    {
				        _logMaster.AddAuditActivityLogging(
				            _logManager, GetType(), "INTERNAL", "System", "Not available", "0",
				            "0", "0", remoteNodeID.ToString(),
				            null, string.Empty, $"/qrs/{ACTIVATE_ENDPOINT}",
                        UseCase.QRSGarvovexCloudActivation, e.HResult, e.Message, $"An error occurred while posting server node configuration", e);

				        _logger.Error($"An error occurred while posting server node configuration", e);
				    }

				});
			});
		}
        /// <summary>
        /// Clears the custom properties on the central node entity it returns. The caller only
        /// reads its host name.
        /// </summary>
        private static ServerNodeConfiguration GetCentralServerNodeConfiguration(ISecurityAwareRepository repository)
		{
			var centralNodeConfiguration = repository.GetWithElevatedOrNoSecurity<ServerNodeConfiguration>(x => x.IsCentral == true);
			centralNodeConfiguration?.CustomProperties.Clear();
			return centralNodeConfiguration;
		}

		private void PostToRimNode(ISecurityAwareRepository repository, IBaseRESTClientFactory clientFactory, Guid rimNodeId, string rimNodeHostname, string rimNodeName,
			string endpoint, object container)
		{
			// The target URL is derived from the node's host name for the RIM service type, and
			// the client is created anonymous.
			var uri = URLGenerator.GetDefaultServiceURL(ServiceType.RIM, rimNodeHostname);
			IBaseRESTClient baseClient = clientFactory.CreateAnonymous(uri);

			// This counts attempts. It is a long, so it does not overflow however long the node
			// stays unreachable.
			long retryCount = 0;
			while (true)
			{
				try
				{
					// Post-increment means the check sees 0, 15, 30… while the logged attempt
					// numbers are 1, 16, 31. With 500 ms sleeps between failures, that is roughly
					// one log and audit entry every 7.5 seconds plus the post time.
					if (retryCount++ % 15 == 0)
					{
						_logger.InfoFormat("Attempting to post server node configuration to host {0}, attempt={1}", rimNodeHostname, retryCount);
						_logMaster.AddAuditActivityLogging(
							_logManager, GetType(), "INTERNAL", "System", "Not available", "0",
							"0", "0",
							rimNodeId.ToString(), null,
							string.Empty, "/qrs/" + endpoint, UseCase.QRSGarvovexCloudActivation, 0, "Success",
							$"Additional inf0: Uri: '{uri}', Host name: '{rimNodeHostname}', RimnNodeConfiguration Id: '{rimNodeId}', RimNodeConfiguration name '{rimNodeName}'", null, false);
					}
					
					// Checked on every attempt, so deleting the node while retries are running
					// ends the loop without posting.
					if (!repository.ExistsByIDWithElevatedOrNoSecurity<ServerNodeConfiguration>(rimNodeId))
					{
						_logMaster.AddAuditActivityLogging(
							_logManager, GetType(), "INTERNAL", "System", "Not available", "0",
							"0", "0",
							rimNodeId.ToString(), null,
							string.Empty, "/qrs/" + endpoint, UseCase.QRSGarvovexCloudActivation, 0, "Success",
							$"Post server node configuration to host '{rimNodeHostname}' was cancelled since the host was deleted", null, false);

						_logger.Info($"Post server node configuration to host {rimNodeHostname} was cancelled since the host was deleted");
						break;
					}

					// Success is logged and audited only if Post returns without throwing.
					baseClient.Post($"{endpoint}", container);

					_logger.Info($"Server node registration for host {rimNodeHostname} completed");
					_logMaster.AddAuditActivityLogging(
						_logManager, GetType(), "INTERNAL", "System", "Not available", "0",
						"0", "0",
						rimNodeId.ToString(), null,
						string.Empty, "/qrs/" + endpoint, UseCase.QRSGarvovexCloudActivation, 0, "Success",
						$"Server node registration for host '{rimNodeHostname}' completed", null, false);
				
					break;
				}
				catch (RESTClientException ex)
				{
					var innerException = ex.InnerException as System.Net.WebException;
				    // Only HTTP error responses to the activate endpoint are judged here. For
				    // example, a 404 stops retrying, while a 503 or a connection failure falls
				    // through to the sleep and tries again.
				    if (innerException?.Status == System.Net.WebExceptionStatus.ProtocolError && endpoint == ACTIVATE_ENDPOINT)
				    {
                        var response = (System.Net.HttpWebResponse) innerException.Response;
				        int? statusCode = (int?) response.StatusCode;
				        if (statusCode >= 400 && statusCode < 500)
				        {
				            _logger.InfoFormat("Failed to post server node configuration to host {0}; stop posting, assuming the rim node is in a different state", rimNodeHostname);
				            break;
				        }
				    }

                    // The sleep blocks the task's thread between attempts. REST failures are not
                    // audited, unlike the general exceptions below.
                    Thread.Sleep(500);
				}
				catch (Exception e)
				{
					// Any other exception is logged at debug level and audited on every attempt,
					// then retried after the same delay.
					_logger.Debug(() => string.Format(CultureInfo.InvariantCulture, "Failed to post server node configuration to host {0}", rimNodeHostname), e);
					_logMaster.AddAuditActivityLogging(
						_logManager, GetType(), "INTERNAL", "System", "Not available", "0",
						"0", "0",
						rimNodeId.ToString(), null,
						string.Empty, "/qrs/" + endpoint, UseCase.QRSGarvovexCloudActivation, e.HResult, e.Message, $"Failed to post server node configuration to host '{rimNodeHostname}'", e);

					Thread.Sleep(500);
				}
			}
		}
	}
}
