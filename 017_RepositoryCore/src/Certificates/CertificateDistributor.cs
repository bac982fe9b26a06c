using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Certificates
{
    /// <summary>
    /// Sends a new certificate package to one server node through the security distributor. The
    /// package is protected by a password made here; the callback receives that password once the
    /// node took the package (the node's administrator enters it there), or an empty string when
    /// the node needed no package because it already serves https.
    /// </summary>
    public class CertificateDistributor : ICertificateDistributor
    {
        private const string PASSWORD_CHARACTERS = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
        private const int PASSWORD_LENGTH = 8;

        private readonly ISecurityDistributor _securityDistributor;
        private readonly IModelRepository<ServerNodeConfiguration> _serverNodeConfigurationRepository;
        private readonly IQSLog _log;

        public CertificateDistributor(ISecurityDistributor securityDistributor,
            IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository,
            IQSLogManager logManager)
        {
            _securityDistributor = securityDistributor;
            _serverNodeConfigurationRepository = serverNodeConfigurationRepository;
            _log = logManager.GetLogger(Facility.CertificateDistribution, GetType());
        }

        public void DistributeCertificateAsync(Guid serverNodeConfigurationID, Action<string> completedCallback)
        {
            var serverNode = _serverNodeConfigurationRepository.Get(serverNodeConfigurationID);
            var password = CreatePassword();
            var uris = new List<Uri> { new UriBuilder(Uri.UriSchemeHttps, serverNode.HostName).Uri };

            _log.Info($"Distributing certificates to server node {serverNode.Name} ({serverNode.HostName})");
            _securityDistributor.DistributeCertAsync(uris, password,
                updated => completedCallback(updated.Any() ? password : string.Empty));
        }

        private static string CreatePassword()
        {
            var bytes = new byte[PASSWORD_LENGTH];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            return new string(bytes.Select(b => PASSWORD_CHARACTERS[b % PASSWORD_CHARACTERS.Length]).ToArray());
        }
    }
}
