/*
 * Registers the maintenance worker as prioritized periodic background work, switched on and timed
 * by node configuration.
 */
namespace Repository.Core.Database
{
  using global::Repository.Core.BackgroundWork;

  /// <summary>Defines the <see cref="IMq" /> message queue maintenance worker</summary>
  internal class MqMessageMaintenanceDefinition : BackgroundWorkDefinition
  {
    public MqMessageMaintenanceDefinition(INodeConfig nodeConfiguration, MqMessageMaintenance work)
    {
      Priority = BackgroundWorkPriority.Prioritized;
      Enabled = nodeConfiguration.AppConfig.MqMessageMaintenanceEnabled;
      // The interval is read straight from node configuration, while the Enabled flag comes from
      // AppConfig.
      Schedule = BackgroundWorkSchedule.Periodic(nodeConfiguration.MqMessageMaintenanceInterval);
      Work = work;
    }
  }
}
