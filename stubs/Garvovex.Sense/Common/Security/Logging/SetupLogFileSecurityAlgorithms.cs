// Stand-in for the maker's Garvovex.Sense.Common.Security.Logging.ISetupLogFileSecurityAlgorithms: made once at
// start-up, it gives the log manager the digest algorithms that seal the log files (checksum SHA-256, signature
// SHA-512).
using System;
using System.Security.Cryptography;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Security.Logging
{
    public interface ISetupLogFileSecurityAlgorithms
    {
    }

    public class SetupLogFileSecurityAlgorithms : ISetupLogFileSecurityAlgorithms
    {
        public SetupLogFileSecurityAlgorithms(IQSLogManager logManager)
        {
            logManager.SetChecksumAlgorithm(new DigestAlgorithm("SHA256", SHA256.Create));
            logManager.SetSignatureAlgorithm(new DigestAlgorithm("SHA512", SHA512.Create));
        }

        private class DigestAlgorithm : IDigestAlgorithm
        {
            private readonly Func<HashAlgorithm> _create;

            public DigestAlgorithm(string name, Func<HashAlgorithm> create)
            {
                Name = name;
                _create = create;
            }

            public string Name { get; }

            public byte[] ComputeHash(byte[] data)
            {
                using (var algorithm = _create())
                {
                    return algorithm.ComputeHash(data);
                }
            }
        }
    }
}
