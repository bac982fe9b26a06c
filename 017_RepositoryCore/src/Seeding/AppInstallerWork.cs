/*
 * Pairs a default app file to install with the seed info of an earlier install; AppInstallerWorker
 * handles whichever of the two is non-null.
 */
using Repository.Core.Seeding.Support;
namespace Repository.Core.Seeding
{
    using global::Repository.Domain.Model;

    public class AppInstallerWork
    {
        public AppInstallerWork(AppToInstall newApp, AppSeedInfo legacySeedInfo)
        {
            this.NewApp = newApp;
            this.LegacySeedInfo = legacySeedInfo;
        }

        public AppToInstall NewApp { get; private set; }

        public AppSeedInfo LegacySeedInfo { get; private set; }
    }
}
