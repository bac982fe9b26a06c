/*
 * Takes and releases locks by lock type, optionally for a given duration, returning success and
 * the lock through an out parameter.
 */
using Repository.Domain.Model;

namespace Repository.Core.Failover
{
    public interface ILockProvider
    {
        bool TryTake(LockTypeEnum lockType, int duration, out Lock lockItem);
        bool TryTake(LockTypeEnum lockType, out Lock lockItem);
        bool TryRelease(LockTypeEnum lockType, out Lock lockItem);
    }
}
