using System;

namespace Repository.Core.DataCollection
{
    /// <summary>
    /// What the data collection sender reports: the installation, the licence number (without
    /// white space) and the service cluster.
    /// </summary>
    public class DataCollectionData
    {
        public string InstallerId { get; set; }

        public string LicenseNumber { get; set; }

        public Guid ServiceClusterId { get; set; }
    }
}
