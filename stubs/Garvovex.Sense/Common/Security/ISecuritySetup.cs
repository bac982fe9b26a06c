// Stand-in for the maker's Garvovex.Sense.Common.Security.ISecuritySetup: the node's certificate
// and key setup; here only the key that protects stored secrets.
using Garvovex.Sense.Common.Security.Cryptography;

namespace Garvovex.Sense.Common.Security
{
    public interface ISecuritySetup
    {
        /// <summary>Key for secrets stored in the database; null while not set up.</summary>
        CryptoKey SecretsCryptoKey { get; }
    }
}
