using Repository.Core;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// One seeding step run by SeedHandler: priority 10 runs first, the others by descending
    /// priority, each in its own transaction. Seed returns whether the step completed.
    /// </summary>
    public interface ISeeder
    {
        string Name { get; }

        int Priority();

        bool Seed(VersionInfo versionInfo);
    }
}
