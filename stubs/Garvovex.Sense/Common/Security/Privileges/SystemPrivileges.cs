// Stand-in for the maker's Garvovex.Sense.Common.Security.Privileges.ISystemPrivileges/SystemPrivileges: whether the
// process runs elevated (under Mono: as root), and the security group the services run under. That group
// ("Garvovex Sense Service Users") is a Windows group; on this machine the services run as local users, so it is
// the machine's Users group.
using System.Security.Principal;

namespace Garvovex.Sense.Common.Security.Privileges
{
    public interface ISystemPrivileges
    {
        bool IsAdministrator();

        SecurityIdentifier GetServiceUserGroupSid();
    }

    public class SystemPrivileges : ISystemPrivileges
    {
        public bool IsAdministrator()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public SecurityIdentifier GetServiceUserGroupSid()
        {
            return new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
        }
    }
}
