/*
 * Background work that sends one data collection record to a remote client, made up of the
 * installer id, the license serial and the service cluster id. Each run works under elevated
 * rights, reads the first service cluster and returns whether the work is finished. It finishes,
 * and the work removes itself from the schedule, when the send succeeds, collection is off, test
 * mode is on, no identifiers exist, or the attempt limit is reached. A send first fetches
 * credentials, then builds a client from them with the injected provider. The attempt counter is
 * kept on the instance, so it carries across scheduled runs.
 */
namespace Repository.Core.DataCollection
{
  using System;
  using System.Linq;
  using System.Reflection;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.Logging;
  using global::Repository.Core.BackgroundWork;
  using global::Repository.Core.Licensing;
  using global::Repository.Core.Security;
  using global::Repository.Core.Security.UserManagement;
  using global::Repository.Domain.Model;
  using global::Repository.Domain.Repository.Common;

  public class DataCollectionSender : BackgroundWorkBase, IDataCollectionSender
  {
    private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

    private readonly ISecurityWorkScope _workScope;

    private readonly IDataCollectionCredentialsClient _dataCollectionCredentialsClient;

    private readonly ILicenseVault _licenseVault;

    private readonly INodeConfig _nodeConfig;

    private readonly IQSLog _systemLog;

    /// <summary>
    /// Counts runs that got past the on/off and test-mode checks, and is compared with
    /// DataCollectionSenderAttempts.
    /// </summary>
    private int _nbrOfAttempts;

    public DataCollectionSender(ISecurityWorkScope workScope, IDataCollectionCredentialsClient dataCollectionCredentialsClient, ILicenseVault licenseVault, INodeConfig nodeConfig, IQSLogManager logManger) : base("Data collection sender", "Sends data for the data collection")
    {
      _workScope = workScope;
      _dataCollectionCredentialsClient = dataCollectionCredentialsClient;
      _licenseVault = licenseVault;
      _nodeConfig = nodeConfig;
      _systemLog = logManger.GetLogger(Facility.Server, _declaringType);
    }

    protected internal override void PerformExecution()
    {
      // True means no further runs are wanted, so the periodic schedule is removed; false keeps
      // it, so the next interval retries. IsComplete is set in both cases.
      if (InnerPerformExecution())
      {
        Unschedule();
      }
      IsComplete = true;
    }

    private bool InnerPerformExecution()
    {
      return _workScope.WorkElevated((IModelRepository<ServiceCluster> serviceClusterRepository, Func<DataCollectionCredentials, IDataCollectionClient> dataCollectionClientProvider, IUserContext userContext) =>
      {
        var serviceCluster = serviceClusterRepository.GetAll().FirstOrDefault();

        // A missing cluster and missing settings are treated the same way: the work ends for good
        // and does not retry.
        if (serviceCluster?.Settings == null)
        {
          _systemLog.Error("The serviceCluster settings seems broken");
          return true;
        }

        if(!serviceCluster.Settings.DataCollection)
        {
          _systemLog.Info("Data collection is turned off, no data sent");
          return true;
        }

        if (_nodeConfig.IsDataCollectionTestMode)
        {
          _systemLog.Info("Data collection not sent in data collection test mode");
          return true;
        }

        // The counter goes up before the check. With a limit of 0 the first run stops without
        // sending. With a limit of 3 the third failure already returns true at the end.
        _nbrOfAttempts++;
        if (_nbrOfAttempts > _nodeConfig.AppConfig.DataCollectionSenderAttempts)
        {
          return true;
        }
        try
        {
          var serviceClusterId = serviceCluster.ID;
          var licenseNumber = _licenseVault.GetCurrentLicenseWithoutSecurity(LicenseProductLevel.Sn, userContext)?.LicenseEntity.Serial ?? string.Empty;
          var installerId = _nodeConfig.InstallerConfiguration.InstallerId?.Value ?? string.Empty;
          // Sending goes ahead if either identifier is present. A license serial made only of
          // whitespace counts as absent.
          if (string.IsNullOrEmpty(installerId) && string.IsNullOrWhiteSpace(licenseNumber))
          {
            _systemLog.Info($"No license information or installer information, data collection was not sent");
            return true;
          }
          SendData(dataCollectionClientProvider, installerId, licenseNumber, serviceClusterId);
          return true;
        }
        catch (Exception exception)
        {
          _systemLog.Error($"It was not possible to send the data collection. Attempt {_nbrOfAttempts} of {_nodeConfig.AppConfig.DataCollectionSenderAttempts.Value}", exception);
        }
        // Reached only after an exception. With a limit of 3, a failed attempt 2 gives false and
        // the schedule stays; a failed attempt 3 gives true and the work is unscheduled.
        return _nbrOfAttempts >= _nodeConfig.AppConfig.DataCollectionSenderAttempts;
      });
    }

    /// <summary>
    /// Exceptions from fetching credentials or sending reach the caller's catch and count as a
    /// failed attempt. The client is disposed after the send, and every whitespace character is
    /// removed from the serial, so "AB 12 34" becomes "AB1234".
    /// </summary>
    private void SendData(Func<DataCollectionCredentials, IDataCollectionClient> dataCollectionClientProvider, string installerId, string licenseNumber, Guid serviceClusterId)
    {
      var credentials = _dataCollectionCredentialsClient.GetCredentials();
      _systemLog.Info($"Data collection credentials received");

      using (var client = dataCollectionClientProvider(credentials))
      {
        client.SendData(new DataCollectionData
        {
          InstallerId = installerId,
          LicenseNumber = new string(licenseNumber.Where(c => !char.IsWhiteSpace(c)).ToArray()),
          ServiceClusterId = serviceClusterId
        });
      }
      _systemLog.Info($"Data collection was sent");
    }
  }
}
