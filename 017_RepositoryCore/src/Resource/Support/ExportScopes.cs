/*
 * Names the three export scope values and tests a string against each, lowering it with the
 * invariant culture so the result ignores the server locale. A null scope throws.
 */
using System.Globalization;

namespace Repository.Core.Resource.Support
{
    internal static class ExportScopes
    {
        public const string APPROVED = "approved";
        public const string PUBLISHED = "published";
        public const string ALL = "all";

        public static bool IsApproved(string strScope) => strScope.ToLower(CultureInfo.InvariantCulture) == APPROVED;
        public static bool IsPublished(string strScope) => strScope.ToLower(CultureInfo.InvariantCulture) == PUBLISHED;
        public static bool IsAll(string strScope) => strScope.ToLower(CultureInfo.InvariantCulture) == ALL;
    }
}
