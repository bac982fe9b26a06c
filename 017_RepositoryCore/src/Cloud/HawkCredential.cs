/*
 * Hawk id and key used to sign requests; the algorithm defaults to SHA256.
 */
namespace Repository.Core.Cloud
{
    public class HawkCredential
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string Algorithm = "SHA256";
    }
}
