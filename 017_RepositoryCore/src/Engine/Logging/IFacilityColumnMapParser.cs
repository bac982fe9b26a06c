using Garvovex.Sense.Logging;
using System.Collections.Generic;

namespace Repository.Core.Engine.Logging
{
    public interface IFacilityColumnMapParser
    {
        /// <summary>
        /// Tries to parse the facility-column map from the given stream.
        /// </summary>
        /// <param name="stream">The stream to parse from.</param>
        /// <returns>The facility-column map.</returns>
        Dictionary<Facility, IList<string>> Parse(INamedPipeServerStreamWrapper stream, int numBytes, byte[] buffer, int bufferSize);

        /// <summary>
        /// The minimum amount of buffered bytes needed in order to parse an item.
        /// </summary>
        int MinimumBuffer { get; }
    }
}
