/*
 * Compares the stored seed data and product versions with the current ones to classify a run as a
 * new installation, a seed data upgrade or a product upgrade.
 */
using System;
using System.Globalization;

namespace Repository.Core
{
    /// <summary>
    /// Produce repository install version/seed data info from version info and seed info
    /// </summary>
    public class VersionInfo
    {
        public long OldSeedDataVersion { get; private set; }
        public long CurrentSeedDataVersion {
            get
            {
                return Int64.Parse("202102251326", CultureInfo.InvariantCulture);
            }
        }

        public Version OldProductVersion { get; private set; }
        public Version CurrentProductVersion { get { return Component.Version; } }

        /// <summary>
        /// An old version of 0 counts as a new installation, not an upgrade. For example, old
        /// 201705051107 differs from the current 202102251326, so it is a seed data upgrade.
        /// </summary>
        public bool IsSeedDataUpgrade { get { return (OldSeedDataVersion > 0) && (OldSeedDataVersion != CurrentSeedDataVersion); } }
        /// <summary>
        /// A null old product version never equals the current one, so it counts as a product
        /// upgrade.
        /// </summary>
        public bool IsProductUpgrade { get { return (!(CurrentProductVersion.Equals(OldProductVersion))); } }
        public bool IsNewInstallation { get { return (OldSeedDataVersion == 0); } }

        public VersionInfo(long oldSeedDataVersion, Version oldProductVersion)
        {
            OldSeedDataVersion = oldSeedDataVersion;
            OldProductVersion = oldProductVersion;
        }
    }
}
