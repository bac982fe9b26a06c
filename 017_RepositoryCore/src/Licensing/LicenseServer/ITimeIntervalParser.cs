/*
 * Declares Parse, turning a string into a TimeInterval.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public interface ITimeIntervalParser
    {
        TimeInterval Parse(string timeInterval);
    }
}
