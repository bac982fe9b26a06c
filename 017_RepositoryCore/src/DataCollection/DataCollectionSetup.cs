/*
 * Applies the data collection choices from the node's installer configuration. If anything was
 * newly processed, it registers the sender as periodic background work. Run handles the opt-in
 * setting first and then the installer id. Each step marks its section Processed and writes the
 * configuration back, so later runs skip that section. The sender starts with zero delay and then
 * repeats at the configured interval until it unschedules itself.
 */
namespace Repository.Core.DataCollection
{
  using System;
  using global::Repository.Core.BackgroundWork;
  using global::Repository.Core.Installer;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.Logging;

  public class DataCollectionSetup : IDataCollectionSetup
  {
    private readonly IDataCollectionSupport _dataCollectionSupport;
    private readonly IInstallerConfigurationHandler _installerConfigurationHandler;
    private readonly Func<IDataCollectionSender> _dataCollectionSenderProvider;
    private readonly INodeConfig _nodeConfig;
    private readonly IQSLog _systemLog;
    private readonly IBackgroundWorkManager _backgroundWorkManager;

    public DataCollectionSetup(IQSLogManager logManager, INodeConfig nodeConfig, IDataCollectionSupport dataCollectionSupport, IInstallerConfigurationHandler installerConfigurationHandler, Func<IDataCollectionSender> dataCollectionSenderProvider, IBackgroundWorkManager backgroundWorkManager)
    {
      _systemLog = logManager.GetLogger(Facility.Server, GetType());
      _nodeConfig = nodeConfig;
      _dataCollectionSupport = dataCollectionSupport;
      _installerConfigurationHandler = installerConfigurationHandler;
      _dataCollectionSenderProvider = dataCollectionSenderProvider;
      _backgroundWorkManager = backgroundWorkManager;
    }

    public void Run()
    {
      var installerConfiguration = _nodeConfig.InstallerConfiguration;

      bool changes = SetupOptInSetting(installerConfiguration);
      // SetupInstallerId is placed on the left of the OR so it always runs. With changes on the
      // left, short-circuiting would skip it whenever the opt-in step reported a change.
      changes = SetupInstallerId(installerConfiguration) || changes;
      if (changes)
      {
        // A new sender is taken from the provider and registered only when at least one section
        // was processed in this run.
        _backgroundWorkManager.Register(_dataCollectionSenderProvider(), BackgroundWorkSchedule.Periodic(TimeSpan.Zero, _nodeConfig.AppConfig.DataCollectionSenderInterval), BackgroundWorkPriority.Background);
      }
    }

    private bool SetupOptInSetting(InstallerConfiguration installerConfiguration)
    {
      if (installerConfiguration?.DataCollection == null)
      {
        _systemLog.Info("No configuration for data collection to set up");
        return false;
      }
      // The Processed flag is what stops the same installer choice from being applied again on
      // later starts.
      if (installerConfiguration.DataCollection.Processed)
      {
        _systemLog.Info("No changes in data collection configuration");
        return false;
      }
      // A failed opt-in is logged as a warning and swallowed, and Processed stays false so a later
      // Run tries again. The method still returns true, so the sender is registered anyway.
      if (installerConfiguration.DataCollection.OptIn)
      {
        try
        {
          // The terms acceptance is recorded with no user before the cluster flag is switched on.
          _dataCollectionSupport.AddUpdateTermsAcceptance(null);
          _dataCollectionSupport.OptIn();
          _systemLog.Info("Data collection is turned on");
          installerConfiguration.DataCollection.Processed = true;
          _installerConfigurationHandler.Write(installerConfiguration);
        }
        catch (Exception e)
        {
          _systemLog.Warn("Failed to add the data collection setting that was set in installation", e);
        }
      }
      else
      {
        // Unlike opt-in, a failure here is rethrown and ends Run before the installer id step and
        // any registration.
        try
        {
          _dataCollectionSupport.RemoveTermsAcceptanceAndOptOut();
          installerConfiguration.DataCollection.Processed = true;
          _installerConfigurationHandler.Write(installerConfiguration);
          _systemLog.Info("Data collection is turned off");
        }
        catch (Exception e)
        {
          _systemLog.Error("Failed to remove the data collection setting that was not set in installation", e);
          throw;
        }
      }
      return true;
    }

    private bool SetupInstallerId(InstallerConfiguration installerConfiguration)
    {
      if (installerConfiguration?.InstallerId == null)
      {
        _systemLog.Info("No configuration for installerId to set up");
        return false;
      }
      if (installerConfiguration.InstallerId.Processed)
      {
        _systemLog.Info("No change of installerId");
        return false;
      }
      // Only marks the installer id as handled; the sender reads the id itself from node
      // configuration when it sends.
      installerConfiguration.InstallerId.Processed = true;
      _installerConfigurationHandler.Write(installerConfiguration);
      _systemLog.Info("InstallerId is considered processed");
      return true;
    }
  }
}
