/*
 * Presets the generic LDAP connector for users stored as inetOrgPerson entries named by uid and
 * groups stored as groupOfNames listing members; memberOf is left empty, so it is never requested,
 * and pages hold 1000.
 */
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.UserDirectoryConnectors.LDAP
{
    public class ApacheDs : GenericLDAP
    {
        public ApacheDs()
        {
            NodeTypeUser.Value = "inetOrgPerson";
            NodeTypeGroup.Value = "groupOfNames";
            NodeAccountName.Value = "uid";
            
            NodeFullName.Value = "cn";
            NodeMember.Value = "member";
            NodeMemberOf.Value = "";
            PageSize.Value = "1000";
        }

        public override string UserDirectoryTypeLocalizedName => Repository.Localization.QRS.repository_userdirectoryconnectors_apache_ds_userdirectorytype;
    }
}
