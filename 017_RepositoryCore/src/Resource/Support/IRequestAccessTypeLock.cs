/*
 * Locks and releases, keyed by user Guid.
 */
using System;

namespace Repository.Core.Resource.Support
{
    public interface IRequestAccessTypeLock
    {
        void Lock(Guid userId);

        void Release(Guid userId);
    }
}
