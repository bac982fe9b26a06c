/*
 * Sends certificates with a password to a list of URIs and calls back with URIs. By default the
 * root certificate's private key is left out.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Certificates
{
    public interface ISecurityDistributor
    {
        void DistributeCertAsync(List<Uri> uris, String password, Action<IEnumerable<Uri>> completedCallback, bool includePrivateKeyForRootCert = false);
    }
}
