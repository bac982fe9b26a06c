/*
 * Builds the node configuration by reading the installer configuration and combining command-line
 * and app-config settings into derived values. Each derived value wraps a lambda that reads other
 * properties through this only when run. Property initializers such as CommandLine and AppConfig
 * run before the constructor body, so the constructor can already use them.
 */
namespace Repository.Core
{
  using System;

  using Garvovex.Sense.Common.Configuration;

  internal class NodeConfig : INodeConfig
  {
    public NodeConfig(
        Installer.IInstallerConfigurationHandler installerConfigurationHandler)
    {
      this.InstallerConfiguration = installerConfigurationHandler.Read();

      // && binds tighter than ||, so this is true for a bootstrap run with the command-line
      // central flag, or whenever SingleNodeOnly is true.
      this.IsCentral = new NodeConfigCalculatedValue<bool>(() => (bool)this.IsBootstrapMode && this.CommandLine.IsCentral || this.SingleNodeOnly);

      this.IsBootstrapMode = new NodeConfigCalculatedValue<bool>(() => this.CommandLine.Bootstrap != BootstrapMode.None);

      // Capped at 300 seconds: an expiry of 120 s gives 120 s, an expiry of one hour gives 300 s.
      this.MqChangeNotificationRegistrationMaintenanceInterval =
        new NodeConfigCalculatedValue<TimeSpan>(
          () => TimeSpan.FromSeconds(Math.Min(300.0d, this.AppConfig.MqChangeNotificationRegistrationExpiryTime.Value.TotalSeconds)));

      this.MqMessageMaintenanceInterval =
        new NodeConfigCalculatedValue<TimeSpan>(
          () => TimeSpan.FromSeconds(Math.Min(300.0d, this.AppConfig.MqMessageExpiryTime.Value.TotalSeconds)));

      // The larger of twice the maintenance interval and the database command timeout; a 300 s
      // interval and a 30 s timeout give 600 s.
      this.MqMessageMaintenanceDatabaseTimeout =
        new NodeConfigCalculatedValue<TimeSpan>(
          () => TimeSpan.FromSeconds(
          Math.Max(this.MqMessageMaintenanceInterval.Value.TotalSeconds * 2.0d, this.AppConfig.DatabaseCommandTimeout.Value.TotalSeconds)));

      this.IsLicenseTestMode = new NodeConfigCalculatedValue<bool>(() => this.CommandLine.ActiveTestModes.Value.Contains(TestMode.License));

      this.IsDataCollectionTestMode = new NodeConfigCalculatedValue<bool>(() => this.CommandLine.ActiveTestModes.Value.Contains(TestMode.DataCollection));

      this.ComponentVersion = new NodeConfigCalculatedValue<Version>(()=> Component.Version);

      this.RulesEngineObjectCaching = new NodeConfigCalculatedValue<bool>(()=> this.AppConfig.RulesEngineObjectCachingEnabled && !this.SingleNodeOnly);

      // Assigned last, yet IsCentral and RulesEngineObjectCaching read it only when their lambdas
      // run, so none of those values may be evaluated before this assignment.
      this.SingleNodeOnly = new NodeConfigCompositeValue<bool>(this.CommandLine.SingleNodeOnly,this.AppConfig.SingleNodeOnly);
    }

    public NodeConfigCommandLine CommandLine { get; } = new NodeConfigCommandLine();

    public NodeConfigAppConfig AppConfig { get; } = new NodeConfigAppConfig();

    public Installer.InstallerConfiguration InstallerConfiguration { get; }

    public NodeConfigCalculatedValue<bool> IsCentral { get; }

    public NodeConfigCalculatedValue<bool> IsBootstrapMode { get; }

    public NodeConfigCalculatedValue<TimeSpan> MqChangeNotificationRegistrationMaintenanceInterval { get; }

    public NodeConfigCalculatedValue<TimeSpan> MqMessageMaintenanceInterval { get; }

    public NodeConfigCalculatedValue<TimeSpan> MqMessageMaintenanceDatabaseTimeout { get; }

    public NodeConfigCalculatedValue<Version> ComponentVersion { get; }

    public NodeConfigCalculatedValue<bool> IsLicenseTestMode { get; }

    public NodeConfigCalculatedValue<bool> IsDataCollectionTestMode { get; }

    public NodeConfigCompositeValue<bool> SingleNodeOnly { get; }

    public NodeConfigValue<bool> DatabaseMigrated { get; } = false;

    public NodeConfigCalculatedValue<bool> RulesEngineObjectCaching { get; }
  }
}
