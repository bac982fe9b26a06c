/*
 * Describes one piece of default content to seed: its ID, file name and seed version. AddAsNew
 * defaults to true, and all values are set only through the constructor.
 */
using System;

namespace Repository.Core.Seeding.Support
{
    public class SeededDefaultContent
    {
        public Guid ID { get; private set; }
        public string FileName { get; private set; }
        public long SeedVersion { get; private set;  }
        public bool AddAsNew { get; private set; }

        public SeededDefaultContent(Guid id, string fileName, long seedVersion, bool addAsNew = true)
        {
            this.ID = id;
            this.FileName = fileName;
            this.SeedVersion = seedVersion;
            this.AddAsNew = addAsNew;
        }
    }
}
