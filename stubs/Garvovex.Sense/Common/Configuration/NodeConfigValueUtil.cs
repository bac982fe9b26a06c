// Stand-in for the maker's Garvovex.Sense.Common.Configuration helpers around node settings: reading a setting from
// appSettings under its key (or an older second key, or as a whole number of units), setting it from the command
// line (Set, ParseMultipleArgsToEnum for "-flag=a,b"), and keeping a setting inside a bound (ValidateAndAdjust).
using System;
using System.Linq;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Configuration
{
    public enum Bound
    {
        LowerLimit,
        UpperLimit
    }

    public static class NodeConfigValueUtil
    {
        /// <summary>Sets the value to the limit when it lies beyond it, and logs the change.</summary>
        public static void ValidateAndAdjust<T>(Func<NodeConfigValue<T>> getValue, T limit, Bound bound, IQSLog log)
            where T : IComparable<T>
        {
            var value = getValue();
            var comparison = value.Value.CompareTo(limit);
            if (bound == Bound.LowerLimit ? comparison >= 0 : comparison <= 0)
            {
                return;
            }
            log.Warn($"Setting value {value.Value} is out of bounds ({bound} {limit}), using {limit}");
            value.SetValue(limit);
        }

        public static void Set<T>(this NodeConfigValue<T> value, T newValue)
        {
            value.SetValue(newValue);
        }

        public static void Set<T>(this NodeConfigValue<NodeConfigList<T>> value, T[] items)
        {
            value.SetValue(new NodeConfigList<T>(items));
        }

        /// <summary>Reads the setting from the first of the keys that appSettings holds; keeps it when none does.</summary>
        public static void ReadFromAppSettings<T>(this NodeConfigValue<T> value, IAppSettingsUtil appSettings, string key, string secondKey = null)
        {
            var text = ReadText(appSettings, key, secondKey);
            if (text != null)
            {
                value.SetValue(text);
            }
        }

        /// <summary>Reads a whole number (seconds, minutes...) and converts it into the setting's type.</summary>
        public static void ReadFromAppSettings<T>(this NodeConfigValue<T> value, IAppSettingsUtil appSettings, string key, string secondKey, Func<int, T> convert)
        {
            var text = ReadText(appSettings, key, secondKey);
            if (text != null && int.TryParse(text, out var number))
            {
                value.SetValue(convert(number));
            }
        }

        private static string ReadText(IAppSettingsUtil appSettings, string key, string secondKey)
        {
            return appSettings.GetValue<string>(key, null) ?? (secondKey == null ? null : appSettings.GetValue<string>(secondKey, null));
        }

        /// <summary>The enum values after '=' of a split "-flag=a,b" argument; unknown names are left out.</summary>
        public static T[] ParseMultipleArgsToEnum<T>(this string[] argument) where T : struct
        {
            if (argument.Length < 2 || string.IsNullOrEmpty(argument[1]))
            {
                return new T[0];
            }
            return argument[1].Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => Enum.TryParse(name.Trim(), true, out T parsed) ? (T?)parsed : null)
                .Where(parsed => parsed.HasValue)
                .Select(parsed => parsed.Value)
                .ToArray();
        }
    }
}
