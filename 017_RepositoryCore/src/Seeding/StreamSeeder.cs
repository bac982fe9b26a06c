/*
 * Creates the Everyone and Monitoring apps streams on a new installation. On a seed-data upgrade
 * from an older version, it renames the monitoring stream from Administration. Seed returns
 * whether it changed anything: true after a fresh install, true on upgrade only when the rename
 * happened, and false for every other run.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public class StreamSeeder : ISeeder
    {
        /// <summary>
        /// Seed-data version threshold: an upgrade whose old version is below this value checks the
        /// monitoring stream's name.
        /// </summary>
        private const long MONITORING_APPS_RENAME_VERSION = 201501201504L;

        private readonly IPrivileges _privileges;
        private readonly ICreationHelper _creationHelper;
        private readonly IModelRepository<Stream> _streamRepository;

        public StreamSeeder(IPrivileges privileges, ICreationHelper creationHelper, IModelRepository<Stream> streamRepository)
        {
            _privileges = privileges;
            _creationHelper = creationHelper;
            _streamRepository = streamRepository;
        }

        public string Name => "streams";

        public int Priority()
        {
            return 9;
        }

        public bool Seed(VersionInfo versionInfo)
        {
            // Upgrades return before the new-installation check, so an upgrade never re-adds the
            // default streams.
            if (versionInfo.IsSeedDataUpgrade)
            {
                var execute = false;
                if (versionInfo.OldSeedDataVersion < MONITORING_APPS_RENAME_VERSION)
                {
                    execute = ChangeAdministrationStreamName();
                }

                return execute;
            }

            if (!versionInfo.IsNewInstallation)
            {
                return false;
            }

            // Privileges are raised only around the inserts; the rename path on upgrade runs
            // outside this scope.
            using (_privileges.ElevatePrivileges())
            {
                var streams = new[]
                              {
                                  new Stream
                                  {
                                      ID = SeedConstants.EveryoneStreamId,
                                      Name = "Everyone",
                                  },
                                  new Stream
                                  {
                                      ID = SeedConstants.MonitoringAppsStreamId,
                                      Name = "Monitoring apps",
                                  }
                              };

                // Each stream is added under its fixed ID. If one with that ID already exists,
                // UpdateStream resets only its name.
                streams.ForEach(newStream => _creationHelper.AddOrUpdateById(newStream, existingStream => UpdateStream(newStream, existingStream)));
            }

            return true;
        }

        private bool ChangeAdministrationStreamName()
        {
            var needToUpgrade = false;
            var monitoringAppStream = _streamRepository.GetOrDefault(SeedConstants.MonitoringAppsStreamId);

            // Only a stream still named Administration is renamed. A missing stream, or one with
            // any other name, is left as is and the upgrade reports false.
            if (monitoringAppStream != null && monitoringAppStream.Name == "Administration")
            {
                monitoringAppStream.Name = "Monitoring apps";
                _streamRepository.Update(monitoringAppStream, false);
                needToUpgrade = true;
            }

            return needToUpgrade;
        }

        private static void UpdateStream(Stream newItem, Stream existingItem)
        {
            existingItem.Name = newItem.Name;
        }
    }
}
