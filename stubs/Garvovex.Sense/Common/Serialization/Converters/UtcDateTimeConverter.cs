// Stand-in for the maker's Garvovex.Sense.Common.Serialization.Converters.UtcDateTimeConverter: writes and reads
// dates as UTC in the ISO form given by DateTimeFormat.
using System;
using System.Globalization;
using Newtonsoft.Json.Converters;

namespace Garvovex.Sense.Common.Serialization.Converters
{
    public class UtcDateTimeConverter : IsoDateTimeConverter
    {
        public UtcDateTimeConverter()
        {
            DateTimeStyles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
        }
    }
}
