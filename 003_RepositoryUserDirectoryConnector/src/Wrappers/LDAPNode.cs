/*
 * Wraps one LdapConnection so callers bind, send requests and dispose through virtual members that
 * subclasses can replace. Disposal runs once: the volatile _disposed flag makes later calls return
 * early. Any exception while disposing the connection is replaced by an ObjectDisposedException.
 */
using System;
using System.DirectoryServices.Protocols;

namespace Repository.UserDirectoryConnectors.OpenLDAP.Wrappers
{
    public class LDAPNode : IDisposable
    {
        private readonly LdapConnection _connection; 
        private volatile bool _disposed;

        public LDAPNode(LdapConnection connection)
        {
            _connection = connection;
        }

        public virtual void Bind()
        {
            _connection.Bind();
        }

        public virtual DirectoryResponse SendRequest(DirectoryRequest request)
        {
            return _connection.SendRequest(request);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            try
            {
                if (_disposed)
                    return;
                if (disposing && (_connection != null))
                {
                    _connection.Dispose();
                }
                // The flag is set only after the connection disposed without error, so a failed
                // attempt is retried on the next call.
                _disposed = true;
            }
            catch
            {
                throw new ObjectDisposedException("Error disposing DirectoryEntry.");
            }
        }
    }
}
