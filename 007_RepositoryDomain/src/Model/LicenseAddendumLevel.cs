/*
 * Addendum levels; None is 0, and SnAddendum1 aliases SenseDataCollection (5001).
 */
namespace Repository.Domain.Model
{
    public enum LicenseAddendumLevel
    {
        None,
        SenseDataCollection = 5001,
        SnAddendum1 = SenseDataCollection,
        BetaAddendumPro = 5002
    }
}
