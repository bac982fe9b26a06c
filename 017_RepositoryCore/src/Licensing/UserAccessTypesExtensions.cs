using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Extensions for UserAccessType objects
    /// </summary>
    public static class UserAccessTypesExtensions
    {
        /// <summary>
        /// Count distinct users in that collection of UserAccessType objects
        /// </summary>
        /// <param name="userAccessTypes">collection to count against</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseUserAccessType> userAccessTypes)
        {
            // Entries with a linked user are grouped by that user's ID, so one user with several
            // entries counts once. An entry with no user falls back to its own ID. An empty
            // collection gives 0.
            return
                (userAccessTypes.GroupBy(x => x.User?.ID ?? x.ID)).Count();
        }

        /// <summary>
        /// Count distinct users in that collection of UserAccessType objects, usefull if you need to only count the ones that fit some criteria (eg x.Val = 'bla')
        /// </summary>
        /// <param name="userAccessTypes">collection to count against</param>
        /// <param name="predicate">predicate to use before counting</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseUserAccessType> userAccessTypes, System.Func<LicenseUserAccessType, bool> predicate)
        {
            // Filters before grouping, so a user counts if any of their entries matches.
            return userAccessTypes.Where(predicate).SpecialCount();
        }
    }
}
