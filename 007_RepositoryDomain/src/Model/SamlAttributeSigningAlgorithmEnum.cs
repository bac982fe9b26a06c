/*
 * Signing hash choices; Default aliases SHA1 (0), and SHA256 is 1.
 */
namespace Repository.Domain.Model
{
    public enum SamlAttributeSigningAlgorithmEnum
    {
        SHA1,
        SHA256,
        Default = SHA1
    }
}
