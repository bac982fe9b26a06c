/*
 * Holds one default app's SeedId, name and source file path; they are set only by the constructor,
 * and SeedId is what matches it to seed records.
 */
using System;

namespace Repository.Core.Seeding.Support
{
    public class AppToInstall
    {
        public string Name { get; private set; }
        public string SourceFilePath { get; private set; }
        public Guid SeedId { get; private set; }

        public AppToInstall(Guid seedId, string name, string sourceFilePath)
        {
            Name = name;
            SourceFilePath = sourceFilePath;
            SeedId = seedId;
        }
    }
}
