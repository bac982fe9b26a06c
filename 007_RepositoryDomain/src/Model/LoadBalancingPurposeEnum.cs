/*
 * Central aliases Production (0) and Rim aliases Development (1); Any is 2.
 */
namespace Repository.Domain.Model
{
    public enum LoadBalancingPurposeEnum
    {
        Production,
        Development,
        Any,
        Central = Production,
        Rim = Development
    }
}
