// Stand-in for the maker's Garvovex.Sense.Common.Converter: turns text into a value of a given type (invariant culture),
// or of the type the text reads as.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Garvovex.Sense.Common
{
    public static class Converter
    {
        public static bool CanConvertValue(string value, Type type)
        {
            return TryConvertValue(value, type, out _);
        }

        public static bool TryConvertValue(string value, Type type, out object result)
        {
            result = null;
            if (type == null)
            {
                return false;
            }
            var nullableOf = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                return !type.IsValueType || nullableOf != null;
            }
            type = nullableOf ?? type;
            if (type == typeof(string) || type == typeof(object))
            {
                result = value;
                return true;
            }
            try
            {
                var converter = TypeDescriptor.GetConverter(type);
                if (!converter.CanConvertFrom(typeof(string)))
                {
                    return false;
                }
                result = converter.ConvertFromInvariantString(value);
                return result != null;
            }
            catch (Exception)
            {
                // the type converters report bad text through several exception types
                result = null;
                return false;
            }
        }

        /// <summary>
        /// With inferType the text is read as the first of bool, int, long, double, Guid, DateTime that it parses as
        /// (false when none does); without it the text itself is the value.
        /// </summary>
        public static bool TryConvertValue(string value, out object result, bool inferType)
        {
            result = value;
            if (!inferType || value == null)
            {
                return true;
            }
            var invariant = CultureInfo.InvariantCulture;
            if (bool.TryParse(value, out var b)) { result = b; return true; }
            if (int.TryParse(value, NumberStyles.Integer, invariant, out var i)) { result = i; return true; }
            if (long.TryParse(value, NumberStyles.Integer, invariant, out var l)) { result = l; return true; }
            if (double.TryParse(value, NumberStyles.Float, invariant, out var d)) { result = d; return true; }
            if (Guid.TryParse(value, out var g)) { result = g; return true; }
            if (DateTime.TryParse(value, invariant, DateTimeStyles.RoundtripKind, out var dt)) { result = dt; return true; }
            result = null;
            return false;
        }
    }
}
