/*
 * Describes a cache by its type and info and lets callers invalidate it.
 */
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ICacheApi
    {
        CacheType CacheType { get; }
        CacheInfo CacheInfo { get; }
        void InvalidateCache();
    }
}
