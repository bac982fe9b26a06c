/*
 * Registers the extension bundle script executor as a prioritized background work item that runs
 * once. It is enabled only when the installer configuration has a non-null extension bundle list.
 */
using Repository.Core.BackgroundWork;

namespace Repository.Core.Extensions
{
    public class ExtensionBundleScriptExecutorDefinition : BackgroundWorkDefinition
    {
        public ExtensionBundleScriptExecutorDefinition(INodeConfig nodeConfiguration, ExtensionBundleScriptExecutor work)
        {
            this.Enabled = nodeConfiguration.InstallerConfiguration.ExtensionBundles != null;
            this.Priority = BackgroundWorkPriority.Prioritized;
            this.Schedule = BackgroundWorkSchedule.RunOnce();
            this.Work = work;
        }
    }
}
