/*
 * Cache policies; MINUTE_30 implicitly takes 5 after NoStore, and Private aliases PrivateNormal
 * (2).
 */
namespace Repository.Domain.Model
{
    public enum CachePolicyEnum
    {
        Normal = 0,
        MustRevalidate = 1,
        PrivateNormal = 2,
        PrivateMustRevalidate = 3,
        NoStore = 4,
        MINUTE_30,
        Private = PrivateNormal
    }
}
