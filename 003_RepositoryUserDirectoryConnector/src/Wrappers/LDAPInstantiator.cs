/*
 * Creates unbound LDAP connections for LDAPRoot.FindEntry. Each targets the given host and port
 * with the given credentials and auth type, uses protocol version 3 and has SecureSocketLayer
 * turned on. The connection is then wrapped in an LDAPNode, whose Bind the caller invokes.
 */
using System.DirectoryServices.Protocols;
using System.Net;

namespace Repository.UserDirectoryConnectors.OpenLDAP.Wrappers
{
    public class LDAPInstantiator
    {
        public virtual LDAPNode NewNode(string pathNoPort, int portNo, NetworkCredential creds, AuthType authType)
        {
            var identifier = new LdapDirectoryIdentifier(pathNoPort, portNo);
            var connection = new LdapConnection(identifier, creds, authType)
            {
                SessionOptions =
                {
                    ProtocolVersion = 3,
                    SecureSocketLayer = true
                }
            };

            return new LDAPNode(connection);
        }
    }
}
