namespace Repository.Core.Seeding
{
    /// <summary>
    /// Seed data versions (yyyyMMddHHmm, as SeedConstants.VERSION) at which seeding steps changed;
    /// an upgrade compares the old seed data version with them.
    /// </summary>
    public static class SeedVersionStamps
    {
        public const long Version_201405091502 = 201405091502;
        public const long Version_201405221117 = 201405221117;
        public const long Version_201705051107 = 201705051107;
        public const long Version_201903271052 = 201903271052;
        public const long Version_202009160852 = 202009160852;
    }
}
