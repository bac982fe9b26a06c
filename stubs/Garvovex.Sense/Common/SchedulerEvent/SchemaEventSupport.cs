// Stand-in for the maker's Garvovex.Sense.Common.SchedulerEvent.SchemaEventSupport: reads the texts of a schema
// (time based) trigger. The increment description is four whole numbers (minutes, hours, days, weeks); a schema
// filter description is eight space separated fields: minutes, hours, week day prefix, week days, start date,
// days in month, months and expiration date, where "*" (or "-" for the prefix) means any.
using System;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.SchedulerEvent
{
    public static class SchemaEventSupport
    {
        public static bool TryParseIncrementDescription(IQSLog log, string incrementDescription)
        {
            var parts = (incrementDescription ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var valid = parts.Length == 4 && parts.All(part => int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out _));
            if (!valid)
                log?.Warn($"Invalid increment description '{incrementDescription}'");
            return valid;
        }

        public static bool TryParseSchemaFilterDescription(IQSLog log, string schemaFilterDescription,
            out string minutes, out string hours, out string weekDayPrefix, out string weekDays, out DateTime startDate,
            out string daysInMonth, out string months, out DateTime expirationDate)
        {
            minutes = hours = weekDayPrefix = weekDays = daysInMonth = months = string.Empty;
            startDate = expirationDate = DateTime.MinValue;

            var parts = (schemaFilterDescription ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 8 || !TryParseDate(parts[4], out startDate) || !TryParseDate(parts[7], out expirationDate))
            {
                log?.Warn($"Invalid schema filter description '{schemaFilterDescription}'");
                return false;
            }

            minutes = parts[0];
            hours = parts[1];
            weekDayPrefix = parts[2];
            weekDays = parts[3];
            daysInMonth = parts[5];
            months = parts[6];
            return true;
        }

        private static bool TryParseDate(string text, out DateTime date)
        {
            date = DateTime.MinValue;
            return text == "*" || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date);
        }
    }
}
