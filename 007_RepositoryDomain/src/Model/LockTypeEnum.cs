/*
 * Lock kinds; Failover is the only member, with value 0.
 */
namespace Repository.Domain.Model
{
    public enum LockTypeEnum
    {
        Failover
    }
}
