/*
 * Load balancing results; Ok and its alias Success are 0, failure codes run 1 to 5.
 */
namespace Repository.Domain.Model
{
    public enum LoadBalancingResultCode
    {
        Ok = 0,
        AppNotFound = 1,
        ProxyNotFound = 2,
        ProxyPrefixNotFound = 3,
        AppNotEnabled = 4,
        ServerNodesNotFound = 5,
        Success = Ok
    }
}
