/*
 * Turns the engine's config package into a map from each facility to its ordered list of column
 * names. Parse checks that the first byte is the config marker and reads a one-byte facility
 * count. For each facility it then reads a one-byte column count, a length-prefixed facility name
 * and that many length-prefixed column names, all through the string parser. That parser refills
 * buffer, bufferIndex and numBytes by reference from the pipe when a message needs more than one
 * read. A facility that fails is logged and skipped, so the returned map may hold fewer entries
 * than the count.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Repository.Core.Engine.Logging
{
    public class FacilityColumnMapParser : IFacilityColumnMapParser
    {
        /// <summary>
        /// Resolved once by reflection and given to the log manager as the logger's type.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IQSLog _systemLog;
        private readonly ILogPackageStringParser _logPackageStringParser;

        private const int MINIMUM_BUFFER = 259; //1-byte: id of package, 4-byte: number of facilities, 1-byte: length of facility string, 253-byte = 255 - 1 - 1 (253+2 < 256) + 1 (since we will so a +1 to ensure we have the ending 0) ==  259-byte at least

        public FacilityColumnMapParser(IQSLogManager logManager, ILogPackageStringParser logPackageStringParser)
        {
            if (logManager == null)
            {
                throw new ArgumentNullException("logManager");
            }
            if (logPackageStringParser == null)
            {
                throw new ArgumentNullException("logPackageStringParser");
            }

            _systemLog = logManager.GetLogger(Facility.Repository, _declaringType);
            _logPackageStringParser = logPackageStringParser;
        }

        /// <summary>
        /// LogPipeServer sizes its read buffer to at least this value, and Parse rejects any
        /// smaller bufferSize.
        /// </summary>
        public int MinimumBuffer { get { return MINIMUM_BUFFER; } }

        /// <summary>
        /// Parses the log configuration package sent by the engine.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="numBytes"></param>
        /// <param name="buffer"></param>
        /// <param name="bufferSize"></param>
        /// <returns>a dictionary of facilities and the order of the columns given by the engine.</returns>
        public Dictionary<Facility, IList<string>> Parse(INamedPipeServerStreamWrapper stream, int numBytes, byte[] buffer, int bufferSize)
        {
            // Checked before any byte is read, so a buffer that is too small fails at once rather
            // than partway through a package.
            if (bufferSize < MinimumBuffer)
            {
                throw new ArgumentException(Format.AsInvariant($"The buffer size must be at least {MinimumBuffer} bytes"), "bufferSize");
            }

            if (numBytes <= 0)
            {
                throw new ArgumentException("No bytes to parse", "numBytes");
            }

            // bufferIndex points at the last byte consumed, and each read pre-increments it; a
            // refill by the string parser resets it to -1, so the next pre-increment lands on
            // index 0.
            var bufferIndex = 0;

            //Verify the package type
            if (buffer[bufferIndex] != LogPipeServer.CONFIG_PACKAGE_BYTE)
            {
                throw new LogPackageProtocolException("Malformed log config message from engine, logs are disabled");
            }

            // The facility count is a single byte, so it ranges from 0 to 255; a count of zero
            // returns an empty map.
            var numberOfFacilities = buffer[++bufferIndex];

            var facilityColumnMappings = new Dictionary<Facility, IList<string>>();

            for (var i = 0; i < numberOfFacilities; i++)
            {
                // This placeholder stays in place if the failure comes before the facility name is
                // read, so the warning still names something.
                var facilityStr = "<stream read failed>";
                try
                {
                    // Makes sure the byte after bufferIndex exists. For example, with numBytes 10
                    // and bufferIndex 9, 9 + 1 >= 10, so a further read from the pipe is appended
                    // after any unread bytes and bufferIndex is reset to -1.
                    _logPackageStringParser.EnsureBufferedBytes(stream, ref buffer, ref bufferIndex, ref numBytes, 1, bufferSize, Format.AsInvariant($"Number of columns in config package for the {i}th of {numberOfFacilities} facilities."));
                    
                    var numberOfColumnsForThisFacility = buffer[++bufferIndex];

                    facilityStr = _logPackageStringParser.ReadStringEnsureBuffer(stream, ref buffer, ref bufferIndex, ref numBytes, LogPackageSizeLength.OneByte, bufferSize, "Facility in config package");
                    var columnMapping = new List<string>();

                    for (var j = 0; j < numberOfColumnsForThisFacility; j++)
                    {
                        var col = _logPackageStringParser.ReadStringEnsureBuffer(stream, ref buffer, ref bufferIndex, ref numBytes, LogPackageSizeLength.OneByte, bufferSize, "Column of facility " + facilityStr);
                        columnMapping.Add(col);
                    }

                    // The name is mapped only after all its columns are read, so an unknown
                    // facility name has already consumed its bytes and the next facility starts at
                    // the right place.
                    var facility = MapToFacilityEnum(facilityStr);
                    // Dictionary.Add throws on a facility that is already present; the catch logs
                    // it as skipped and the first mapping stays.
                    facilityColumnMappings.Add(facility, columnMapping);
                }
                catch (Exception e)
                {
                    //Don't let one failing facility stop the process from the rest.
                    _systemLog.Warn(Format.AsInvariant($"Exception encountered while parsing engine log configuration. Facility at index {i} skipped: {facilityStr}"), e);
                }
            }

            return facilityColumnMappings;
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here and also accepts numeric text, so the string must
        /// match a Facility member exactly or be a number.
        /// </summary>
        private Facility MapToFacilityEnum(string facilityString)
        {
            Facility parsedFacility;
            if (!Enum.TryParse<Facility>(facilityString, out parsedFacility))
            {
                throw new LogPackageProtocolException(Format.AsInvariant($"Facility enum does not map {facilityString}"));
            }
            return parsedFacility;
        }

    }
}
