using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// Seeds the system info concerning version numbers.
    /// </summary>
    public class VersionSeeder : ISeeder
    {
        private readonly ICreationHelper _creationHelper;

        /// <summary>
        /// Initializes a new instance of the VersionSeeder class.
        /// </summary>
        public VersionSeeder(ICreationHelper creationHelper)
        {
            _creationHelper = creationHelper;
        }

        /// <summary>
        /// Gets the name of the seeder.
        /// </summary>
        public string Name => "version";

        /// <summary>
        /// Gets the priority of the seeder.
        /// </summary>
        public int Priority()
        {
            // Runs last so the stored seed version moves forward only after the other seeders have
            // done their work.
            return SeedConstants.SEEDER_FINAL_PRIO;
        }

        /// <summary>
        /// Seeds the version information into the repository.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            // Records the current seed data and product versions, which the next run compares
            // against as its old version.
            SystemInfo systemInfo = new SystemInfo
            {
                SeedDataVersion = versionInfo.CurrentSeedDataVersion,
                ProductVersion = versionInfo.CurrentProductVersion.ToString()
            };

            // Updates the existing system info record if one exists instead of adding a second
            // one.
            _creationHelper.AddOrUpdate(systemInfo, delegate (SystemInfo existingInfo)
            {
                existingInfo.SeedDataVersion = systemInfo.SeedDataVersion;
                existingInfo.ProductVersion = systemInfo.ProductVersion;
            });

            // Always reports a change, because the version record is written on every run.
            return true;
        }
    }
}
