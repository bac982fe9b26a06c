// Stand-in for the maker's Garvovex.Sense.Common.IDateTimeProvider: the current time, behind an interface.
using System;

namespace Garvovex.Sense.Common
{
    public interface IDateTimeProvider
    {
        DateTime UtcNow();

        DateTime Now();
    }

    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime UtcNow() => DateTime.UtcNow;

        public DateTime Now() => DateTime.Now;
    }
}
