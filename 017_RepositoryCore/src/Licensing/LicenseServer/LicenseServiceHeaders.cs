/*
 * Header names used on license service requests for key id, request id and signature, along with
 * the value paired with the key id header.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public static class LicenseServiceHeaders
    {
        public static string KeyId = "garvovex-key-id";
        public static string KeyIdValue = "KEY4";
        public static string RequestId = "garvovex-request-id";
        public static string Signature = "garvovex-signature";
    }
}
