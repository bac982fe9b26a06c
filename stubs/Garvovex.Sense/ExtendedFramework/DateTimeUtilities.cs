// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.DateTimeUtilities: date constants the model uses.
using System;

namespace Garvovex.Sense.ExtendedFramework
{
    public static class DateTimeUtilities
    {
        /// <summary>The smallest date the database columns hold (1753-01-01), the model's default date.</summary>
        public static readonly DateTime SQLMinValue = new DateTime(1753, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
    }
}
