/*
 * Exposes a default instance of a resource type, typed through GetDefault or untyped through
 * GetDefaultDynamic for callers that lack T.
 */
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    public interface IDefaultResource<out T> : IDefaultResource where T : class, IValidatable<T>, IRepositoryObject
    {
        T GetDefault(bool listEntries = true);
    }

    public interface IDefaultResource
    {
        object GetDefaultDynamic(bool listEntries = true);
    }
}
