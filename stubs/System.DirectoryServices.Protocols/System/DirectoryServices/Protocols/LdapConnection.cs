// Stand-in for System.DirectoryServices.Protocols.LdapConnection (with LdapDirectoryIdentifier and
// LdapSessionOptions): connect, bind and search, handed on to Novell.Directory.Ldap.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Novell.Directory.Ldap;

namespace System.DirectoryServices.Protocols
{
    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server, int portNumber)
        {
            Servers = new[] { server };
            PortNumber = portNumber;
        }

        public string[] Servers { get; private set; }
        public int PortNumber { get; private set; }
    }

    public class LdapSessionOptions
    {
        public int ProtocolVersion { get; set; } = 3;

        /// <summary>
        /// The server certificate must be trusted by the runtime's certificate store.
        /// </summary>
        public bool SecureSocketLayer { get; set; }
    }

    public class LdapConnection : IDisposable
    {
        private readonly LdapDirectoryIdentifier _identifier;
        private readonly NetworkCredential _credential;
        private readonly AuthType _authType;
        private Novell.Directory.Ldap.LdapConnection _connection;

        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential, AuthType authType)
        {
            _identifier = identifier;
            _credential = credential;
            _authType = authType;
            SessionOptions = new LdapSessionOptions();
        }

        public LdapSessionOptions SessionOptions { get; private set; }

        public void Bind()
        {
            Dispose();
            var connection = new Novell.Directory.Ldap.LdapConnection { SecureSocketLayer = SessionOptions.SecureSocketLayer };
            try
            {
                connection.Connect(_identifier.Servers[0], _identifier.PortNumber);
                if (_authType == AuthType.Anonymous || _credential == null)
                    connection.Bind(SessionOptions.ProtocolVersion, null, (string)null);
                else
                    connection.Bind(SessionOptions.ProtocolVersion, _credential.UserName, _credential.Password);
            }
            catch
            {
                connection.Disconnect();
                throw;
            }
            _connection = connection;
        }

        /// <summary>
        /// Binds first when not bound yet. Serves SearchRequest; returns every entry the server
        /// sends (no client-side size limit).
        /// </summary>
        public DirectoryResponse SendRequest(DirectoryRequest request)
        {
            var search = request as SearchRequest;
            if (search == null)
                throw new NotSupportedException("Only SearchRequest is served.");
            if (_connection == null)
                Bind();

            // The Windows LDAP client takes a '!' item without its own parentheses, as in 003's default filter
            // (!objectClass=computer); Novell's parser takes only (!(objectClass=computer)).
            var filter = Regex.Replace((string)search.Filter, @"\(!([^()]+)\)", "(!($1))");
            var constraints = new LdapSearchConstraints { MaxResults = 0 };
            var results = _connection.Search(search.DistinguishedName, (int)search.Scope, filter,
                search.Attributes.Length == 0 ? null : search.Attributes, false, constraints);
            var entries = new List<SearchResultEntry>();
            while (results.hasMore())
            {
                LdapEntry entry = results.next();
                var attributes = new SearchResultAttributeCollection();
                foreach (LdapAttribute attribute in entry.getAttributeSet())
                    attributes.Add(new DirectoryAttribute(attribute.Name, attribute.StringValueArray));
                entries.Add(new SearchResultEntry(entry.DN, attributes));
            }
            return new SearchResponse(entries);
        }

        public void Dispose()
        {
            if (_connection != null)
            {
                try
                {
                    _connection.Disconnect();
                }
                catch (NullReferenceException)
                {
                    // Novell's Connection.shutdown reads its reader thread twice; when the thread ends in
                    // between (the unbind closes the socket), it throws after the connection is closed.
                }
                _connection = null;
            }
        }
    }
}
