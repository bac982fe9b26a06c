/*
 * Creates a default instance of T by calling T's public constructor that takes the listEntries
 * flag. GetDefaultDynamic returns the same instance typed as object, for callers of the
 * non-generic interface.
 */
using System;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    public abstract class DefaultResource<T> : IDefaultResource<T>, IDefaultResource where T : class, IValidatable<T>, IRepositoryObject
    {
        public T GetDefault(bool listEntries = true)
        {
            return (T)Activator.CreateInstance(typeof(T), listEntries);
        }

        public object GetDefaultDynamic(bool listEntries = true)
        {
            return GetDefault(listEntries);
        }
    }
}
