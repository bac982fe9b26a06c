/*
 * Names read access filtering modes; None shares Default's value and Error shares
 * EntityFrameworkFiltering's value.
 */
namespace Repository.Domain.Repository
{
    public enum ReadAccessControlMode
    {
        RepositoryFiltering,
        EntityFrameworkFiltering,
        DualTestMode,
        Default,
        None = Default,
        Error = EntityFrameworkFiltering
    }
}
