/*
 * Reuses the Guid-keyed locking inherited from KeyedLock and adds no members.
 */
using System;
using Repository.Core.Util;

namespace Repository.Core.Resource.Support
{
    internal class RequestAccessTypeLock : KeyedLock<Guid>, IRequestAccessTypeLock
    {
    }
}
