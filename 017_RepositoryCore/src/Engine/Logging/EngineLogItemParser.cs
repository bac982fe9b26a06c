/*
 * Decodes one binary log package received from the engine over a named pipe into an EngineLogItem.
 * The fixed-layout prefix is read straight from the buffer: type byte, 24-byte timestamp,
 * length-prefixed version, verbosity byte, 4-byte thread id, length-prefixed facility name, 4-byte
 * process id and header-mode byte. The variable-length values after it go through
 * ILogPackageStringParser, which can read more bytes from the stream. Which values follow in
 * header mode depends on a per-facility column list set through SetFacilityColumnMap and held in a
 * SafeContainer, shared by all callers of this singleton.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using Garvovex.Sense.Common.Ioc.Attributes;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;

namespace Repository.Core.Engine.Logging
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [IoCSingleton]
    public class EngineLogItemParser : IEngineLogItemParser
    {
        private static readonly Type _declaringType;
        private const  string         MESSAGE_COLUMN_NAME        = "message";
        private const  string         ACTIVEUSERDIR_COLUMN_NAME  = "ActiveUserDirectory";
        private const  string         ACTIVEUSERID_COLUMN_NAME   = "ActiveUserId";
        private const  string         PROXYSESSIONID_COLUMN_NAME = "ProxySessionId";

        private readonly ILogPackageStringParser _logPackageStringParser;
        private readonly SafeContainer<Dictionary<Facility, IList<string>>> _facilityColumnMapContainer = new SafeContainer<Dictionary<Facility, IList<string>>>(new Dictionary<Facility, IList<string>>());

        /// <summary>
        /// Parse rejects any buffer smaller than this before reading a byte.
        /// </summary>
        private const  int          MINIMUM_BUFFER     = 803;
        private const  int          TYPE_OF_PACKAGE_LENGTH = 1;
        private const  int          TIMESTAMP_LENGTH       = 24;
        private const  int          VERBOSITY_LENGTH       = 1;
        private const  int          THREAD_ID_LENGTH       = 4;
        private const  int          PROCESS_ID_LENGTH      = 4;
        private const  int          STRING_MAX_LENGTH      = 256;
        private const  int          HEADER_MODE_LENGTH     = 1;
        private readonly IQSLog _log;

        static EngineLogItemParser()
        {
            _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        }

        public EngineLogItemParser(IQSLogManager logManager, ILogPackageStringParser logPackageStringParser)
        {
            if(logManager == null)
                throw new ArgumentNullException("logManager");
            if (logPackageStringParser == null)
                throw new ArgumentNullException("logPackageStringParser");
            _log = logManager.GetLogger(Facility.System, _declaringType);
            _logPackageStringParser = logPackageStringParser;
        }  

        public int MinimumBuffer
        {
            get { return MINIMUM_BUFFER; }
        }

        /// <summary>
        /// A non-positive byte count returns null rather than an item, but only after the buffer
        /// size check, which throws first for an undersized buffer.
        /// </summary>
        public EngineLogItem Parse(INamedPipeServerStreamWrapper stream, int numBytes, byte[] buffer, int bufferSize)
        {
            if (bufferSize < MinimumBuffer)
            {
                throw new ArgumentException(Format.AsInvariant($"The buffer size must be at least {MinimumBuffer} bytes"));
            }

            if (numBytes <= 0)
            {
                return null;
            }

            const int byteIndex = 0;
                        
            // A wrong package type byte is only logged; parsing still proceeds as if it were a
            // version 1 log package.
            if (buffer[byteIndex] != (byte)ProtocolEnum.Log_v1)
            {
                _log.Error("Misformed logmessage from engine");
            }

            var item = new EngineLogItem();

            try
            {
                ParseToEngineLogItem(stream, numBytes, buffer, bufferSize, item, byteIndex);
            }
            catch (Exception ex)
            {
                // The wrapped message includes the partly filled item's text, showing which fields
                // were decoded before the failure.
                throw new LogPackageProtocolException("EngineLogItem: " + item, ex);
            }

            return item;
        }



        /// <summary>
        /// byteIndex always points at the last byte consumed, so every read pre-increments it and
        /// fixed-width reads then add width minus one. Example: the type byte is index 0, the
        /// timestamp spans 1 to 24, and the cursor ends at 24.
        /// </summary>
        private void ParseToEngineLogItem(INamedPipeServerStreamWrapper stream, int numBytes, byte[] buffer, int bufferSize, EngineLogItem engineLogItem,
                                          int byteIndex)
        {
            engineLogItem.Timestamp = Encoding.UTF8.GetString(buffer, ++byteIndex, TIMESTAMP_LENGTH);
            byteIndex += 23; // len - 1
            engineLogItem.Version = ParseString(buffer, ref byteIndex);
            engineLogItem.LogLevel = EngineLogger.MapVerbosityToLogLevel(buffer[++byteIndex]);
            engineLogItem.ThreadId = BitConverter.ToInt32(buffer, ++byteIndex);
            // Before facility that not was read. 3 = int32 - 1 for the increment on the call below 
            byteIndex += 3;

            // An unknown facility name throws here, which Parse wraps in a
            // LogPackageProtocolException.
            engineLogItem.Facility = MapToFacilityEnum(ParseString(buffer, ref byteIndex));
            engineLogItem.ProcessId = BitConverter.ToInt32(buffer, ++byteIndex);
            byteIndex += 3;
            engineLogItem.HasHeader = buffer[++byteIndex] == (byte) HeaderMode.Header; //HEADERMODE

            // An unmapped facility yields an empty list, so a header-mode package for it reads no
            // values after the header-mode byte.
            IList<string> columnsForFacility = ColumnsForFacility(engineLogItem.Facility);
            if (engineLogItem.HasHeader)
            {
                foreach (string columnName in columnsForFacility)
                {
                    // Values are positional: they are read in the column list's order, each with a
                    // four-byte length prefix. The string parser may replace buffer and advance
                    // byteIndex and numBytes as it pulls more data from the stream.
                    string value = _logPackageStringParser.ReadStringEnsureBuffer(stream, ref buffer, ref byteIndex, ref numBytes, LogPackageSizeLength.FourBytes, bufferSize, "column value: " + columnName + " of facility " + engineLogItem.Facility);
                    
                    if (columnName.Equals(MESSAGE_COLUMN_NAME, StringComparison.OrdinalIgnoreCase))
                    {
                        engineLogItem.Message = value;
                        continue;
                    }
                    
                    // Only non-production facilities route the user directory, user id and proxy
                    // session columns to their own properties; for production facilities those
                    // names fall through to Header like any other column.
                    if (!ConfigurationUtil.IsProductionLog(engineLogItem.Facility))
                    {
                        if (columnName.Equals(ACTIVEUSERDIR_COLUMN_NAME, StringComparison.OrdinalIgnoreCase))
                        {
                            engineLogItem.UserDirectory = value;
                            continue;
                        }

                        if (columnName.Equals(ACTIVEUSERID_COLUMN_NAME, StringComparison.OrdinalIgnoreCase))
                        {
                            engineLogItem.UserId = value;
                            continue;
                        }

                        if (columnName.Equals(PROXYSESSIONID_COLUMN_NAME, StringComparison.OrdinalIgnoreCase))
                        {
                            engineLogItem.ProxySessionId = value;
                            continue;
                        }
                    }
                    
                    engineLogItem.Header.Add(new Tuple<string, string>(columnName, value));
                }
            }
            else
            {
                engineLogItem.Message = _logPackageStringParser.ReadStringEnsureBuffer(stream, ref buffer, ref byteIndex, ref numBytes, LogPackageSizeLength.FourBytes, bufferSize, "Log message of facility " + engineLogItem.Facility);
            }
        }

        /// <summary>
        /// The shared map is cleared and refilled inside one write operation; the column lists are
        /// stored by reference, not copied.
        /// </summary>
        public void SetFacilityColumnMap(Dictionary<Facility, IList<string>> newMap)
        {
            _facilityColumnMapContainer.WriteOp(map =>
                {
                    map.Clear();
                    newMap.Keys.ToList().ForEach(facility => map.Add(facility, newMap[facility]));
                });
        }

        /// <summary>
        /// Returns a fresh copy of the facility's columns, so callers cannot change the shared map.
        /// </summary>
        public IList<string> ColumnsForFacility(Facility facility)
        {
            return _facilityColumnMapContainer.ReadOp(map =>
                {
                    IList<string> map2;
                    map.TryGetValue(facility, out map2);
                    return map2 == null ? new List<string>() : new List<string>(map2);
                });
        }

        /// <summary>
        /// InternalPerformance is matched by exact ordinal comparison before the general
        /// Enum.TryParse, which is case-sensitive. A name matching neither throws, with the name
        /// passed as the parameter name.
        /// </summary>
        private static Facility MapToFacilityEnum(string facilityString)
        {
            if (facilityString.Equals("InternalPerformance")) {
                return Facility.InternalPerformance;
            }
            Facility facility;
            if (!Enum.TryParse(facilityString, out facility)) {
                throw  new ArgumentException("Facility num does not map", facilityString);
            }
            return facility;
        }  

        /// <summary>
        /// Reads a one-byte length (0 to 255) and that many UTF-8 bytes, leaving the cursor on the
        /// last string byte. Example: with the cursor at 24 and a length byte of 5 at 25, the text
        /// spans 26 to 30 and the cursor ends at 30. A zero length gives an empty string and leaves
        /// the cursor on the length byte.
        /// </summary>
        private static string ParseString(byte[] buffer, ref int byteIndex)
        { 
            int strLength = buffer[++byteIndex];
            string str = Encoding.UTF8.GetString(buffer, ++byteIndex, strLength);
            byteIndex += strLength - 1;
            return str;
        }
    }
}
