/*
 * Each DirectoryEntry and DirectorySearcher is built here and wrapped at once, so a subclass can
 * override any of these virtual methods and hand back its own nodes or searchers instead of live
 * directory objects.
 */
using System.DirectoryServices;

namespace Repository.UserDirectoryConnectors.LDAP.Wrappers
{
    /// <summary>
    /// Creates the directory objects, so tests can hand in their own.
    /// </summary>
    public class LDAPInstantiator
    {
        public virtual LDAPNode NewNode(string path)
        {
            return new LDAPNode(new DirectoryEntry(path));
        }

        public virtual LDAPNode NewNode(string path, string userName, string password, AuthenticationTypes authenticationTypes)
        {
            return new LDAPNode(new DirectoryEntry(path, userName, password, authenticationTypes));
        }

        /// <summary>
        /// The searcher starts at the entry wrapped by searchRoot, so it searches from that node's
        /// path.
        /// </summary>
        public virtual LDAPSearcher NewSearcher(LDAPNode searchRoot, string filter, string[] propertiesToLoad, SearchScope scope)
        {
            return new LDAPSearcher(new DirectorySearcher(searchRoot.Entry, filter, propertiesToLoad, scope));
        }
    }
}
