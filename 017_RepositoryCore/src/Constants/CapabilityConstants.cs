/*
 * Capability name strings; the two values use different casing styles.
 */
namespace Repository.Core.Constants
{
    public static class CapabilityConstants
    {
        public const string STICKY_LOAD_BALANCING = "StickyLoadBalancing";
        public const string SYSTEM_NOTIFICATIONS = "SYSTEM_NOTIFICATIONS";
    }
}
