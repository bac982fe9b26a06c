// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Security.SecurityHeaderHelper: the licence
// contexts a caller can name in the LicenseContext parameter of the X-Garvovex-Security header.
namespace Garvovex.Sense.Communication.Communication.Security
{
    public static class SecurityHeaderHelper
    {
        public enum LicenseContextEnum
        {
            Unknown,
            Unit,
            Analyzer
        }
    }
}
