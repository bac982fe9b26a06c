using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace Repository.UserDirectoryConnectors.LDAP.Wrappers
{
    public class LDAPNode : IDisposable
    {
        private volatile bool _disposed;

        public LDAPNode(DirectoryEntry entry)
        {
            Entry = entry;
        }

        internal DirectoryEntry Entry { get; private set; }

        public virtual string Path => Entry.Path;

        public virtual PropertyCollection Properties => Entry.Properties;

        public virtual IList<LDAPNode> Children => Entry.Children.Cast<DirectoryEntry>().Select(child => new LDAPNode(child)).ToList();

        /// <summary>
        /// Makes the entry connect and bind now, so bad credentials or an unreachable server fail
        /// here rather than at the first search.
        /// </summary>
        public virtual void Bind()
        {
            Entry.RefreshCache();
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            try
            {
                Entry.Dispose();
            }
            catch (NullReferenceException)
            {
                // The same race of Mono's Novell LDAP connection as in LDAPSearcher.Dispose.
            }
            _disposed = true;
        }
    }
}
