/*
 * Copy contract for model objects: scalar or full copies, copies from cache, conversion between a
 * mutable form and an immutable one built against an ICachedEntity, and cache sync hooks taking a
 * SyncActionType. T is covariant, so ICopyable<Derived> converts to ICopyable<Base>.
 */
namespace Repository.Domain.Model.Interfaces
{
    public interface ICopyable<out T>
    {
        T GetScalarCopy(bool includeBaseProperties = false, bool includeRefsAndChildren = false);
        T GetFullCopy();
        T GetCopyFromCache();
        T ToImmutable(ICachedEntity cache, bool includeNavigational = true);
        T ToMutable();
        void CopyNavigationalProperties(object CopyNavigational);
        void SyncRelatedCache(SyncActionType syncActionType);
        void CacheChildRelation(object entityObject, ICachedEntity cachedEntity, SyncActionType syncActionType, object dbObject);
        void CheckIsMutable();
    }
}
