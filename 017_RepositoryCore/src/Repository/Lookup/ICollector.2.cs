/*
 * Typed lookup contract returning T objects related to a source, named by a runtime Type and ID, a
 * generic type and ID, an instance, or a Type with an instance.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Repository.Lookup
{
    /// <summary>
    /// T is covariant (out), so a collector of a derived type can stand in for a collector of its
    /// base type.
    /// </summary>
    public interface ICollector<out T> : ICollector where T : class, IValidatable<T>, IRepositoryObject
    {
        IEnumerable<T> Find(Type type, Guid objectID);

        IEnumerable<T> Find<TSource>(Guid objectId)
            where TSource : class, IValidatable<TSource>, IRepositoryObject;

        IEnumerable<T> Find<TSource>(TSource sourceObject)
            where TSource : IValidatable<TSource>, IRepositoryObject;

        IEnumerable<T> FindBySourceObject(Type type, IRepositoryObject sourceObject);
    }
}
