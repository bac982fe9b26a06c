/*
 * Configures repository logging: the configuration file path comes from the repository folder,
 * extra columns follow the repository facility mapping, and the API trace facility gets its own
 * maximum file size.
 */
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Monitoring;
using System;

namespace Repository.Core.Logging
{
    internal class RepositoryLoggingConfiguration : DefaultLoggingConfiguration
    {
        public RepositoryLoggingConfiguration(ISystemFolderInformation systemFolderInformation, IPerformanceInfo performanceInfo)
        {
            LogConfigurationFilePath = systemFolderInformation.GetRepositoryFolder();
            AdditionalColumnsLogDataMapping = new RepositoryLogDataFacilityMapping(performanceInfo);
            MaxFileSizes = new[] { Tuple.Create(Facility.QrsApiTrace, 50L * 1024) };
        }
    }
}
