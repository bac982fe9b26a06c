/*
 * Tells whether the local node has the licence maintenance role; when there is no local node it
 * returns false.
 */
using System.Linq;
using Repository.Domain.Model;


namespace Repository.Core.Util
{
    public static class SystemInformationExtensions
    {
        public static bool IsLicenseMaintenanceNode(this ISystemInformation systemInformation)
        {
            return systemInformation.LocalNode != null &&
                   systemInformation.LocalNode.Roles.Any(r => r.Definition == DefinitionEnum.LicenceMaintenance);
        }
    }
}
