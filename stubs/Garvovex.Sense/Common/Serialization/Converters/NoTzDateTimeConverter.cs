// Stand-in for the maker's Garvovex.Sense.Common.Serialization.Converters.NoTzDateTimeConverter:
// writes and reads a DateTime as it stands, with no time zone designator or conversion.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Garvovex.Sense.Common.Serialization.Converters
{
    public class NoTzDateTimeConverter : JsonConverter
    {
        private const string Format = "yyyy-MM-ddTHH:mm:ss.fff";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(((DateTime)value).ToString(Format, CultureInfo.InvariantCulture));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            if (reader.Value is DateTime dateTime)
            {
                return DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            var text = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
            var parsed = DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
            return DateTime.SpecifyKind(parsed.DateTime, DateTimeKind.Unspecified);
        }
    }
}
