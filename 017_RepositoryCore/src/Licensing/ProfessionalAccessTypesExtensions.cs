using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Extensions for ProfessionalAccessType objects
    /// </summary>
    public static class ProfessionalAccessTypesExtensions
    {
        /// <summary>
        /// Count distinct users in that collection of ProfessionalAccessType objects
        /// </summary>
        /// <param name="professionalAccessTypes">collection to count against</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes)
        {
            // Groups by the linked user's ID, or by the entry's own ID when no user is set, so
            // repeat entries for one user count once. An empty input gives 0.
            return
                professionalAccessTypes.GroupBy(x => x.User?.ID ?? x.ID)
                .Count();
        }

        /// <summary>
        /// Count distinct users in that collection of ProfessionalAccessType objects, usefull if you need to only count the ones that fit some criteria (eg x.Val = 'bla')
        /// </summary>
        /// <param name="professionalAccessTypes">collection to count against</param>
        /// <param name="predicate">predicate to use before counting</param>
        public static int SpecialCount(this System.Collections.Generic.IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes, System.Func<LicenseProfessionalAccessType, bool> predicate)
        {
            // Applies the predicate to entries first, then counts distinct users among those left.
            return professionalAccessTypes.Where(predicate).SpecialCount();
        }
    }
}
