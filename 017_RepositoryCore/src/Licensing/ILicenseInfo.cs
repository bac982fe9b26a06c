/*
 * Declares license-capacity queries: available tokens, professional and analyzer users for a
 * container, out-parameter breakdowns of user, login, professional and analyzer access types, and
 * a CanAdd check for each kind.
 */
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Licensing
{
    public interface ILicenseInfo
    {
        int GetAvailableTokens(ILicenseContainer license);

        int GetAvailableProfessionalUsers(ILicenseContainer license);

        int GetAvailableAnalyzerUsers(ILicenseContainer license);

        void GetUserAccessTypeDetails(
            out int allocated,
            out int used,
            out int quarantined);

        void GetLoginAccessTypeDetails(
            out int allocated,
            out int used,
            out int unavailable);

        /// <summary>
        /// Unlike the user and login breakdowns, the professional and analyzer ones take a total as
        /// input and also report excess and available counts.
        /// </summary>
        void GetProfessionalAccessTypeDetails(
            int total,
            out int allocated,
            out int used,
            out int quarantined,
            out int excess,
            out int available);

        void GetAnalyzerAccessTypeDetails(
            int total,
            out int allocated,
            out int used,
            out int quarantined,
            out int excess,
            out int available);

        /// <summary>
        /// count defaults to 1 on every CanAdd check, so a plain call asks about adding a single
        /// access type.
        /// </summary>
        bool CanAddUserAccessType(ILicenseContainer license, int count = 1);
        bool CanAddLoginAccessType(ILicenseContainer license, int count = 1);

        bool CanAddProfessionalAccessType(ILicenseContainer license, int count = 1);

        bool CanAddAnalyzerAccessType(ILicenseContainer license, int count = 1);
    }
}
