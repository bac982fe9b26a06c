using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Extensions for AnalyzerAccessType objects
    /// </summary>
    public static class AnalyzerAccessTypeExtensions
    {
        /// <summary>
        /// Count distinct users in that collection of AnalyzerAccessType objects
        /// </summary>
        /// <param name="analyzerAccessTypes">collection to count against</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes)
        {
            // Entries that share a user count once. Entries without a user are keyed by their own
            // ID. An empty sequence gives 0.
            return
                analyzerAccessTypes.GroupBy(x => x.User?.ID ?? x.ID)
                .Count();
        }

        /// <summary>
        /// Count distinct users in that collection of AnalyzerAccessType objects, usefull if you need to only count the ones that fit some criteria (eg x.Val = 'bla')
        /// </summary>
        /// <param name="analyzerAccessTypes">collection to count against</param>
        /// <param name="predicate">predicate to use before counting</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes, System.Func<LicenseAnalyzerAccessType, bool> predicate)
        {
            // The predicate is applied per entry before grouping, so one matching entry is enough
            // to count its user.
            return analyzerAccessTypes.Where(predicate).SpecialCount();
        }
    }
}
