using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using Novell.Directory.Ldap.Rfc2251;

namespace Repository.UserDirectoryConnectors.LDAP.Wrappers
{
    public class LDAPSearcher : IDisposable
    {
        private readonly DirectorySearcher _searcher;

        public LDAPSearcher(DirectorySearcher searcher)
        {
            _searcher = searcher;
        }

        public virtual int PageSize
        {
            get { return _searcher.PageSize; }
            set { _searcher.PageSize = value; }
        }

        public virtual TimeSpan ClientTimeout
        {
            get { return _searcher.ClientTimeout; }
            set { _searcher.ClientTimeout = value; }
        }

        /// <summary>
        /// Reads every result before returning, so the list stays usable after Dispose.
        /// </summary>
        public virtual IList<LDAPResult> FindAll()
        {
            // Mono's DirectorySearcher connects before it parses the filter, and closing that connection right after
            // the parse failed races its Novell reader thread (an ObjectDisposedException there ends the process);
            // parsed here first, a bad filter fails before any connection is made.
            new RfcFilter(_searcher.Filter);
            using (var results = _searcher.FindAll())
            {
                return results.Cast<SearchResult>().Select(result => new LDAPResult(result)).ToList();
            }
        }

        public void Dispose()
        {
            try
            {
                _searcher.Dispose();
            }
            catch (NullReferenceException)
            {
                // Mono's Novell LDAP connection reads its reader thread twice while closing; when the
                // thread ends in between (the unbind closes the socket), Disconnect throws once closed.
            }
        }
    }
}
