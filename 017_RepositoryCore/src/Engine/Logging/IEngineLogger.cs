using System.Collections.Generic;
using Garvovex.Sense.Logging;

namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// A logger that can be fed with log items and logs them.
    /// </summary>
    public interface IEngineLogger
    {
        /// <summary>
        /// Writes one parsed item; Initialize must be called first so that facility columns are
        /// known.
        /// </summary>
        void Log(EngineLogItem engineLogItems);

        /// <summary>
        /// Sets up the engine logger.
        /// </summary>
        /// <param name="facilityColumnMap">The facility-column mapping.</param>
        void Initialize(Dictionary<Facility, IList<string>> facilityColumnMap);
    }
}
