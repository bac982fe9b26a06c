/*
 * Distributes certificates to a server node and reports completion through a string callback.
 */
using System;

namespace Repository.Core.Certificates
{
    public interface ICertificateDistributor
    {
        void DistributeCertificateAsync(Guid serverNodeConfigurationID, Action<string> completedCallback);
    }
}
