using Garvovex.Sense.Logging;
using System.Collections.Generic;

namespace Repository.Core.Engine.Logging
{
    public interface IEngineLogItemParser
    {
        /// <summary>
        /// Parses a new engine log item.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>The parsed engine log item.</returns>
        EngineLogItem Parse(INamedPipeServerStreamWrapper stream, int numBytes, byte[] buffer, int bufferSize);

        /// <summary>
        /// Sets a new mapping of facilities to facility columns.
        /// </summary>
        /// <param name="newMap">The mapping to set.</param>
        void SetFacilityColumnMap(Dictionary<Facility, IList<string>> newMap);

        /// <summary>
        /// Returns the facility columns for a specific facility.
        /// </summary>
        /// <param name="facility">The facility to get for.</param>
        /// <returns>The facility columns for the given facility.</returns>
        IList<string> ColumnsForFacility(Facility facility);

        /// <summary>
        /// The minimum amount of buffered bytes needed in order to parse an item.
        /// </summary>
        int MinimumBuffer { get; }
    }
}
